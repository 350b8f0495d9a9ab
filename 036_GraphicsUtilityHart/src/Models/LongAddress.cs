/*
 * Holds long-address fields as freely settable bytes; nothing checks their values or lengths.
 */
using System;

namespace GraphicsUtility.Hart.Models
{
    public class LongAddress
    {
        public byte CurrentAddressIndex { get; set; }
        public byte ManufacturerIdentificationCode { get; set; }
        public byte ManufacturerDeviceTypeCode { get; set; }
        /// <summary>
        /// Defaults to an empty array, so it is not null unless set so.
        /// </summary>
        public byte[] DeviceIdentificationNumber { get; set; } = Array.Empty<byte>();
    }
}
