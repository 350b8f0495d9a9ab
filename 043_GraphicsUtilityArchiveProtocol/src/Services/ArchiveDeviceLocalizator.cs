/*
 * Names the archive's fixed fields: the resource keys of the record number, computer time and
 * measurement time fields, and a dictionary from each key to the text that heads its column.
 */
namespace GraphicsUtility.ArchiveProtocol.Services;

public class ArchiveDeviceLocalizator(
    string numberKey,
    string computerTimeKey,
    string measurementTimeKey,
    IReadOnlyDictionary<string, string> localizationStringsDictionary)
{
    public string NumberKey { get; } = numberKey;

    public string ComputerTimeKey { get; } = computerTimeKey;

    public string MeasurementTimeKey { get; } = measurementTimeKey;

    /// <summary>
    /// The column title of a key; the key itself when the dictionary has no text for it.
    /// </summary>
    public string GetFieldName(string key) =>
        localizationStringsDictionary.TryGetValue(key, out var name) ? name : key;
}
