/*
 * One named parameter value, tagged with the device it came from.
 */
namespace GraphicsUtility.App.Services.LogFileService;

public class ParameterInfo
{
    public string FullName { get; set; }
    public string Value { get; set; } = "";
    public string DeviceName { get; set; } = "[device name]";
}
