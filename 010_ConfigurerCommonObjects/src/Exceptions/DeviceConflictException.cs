/*
 * Exception carrying the address of a device in conflict. Only the two-argument constructor also
 * uses the address as Message. The one-argument constructor leaves the default message.
 */
using System;

namespace Configurer.CommonObjects.Exceptions
{
    public class DeviceConflictException : Exception
    {
        public DeviceConflictException(string deviceAddress)
        {
            DeviceAddress = deviceAddress;
        }

        public DeviceConflictException(string deviceAddress, Exception innerException) : base(deviceAddress, innerException)
        {
            DeviceAddress = deviceAddress;
        }

        public string DeviceAddress { get; private set; }
    }
}
