/*
 * Reads the float converter settings: error-code texts and the timestamp and error-code flags.
 */
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

/// <summary>
/// Used only for JalmenexTypeDto.Float. Messages without converter data get the float DTO's own
/// defaults.
/// </summary>
public class JalmenexFloatConverterDataMessageResolver()
    : JalmenexConverterDataMessageResolverBase<JalmenexFloatConverterDataDto>(JalmenexTypeDto.Float)
{
    /// <summary>
    /// The error-code strings and both flags are copied straight across. Nothing checks them
    /// against each other or against the size.
    /// </summary>
    protected override JalmenexParameterConverterData Resolve(JalmenexFloatConverterDataDto converterData) =>
        new JalmenexFloatParameterConverterData(converterData.Size)
        {
            Strings = converterData.Strings,
            HasTimestamp = converterData.HasTimestamp,
            WithErrorCode = converterData.WithErrorCode
        };
}
