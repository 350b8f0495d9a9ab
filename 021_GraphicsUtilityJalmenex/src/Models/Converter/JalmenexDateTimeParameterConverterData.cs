/*
 * Date-time converter settings: clock template and human-readable-date flag on top of size and
 * format.
 */
namespace GraphicsUtility.Jalmenex.Models.Converter;

public class JalmenexDateTimeParameterConverterData(int size) : JalmenexFormattedParameterConverterData(size)
{
    public byte ClockTemplate { get; init; }
    public bool IsHumanReadableDate { get; init; }
}
