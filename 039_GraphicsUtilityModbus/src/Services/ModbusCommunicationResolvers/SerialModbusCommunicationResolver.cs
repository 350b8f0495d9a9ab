/*
 * Modbus RTU link for devices with serial connection settings: the port comes from the shared
 * ISerialConnectionService, is held (opened and locked) from Connect until Dispose, and is never
 * disposed here, because other devices on the same port reuse it.
 */
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Models.Device;
using GraphicsUtility.SerialConnection.Services;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.ModbusCommunicationResolvers;

public class SerialModbusCommunicationResolver(IModbusService modbusService, ISerialConnectionService serialConnectionService)
    : IModbusCommunicationResolver
{
    public bool IsForDevice(DeviceModel deviceModel) => deviceModel.DeviceConnectionSettings is SerialDeviceConnectionSettings;

    public IModbusCommunication GetModbusCommunication(DeviceModel deviceModel)
        => new SerialModbusCommunication(modbusService, serialConnectionService);
}

public class SerialModbusCommunication(IModbusService modbusService, ISerialConnectionService serialConnectionService)
    : IModbusCommunication
{
    private ConcurrentSerialPort? _port;
    private IModbusMaster? _master;

    public async Task Connect(DeviceModel device)
    {
        var port = serialConnectionService.GetSerialPortConnection(device);
        try
        {
            await port.OpenAsync();
        }
        catch
        {
            // OpenAsync took the port's lock before the port failed to open: give it back.
            port.Close();
            throw;
        }

        _port = port;
        _master = modbusService.GetModbusCommunication(port.SerialPort);
    }

    public IModbusMaster GetModbusMaster() => _master ?? throw new InvalidOperationException("Not connected");

    public void Dispose()
    {
        // The master is not disposed: that would dispose the shared SerialPort.
        _port?.Close();
        _port = null;
    }
}
