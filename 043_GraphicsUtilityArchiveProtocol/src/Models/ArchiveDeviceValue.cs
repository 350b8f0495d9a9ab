/*
 * One archive record: the computer time of day it was written at (null when the field is absent
 * or unreadable) and the parameter values in header order (null where a value is empty, missing
 * or not a number).
 */
namespace GraphicsUtility.ArchiveProtocol.Models;

public record ArchiveDeviceValue
{
    public TimeSpan? ComputerTime { get; init; }

    public required IReadOnlyCollection<double?> ParametersValues { get; init; }
}
