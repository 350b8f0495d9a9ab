/*
 * Base for every message, whose type tag names the derived message; if unset, it reads as
 * Parameter, the enum's zero member.
 */
namespace GraphicsUtility.Messages;

public class ConfigurerMessageBaseDto
{
    public ConfigurerMessageTypeDto ConfigurerMessageType { get; set; }
}

public enum ConfigurerMessageTypeDto
{
    Parameter,
    UpdatedDevice,
    RemoveDevice,
    WindowSize,
    Start,
    Position,
    CloseChart,
    UpdateDeviceConnection,
    AddParameters,
    Undefined = -1
}
