/*
 * Converter base for formatted values, adding whether the format is stored as Bin or Bcd.
 */
namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

public class JalmenexFormattedParameterConverterDataDto : JalmenexParameterConverterDataDto
{
    public JalmenexFormatStorageTypeDto FormatStorageType { get; set; }
}

public enum JalmenexFormatStorageTypeDto
{
    Bin,
    Bcd,
}
