/*
 * Turns the raw bytes of an enumeration into an EnumParameterValue: the number is read signed with
 * the configured data length, and Strings name the values from MinValue up to MaxValue in order.
 */
using System.Diagnostics;
using GraphicsUtility.Autodetect.Exceptions;
using GraphicsUtility.Autodetect.Models.ConverterData;
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectEnumConverter : AutodetectConverterBase
{
    public AutodetectEnumConverter() : base(ElementType.Enum)
    {
    }

    public override EnumParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var typedParameter = GetTypedParameter(parameterModel);
        var converterData = typedParameter.AutodetectConverterData as AutodetectEnumConverterData
                            ?? throw new IncorrectAutodetectConverterDataException(typedParameter);

        var possibleValues = converterData.Strings
            .Take((int)Math.Max(0, converterData.MaxValue - converterData.MinValue + 1))
            .Select((text, index) => (Key: converterData.MinValue + index, Text: text))
            .ToDictionary(p => p.Key, p => p.Text);

        return new EnumParameterValue(rawValue.ToLong(converterData.DataLength), possibleValues);
    }
}
