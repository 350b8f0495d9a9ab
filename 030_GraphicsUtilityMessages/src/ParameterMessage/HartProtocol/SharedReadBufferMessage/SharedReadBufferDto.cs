/*
 * Groups one buffer per HART read command: 0, 1, 2 and 15. Each slot starts as a new instance, so
 * its IsValid begins false.
 */
namespace GraphicsUtility.Messages.ParameterMessage.HartProtocol.SharedReadBufferMessage;

public class SharedReadBufferDto
{
    public Command0SharedBufferDto Command0BufferDto { get; set; } = new();
    public Command1SharedBufferDto Command1BufferDto { get; set; } = new();
    public Command2SharedBufferDto Command2BufferDto { get; set; } = new();

    public Command15SharedBufferDto Command15BufferDto { get; set; } = new();
}
