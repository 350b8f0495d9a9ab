/*
 * Time converter: Bin or Bcd storage plus a clock template byte.
 */
namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

public class JalmenexTimeParameterConverterDataDto : JalmenexFormattedParameterConverterDataDto
{
    public byte ClockTemplate { get; set; }
}
