/*
 * Base autodetect converter data: an int length and a value type name.
 */
namespace GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol.ConverterData;

public class AutodetectConverterDataBaseDto
{
    public int DataLength { get; set; }
    public string ValueType { get; set; } = string.Empty;
}
