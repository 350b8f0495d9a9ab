/*
 * A warning found while reading an archive; RequiresNotification asks the caller to also show it
 * as a notification.
 */
namespace GraphicsUtility.ArchiveProtocol.Models;

public record ArchiveDeviceWarning(WarningTypeEnum Type, bool RequiresNotification);
