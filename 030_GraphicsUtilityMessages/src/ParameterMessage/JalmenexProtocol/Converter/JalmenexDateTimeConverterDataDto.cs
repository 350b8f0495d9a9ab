/*
 * Date-time converter: Bin or Bcd storage, plus a clock template byte and a human-readable date
 * flag.
 */
namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

public class JalmenexDateTimeConverterDataDto : JalmenexFormattedParameterConverterDataDto
{
    public byte ClockTemplate { get; set; }
    public bool IsHumanReadableDate { get; set; }
}
