using System;
using System.Collections.Generic;
using System.Net;

namespace Jalmenex.Common.Tools
{
    public static class IpHelper
    {
        /// <summary>
        /// Сравнивает два IPv4-адреса: 1, если первый больше, -1, если меньше, 0 при равенстве.
        /// </summary>
        public static int Compare(IPAddress first, IPAddress second)
        {
            return ToUInt(first).CompareTo(ToUInt(second));
        }

        /// <summary>
        /// Все адреса от start до end включительно; пусто, если start больше end.
        /// </summary>
        public static IEnumerable<IPAddress> GetIpRange(IPAddress start, IPAddress end)
        {
            var last = ToUInt(end);
            for (ulong i = ToUInt(start); i <= last; i++)
                yield return FromUInt((uint)i);
        }

        private static uint ToUInt(IPAddress address)
        {
            var bytes = address.GetAddressBytes();
            return (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
        }

        private static IPAddress FromUInt(uint value)
        {
            return new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }
    }
}
