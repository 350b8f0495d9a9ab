/*
 * Stores a password as one 48-byte key: a fresh random salt followed by the PBKDF2-SHA256 result
 * of 10000 iterations. VerifyPassword splits a stored key back into salt and hash, derives again
 * with that salt and compares the two in fixed time.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Jalmenex.Common.Tools.Crypto
{
    /// <summary>
    /// Хеш пароля: 16 байт соли и 32 байта PBKDF2-SHA256 от пароля с этой солью.
    /// </summary>
    public class CryptoService
    {
        private const int SaltLength = 16;
        private const int HashLength = 32;
        private const int Iterations = 10000;

        public byte[] GenerateHash(string password)
        {
            var salt = RandomNumberGenerator.GetBytes(SaltLength);
            var result = new byte[SaltLength + HashLength];
            Buffer.BlockCopy(salt, 0, result, 0, SaltLength);
            Buffer.BlockCopy(Derive(password, salt), 0, result, SaltLength, HashLength);
            return result;
        }

        public bool VerifyPassword(string password, byte[] key)
        {
            // A null key, or any key that is not exactly 48 bytes long, fails without deriving.
            if (key == null || key.Length != SaltLength + HashLength)
                return false;
            var hash = Derive(password, key.AsSpan(0, SaltLength).ToArray());
            return CryptographicOperations.FixedTimeEquals(hash, key.AsSpan(SaltLength));
        }

        private static byte[] Derive(string password, byte[] salt)
        {
            // A null password is hashed as an empty string, so null and empty match the same key.
            return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? string.Empty), salt, Iterations, HashAlgorithmName.SHA256, HashLength);
        }
    }
}
