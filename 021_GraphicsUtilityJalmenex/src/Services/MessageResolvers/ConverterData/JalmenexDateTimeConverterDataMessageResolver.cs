/*
 * Reads the date-time converter settings: storage format, clock template and human-readable flag.
 */
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

/// <summary>
/// Registered only for CLK_frm_DateTime. Plain time parameters use the separate time resolver.
/// </summary>
public class JalmenexDateTimeConverterDataMessageResolver()
    : JalmenexConverterDataMessageResolverBase<JalmenexDateTimeConverterDataDto>(JalmenexTypeDto.CLK_frm_DateTime)
{
    /// <summary>
    /// The storage format is cast by its numeric value from the DTO enum, so both enums must keep
    /// matching numbers. The clock template and the human-readable flag are copied unchanged.
    /// </summary>
    protected override JalmenexParameterConverterData Resolve(JalmenexDateTimeConverterDataDto converterData) =>
        new JalmenexDateTimeParameterConverterData(converterData.Size)
        {
            FormatStorageType = (JalmenexFormatStorageType)converterData.FormatStorageType,
            ClockTemplate = converterData.ClockTemplate,
            IsHumanReadableDate = converterData.IsHumanReadableDate
        };
}
