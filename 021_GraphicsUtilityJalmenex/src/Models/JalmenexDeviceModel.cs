/*
 * Device model for the Jalmenex protocol, extended with the device address and the width of that
 * address.
 */
using System;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.Jalmenex.Models;

public class JalmenexDeviceModel : DeviceModel
{
    public JalmenexDeviceModel(Guid id, string deviceName, string userDeviceName) 
        : base(id, deviceName, userDeviceName)
    {
    }

    public int Address { get; init; } = 0;

    public AddressLengthType AddressLengthType { get; init; }
}
