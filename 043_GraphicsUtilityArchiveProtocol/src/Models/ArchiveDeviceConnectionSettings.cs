/*
 * The connection of an archive device: a file, so there is no address.
 */
using GraphicsUtility.Models.Connection;

namespace GraphicsUtility.ArchiveProtocol.Models;

public class ArchiveDeviceConnectionSettings() : DeviceConnectionSettingsBase(ConnectionType.Archive, string.Empty);
