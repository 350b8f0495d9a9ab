/*
 * Two contracts: a resolver tells through IsForDevice whether it fits a device and creates a
 * disposable communication. That communication connects to the device and hands out its Modbus
 * master.
 */
using GraphicsUtility.Models.Device;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.ModbusCommunicationResolvers;

public interface IModbusCommunication : IDisposable
{
    IModbusMaster GetModbusMaster();

    Task Connect(DeviceModel device);
}

public interface IModbusCommunicationResolver
{
    bool IsForDevice(DeviceModel deviceModel);
    IModbusCommunication GetModbusCommunication(DeviceModel deviceModel);
}
