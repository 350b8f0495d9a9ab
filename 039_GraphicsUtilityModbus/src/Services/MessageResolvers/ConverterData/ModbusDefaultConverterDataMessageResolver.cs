/*
 * Fallback converter data for element types without their own settings (float, signed, unsigned,
 * dates, times, IP addresses): the value type and byte length of the ModbusConverterData section.
 * It accepts any parameter, so the parameter resolver asks it last.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models.ConverterData;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Modbus.Services.MessageResolvers.ConverterData;

public class ModbusDefaultConverterDataMessageResolver : IModbusConverterDataMessageResolver
{
    public bool CanResolve(JToken parameterJObject) => true;

    public ModbusConverterDataBase Resolve(JToken parameterJObject)
    {
        var convData = parameterJObject.GetConverterData<ModbusConverterDataBaseDto>();

        if (convData is null)
        {
            throw new ModbusConverterDataParseException(parameterJObject, parameterJObject.GetParamType());
        }

        return new ModbusConverterDataBase(convData.ValueType, convData.DataLength);
    }
}
