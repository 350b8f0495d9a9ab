/*
 * Message with a device id and that device's device and user names.
 */
using System;

namespace GraphicsUtility.Messages.Device;

public class UpdatedDeviceMessageDto : ConfigurerMessageBaseDto
{
    public Guid DeviceId { get; set; }
    public string DeviceName { get; set; } = string.Empty;
    public string UserDeviceName { get; set; } = string.Empty;
}
