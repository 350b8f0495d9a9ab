/*
 * Handles two jobs: reading a parameter definition from configurer data, and reading a parameter's
 * live value from a device. Both paths pick the first injected resolver whose check accepts the
 * input, so the order of registration decides which one wins when several match. GetParameter
 * throws on malformed input. GetParameterValue never lets an exception out and reports each
 * failure as an Error result instead.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services.Exceptions;
using GraphicsUtility.Services.Extensions;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Parameter;

public class ParameterService : IParameterService
{
    private readonly IEnumerable<IParameterMessageResolver> _parameterMessageResolvers;
    private readonly IEnumerable<IParameterValueResolver> _parameterValueResolvers;
    private const string _className = nameof(ParameterService);
    /// <summary>
    /// The parameters built by GetParameter, by the name of their device, for GetParameters.
    /// </summary>
    private readonly Dictionary<string, List<ParameterModel>> _deviceParameters = new();

    /// <summary>
    /// Both collections come from dependency injection and are searched again on every call.
    /// </summary>
    public ParameterService(IEnumerable<IParameterMessageResolver> parameterMessageResolvers, IEnumerable<IParameterValueResolver> parameterValueResolvers)
    {
        _parameterMessageResolvers = parameterMessageResolvers;
        _parameterValueResolvers = parameterValueResolvers;
    }

    public ParameterModel GetParameter(string configurerData)
    {
        // Invalid JSON makes JObject.Parse throw before any resolver is consulted.
        var configurerDataJObj = JObject.Parse(configurerData);

        JObject? paramMessageJObj = configurerDataJObj.GetParamMessage();
        JObject? deviceJObj = configurerDataJObj.GetDeviceMessage();
        // The parameter message is checked first, so input that lacks both messages reports a
        // ParameterParseException.
        if (paramMessageJObj == null)
        {
            throw new ParameterParseException(configurerDataJObj);
        }

        if (deviceJObj == null)
        {
            throw new DeviceParseException(configurerDataJObj);
        }

        // The resolver is picked by the device message, not by the parameter message, because
        // message resolvers are matched by device protocol.
        IParameterMessageResolver parameterResolver = _parameterMessageResolvers.FirstOrDefault(r => r.CanResolve(deviceJObj))
                                                      ?? throw new ParamResolverNotFoundException(paramMessageJObj);
        var parameterModel = parameterResolver.ResolveParameter(paramMessageJObj);
        // The default value is read from the raw message after resolving, so resolvers never
        // handle it themselves.
        parameterModel.DefaultValue = GetDefaultValue(paramMessageJObj, parameterModel);
        AddDeviceParameter(deviceJObj.GetJObjectField("DeviceName", string.Empty), parameterModel);
        return parameterModel;
    }

    /// <summary>
    /// A parameter built again with the same id replaces the earlier one.
    /// </summary>
    private void AddDeviceParameter(string deviceName, ParameterModel parameterModel)
    {
        lock (_deviceParameters)
        {
            var parameters = _deviceParameters.TryGetValue(deviceName, out var list) ? list : _deviceParameters[deviceName] = [];
            parameters.RemoveAll(p => p.Id == parameterModel.Id);
            parameters.Add(parameterModel);
        }
    }

    public List<ParameterModel> GetParameters(string deviceName)
    {
        lock (_deviceParameters)
        {
            return _deviceParameters.TryGetValue(deviceName, out var parameters) ? [..parameters] : [];
        }
    }

    /// <summary>
    /// A missing DefaultValue becomes "-". For Date and DateTime elements the text is parsed and
    /// written out again in the current culture, so the default appears in the local format. Text
    /// that DateTime.Parse cannot read throws FormatException, and GetParameter does not catch it.
    /// </summary>
    private static string GetDefaultValue(JObject paramJObj, ParameterModel parameterModel)
    {
        var value = paramJObj?.GetValue("DefaultValue")?.ToString() ?? "-";
        switch (parameterModel.ElementType)
        {
            case ElementType.DateTime:
            case ElementType.Date:
                if (paramJObj?.GetValue("DefaultValue") != null)
                    value = DateTime.Parse(value).ToString();
                break;
        }

        return value;
    }

    public async Task<GetParameterValueResult> GetParameterValue(DeviceModel deviceModel, ParameterModel parameterModel)
    {
        try
        {
            // Value resolvers are matched on the device model alone. The parameter is only passed
            // through to the resolver that was chosen.
            var paramValueResolver = _parameterValueResolvers.FirstOrDefault(r => r.CanResolveForDevice(deviceModel));
            if (paramValueResolver == null)
            {
                throw new ParameterValueServiceNotImplementedException(parameterModel);
            }

            LogExtensions.LogInfo(_className, nameof(GetParameterValue), $"resolver for parameter is {paramValueResolver.GetType()}, about to call {nameof(paramValueResolver.GetValue)}", deviceModel, parameterModel);
            var result = await paramValueResolver.GetValue(deviceModel, parameterModel);
            LogExtensions.LogInfo(_className, nameof(GetParameterValue), $"resolver for parameter is {paramValueResolver.GetType()}, value received from resolver", deviceModel, parameterModel, result);
            return result;
        }
        catch (Exception exception)
        {
            exception.LogException(_className, nameof(GetParameterValue), deviceModel, parameterModel);
            // Every failure, including the case where no resolver is found, becomes an Error
            // result with a zero value and the exception message. The result still carries the
            // device and parameter ids.
            var response = new GetParameterValueResult(deviceModel.Id, parameterModel.Id, new ParameterValueBase(0), GetParameterValueStatus.Error, exception.Message);
            return response;
        }
    }
}
