/*
 * Reads one parameter of a Modbus device: opens the device's link (TCP or serial), reads the
 * parameter's registers or bits with the reader of its read command, and converts the bytes with
 * the converter of its element type (the plain ModbusConverterBase when none is registered). Any
 * failure is logged and returned as an error result carrying the parameter's default value.
 */
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models;
using GraphicsUtility.Modbus.Services.Converters;
using GraphicsUtility.Modbus.Services.ModbusCommunicationResolvers;
using GraphicsUtility.Modbus.Services.Readers;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;

namespace GraphicsUtility.Modbus.Services;

public class ModbusParameterValueResolver(
    IEnumerable<IModbusCommunicationResolver> communicationResolvers,
    IEnumerable<IModbusReader> readers,
    IEnumerable<IModbusValueConverter> converters) : IParameterValueResolver
{
    private const string _className = nameof(ModbusParameterValueResolver);

    public bool CanResolveForDevice(DeviceModel deviceModel) => deviceModel is ModbusDeviceModel;

    public async Task<GetParameterValueResult> GetValue(DeviceModel deviceModel, ParameterModel parameterModel)
    {
        try
        {
            var device = deviceModel.GetTypedModbusDevice();
            var parameter = parameterModel.GetTypedParam();

            var reader = readers.FirstOrDefault(r => r.CanReadForParameter(parameter))
                         ?? throw new ModbusReaderNotFoundException(parameterModel, parameter.ModbusReadCommand);

            using var communication = communicationResolvers.First(r => r.IsForDevice(deviceModel)).GetModbusCommunication(deviceModel);
            await communication.Connect(deviceModel);

            var rawValue = await reader.ReadData(communication.GetModbusMaster(), device.ModbusAddress,
                parameter.ModbusAddress ?? 0, parameter.DataLength, parameter.IsLittleEndianWords, parameter.IsLittleEndian);

            var converter = converters.FirstOrDefault(c => c.IsSatisfied(parameter.ElementType))
                            ?? new ModbusConverterBase(parameter.ElementType);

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
