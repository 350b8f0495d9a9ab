using System;

namespace Configurer.CommonObjects.Exceptions
{
    /// <summary>
    /// Exception carrying the address of an offline device. Only the two-argument constructor also
    /// uses the address as Message.
    /// </summary>
    public class DeviceOfflineException : Exception
    {
        public DeviceOfflineException(string deviceAddress)
        {
            DeviceAddress = deviceAddress;
        }

        public DeviceOfflineException(string deviceAddress, Exception innerException) : base(deviceAddress, innerException)
        {
            DeviceAddress = deviceAddress;
        }

        public string DeviceAddress { get; private set; }
    }
}
