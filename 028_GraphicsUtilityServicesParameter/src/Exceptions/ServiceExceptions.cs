/*
 * Errors of the services: a message that cannot be read, no resolver for a parameter message, no
 * value resolver for a device. Each message names the data it failed on.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Exceptions;
using GraphicsUtility.Models.Parameters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Exceptions;

public class ParameterParseException : GraphicsUtilityExceptionBase
{
    public ParameterParseException(JObject message) : base($"Parameter message can not be parsed: {message.ToString(Formatting.None)}")
    {
    }

    public ParameterParseException(JObject message, DeviceProtocolDto deviceProtocol)
        : base($"Parameter message of protocol {deviceProtocol} can not be parsed: {message.ToString(Formatting.None)}")
    {
    }
}

public class DeviceParseException(JObject message)
    : GraphicsUtilityExceptionBase($"Device message can not be parsed: {message.ToString(Formatting.None)}");

public class ParamResolverNotFoundException(JObject message)
    : GraphicsUtilityExceptionBase($"No resolver found for parameter message: {message.ToString(Formatting.None)}");

public class ParameterValueServiceNotImplementedException(ParameterModel parameterModel)
    : GraphicsUtilityExceptionBase($"No value resolver found for parameter {parameterModel.Name} ({parameterModel.Id})");
