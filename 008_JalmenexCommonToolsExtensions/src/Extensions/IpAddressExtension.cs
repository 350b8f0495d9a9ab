using System.Net;

namespace Jalmenex.Common.Tools.Extensions
{
    public static class IpAddressExtension
    {
        /// <summary>
        /// Тот же адрес с заменённым последним байтом.
        /// </summary>
        public static IPAddress ChangeLastOctet(this IPAddress address, byte octet)
        {
            var bytes = address.GetAddressBytes();
            bytes[bytes.Length - 1] = octet;
            return new IPAddress(bytes);
        }
    }
}
