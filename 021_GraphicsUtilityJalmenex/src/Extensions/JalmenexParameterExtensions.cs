/*
 * Helpers for reading Jalmenex parameter data from the host's models and from JSON. Model-side lookups
 * never fail on a non-Jalmenex parameter: they go through a fresh Jalmenex model with default settings.
 * JSON-side lookups read the ConvertDataDto and JalmenexType properties of a parameter token.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Jalmenex.Models;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Jalmenex.Extensions;

public static class JalmenexParameterExtensions
{
    private static JToken? GetConvertData(this JToken parameterJObject) =>
        parameterJObject["ConvertDataDto"];


    /// <summary>
    /// The new model gets default settings and Jalmenex type ASCII, so the typed settings lookups and
    /// converter matching still work.
    /// </summary>
    internal static JalmenexParameterModel GetTypedParam(this ParameterModel param) =>
        param as JalmenexParameterModel
        ?? new JalmenexParameterModel(param.Id, param.Name, param.ElementType, param.FullName);
    
    /// <summary>
    /// Returns null when the stored settings are not of type T; callers then supply their own
    /// defaults.
    /// </summary>
    internal static T? GetConverterData<T>(this ParameterModel parameterModel) where T : class
    {
        T? result = GetTypedParam(parameterModel).ConvertData as T;
        if (result is null)
        {
            result = default;
        }
        return result;
    }

    /// <summary>
    /// Returns default when the token has no ConvertDataDto property. Otherwise the property is
    /// deserialized with Json.NET, which can throw on data that does not fit T.
    /// </summary>
    internal static T? GetConverterData<T>(this JToken parameterJObject)
    {
        JToken? convertDataToken = GetConvertData(parameterJObject);
        if (convertDataToken is null)
        {
            return default;
        }

        var result = convertDataToken.ToObject<T>();
        return result;
    }

    internal static JalmenexTypeDto? GetJalmenexParamType(this JToken parameterJObject) =>
        parameterJObject.GetJObjectField<JalmenexTypeDto?>("JalmenexType");
}
