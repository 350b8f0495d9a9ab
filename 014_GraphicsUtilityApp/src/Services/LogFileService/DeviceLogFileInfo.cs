/*
 * Identifies one device's log: the device name, when its log was started and how many rows it
 * holds so far.
 */
namespace GraphicsUtility.App.Services.LogFileService;

public class DeviceLogFileInfo
{
    public string DeviceName { get; set; } = string.Empty;

    public DateTime StartedAt { get; set; }

    public int Counter { get; set; }
}
