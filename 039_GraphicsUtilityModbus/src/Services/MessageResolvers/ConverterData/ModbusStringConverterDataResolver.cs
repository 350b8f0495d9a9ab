/*
 * Recognises string parameter descriptions and builds ModbusStringConverterData from their
 * ModbusConverterData section. ModbusStringConverter later passes its Table to
 * Encoding.GetEncoding as the code page for decoding register bytes.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models.ConverterData;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Modbus.Services.MessageResolvers.ConverterData;

public class ModbusStringConverterDataResolver : IModbusConverterDataMessageResolver
{
    private readonly ElementTypeDto _type = ElementTypeDto.String;

    /// <summary>
    /// Matches only descriptions whose declared type is String; no declared type means no match.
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
        var convData = parameterJObject.GetConverterData<ModbusStringConverterDataDto>();
        // Without a ModbusConverterData section no converter data can be built, so parsing stops
        // with an exception carrying the token and its type.
        if (convData is null)
        {
            var paramType = parameterJObject.GetParamType();
            throw new ModbusConverterDataParseException(parameterJObject, paramType);
        }

        return new ModbusStringConverterData(convData.ValueType, convData.DataLength, convData.Table);
    }
}
