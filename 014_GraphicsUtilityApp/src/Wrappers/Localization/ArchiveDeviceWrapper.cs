/*
 * Names the archive's fixed fields (row number, computer time, measurement time) by their
 * ArchiveDevice resource keys, and gives each key's text in the current interface language, which
 * is how the fields are titled in the value logs.
 */
using System.Collections.Generic;
using ArchiveDevice = global::GraphicsUtility.App.Localization.ArchiveDevice;

namespace GraphicsUtility.App.Wrappers.Localization;

public static class ArchiveDeviceWrapper
{
    public const string NumberKey = nameof(ArchiveDevice.Number);

    public const string ComputerTimeKey = nameof(ArchiveDevice.ComputerTime);

    public const string MeasurementTimeKey = nameof(ArchiveDevice.MeasurementTime);

    public static IReadOnlyDictionary<string, string> LocalizationStringsDictionary => new Dictionary<string, string>
    {
        [NumberKey] = ArchiveDevice.Number,
        [ComputerTimeKey] = ArchiveDevice.ComputerTime,
        [MeasurementTimeKey] = ArchiveDevice.MeasurementTime
    };
}
