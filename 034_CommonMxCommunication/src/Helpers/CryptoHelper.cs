/*
 * Wraps data in a checksummed frame, encrypts it with DES, and reverses that with an integrity
 * check. Encrypt appends the original length and a checksum from CrcGenerator.Compute, then
 * EncryptToBytes runs the DES transform. Decrypt runs DecryptFromBytes, strips the frame and
 * recomputes the checksum. Both directions take the 8-byte key from GetKeyHash, or from
 * DefaultHash when the password is null or empty, and use the same fixed ASCII IV. Decrypt
 * therefore needs the same password and padding mode that Encrypt used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CommonMxCommunication.Helpers
{
    public static class CryptoHelper
    {
        /// <summary>
        /// The polynomial and the initial value must match in Encrypt and Decrypt, or every frame
        /// fails its checksum.
        /// </summary>
        private const uint Polynom = 3988292384u;

        private const uint InitialCrc = uint.MaxValue;

        public static byte[] Encrypt(byte[] plainData, string userPassword, PaddingMode padding = PaddingMode.None)
        {
            var crc = CrcGenerator.Compute(Polynom, InitialCrc, plainData);
            var body = plainData.ToList();
            var length = body.Count;
            // The data is zero-padded to a multiple of 8 because DES works in 8-byte blocks and
            // the default PaddingMode.None adds nothing. For example, 13 bytes become 16, and the
            // 4-byte length and 4-byte checksum then make 24.
            while (body.Count%8 != 0)
            {
                body.Add(0x00);
            }
            // The trailer keeps the true length so Decrypt can drop the zero padding. Empty input
            // still yields an 8-byte frame, so EncryptToBytes never sees an empty array.
            body.AddRange(BitConverter.GetBytes(length));
            body.AddRange(BitConverter.GetBytes(crc));
            var keyHash = string.IsNullOrEmpty(userPassword) ? DefaultHash : GetKeyHash(userPassword);

            return EncryptToBytes(body.ToArray(), keyHash, Encoding.ASCII.GetBytes("superkey"), padding: padding);
        }

        public static byte[] Decrypt(byte[] cipherData, string userPassword, PaddingMode padding = PaddingMode.None)
        {
            var keyHash = string.IsNullOrEmpty(userPassword) ? DefaultHash : GetKeyHash(userPassword);
            var decrypted = DecryptFromBytes(cipherData, keyHash, Encoding.ASCII.GetBytes("superkey"), padding: padding);
            // The length sits in bytes [n-8, n-4) and the checksum in the last 4 bytes, mirroring
            // the trailer Encrypt appended.
            var dataLen = BitConverter.ToInt32(decrypted.Skip(decrypted.Length - 8).Take(4).ToArray(), 0);
            var crc = BitConverter.ToUInt32(decrypted.Skip(decrypted.Length - 4).ToArray(), 0);
            var originalData = decrypted.Take(dataLen).ToArray();
            var calculatedCrc = CrcGenerator.Compute(Polynom, InitialCrc, originalData);
            // A mismatch, for example after decrypting with another password, surfaces as
            // CryptographicException instead of returning the wrong bytes.
            if (calculatedCrc != crc)
            {
                throw new CryptographicException();
            }
            return originalData;
        }

        private static readonly byte[] DefaultHash = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };

        private static byte[] EncryptToBytes(byte[] plainData, byte[] key, byte[] iv, PaddingMode padding = PaddingMode.None)
        {
            // Empty input is reported as ArgumentNullException too, not only null.
            if (plainData == null || plainData.Length == 0)
                throw new ArgumentNullException("plainData");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("iv");

            using (var des = DES.Create())
            {
                des.Key = key;
                des.IV = iv;
                des.Padding = padding;
                var encryptor = des.CreateEncryptor(des.Key, des.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(plainData, 0, plainData.Length);
                        // FlushFinalBlock must run before ToArray, or the last block would still
                        // be buffered inside the CryptoStream.
                        csEncrypt.FlushFinalBlock();
                        return msEncrypt.ToArray();
                    }
                }
            }
        }

        private static byte[] DecryptFromBytes(byte[] cipherData, byte[] key, byte[] iv, PaddingMode padding = PaddingMode.None)
        {
            if (cipherData == null || cipherData.Length == 0)
                throw new ArgumentNullException("cipherData");
            if (key == null || key.Length == 0)
                throw new ArgumentNullException("key");
            if (iv == null || iv.Length == 0)
                throw new ArgumentNullException("iv");

            using (var des = DES.Create())
            {
                des.Key = key;
                des.IV = iv;
                des.Padding = padding;
                var decryptor = des.CreateDecryptor(des.Key, des.IV);
                using (var msDecrypt = new MemoryStream())
                {
                    // Decryption also uses a write-mode CryptoStream: ciphertext is pushed in and
                    // plaintext collects in the MemoryStream.
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                    {
                        csDecrypt.Write(cipherData, 0, cipherData.Length);
                        csDecrypt.FlushFinalBlock();
                        return msDecrypt.ToArray();
                    }
                }

            }
        }

        /// <summary>
        /// Bytes at even indexes are folded into a and bytes at odd indexes into b. Each step adds
        /// the byte, then subtracts the value rotated left by 13 bits. For "A" (0x41), a = 0x41 -
        /// 0x82000, which wraps to 0xFFF7E041, and b stays 0, so the last four key bytes are zero.
        /// </summary>
        private static byte[] GetKeyHash(string userPassword)
        {
            uint a = 0, b = 0;
            // Code page 1251 decides which bytes non-ASCII characters contribute, so changing the
            // encoding changes the keys for such passwords.
            byte[] data = Encoding.GetEncoding(1251).GetBytes(userPassword);

            for (var i = 0; i < data.Length; i++)
            {
                a += data[i]; a -= a << 13 | a >> 19;
                // This second increment, together with the loop's own, moves two bytes per pass.
                // The break stops an odd-length password from reading past the end.
                i += 1;
                if(i>= data.Length){break;}
                b += data[i]; b -= b<<13 | b >> 19;
            }
            // Four bytes of a followed by four bytes of b form the 8-byte key DES needs, in
            // BitConverter's machine byte order.
            return new List<byte>(BitConverter.GetBytes(a)).Concat(BitConverter.GetBytes(b)).ToArray();
        }
    }
}
