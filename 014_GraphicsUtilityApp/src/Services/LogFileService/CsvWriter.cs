/*
 * Writes one device's CSV log under AppConstants.LoggingPath: a folder per device and a file named
 * by the log's start time. The header is written once, when the file is created; every
 * WriteParameters call then appends one row: the running row number, the computer time, the time
 * since the polling start and the values in header order (by FullName).
 */
using System.Globalization;
using System.IO.Abstractions;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Services.LogFileService;

public class CsvWriter
{
    private const string Separator = ";";
    private readonly IFileSystem _fileSystem;
    private readonly DeviceLogFileInfo _logFileInfo;
    private readonly string _filePath;

    public CsvWriter(IFileSystem fileSystem, DeviceLogFileInfo logFileInfo)
    {
        _fileSystem = fileSystem;
        _logFileInfo = logFileInfo;
        var folderName = string.Concat(logFileInfo.DeviceName.Split(Path.GetInvalidFileNameChars()));
        var folder = Path.Combine(AppConstants.LoggingPath, folderName);
        _filePath = Path.Combine(folder, $"{logFileInfo.StartedAt:yyyy-MM-dd_HH-mm-ss}.csv");
    }

    public string FilePath => _filePath;

    public void WriteHeader(List<string> headers)
    {
        if (_fileSystem.File.Exists(_filePath))
            return;

        _fileSystem.Directory.CreateDirectory(Path.GetDirectoryName(_filePath)!);
        _fileSystem.File.WriteAllText(_filePath, string.Join(Separator, headers) + Environment.NewLine);
    }

    public void WriteParameters(List<ParameterInfo> parameterInfos, DateTime pollingStart)
    {
        var now = DateTime.Now;
        _logFileInfo.Counter++;
        var row = new List<string>
        {
            _logFileInfo.Counter.ToString(CultureInfo.InvariantCulture),
            now.ToString("dd.MM.yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture),
            (now - pollingStart).ToDurationMilisecsString()
        };
        row.AddRange(parameterInfos.OrderBy(i => i.FullName).Select(i => i.Value));
        _fileSystem.File.AppendAllText(_filePath, string.Join(Separator, row) + Environment.NewLine);
    }
}
