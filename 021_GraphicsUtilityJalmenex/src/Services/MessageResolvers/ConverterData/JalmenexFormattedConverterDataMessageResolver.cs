/*
 * Reads the settings of the fixed-point types, which add only a binary or BCD storage format.
 */
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

/// <summary>
/// One resolver covers DEC_dot, DEC_dot_SGND and STORED_DOT, since all three read the same settings
/// DTO.
/// </summary>
public class JalmenexFormattedConverterDataMessageResolver()
    : JalmenexConverterDataMessageResolverBase<JalmenexFormattedParameterConverterDataDto>(
        JalmenexTypeDto.DEC_dot, JalmenexTypeDto.DEC_dot_SGND, JalmenexTypeDto.STORED_DOT)
{
    /// <summary>
    /// Only the size and the storage format are read. The format is cast by number, so the DTO and
    /// model enums need the same numeric values.
    /// </summary>
    protected override JalmenexParameterConverterData Resolve(JalmenexFormattedParameterConverterDataDto converterData) =>
        new JalmenexFormattedParameterConverterData(converterData.Size)
        {
            FormatStorageType = (JalmenexFormatStorageType)converterData.FormatStorageType
        };
}
