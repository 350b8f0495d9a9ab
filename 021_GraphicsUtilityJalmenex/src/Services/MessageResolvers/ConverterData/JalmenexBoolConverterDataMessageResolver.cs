/*
 * Reads the bool converter settings: the raw values for false and true.
 */
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

/// <summary>
/// Matches only JalmenexTypeDto.Bool, so the base CanResolve rejects every other Jalmenex type for
/// this resolver.
/// </summary>
public class JalmenexBoolConverterDataMessageResolver()
    : JalmenexConverterDataMessageResolverBase<JalmenexBoolParameterConverterDataDto>(JalmenexTypeDto.Bool)
{
    /// <summary>
    /// A new JalmenexBoolValue is built and the false and true raw values are copied into it one by
    /// one, so the model does not get the DTO's own BoolValue object. The size goes to the
    /// constructor.
    /// </summary>
    protected override JalmenexParameterConverterData Resolve(JalmenexBoolParameterConverterDataDto converterData) =>
        new JalmenexBoolParameterConverterData(converterData.Size)
        {
            BoolValue = new JalmenexBoolValue
            {
                FalseValue = converterData.BoolValue.FalseValue,
                TrueValue = converterData.BoolValue.TrueValue
            }
        };
}
