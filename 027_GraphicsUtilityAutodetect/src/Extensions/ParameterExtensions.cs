/*
 * Helpers for parameter descriptions. They read the AutodetectConverterData node from a JSON token
 * and deserialize it with Newtonsoft.Json into the requested converter data type, and they bring
 * any parameter model to its autodetect form.
 */
using System.Diagnostics.Contracts;
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Models.Parameters;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Autodetect.Extensions;

public static class ParameterExtensions
{
    /// <summary>
    /// Returns default when the token has no AutodetectConverterData property. Otherwise ToObject
    /// maps the node onto T, and properties the node lacks keep the values T's constructor gives
    /// them.
    /// </summary>
    internal static T? GetConverterData<T>(this JToken parameterJObject)
    {
        var converterDataObj = GetConvertData(parameterJObject);
        if (converterDataObj == null)
        {
            return default(T?);
        }

        var converterData = converterDataObj.ToObject<T>();
        return converterData;
    }
    
    
    internal static JToken? GetConvertData(this JToken parameterJObject) => parameterJObject["AutodetectConverterData"];

    /// <summary>
    /// An autodetect model is returned as it is, untrimmed. Any other model is replaced by a new
    /// one with the same id, name, element type and trimmed full name, register 0 and length 0; its
    /// converter data is then the empty default.
    /// </summary>
    internal static AutodetectParameterModel GetTypedParam(this ParameterModel param)
    {
        var tparam = param as AutodetectParameterModel;

        if (param is not AutodetectParameterModel)
        {
            tparam = new AutodetectParameterModel(param.Id,
                                                  param.Name,
                                                  param.ElementType,
                                                  param.FullName.Trim())
                     {
                         ModbusRegistry = 0,
                         WordsLength = 0,
                     };
        }

        return tparam;
    }
}
