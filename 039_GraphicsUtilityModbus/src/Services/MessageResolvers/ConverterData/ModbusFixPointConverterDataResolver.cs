/*
 * Recognises fixed-point parameter descriptions in JSON and turns their ModbusConverterData
 * section into ModbusFixPointConverterData. Its PointPosition is what ModbusFixPointConverter
 * hands on together with the decoded integer.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.ModbusProtocol.ConverterData;
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models.ConverterData;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Modbus.Services.MessageResolvers.ConverterData;

public class ModbusFixPointConverterDataResolver : IModbusConverterDataMessageResolver
{
    private readonly ElementTypeDto _type = ElementTypeDto.FixPoint;
    
    /// <summary>
    /// Returns false when the description has no type at all; otherwise it compares the type with
    /// FixPoint.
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
        var convData = parameterJObject.GetConverterData<ModbusFixPointConverterDataDto>();

        // A missing ModbusConverterData section gives null here and is reported as a parse error
        // naming the token and its type.
        if (convData is null)
        {
            var paramType = parameterJObject.GetParamType();
            throw new ModbusConverterDataParseException(parameterJObject, paramType);
        }

        return new ModbusFixPointConverterData(convData.ValueType, convData.DataLength,
            convData.PointPosition);
    }
}
