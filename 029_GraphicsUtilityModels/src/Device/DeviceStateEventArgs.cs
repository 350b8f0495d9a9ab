/*
 * Event data for a device request: device id and name, which stay settable, plus fixed request
 * start and end times and the inherited creation time.
 */
using GraphicsUtility.Models.Events;

namespace GraphicsUtility.Models.Device;

public class DeviceStateEventArgs : EventArgsBase
{
    public Guid DeviceId { get; set; }
    public string DeviceName { get; set; }
    public DateTime RequestStartDate { get; }
    public DateTime RequesEndDate { get; }

    public DeviceStateEventArgs(Guid deviceId, string deviceName, DateTime requestStartDate, DateTime requesEndDate)
    {
        this.DeviceName = deviceName;
        this.RequestStartDate = requestStartDate;
        this.RequesEndDate = requesEndDate;
        this.DeviceId = deviceId;
    }
}
