/*
 * Modbus TCP link for devices with TCP connection settings: each communication connects a new
 * TcpClient to the device's address and port and closes it when disposed.
 */
using System.Net.Sockets;
using Timeout = GraphicsUtility.Common.Constants.Timeout;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Models.Device;
using Modbus.Device;

namespace GraphicsUtility.Modbus.Services.ModbusCommunicationResolvers;

public class TcpModbusCommunicationResolver(IModbusService modbusService) : IModbusCommunicationResolver
{
    public bool IsForDevice(DeviceModel deviceModel) => deviceModel.DeviceConnectionSettings is TcpDeviceConnectionSettings;

    public IModbusCommunication GetModbusCommunication(DeviceModel deviceModel) => new TcpModbusCommunication(modbusService);
}

public class TcpModbusCommunication(IModbusService modbusService) : IModbusCommunication
{
    private readonly TcpClient _tcpClient = new();
    private IModbusMaster? _master;

    public async Task Connect(DeviceModel device)
    {
        // The connect attempt is cancelled after the Modbus transport read timeout, so a device
        // that never answers fails within that time; the cancellation exception reaches
        // ModbusParameterValueResolver, which logs it and returns an error result.
        using var timeout = new CancellationTokenSource(Timeout.ModbusMasterTransportReadTimeout);
        await _tcpClient.ConnectAsync(device.GetAddress(), device.GetPort(), timeout.Token);
        // The master is created only after the socket is connected, so GetModbusMaster keeps
        // throwing if ConnectAsync failed or was cancelled.
        _master = modbusService.GetModbusCommunication(_tcpClient);
    }

    public IModbusMaster GetModbusMaster() => _master ?? throw new InvalidOperationException("Not connected");

    public void Dispose()
    {
        // _master is still null when Connect failed, so only the client is released then; the
        // client is disposed in every case.
        _master?.Dispose();
        _tcpClient.Dispose();
    }
}
