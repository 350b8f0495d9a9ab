/*
 * Writes polled parameter values into per-device CSV logs through a producer–consumer queue.
 * LogParameters registers a CsvWriter for each device named in a batch and then queues the batch.
 * A background task, started in the constructor, takes batches in order, writes each device's
 * group through its writer and then trims the log folder. The polling start is a single shared
 * field that is read at write time, so it holds the value from the latest call. Dispose stops the
 * consumer before releasing the queue.
 */
using System.Collections.Concurrent;
using System.IO.Abstractions;
using GraphicsUtility.App.Constants;
using GraphicsUtility.Services.Extensions;

namespace GraphicsUtility.App.Services.LogFileService;

using Localization = global::GraphicsUtility.App.Localization.Logging;

public class LogFileService : ILogFileService, IDisposable
{
    private const string _className = nameof(LogFileService);
    private readonly IFileSystem _fileSystem;
    /// <summary>
    /// With a size of one, every batch is written as soon as it is taken.
    /// </summary>
    private const int BufferSize = 1;
    private readonly CancellationTokenSource _cts;
    private readonly Task _consumerTask;

    private readonly BlockingCollection<IList<ParameterInfo>> _queue = [];
    private readonly ConcurrentDictionary<string, CsvWriter> _writers = new();
    private DateTime _pollingStart;
    
    public LogFileService(IFileSystem fileSystem)
    {
        _fileSystem = fileSystem;
        _cts = new CancellationTokenSource();
        _consumerTask = Task.Run(() => ProcessQueue(_cts.Token));
    }

    public void AddWriter(DeviceLogFileInfo logFileInfo)
    {
        // TryAdd keeps the first writer registered for a device name, so a later call with the
        // same name leaves the existing writer in place.
        _writers.TryAdd(logFileInfo.DeviceName, new CsvWriter(_fileSystem, logFileInfo));
    }
    
    public void LogParameters(IList<ParameterInfo> parameterInfos, DateTime pollingStart)
    {
        try
        {
            _pollingStart = pollingStart;
            
            var infos = parameterInfos.Where(p => !string.IsNullOrEmpty(p.DeviceName)).GroupBy(p => p.DeviceName).ToList();
            foreach (var info in infos)
            {
                AddWriter(new DeviceLogFileInfo(){StartedAt = DateTime.Now, Counter = 0, DeviceName = info.Key});
            }
            
            // The batch is queued only after the writers are registered, so the consumer's
            // _writers lookup finds an entry for every device name.
            _queue.Add(parameterInfos);
        }
        catch (Exception ex)
        {
            ex.LogException(nameof(LogFileService), nameof(LogParameters));
        }
    }

    private void ProcessQueue(CancellationToken token)
    {
        var buffer = new List<IList<ParameterInfo>>();
        try
        {
            while (!token.IsCancellationRequested)
            {
                // Take blocks until a batch arrives; cancelling the token makes it throw, and the
                // finally block then writes anything still buffered.
                var data = _queue.Take(token);
                buffer.Add(data);

                if (buffer.Count >= BufferSize)
                {
                    WriteBufferToFile(buffer);
                    buffer.Clear();
                }
            }
        }
        catch (OperationCanceledException ex)
        {
            ex.LogException(nameof(LogFileService), nameof(LogParameters));
        }
        finally
        {
            if (buffer.Count > 0)
            {
                WriteBufferToFile(buffer);
            }
        }
    }

    private void WriteBufferToFile(List<IList<ParameterInfo>> buffer)
    {
        try
        {
            foreach (var bufferRaw in buffer)
            {
                var infosByDevice = bufferRaw.Where(p => !string.IsNullOrEmpty(p.DeviceName)).GroupBy(p => p.DeviceName).ToList();
                foreach (var deviceInfo in infosByDevice)
                {
                    // The header is three fixed columns followed by the device's parameter names
                    // in FullName order, and it is rebuilt for every batch.
                    var headers =  new List<string>
                    {
                        Localization.Number,
                        Localization.ComputerTime,
                        Localization.MeasurementTime,
                    };
                    var values = deviceInfo
                        .OrderBy(i => i.FullName)
                        .Select(i => i.FullName).ToList();
                    headers.AddRange(values);
                    
                    _writers[deviceInfo.Key].WriteHeader(headers.ToList());
                    _writers[deviceInfo.Key].WriteParameters(deviceInfo.ToList(), _pollingStart);
                }
            }
            EnforceMaxFolderSize();
        }
        catch (Exception ex)
        {
            ex.LogException(_className, nameof(LogParameters));
        }
    }

    private void EnforceMaxFolderSize()
    {
        try
        {
            // Only CSV files inside subfolders of the logging path are counted, and they are
            // ordered oldest first by creation time.
            var logDirectories = _fileSystem.Directory.GetDirectories(AppConstants.LoggingPath).Select(d => new DirectoryInfo(d));
            var allFiles = logDirectories
                .SelectMany(dir => dir.GetFiles("*.csv", SearchOption.AllDirectories))
                .OrderBy(f => f.CreationTimeUtc)
                .ToList();

            long totalSize = allFiles.Sum(f => f.Length);
            // Oldest files are deleted until the byte total is at or below 209715200 (200 × 1024 ×
            // 1024). For example, 209800000 bytes with a 100000-byte oldest file drops to
            // 209700000 and stops.
            while (totalSize > 209715200L && allFiles.Count > 0)
            {
                var fileToDelete = allFiles.First();
                totalSize -= fileToDelete.Length;
                _fileSystem.File.Delete(fileToDelete.FullName); 
                allFiles.RemoveAt(0);
                _className.LogInfo(nameof (LogParameters), $"File {fileToDelete.FullName} deleted");
            }
        }
        catch (Exception ex)
        {
            ex.LogException(_className, nameof(LogParameters));
        }
    }

    public void Dispose()
    {
        // Cancel and wait first, so the consumer has left Take and flushed its buffer before the
        // queue is disposed.
        _cts.Cancel();
        _consumerTask.Wait(); 
        _queue.Dispose();
        _cts.Dispose();
        _consumerTask.Dispose();
    }
}
