/*
 * Reads an archive file: the CSV value log the program writes per device (fields separated by ';').
 * The first line holds the field names: the record number, computer time and measurement time
 * fields are found by the titles the localizator gives them; every other field is a parameter.
 * Each further line is a record. A record is valid when its number field is an integer; the
 * records from the first to the last valid one are read, and a record with fewer fields than the
 * header is a cut record whose missing values read as null. The computer time ("dd.MM.yyyy
 * HH:mm:ss.fff", as logged) gives the record's time of day; archive time can be used only when
 * every record read has one. The stream is read once per call and disposed with the parser.
 */
using System.Globalization;
using GraphicsUtility.ArchiveProtocol.Exceptions;
using GraphicsUtility.ArchiveProtocol.Models;

namespace GraphicsUtility.ArchiveProtocol.Services;

public class ArchiveDeviceStreamParser : IDisposable
{
    /// <summary>
    /// At most this many parameters are read from an archive, as many as the chart can show.
    /// </summary>
    public const int MaxParametersCount = 10;

    /// <summary>
    /// A chart needs two points.
    /// </summary>
    private const int MinRecordsCount = 2;

    private const char Separator = ';';

    private static readonly string[] ComputerTimeFormats =
    [
        "dd.MM.yyyy HH:mm:ss.fff", "dd.MM.yyyy HH:mm:ss", "HH:mm:ss.fff", "HH:mm:ss"
    ];

    private readonly StreamReader _reader;
    private readonly ArchiveDeviceLocalizator _localizator;

    public ArchiveDeviceStreamParser(Stream stream, ArchiveDeviceLocalizator localizator)
    {
        _reader = new StreamReader(stream);
        _localizator = localizator;
    }

    public async Task<ArchiveDeviceMetadata> GetArchiveDeviceMetadataAsync()
    {
        var header = await ReadHeaderAsync();

        var numberColumn = IndexOf(header, _localizator.NumberKey);
        var computerTimeColumn = IndexOf(header, _localizator.ComputerTimeKey);
        var measurementTimeColumn = IndexOf(header, _localizator.MeasurementTimeKey);

        var parameterColumns = Enumerable.Range(0, header.Length)
            .Where(i => i != numberColumn && i != computerTimeColumn && i != measurementTimeColumn)
            .ToList();

        if (numberColumn < 0 || parameterColumns.Count == 0)
        {
            throw new ArchiveDeviceInvalidFieldsException(
                $"The archive header \"{string.Join(Separator, header)}\" lacks the number field or parameter names");
        }

        parameterColumns = parameterColumns.Take(MaxParametersCount).ToList();

        var rows = new List<string[]>();
        while (await _reader.ReadLineAsync() is { } line)
        {
            rows.Add(line.Split(Separator));
        }

        var firstValidRow = rows.FindIndex(r => IsValid(r, numberColumn)) + 1;
        var lastValidRow = rows.FindLastIndex(r => IsValid(r, numberColumn)) + 1;

        if (firstValidRow == 0 || lastValidRow - firstValidRow + 1 < MinRecordsCount)
        {
            throw new ArchiveDeviceInvalidSizeException(
                $"The archive holds {lastValidRow - firstValidRow + 1} records, at least {MinRecordsCount} are needed");
        }

        var warnings = new List<ArchiveDeviceWarning>();
        var recordsRange = rows.Skip(firstValidRow - 1).Take(lastValidRow - firstValidRow + 1).ToList();

        var canUseArchiveTime = computerTimeColumn >= 0 &&
                                recordsRange.All(r => ParseComputerTime(r, computerTimeColumn) is not null);
        if (computerTimeColumn >= 0 && !canUseArchiveTime)
        {
            warnings.Add(new ArchiveDeviceWarning(WarningTypeEnum.InvalidComputerTime, true));
        }

        if (rows.Any(r => r.Length < header.Length))
        {
            warnings.Add(new ArchiveDeviceWarning(WarningTypeEnum.CutRecord, false));
        }

        return new ArchiveDeviceMetadata
        {
            FirstValidRow = firstValidRow,
            LastValidRow = lastValidRow,
            ParametersCount = parameterColumns.Count,
            ParameterNames = parameterColumns.Select(i => header[i]).ToList(),
            CanUseArchiveTime = canUseArchiveTime,
            Warnings = warnings,
            NumberColumn = numberColumn,
            ComputerTimeColumn = computerTimeColumn,
            ParameterColumns = parameterColumns,
        };
    }

    /// <summary>
    /// Reads the records from metadata.FirstValidRow to metadata.LastValidRow, the metadata having
    /// come from a file of the same contents.
    /// </summary>
    public async Task<IReadOnlyCollection<ArchiveDeviceValue>> GetDeviceValuesAsync(ArchiveDeviceMetadata metadata)
    {
        await ReadHeaderAsync();

        var values = new List<ArchiveDeviceValue>(metadata.LastValidRow - metadata.FirstValidRow + 1);
        var rowNumber = 0;
        while (await _reader.ReadLineAsync() is { } line && ++rowNumber <= metadata.LastValidRow)
        {
            if (rowNumber < metadata.FirstValidRow)
            {
                continue;
            }

            var fields = line.Split(Separator);
            values.Add(new ArchiveDeviceValue
            {
                ComputerTime = ParseComputerTime(fields, metadata.ComputerTimeColumn),
                ParametersValues = metadata.ParameterColumns.Select(i => ParseValue(fields, i)).ToList(),
            });
        }

        return values;
    }

    public void Dispose()
    {
        _reader.Dispose();
    }

    private async Task<string[]> ReadHeaderAsync()
    {
        var line = await _reader.ReadLineAsync();
        if (string.IsNullOrWhiteSpace(line) || !line.Contains(Separator))
        {
            throw new InvalidArchiveDeviceException("The file does not begin with an archive header");
        }

        return line.Split(Separator).Select(f => f.Trim()).ToArray();
    }

    private int IndexOf(string[] header, string key) =>
        Array.FindIndex(header, f => string.Equals(f, _localizator.GetFieldName(key), StringComparison.OrdinalIgnoreCase));

    private static bool IsValid(string[] fields, int numberColumn) =>
        numberColumn < fields.Length &&
        long.TryParse(fields[numberColumn].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out _);

    private static TimeSpan? ParseComputerTime(string[] fields, int column) =>
        column >= 0 && column < fields.Length &&
        DateTime.TryParseExact(fields[column].Trim(), ComputerTimeFormats, CultureInfo.InvariantCulture,
            DateTimeStyles.None, out var dateTime)
            ? dateTime.TimeOfDay
            : null;

    /// <summary>
    /// Reads a number with a point or a comma as decimal separator ("1.5" and "1,5").
    /// </summary>
    private static double? ParseValue(string[] fields, int column) =>
        column < fields.Length &&
        double.TryParse(fields[column].Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture,
            out var value)
            ? value
            : null;
}
