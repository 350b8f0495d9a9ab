/*
 * HART command 15 buffer: a validity flag; alarm selection, transfer function and unit codes as
 * single bytes; and upper range, lower range and damping values as byte arrays that start empty.
 */
namespace GraphicsUtility.Messages.ParameterMessage.HartProtocol.SharedReadBufferMessage;

public class Command15SharedBufferDto
{
    public bool IsValid { get; set; }
    public byte AlarmSelectionCode { get; set; }
    public byte TransferFunctionCode { get; set; }
    public byte PrimaryVariableUnit { get; set; }
    public byte[] PrimaryVariableUpperRangeValue { get; set; } = [];
    public byte[] PrimaryVariableLowerRangeValue { get; set; } = [];
    public byte[] PrimaryVariableDampingValue { get; set; } = [];
}
