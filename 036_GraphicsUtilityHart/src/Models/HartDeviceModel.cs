/*
 * Hart device with short and long addresses and a per-device cache of command replies, all of
 * which must be set in an object initializer. Parsers write into that same cache instance during
 * reads.
 */
using System;
using Communication.HartLite;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.Hart.Models;

public class HartDeviceModel: DeviceModel
{
    public HartDeviceModel(Guid id, string deviceName, string userDeviceName) : base(id, deviceName, userDeviceName)
    {
    }

    public required Communication.HartLite.ShortAddress ShortAddress { get; init; }
    public required Communication.HartLite.LongAddress LongAddress { get; init; }
    public required SharedReadBuffer SharedReadBuffer { get; init; }
}
