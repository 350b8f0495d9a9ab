/*
 * Reads conversion settings from parameter JSON and from parameter models. The JSON path
 * deserialises the ModbusConverterData property into a requested DTO. The model path casts a
 * parameter to ModbusParameterModel and checks the type of its converter data, throwing on a
 * mismatch.
 */
using GraphicsUtility.Modbus.Models;
using GraphicsUtility.Models.Parameters;
using Newtonsoft.Json.Linq;
using GraphicsUtility.Modbus.Exceptions;

namespace GraphicsUtility.Modbus.Extensions;

public static class ParameterExtensions
{
    internal static T? GetConverterData<T>(this JToken parameterJObject)
    {
        var convertData = GetConvertData(parameterJObject);
        
        if (convertData is null)
        {
            // A missing section returns default, which the resolvers turn into a parse exception.
            return default;
        }

        var convertDataActual = convertData.ToObject<T>();

        return convertDataActual;
    }

    private static JToken? GetConvertData(this JToken parameterJObject)
    {
        return parameterJObject["ModbusConverterData"];
    }

    internal static ModbusParameterModel GetTypedParam(this ParameterModel param)
    {
        var typedParam = param as ModbusParameterModel;

        // A non-Modbus parameter is replaced by a new ModbusParameterModel with the same id, name,
        // type and full name but default converter data, so a later typed lookup throws.
        typedParam ??= new ModbusParameterModel(param.Id, param.Name, param.ElementType, param.FullName);

        return typedParam;
    }

    internal static T? GetTypedConverterData<T>(this ParameterModel parameterModel)
        where T : class
    {
        var typedParam = parameterModel.GetTypedParam();

        // Overload resolution picks the private ModbusParameterModel overload here because it is
        // more specific, so this method does not call itself.
        var data = GetTypedConverterData<T>(typedParam);

        return data;
    }

    private static T? GetTypedConverterData<T>(this ModbusParameterModel modbusParameterModel)
        where T : class
    {
        // Throws IncorrectModbusConverterData instead of returning null, so callers always get
        // matching data.
        if (modbusParameterModel.ModbusConverterData is not T data)
        {
            throw new IncorrectModbusConverterData(modbusParameterModel);
        }

        return data;
    }
}
