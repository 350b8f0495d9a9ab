/*
 * Base converter settings; holds only the byte size, fixed at construction.
 */
namespace GraphicsUtility.Jalmenex.Models.Converter;

public class JalmenexParameterConverterData(int size)
{
    public int Size { get; } = size;
}
