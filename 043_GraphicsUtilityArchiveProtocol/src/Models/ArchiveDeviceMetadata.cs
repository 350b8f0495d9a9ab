/*
 * What a first pass over an archive file found: the first and last valid record (numbered from 1
 * after the header line, both inclusive), the parameters that are read (at most
 * ArchiveDeviceStreamParser.MaxParametersCount) and their names, whether the computer time of
 * every record in that range can place it on the chart, and the warnings.
 */
namespace GraphicsUtility.ArchiveProtocol.Models;

public class ArchiveDeviceMetadata
{
    public required int FirstValidRow { get; init; }

    public required int LastValidRow { get; init; }

    public required int ParametersCount { get; init; }

    public required IReadOnlyList<string> ParameterNames { get; init; }

    public required bool CanUseArchiveTime { get; init; }

    public required IReadOnlyCollection<ArchiveDeviceWarning> Warnings { get; init; }

    /// <summary>Column of the record number in the header.</summary>
    public required int NumberColumn { get; init; }

    /// <summary>Column of the computer time in the header, or -1.</summary>
    public required int ComputerTimeColumn { get; init; }

    /// <summary>Columns of the read parameters in the header, in order.</summary>
    public required IReadOnlyList<int> ParameterColumns { get; init; }
}
