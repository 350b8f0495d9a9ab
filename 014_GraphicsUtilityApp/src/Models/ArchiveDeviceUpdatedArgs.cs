/*
 * Message-bus payload: an archive device's points were retimed; MinDate is the earliest date they
 * now start at.
 */
namespace GraphicsUtility.App.Models;

public class ArchiveDeviceUpdatedArgs
{
    public DateTime MinDate { get; init; }
}
