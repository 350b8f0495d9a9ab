/*
 * Reads the size alone, for the integer and ASCII types, which need no other settings.
 */
using GraphicsUtility.Jalmenex.Models.Converter;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

namespace GraphicsUtility.Jalmenex.Services.MessageResolvers.ConverterData;

public class JalmenexDefaultConverterDataMessageResolver()
    : JalmenexConverterDataMessageResolverBase<JalmenexParameterConverterDataDto>(
        JalmenexTypeDto.U, JalmenexTypeDto.I, JalmenexTypeDto.ASCII)
{
    protected override JalmenexParameterConverterData Resolve(JalmenexParameterConverterDataDto converterData) =>
        new JalmenexParameterConverterData(converterData.Size);
}
