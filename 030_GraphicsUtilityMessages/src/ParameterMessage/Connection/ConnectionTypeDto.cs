/*
 * Kinds of device link: Serial, which is the zero default, or Tcp.
 */
namespace GraphicsUtility.Messages.ParameterMessage.Connection;

public enum ConnectionTypeDto
{
    Serial,
    Tcp
}
