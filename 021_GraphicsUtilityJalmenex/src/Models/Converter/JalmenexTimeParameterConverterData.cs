/*
 * Time converter settings adding a clock template to size and format.
 */
namespace GraphicsUtility.Jalmenex.Models.Converter;

public class JalmenexTimeParameterConverterData(int size) : JalmenexFormattedParameterConverterData(size)
{
    public byte ClockTemplate { get; set; }
}
