/*
 * Message kinds exchanged between the configuration side and the chart window, plus a base that
 * tags each message and stamps its local creation time.
 */
namespace GraphicsUtility.Models;

public enum ConfigurerMessageType
{
    Parameter,
    UpdatedDevice,
    RemoveDevice,
    WindowSize,
    Start,
    Position,
    CloseChart,
    UpdateDeviceConnection,
    Parameters,
}

public class ConfigurerMessageBase(ConfigurerMessageType type)
{
    public ConfigurerMessageType ConfigurerMessageType { get; } = type;
    public DateTime Date { get; } = DateTime.Now;
}
