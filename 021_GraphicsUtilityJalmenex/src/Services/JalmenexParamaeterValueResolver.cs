/*
 * Reads one parameter value from a Jalmenex device over its serial port. GetValue takes the
 * device's shared port from the serial connection service, holds it for one request/reply exchange
 * of the library's protocol master, then converts the returned bytes with the first converter that
 * fits the parameter. Any failure is logged and returned as an error result carrying the
 * parameter's default value.
 */
using GraphicsUtility.Jalmenex.Exceptions;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models;
using GraphicsUtility.Jalmenex.Services.Converters;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.SerialConnection.Services;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using OwenioNet;
using LibraryAddressLengthType = OwenioNet.Types.AddressLengthType;

namespace GraphicsUtility.Jalmenex.Services;

public class JalmenexParamaeterValueResolver(
    ISerialConnectionService serialConnectionService,
    IEnumerable<IJalmenexConverter> converters) : IParameterValueResolver
{
    private const string _className = nameof(JalmenexParamaeterValueResolver);

    public bool CanResolveForDevice(DeviceModel deviceModel)
    {
        return deviceModel.GetTypedDevice() is not null;
    }

    public async Task<GetParameterValueResult> GetValue(DeviceModel deviceModel, ParameterModel parameterModel)
    {
        try
        {
            var jalmenexDevice = deviceModel.GetTypedDevice()!;
            var jalmenexParameter = parameterModel as JalmenexParameterModel
                                    ?? throw new IncorrectJalmenexParameterException(parameterModel);
            var converter = converters.FirstOrDefault(c => c.IsSatisfied(parameterModel))
                            ?? throw new IncorrectJalmenexParameterException(parameterModel);

            var rawValue = await ReadRawValue(deviceModel, jalmenexDevice, jalmenexParameter);
            var convertedValue = converter.Convert(rawValue, parameterModel);
            return new GetParameterValueResult(deviceModel.Id, parameterModel.Id, convertedValue);
        }
        catch (Exception e)
        {
            var response = new GetParameterValueResult(deviceModel.Id,
                                                       parameterModel.Id,
                                                       parameterModel.DefaultValue,
                                                       GetParameterValueStatus.Error,
                                                       e.Message);

            parameterModel.LogParameterException(e, _className, nameof(GetValue), new KeyValuePair<string, object?>("response", response));

            return response;
        }
    }

    /// <summary>
    /// The device address is the device's base address plus the parameter's channel index. The port
    /// is closed, and so handed to the next caller, whether or not the exchange succeeded.
    /// </summary>
    private async Task<byte[]> ReadRawValue(DeviceModel deviceModel, JalmenexDeviceModel device, JalmenexParameterModel parameter)
    {
        var connection = serialConnectionService.GetSerialPortConnection(deviceModel);
        try
        {
            await connection.OpenAsync();
            var master = JalmenexProtocolMaster.Create(connection.SerialPort);
            master.DisableLogging = true;
            master.Transport.ReadTimeout = Common.Constants.Timeout.JalmenexReadTimeout;
            var addressLengthType = device.AddressLengthType == AddressLengthType.Bits11
                ? LibraryAddressLengthType.ElevenSymbolsAddress
                : LibraryAddressLengthType.EightSymbolsAddress;

            return await Task.Run(() => master.JalmenexRead(device.Address + parameter.ChanelIndex, addressLengthType, parameter.Hash, parameter.Index));
        }
        finally
        {
            connection.Close();
        }
    }
}
