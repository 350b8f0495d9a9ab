/*
 * HART read commands, each matching a slot in the shared read buffer.
 */
namespace GraphicsUtility.Messages.ParameterMessage.HartProtocol;

public enum HartReadCommandDto
{
    Command0,
    Command1,
    Command2,
    Command15
}
