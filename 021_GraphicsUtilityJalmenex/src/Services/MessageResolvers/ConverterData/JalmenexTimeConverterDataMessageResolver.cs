/*
 * Reads the time converter settings: storage format and clock template.
 */
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

/// <summary>
/// Matches only CLK_frm_Time. Date-time parameters go to the date-time resolver.
/// </summary>
public class JalmenexTimeConverterDataMessageResolver()
    : JalmenexConverterDataMessageResolverBase<JalmenexTimeParameterConverterDataDto>(JalmenexTypeDto.CLK_frm_Time)
{
    /// <summary>
    /// The storage format is cast by number from the DTO enum. The clock template is copied
    /// unchanged, and no human-readable flag exists for this type.
    /// </summary>
    protected override JalmenexParameterConverterData Resolve(JalmenexTimeParameterConverterDataDto converterData) =>
        new JalmenexTimeParameterConverterData(converterData.Size)
        {
            FormatStorageType = (JalmenexFormatStorageType)converterData.FormatStorageType,
            ClockTemplate = converterData.ClockTemplate
        };
}
