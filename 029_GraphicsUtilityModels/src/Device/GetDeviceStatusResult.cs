/*
 * Outcome of checking whether a device is online, with request start and end times and a message.
 */
namespace GraphicsUtility.Models.Device;

public enum DeviceStatus
{
    Online,
    Offline,
}

public class GetDeviceStatusResult
{
    public GetDeviceStatusResult(DeviceStatus deviceStatus, DateTime requestSatrtDate, DateTime requestEndDate, string message)
    {
        RequestSatrtDate = requestSatrtDate;
        RequestEndDate = requestEndDate;
        Message = message;
        DeviceStatus = deviceStatus;
    }

    /// <summary>
    /// Leaves the status at the enum's first member, Online, with an empty message until SetStatus
    /// or SetMessage is called.
    /// </summary>
    public GetDeviceStatusResult(DateTime requestSatrtDate, DateTime requestEndDate)
    {
        RequestSatrtDate = requestSatrtDate;
        RequestEndDate = requestEndDate;
        Message = string.Empty;
    }

    public DateTime RequestSatrtDate { get; }
    public DateTime RequestEndDate { get; }
    public string Message { get; private set; }
    private DeviceStatus DeviceStatus { get; set; }

    public void SetStatus(DeviceStatus deviceStatus)
    {
        this.DeviceStatus = deviceStatus;
        // Overwrites any earlier message with the status name, so SetMessage must come after
        // SetStatus to keep custom text.
        Message = deviceStatus.ToString();
    }

    public void SetMessage(string message)
    {
        Message = message;
    }

    public bool IsOnline() => this.DeviceStatus == DeviceStatus.Online;
    public bool IsOffline() => this.DeviceStatus == DeviceStatus.Offline;
}
