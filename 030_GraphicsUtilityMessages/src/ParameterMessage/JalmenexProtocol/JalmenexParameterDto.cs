/*
 * JALMENEX parameter: channel index, optional index, JALMENEX value type, data length and hash, plus
 * converter data that starts as the base class and may hold any derived converter, such as enum,
 * float, bool or date-time. Nothing here keeps JalmenexType and the converter subclass in step.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;

namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;

public class JalmenexParameterDto : ParameterDto
{
    public int ChanelIndex { get; set; }
    public ushort? Index { get; set; }
    public JalmenexTypeDto JalmenexType { get; set; }
    public int DataLength { get; set; }
    public string Hash { get; set; } = string.Empty;
    public JalmenexParameterConverterDataDto ConvertDataDto { get; set; } = new();
}

public enum JalmenexTypeDto
{
    Float,
    STORED_DOT,
    DEC_dot,
    DEC_dot_SGND,
    Bool,
    Enum,
    U,
    I,
    CLK_frm_DateTime,
    CLK_frm_Time,
    ASCII
}
