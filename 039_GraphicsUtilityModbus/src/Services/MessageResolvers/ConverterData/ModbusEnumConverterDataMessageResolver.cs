/*
 * Recognises parameter descriptions whose JSON type is Enum. For those it builds
 * ModbusEnumConverterData from their ModbusConverterData section, carrying the value type, data
 * length and the table of possible values that ModbusEnumConverter later pairs with decoded
 * numbers.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models.ConverterData;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Modbus.Services.MessageResolvers.ConverterData;

public class ModbusEnumConverterDataMessageResolver : IModbusConverterDataMessageResolver
{
    private readonly ElementTypeDto _type = ElementTypeDto.Enum;
    
    /// <summary>
    /// True only when the description declares a type and that type is Enum; a missing type never
    /// matches.
    /// </summary>
    public bool CanResolve(JToken parameterJObject)
    {
        var paramType = parameterJObject.GetParamType();
        if (paramType is null)
        {
            return false;
        }

        return paramType == _type;
    }

    public ModbusConverterDataBase Resolve(JToken parameterJObject)
    {
        var convData = parameterJObject.GetConverterData<ModbusEnumConverterDataDto>();

        // Resolve does not check the type again, so a description without the section fails here
        // with the token and its type.
        if (convData is null)
        {
            var paramType = parameterJObject.GetParamType();
            throw new ModbusConverterDataParseException(parameterJObject, paramType);
        }

        return new ModbusEnumConverterData(convData.ValueType, convData.DataLength,
            convData.PossibleValues);
    }
}
