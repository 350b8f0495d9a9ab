/*
 * Contract for parsing converter settings out of JSON. CanResolve tests a token first, and Resolve
 * then builds the matching converter data object.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Modbus.Models.ConverterData;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Modbus.Services.MessageResolvers.ConverterData;

public interface IModbusConverterDataMessageResolver
{
    public bool CanResolve(JToken parameterJObject);
    public ModbusConverterDataBase Resolve(JToken parameterJObject);
}
