/*
 * Converter settings that add a binary or BCD storage format to the size.
 */
namespace GraphicsUtility.Jalmenex.Models.Converter;

public class JalmenexFormattedParameterConverterData(int size) : JalmenexParameterConverterData(size)
{
    public JalmenexFormatStorageType FormatStorageType { get; set; }
}
