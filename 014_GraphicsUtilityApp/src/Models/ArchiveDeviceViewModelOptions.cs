/*
 * An immutable set of archive timing choices; every property is required, so each must be set at
 * construction.
 */
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App.Models;

public readonly struct ArchiveDeviceViewModelOptions
{
    public required bool UseArchiveTime { get; init; }
    public required FrequencyItem Frequency { get; init; }
    public required bool CanUseArchiveTime { get; init; }
    public required string StartTime { get; init; }
}
