/*
 * Bool converter data holding a struct of two ushort values, one for false and one for true.
 */
namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

public class JalmenexBoolParameterConverterDataDto : JalmenexParameterConverterDataDto
{
    public JalmenexBoolValueDto BoolValue { get; set; }
}

public struct JalmenexBoolValueDto
{
    public ushort FalseValue { get; set; }
    public ushort TrueValue { get; set; }
}
