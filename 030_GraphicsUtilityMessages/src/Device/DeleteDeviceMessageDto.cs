/*
 * Message naming the devices to delete by id; the set ignores duplicate ids.
 */
using System;
using System.Collections.Generic;

namespace GraphicsUtility.Messages.Device;

public class DeleteDeviceMessageDto : ConfigurerMessageBaseDto
{
    public HashSet<Guid> DeviceIds { get; set; } = [];
}
