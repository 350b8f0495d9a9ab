/*
 * A device rebuilt from an archive file: it has a name and no user name.
 */
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.ArchiveProtocol.Models;

public class ArchiveDeviceModel(Guid id, string deviceName) : DeviceModel(id, deviceName, string.Empty);
