/*
 * Turns a JSON parameter message into a ParameterModel; chosen by the protocol of the device
 * message.
 */
using GraphicsUtility.Models.Parameters;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Parameter;

public interface IParameterMessageResolver
{
    bool CanResolve(JObject deviceMessageJObj);
    ParameterModel ResolveParameter(JObject parameterMessageJObj);
}
