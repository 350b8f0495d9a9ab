/*
 * Polls devices on a dispatcher timer and reports what it reads. Each tick picks every device that
 * has no read running and has a parameter visible on the chart, and starts one task per device.
 * That task reads the device's parameters one by one through the parameter service, racing each
 * read against a timeout and caching the last value of each parameter. Results go to the value
 * handler. A device's first failure marks it offline and raises the lost-connection event, and its
 * next success raises the online event and clears the mark. Start must supply the handlers before
 * polling, and Pause and Stop halt the timer and cancel the token that every read checks.
 */
using System.Collections.Concurrent;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Services.LogFileService;
using GraphicsUtility.Common.Constants;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using Avalonia.Threading;
using Timeout = GraphicsUtility.Common.Constants.Timeout;

namespace GraphicsUtility.App.DevicePolling;

public class DevicePoller : IAsyncDisposable, IDevicePoller
{
    private const string _className = "DevicePoller";
    private readonly IParameterService _parameterService;
    private readonly IParameterValueService _parameterValueService;
    private readonly ILogFileService _logFileService;
    /// <summary>
    /// When the current run started; the value log counts its measurement time from it.
    /// </summary>
    private DateTime _pollingStart;
    /// <summary>
    /// One container per device id, holding the parameters to read. Add keeps ids unique here, and
    /// the tick also applies DistinctBy on device id.
    /// </summary>
    private readonly List<DeviceParametersModel> _deviceParametersModels = new();
    private readonly object _parametersLock = new();
    /// <summary>
    /// Used as a set of device ids whose read task is running, so the byte values carry no meaning.
    /// A tick skips these devices, so the next round never overlaps a slow read.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, byte> _lockedDevices = new();
    /// <summary>
    /// Last value read for each parameter id. It supplies the value carried by error, timeout and
    /// cancellation results.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, ParameterValueBase> _parameterValues = new();
    /// <summary>
    /// Device ids currently considered offline. Membership decides whether a failure raises the
    /// lost-connection event and whether a success raises the online event.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, byte> _offlineDevices = new();
    /// <summary>
    /// Devices taken offline by hand. It is kept apart from _offlineDevices, and membership makes
    /// every read of the device fail without calling the service.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, byte> _manuallyOfflineDevices = new();

    /// <summary>
    /// These are single handlers set by Start, which replaces any earlier ones rather than adding
    /// to them.
    /// </summary>
    private event EventHandler<ParameterValueReceivedEventArgs>? OnParameterValueReceived;
    private event EventHandler<DeviceStateEventArgs>? OnDeviceLostConnection;
    private event EventHandler<DeviceStateEventArgs>? OnDeviceBecomeOnline;

    private readonly DispatcherTimer _dispatcherTimer;

    private int _requestNumber = 0;
    private bool _isFirstRequest = true;
    private bool _isStarted;
    private TimeSpan _frequency { get; set; }
    private CancellationTokenSource cancelTokenSource = new();
    private CancellationToken token;
    /// <summary>
    /// Start replaces this with a new dictionary. Each tick adds one entry per device task, and
    /// Pause waits on the entries that have not faulted.
    /// </summary>
    private ConcurrentDictionary<Guid, Task> _currentTasks = new();

    public DevicePoller(IParameterService parameterService, IParameterValueService parameterValueService, ILogFileService logFileService)
    {
        _parameterService = parameterService;
        _parameterValueService = parameterValueService;
        _logFileService = logFileService;
        _frequency = TimeSpan.FromMilliseconds(ParameterConstants.DefaultFrequencyItem.IntervalInMilisecs);

        _dispatcherTimer = new DispatcherTimer { Interval = _frequency };
        // The tick runs on the dispatcher thread. Task.Run then moves the device reads off it, so
        // the handlers run inside the polling tasks, not on the UI thread.
        _dispatcherTimer.Tick += (_, _) =>
        {
            List<DeviceParametersModel> deviceParametersModels = _deviceParametersModels
                .Where(d => !IsDeviceLocked(d))
                .Where(d => d.Parameters.Any(p => p.IsVisibleInChart()))
                .OrderByDescending(IsErrored)//put offlined devices first
                .ThenBy(d => d.Device.Id)//for saving data order within rerequests
                .DistinctBy(d => d.Device.Id)
                .Select(d => d)
                .ToList();
            // Taken once per tick, so every device and parameter read in the same round reports
            // the same request start.
            var requestStartDate = DateTime.Now;
            foreach (DeviceParametersModel deviceParametersModel in deviceParametersModels)
            {
                // The counter and flag are copied before the lambda captures them, because they
                // change right after the loop. Each task then reports its own round's number, for
                // example 1 for the first round after Start, while the counter is already 2.
                var requestNumberArg = _requestNumber;
                var isFirstRequestArg = _isFirstRequest;
                var taskId = Guid.NewGuid();
                // If the token is already cancelled, Task.Run does not start the delegate and the
                // task ends as cancelled.
                var task = Task.Run(() => GetParameterValues(deviceParametersModel, requestStartDate, requestNumberArg, isFirstRequestArg), token);
                _currentTasks.TryAdd(taskId, task);
                _ = task.ContinueWith(_ => _currentTasks.TryRemove(taskId, out _), TaskScheduler.Default);
            }

            _requestNumber++;
            _isFirstRequest = false;
        };
    }

    #region IDevicePoller

    public void Start(
        EventHandler<ParameterValueReceivedEventArgs> onParameterValueReceived,
        EventHandler<DeviceStateEventArgs> onDevicesLostConnection,
        EventHandler<DeviceStateEventArgs> onDevicesBecomeOnline)
    {
        OnParameterValueReceived = onParameterValueReceived;
        OnDeviceLostConnection = onDevicesLostConnection;
        OnDeviceBecomeOnline = onDevicesBecomeOnline;
        Start();
    }

    /// <summary>
    /// The timer stops first so no new round begins. The method then waits for running device tasks
    /// before cancelling the token, and _isFirstRequest is left unchanged, unlike in Stop.
    /// </summary>
    public async Task<bool> Pause()
    {
        _dispatcherTimer.Stop();
        var faultedTask = _currentTasks.Where(t => t.Value.IsFaulted).Select(t => t.Value).ToList();
        Console.WriteLine($"faultedTask count is {faultedTask.Count}");
        await Task.WhenAll(_currentTasks.Values.Where(t => !t.IsFaulted).Select(x => x).ToList());
        Console.WriteLine("All tasks completed");
        try
        {
            await cancelTokenSource.CancelAsync();
            _isStarted = false;
            return true;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            _isStarted = false;

            return false;
        }
    }

    /// <summary>
    /// This does not wait for running reads. Cancelling the token makes them end after their
    /// current parameter, and resetting _isFirstRequest marks the next round after Start as a first
    /// request.
    /// </summary>
    public async Task<bool> Stop()
    {
        _dispatcherTimer.Stop();
        try
        {
            await cancelTokenSource.CancelAsync();
            _isStarted = false;
            _isFirstRequest = true;
            return true;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            _isStarted = false;

            return false;
        }
    }

    /// <summary>
    /// Null leaves the interval unchanged. A value applies to the running timer right away.
    /// </summary>
    public void SetFrequency(int? miliseconds)
    {
        if (!miliseconds.HasValue)
            return;
        _frequency = TimeSpan.FromMilliseconds(miliseconds.Value);
        _dispatcherTimer.Interval = _frequency;
    }

    /// <summary>
    /// Parameters are grouped per device id. A parameter id already present for that device is
    /// ignored, so repeated calls are harmless.
    /// </summary>
    public void Add(DeviceModel deviceModel, ParameterModel parameterModel)
    {
        lock (_parametersLock)
        {
            var deviceModelContainer = _deviceParametersModels.FirstOrDefault(d => d.Device.Id == deviceModel.Id);
            if (deviceModelContainer is null)
            {
                _deviceParametersModels.Add(new DeviceParametersModel(deviceModel, [parameterModel]));
                return;
            }

            var exists = deviceModelContainer.Parameters.Any(p => p.Id == parameterModel.Id);
            if (exists)
                return;

            deviceModelContainer.Parameters.Add(parameterModel);
        }
    }

    /// <summary>
    /// Removes the parameter from every device but keeps the device containers, even when they
    /// become empty.
    /// </summary>
    public void RemoveParameter(Guid parameterId)
    {
        lock (_parametersLock)
        {
            foreach (DeviceParametersModel deviceParameters in _deviceParametersModels)
                _ = deviceParameters.Parameters.RemoveAll(p => p.Id == parameterId);
        }
    }

    public void RemoveDevice(Guid deviceId)
    {
        _ = _deviceParametersModels.RemoveAll(x => x.Device.Id == deviceId);
    }

    /// <summary>
    /// An unknown device id is ignored.
    /// </summary>
    public void UpdateDevice(DeviceModel deviceModel)
    {
        DeviceParametersModel? deviceParametersModel = _deviceParametersModels.FirstOrDefault(x => x.Device.Id == deviceModel.Id);
        deviceParametersModel?.SetDevice(deviceModel);
    }

    /// <summary>
    /// Returns the first device's copy of the parameter, or null when no device has it.
    /// </summary>
    public ParameterModel? GetParameter(Guid parameterId)
    {
        DeviceParametersModel? deviceParameters = _deviceParametersModels
            .FirstOrDefault(x => x.Parameters.Any(p => p.Id == parameterId));
        ParameterModel? parameter = deviceParameters?.Parameters.FirstOrDefault(p => p.Id == parameterId);
        return parameter;
    }

    public bool IsStarted()
    {
        return _isStarted;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Each run gets a new token source, so a token cancelled by Pause or Stop does not block the
    /// next run. Request numbering restarts at 1.
    /// </summary>
    private void Start()
    {
        cancelTokenSource = new CancellationTokenSource();
        token = cancelTokenSource.Token;
        _requestNumber = 1;
        _pollingStart = DateTime.Now;
        _currentTasks = new();
        _dispatcherTimer.Start();
        _isStarted = true;
    }

    /// <summary>
    /// The lock is checked and taken in one step here, because a task from an earlier tick may still
    /// hold the device when this task starts.
    /// </summary>
    private async Task GetParameterValues(DeviceParametersModel deviceParametersModel, DateTime requestStartDate, int requestNumber, bool isFirstRequest)
    {
        if (!LockDevice(deviceParametersModel))
        {
            LogExtensions.LogInfo(_className, nameof(GetParameterValues), "Device is locked", deviceParametersModel);
            return;
        }

        try
        {
            // All parameters are read, not only chart-visible ones, and the visible ones come
            // first.
            List<ParameterModel> deviceParameters;
            lock (_parametersLock)
            {
                deviceParameters = deviceParametersModel.Parameters
                    .DistinctBy(p => p.Id)
                    .OrderByDescending(p => p.IsVisibleInChart())
                    .Select(p => p).ToList();
            }
            var isError = false;
            var i = 0;
            var cancelationRequested = token.IsCancellationRequested;
            var results = new Dictionary<Guid, GetParameterValueResult>();
            // The loop stops at the first error, so an unreachable device costs at most one
            // timeout per round. For example, with three parameters and a timeout on the first,
            // the other two are not read in that round.
            while (i < deviceParameters.Count && !isError && !cancelationRequested)
            {
                ParameterModel parameterModel = deviceParameters[i];
                GetParameterValueResult getParamResult = await GetParameterValue(deviceParametersModel.Device, parameterModel, requestStartDate, requestNumber, isFirstRequest);
                isError = getParamResult.IsError();
                results[parameterModel.Id] = getParamResult;
                i++;
                cancelationRequested = token.IsCancellationRequested;
                if (cancelationRequested)
                    Console.WriteLine("Cancelation requested");
            }
            // One log row per round: a parameter that was not read, or read with an error, is
            // logged empty.
            _logFileService.LogParameters(deviceParameters.Select(p => new ParameterInfo
            {
                FullName = p.FullName,
                DeviceName = deviceParametersModel.Device.DeviceName,
                Value = results.TryGetValue(p.Id, out var result) && !result.IsError()
                    ? _parameterValueService.GetString(result.Value, p.ElementType)
                    : string.Empty,
            }).ToList(), _pollingStart);
            // The unlock runs on both the normal and the exception path. If it did not, the tick
            // would skip this device for good.
            UnlockDevice(deviceParametersModel);
        }
        catch (Exception e)
        {
            UnlockDevice(deviceParametersModel);
            LogExtensions.LogException(e, _className, nameof(GetParameterValues), deviceParametersModel);
        }
    }

    private async Task<GetParameterValueResult> GetParameterValue(DeviceModel deviceModel, ParameterModel parameterModel, DateTime requestStartDate, int requestNumber, bool isFirstRequest)
    {
        // This is the last cached value, or the parameter's default, and error results carry it in
        // place of a new reading.
        ParameterValueBase prevParamValue = GetDefaultParameterValue(parameterModel);
        var currentDeviceId = deviceModel.Id;
        var currentParameterId = parameterModel.Id;
        var parameterRequestStartDate = DateTime.Now;
        GetParameterValueResult getParameterResult;
        var isManuallyOffline = IsManuallyOfflineDevice(deviceModel);
        if (isManuallyOffline)
        {
            // The service is not contacted. The error below then takes the device offline through
            // the same path as a real failure.
            getParameterResult = new GetParameterValueResult(currentDeviceId, currentParameterId, prevParamValue, GetParameterValueStatus.Error, "Device is manually offline");
        }
        else
        {
            getParameterResult = await GetParameterValueAsync(deviceModel, parameterModel);
        }
        var parameterRequestEndDate = DateTime.Now;

        // Error results carry the previous value, so the cache keeps the last good reading after a
        // failure.
        RefreshParameterValues(parameterModel, getParameterResult);

        var isOnline = getParameterResult.IsOk();
        var wasOffline = IsErrored(deviceModel);
        var isOffline = getParameterResult.IsError();
        var wasOnline = !IsErrored(deviceModel);
        // Both checks run before the offline mark is set below. A failure is therefore reported
        // once, on the first error after being online. For example, if a device fails two rounds
        // in a row, the first round sends an error value and the lost-connection event, and the
        // second round sends nothing and only logs "still offline".
        bool sendParameterValue = isOnline || (isOffline && wasOnline);
        // No value is reported once cancellation is requested, including the Ok results made for a
        // cancelled wait.
        if (sendParameterValue && !token.IsCancellationRequested)
        {
            RaiseParameterValueReceived(getParameterResult, parameterRequestStartDate,
                parameterRequestEndDate, requestStartDate, requestNumber, deviceModel.DeviceName, isFirstRequest);
        }

        if (isOffline)
        {
            LogExtensions.LogInfo(_className, nameof(GetParameterValue), "device is offline", deviceModel, parameterModel);
            RaiseDeviceOffline(deviceModel, requestStartDate, parameterRequestEndDate);
        }
        else if (isOnline && !token.IsCancellationRequested)
        {
            LogExtensions.LogInfo(_className, nameof(GetParameterValue), "device is online", deviceModel, parameterModel);
            RaiseDeviceOnline(deviceModel, requestStartDate, parameterRequestEndDate);
        }

        return getParameterResult;
    }

    /// <summary>
    /// This races the service call against a delay tied to the token. Whichever finishes first
    /// decides whether the result is the service's own, a cancellation or a timeout.
    /// </summary>
    private async Task<GetParameterValueResult> GetParameterValueAsync(DeviceModel deviceModel, ParameterModel parameterModel)
    {
        ParameterValueBase prevParamValue = GetDefaultParameterValue(parameterModel);
        var deviceId = deviceModel.Id;
        var parameterId = parameterModel.Id;
        try
        {
            Task<GetParameterValueResult> getParameterTask = _parameterService.GetParameterValue(deviceModel, parameterModel);// control cancelation token when waiting
            Task timeoutTask = Task.Delay(Timeout.DeviceWaitingTimeout, token);

            LogExtensions.LogInfo(_className, nameof(GetParameterValueAsync), "about to start waiting get parameter value task", deviceModel, parameterModel);
            // WhenAny does not throw when the delay is cancelled; it returns the cancelled delay
            // task, and that case is handled below.
            Task task = await Task.WhenAny(getParameterTask, timeoutTask);

            Guid taskId = Guid.NewGuid();
            _currentTasks.TryAdd(taskId, task);
            GetParameterValueResult getParameterResult;
            if (task == getParameterTask)
            {
                // The task has already completed, so Result does not block. If the service task
                // faulted, Result throws, and the catch below turns it into an error result.
                getParameterResult = getParameterTask.Result;
                LogExtensions.LogInfo(_className, nameof(GetParameterValueAsync), "get paramter value task completed, paramter value received", deviceModel, parameterModel);
            }
            else if(token.IsCancellationRequested)
            {
                // The status is Ok, so a stop or pause does not mark the device offline. The value
                // is the previous one.
                getParameterResult = new GetParameterValueResult(deviceId, parameterId, prevParamValue, GetParameterValueStatus.Ok, "CancellationRequested");
                LogExtensions.LogInfo(_className, nameof(GetParameterValueAsync), "get paramter value task completed with cancelation request", deviceModel, parameterModel);
            }
            else
            {
                // The service task is not awaited after a timeout. The device is reported as
                // failed with its previous value.
                getParameterResult = new GetParameterValueResult(deviceId, parameterId, prevParamValue, GetParameterValueStatus.Error, "Timeout");
                LogExtensions.LogInfo(_className, nameof(GetParameterValueAsync), "get paramter value task completed with timeout", deviceModel, parameterModel);
            }

            _currentTasks.TryRemove(taskId, out _);
            return getParameterResult;
        }
        catch (Exception e)
        {
            var getParameterResult = new GetParameterValueResult(deviceId, parameterId, prevParamValue, GetParameterValueStatus.Error, e.Message);
            LogExtensions.LogException(e, _className, nameof(GetParameterValueAsync), deviceModel, parameterModel);
            return getParameterResult;
        }
    }

    private void RaiseParameterValueReceived(GetParameterValueResult parameterResult,
        DateTime parameterRequestStartDate,
        DateTime parameterRequestEndDate,
        DateTime requestStartDate,
        int requestNumber,
        string deviceName,
        bool isFirstRequest)
    {
        var eventArgs = new ParameterValueReceivedEventArgs(parameterResult, parameterRequestStartDate, parameterRequestEndDate, requestStartDate, requestNumber, deviceName, isFirstRequest);
        OnParameterValueReceived?.Invoke(this, eventArgs);
    }

    private bool IsDeviceLocked(DeviceParametersModel deviceParametersModel)
    {
        return _lockedDevices.ContainsKey(deviceParametersModel.Device.Id);
    }

    private bool LockDevice(DeviceParametersModel deviceModel)
    {
        return _lockedDevices.TryAdd(deviceModel.Device.Id, 0);
    }

    private void UnlockDevice(DeviceParametersModel deviceModel)
    {
        _ = _lockedDevices.TryRemove(deviceModel.Device.Id, out _);
    }

    private bool IsErrored(Guid deviceId)
    {
        return _offlineDevices.ContainsKey(deviceId);
    }

    private bool IsErrored(DeviceModel deviceModel) => IsErrored(deviceModel.Id);

    private bool IsErrored(DeviceParametersModel deviceParametersModel) => IsErrored(deviceParametersModel.Device);

    /// <summary>
    /// The event is raised only on the transition from offline. The mark is cleared after the
    /// handler runs, so an online device produces no repeated events.
    /// </summary>
    private void RaiseDeviceOnline(DeviceModel deviceModel,
        DateTime requestStartDate,
        DateTime requestEndDate)
    {

        if (!IsErrored(deviceModel))
        {
            return;
        }

        var eventArgs = new DeviceStateEventArgs(deviceModel.Id, deviceModel.DeviceName, requestStartDate, requestEndDate);
        OnDeviceBecomeOnline?.Invoke(this, eventArgs);
        SetDeviceOnline(deviceModel.Id);
    }

	/// <summary>
	/// This changes the offline set without raising an event. It also affects the next round's
	/// ordering and whether the next failure raises the lost-connection event.
	/// </summary>
	public void SetDeviceOnline(Guid deviceId)
	{
		_ = _offlineDevices.TryRemove(deviceId, out _);
	}

	/// <summary>
	/// This raises the event only on the transition from online, and it marks the device offline
	/// after the handler runs.
	/// </summary>
	private void RaiseDeviceOffline(DeviceModel deviceModel,
	DateTime requestStartDate,
	 DateTime requestEndDate)
    {
        if (IsErrored(deviceModel.Id))//already offline
        {
            Console.WriteLine(deviceModel.DeviceName + " device still offline");
            return;
        }

        var eventArgs = new DeviceStateEventArgs(deviceModel.Id, deviceModel.DeviceName, requestStartDate, requestEndDate);
        OnDeviceLostConnection?.Invoke(this, eventArgs);
        SetDeviceOffline(deviceModel.Id);
    }

    /// <summary>
    /// This marks the device offline without raising an event, so a later failure is not reported
    /// and a later success raises the online event.
    /// </summary>
    public void SetDeviceOffline(Guid deviceId)
    {
        _ = _offlineDevices.TryAdd(deviceId, 0);
    }

    /// <summary>
    /// The live list is returned, so callers see later changes and can change what gets polled.
    /// </summary>
    public List<DeviceParametersModel> GetDevices() => _deviceParametersModels;

    /// <summary>
    /// The live dictionary is returned, not a copy.
    /// </summary>
    public ConcurrentDictionary<Guid, byte> GetOfflineDevices() => _offlineDevices;


    /// <summary>
    /// This returns a snapshot, so later manual changes are not reflected in it.
    /// </summary>
    public HashSet<Guid> GetManuallyOfflinedDevices() => _manuallyOfflineDevices.Select(x => x.Key).ToHashSet();

    /// <summary>
    /// This returns an empty set for an unknown device id.
    /// </summary>
    public HashSet<Guid> GetDeviceParameterIds(Guid deviceId) => _deviceParametersModels.Where(d => d.Device.Id == deviceId).Select(x => x.Parameters).SelectMany(x => x).Select(x => x.Id).ToHashSet();

	/// <summary>
	/// The last write wins for each parameter id. The value is stored whatever the status, and
	/// error results carry the previous value.
	/// </summary>
	private void RefreshParameterValues(ParameterModel parameterModel, GetParameterValueResult getParameterResult)
    {
        if (!_parameterValues.ContainsKey(parameterModel.Id))
        {
            _parameterValues.TryAdd(parameterModel.Id, getParameterResult.Value);
        }
        _parameterValues[parameterModel.Id] = getParameterResult.Value;
    }

    /// <summary>
    /// Falls back to a new value built from the parameter's default when nothing is cached or the
    /// cached value is null.
    /// </summary>
    private ParameterValueBase GetDefaultParameterValue(ParameterModel parameterModel)
    {
        if (!_parameterValues.TryGetValue(parameterModel.Id, out var rez) || rez is null)
        {
            rez = new ParameterValueBase(parameterModel.DefaultValue);
        }
        return rez;
    }
    private bool IsManuallyOfflineDevice(DeviceModel deviceModel)
    {
        return _manuallyOfflineDevices.ContainsKey(deviceModel.Id);
    }

    #endregion

    /// <summary>
    /// The device stays in the polling list. Its next read fails without calling the service, which
    /// raises the lost-connection event if it was online.
    /// </summary>
    public void ManuallySetDeviceOfflline(Guid deviceId)
    {
        _ = _manuallyOfflineDevices.TryAdd(deviceId, 0);
    }

    /// <summary>
    /// This removes only the manual mark. The device stays in the offline set until a successful
    /// read raises the online event.
    /// </summary>
    public void ManuallySetDeviceOnline(Guid deviceId)
    {
        _ = _manuallyOfflineDevices.TryRemove(deviceId, out _);
    }

    /// <summary>
    /// Stop cancels the token before the source is disposed, and it does not wait for running
    /// reads.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        await Stop();
        cancelTokenSource.Dispose();
    }
}
