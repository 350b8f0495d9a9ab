/*
 * Reads the enum converter settings: the display text of each raw number.
 */
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

/// <summary>
/// Serves JalmenexTypeDto.Enum alone.
/// </summary>
public class JalmenexEnumConverterDataResolver()
    : JalmenexConverterDataMessageResolverBase<JalmenexEnumConverterDataDto>(JalmenexTypeDto.Enum)
{
    /// <summary>
    /// PossibleValues is assigned as it stands, with no new collection built here. Only the size
    /// goes through the constructor.
    /// </summary>
    protected override JalmenexParameterConverterData Resolve(JalmenexEnumConverterDataDto converterData) =>
        new JalmenexEnumParameterConverterData(converterData.Size)
        {
            PossibleValues = converterData.PossibleValues
        };
}
