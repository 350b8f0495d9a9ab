/*
 * HART command 2 buffer: a validity flag plus two byte arrays, empty by default.
 */
namespace GraphicsUtility.Messages.ParameterMessage.HartProtocol.SharedReadBufferMessage;

public class Command2SharedBufferDto
{
    public bool IsValid { get; set; }
    public byte[] FixedCurrentValue { get; set; } = [];
    public byte[] PercentOfRange { get; set; } =[];
}
