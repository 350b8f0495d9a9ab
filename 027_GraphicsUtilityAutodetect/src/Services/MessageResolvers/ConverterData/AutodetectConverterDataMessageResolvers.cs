/*
 * Read the AutodetectConverterData section of a parameter message into converter data: decimal
 * with error codes for Float, fixed point, enum and string settings for their element types, and
 * the plain value type and length for every other type (asked last).
 */
using GraphicsUtility.Autodetect.Exceptions;
using GraphicsUtility.Autodetect.Extensions;
using GraphicsUtility.Autodetect.Models.ConverterData;
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol.ConverterData;
using GraphicsUtility.Messages.ParameterMessage.Common;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Autodetect.Services.MessageResolvers.ConverterData;

/// <summary>
/// A caller asks CanResolve first and calls Resolve only on a resolver that accepted the message;
/// Resolve throws when the converter data cannot be read.
/// </summary>
public interface IAutodetectConverterDataMessageResolver
{
    bool CanResolve(JToken parameterJObject);
    AutodetectConverterDataBase Resolve(JToken parameterJObject);
}

/// <summary>
/// A resolver bound to one element type, or to any when the type is null.
/// </summary>
public abstract class AutodetectConverterDataMessageResolverBase<TDto>(ElementTypeDto? elementType)
    : IAutodetectConverterDataMessageResolver where TDto : AutodetectConverterDataBaseDto
{
    /// <summary>
    /// A null type accepts every message. For example, an Enum message is accepted by both the enum
    /// resolver and the default one, and the enum data is kept only because the parameter resolver
    /// asks the default last.
    /// </summary>
    public bool CanResolve(JToken parameterJObject) => elementType is null || parameterJObject.GetParamType() == elementType;

    public AutodetectConverterDataBase Resolve(JToken parameterJObject)
    {
        // A null result from reading the converter section as TDto stops here with an exception
        // that holds the message and its element type.
        var convData = parameterJObject.GetConverterData<TDto>()
                       ?? throw new AutodetectConverterDataParseException(parameterJObject, parameterJObject.GetParamType());

        // The subclass maps only the DTO fields its converter data needs.
        return Create(convData);
    }

    protected abstract AutodetectConverterDataBase Create(TDto convData);
}

/// <summary>
/// It accepts any element type and keeps only the value type and data length, which is enough for
/// the converters that need no further settings.
/// </summary>
public class AutodetectDefaultConverterDataMessageResolver()
    : AutodetectConverterDataMessageResolverBase<AutodetectConverterDataBaseDto>(null)
{
    protected override AutodetectConverterDataBase Create(AutodetectConverterDataBaseDto convData)
        => new(convData.ValueType, convData.DataLength);
}

/// <summary>
/// Float parameters also carry the strings for their error codes.
/// </summary>
public class AutodetectDecimalWithErrorCodeConverterDataMessageResolver()
    : AutodetectConverterDataMessageResolverBase<AutodetectDecimalWithErrorCodeConverterDataDto>(ElementTypeDto.Float)
{
    protected override AutodetectConverterDataBase Create(AutodetectDecimalWithErrorCodeConverterDataDto convData)
        => new AutodetectDecimalWithErrorCodeConverterData(convData.ValueType, convData.DataLength)
        {
            ErrorCodeStringCollection = convData.ErrorCodeStringCollection,
        };
}

/// <summary>
/// Fixed-point parameters add the position of the decimal point.
/// </summary>
public class AutodetectFixPointConverterDataMessageResolver()
    : AutodetectConverterDataMessageResolverBase<AutodetectFixPointConverterDataDto>(ElementTypeDto.FixPoint)
{
    protected override AutodetectConverterDataBase Create(AutodetectFixPointConverterDataDto convData)
        => new AutodetectFixPointConverterData(convData.ValueType, convData.DataLength)
        {
            PointPosition = convData.PointPosition,
        };
}

/// <summary>
/// MinValue, MaxValue and Strings let the enum converter key the strings from MinValue onward. For
/// example, Min 2 and Max 4 with strings a, b, c and d give 2:a, 3:b and 4:c, and the extra string
/// is dropped.
/// </summary>
public class AutodetectEnumConverterDataMessageResolver()
    : AutodetectConverterDataMessageResolverBase<AutodetectEnumConverterDataDto>(ElementTypeDto.Enum)
{
    protected override AutodetectConverterDataBase Create(AutodetectEnumConverterDataDto convData)
        => new AutodetectEnumConverterData(convData.MinValue, convData.MaxValue, convData.Strings, convData.ValueType, convData.DataLength);
}

/// <summary>
/// String parameters add their locales.
/// </summary>
public class AutodetectStringConverterDataMessageResolver()
    : AutodetectConverterDataMessageResolverBase<AutodetectStringConverterDataDto>(ElementTypeDto.String)
{
    protected override AutodetectConverterDataBase Create(AutodetectStringConverterDataDto convData)
        => new AutodetectStringConverterData(convData.ValueType, convData.DataLength)
        {
            Locales = convData.Locales,
        };
}
