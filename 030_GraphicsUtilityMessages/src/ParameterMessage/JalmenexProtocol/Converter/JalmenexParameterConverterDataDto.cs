/*
 * Root of the JALMENEX converter data hierarchy, carrying only a size.
 */
namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

public class JalmenexParameterConverterDataDto
{
    public int Size { get; set; }
}
