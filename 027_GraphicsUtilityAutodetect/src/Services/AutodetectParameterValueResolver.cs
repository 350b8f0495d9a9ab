/*
 * Reads one parameter of an Autodetect device over Modbus TCP: connects to the device's address and
 * port, reads the parameter's holding registers and converts their bytes with the converter of its
 * element type. The device lays its values out as little-endian bytes carried in register order,
 * high byte of each register first, so the bytes are passed on in the order they arrive. Any
 * failure is logged and returned as an error result carrying the parameter's default value.
 */
using System.Net.Sockets;
using GraphicsUtility.Autodetect.Exceptions;
using GraphicsUtility.Autodetect.Extensions;
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Autodetect.Services.Converters;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using Modbus.Device;
using Timeout = GraphicsUtility.Common.Constants.Timeout;

namespace GraphicsUtility.Autodetect.Services;

public class AutodetectParameterValueResolver(IEnumerable<IAutodetectConverter> converters) : IParameterValueResolver
{
    private const string _className = nameof(AutodetectParameterValueResolver);

    public bool CanResolveForDevice(DeviceModel deviceModel) => deviceModel is AutodetectDeviceModel;

    public async Task<GetParameterValueResult> GetValue(DeviceModel deviceModel, ParameterModel parameterModel)
    {
        try
        {
            var device = deviceModel.GetTypedDevice();
            var parameter = parameterModel.GetTypedParam();
            var converter = converters.FirstOrDefault(c => c.SupportedParameterType == parameter.ElementType)
                            ?? throw new AutodetectConverterNotFoundException(parameterModel);

            using var tcpClient = new TcpClient();
            using (var timeout = new CancellationTokenSource(Timeout.ModbusMasterTransportReadTimeout))
            {
                await tcpClient.ConnectAsync(deviceModel.GetAddress(), deviceModel.GetPort(), timeout.Token);
            }

            using var master = ModbusIpMaster.CreateIp(tcpClient);
            master.Transport.ReadTimeout = master.Transport.WriteTimeout = Timeout.ModbusMasterTransportReadTimeout;

            var registers = await master.ReadHoldingRegistersAsync(device.ModbusAddress, parameter.ModbusRegistry ?? 0, parameter.WordsLength);
            var rawValue = registers.SelectMany(r => new[] { (byte)(r >> 8), (byte)r }).ToArray();

            return new GetParameterValueResult(deviceModel.Id, parameterModel.Id, converter.Convert(rawValue, parameter));
        }
        catch (Exception e)
        {
            var response = new GetParameterValueResult(deviceModel.Id, parameterModel.Id, parameterModel.DefaultValue,
                GetParameterValueStatus.Error, e.Message);

            parameterModel.LogParameterException(e, _className, nameof(GetValue), new KeyValuePair<string, object?>("response", response));

            return response;
        }
    }
}
