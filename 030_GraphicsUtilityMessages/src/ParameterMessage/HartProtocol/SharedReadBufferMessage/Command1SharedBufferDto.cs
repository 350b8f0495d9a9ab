/*
 * HART command 1 buffer: a validity flag, a unit byte and a value byte array that starts empty.
 */
namespace GraphicsUtility.Messages.ParameterMessage.HartProtocol.SharedReadBufferMessage;

public class Command1SharedBufferDto { 
    public bool IsValid { get; set; }
    public byte PrimaryVariableUnit { get; set; }
    public byte[] PrimaryVariableValue { get; set; } = [];
}
