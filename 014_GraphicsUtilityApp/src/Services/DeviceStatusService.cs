/*
 * Tracks whether each registered device is reachable by reading its first parameter, with a
 * timeout, on every tick of a periodic timer. Add registers devices and parameters; Start stores
 * the two handlers and launches a background loop that probes devices one at a time and fires a
 * handler only when a device's state flips. A device counts as online whenever its id is absent
 * from the offline set, so a new device starts online. Stop cancels the loop and awaits it;
 * DisposeAsync stops, then releases the timer and token source.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.Common.Constants;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services;
using GraphicsUtility.Services.Parameter;
using Timeout = GraphicsUtility.Common.Constants.Timeout;

namespace GraphicsUtility.App.Services
{
    public class DeviceStatusService : IAsyncDisposable, IDeviceStatusService
    {
        private readonly IParameterService _parameterService;

        private readonly PeriodicTimer _deviceStatusTimer;
        /// <summary>
        /// Replaced with a fresh source at the start of each loop run; Stop cancels it, and the
        /// checks in GetDeviceStatus and GetParameterValueAsync read this same field.
        /// </summary>
        private CancellationTokenSource _cancellationToken = new();

        /// <summary>
        /// Set by Start and invoked directly from the polling loop when a device changes state;
        /// null until Start runs.
        /// </summary>
        private EventHandler<DeviceStateEventArgs>? OnDeviceOnline;
        private EventHandler<DeviceStateEventArgs>? OnDeviceOffline;

        private Task? _task;

        private bool _isStarted;

        /// <summary>
        /// The byte values are unused; these dictionaries act as concurrent sets keyed by device
        /// id. A device is locked only while its parameter read is in flight.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, byte> _lockedDevices = [];
        /// <summary>
        /// Membership here is the only record of device state: present means offline, absent means
        /// online.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, byte> _offlineDevices = [];

        // Because in the GIU a user might want to mannually change the device state to offline
        private readonly ConcurrentDictionary<Guid, byte> _manuallyOfflinedDevices = [];

        /// <summary>
        /// Each device with the parameters registered for it; the first parameter in the list is
        /// the one read to probe the device.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, DeviceParametersModel> _devices = [];

        public DeviceStatusService(IParameterService parameterService)
        {
            _parameterService = parameterService;
            _deviceStatusTimer = new PeriodicTimer(DeviceConstants.DeviceStatusCheckFrequency);
        }

        public void Start(
            EventHandler<DeviceStateEventArgs> onDeviceOnline,
            EventHandler<DeviceStateEventArgs> onDeviceIsOffline)
        {
            OnDeviceOnline = onDeviceOnline;
            OnDeviceOffline = onDeviceIsOffline;

            // The task is kept rather than awaited, so the caller returns at once while the loop
            // runs in the background.
            _task = Start();
        }

        public bool IsStarted() => _isStarted;

        public void RemoveDevices(HashSet<Guid> deviceIds)
        {
            // A pass already iterating its own snapshot may still probe a removed device once
            // more.
            foreach (var deviceId in deviceIds)
            {
                _devices.TryRemove(deviceId, out var _);
                _offlineDevices.TryRemove(deviceId, out var _);
                _manuallyOfflinedDevices.TryRemove(deviceId, out var _);
            }
        }

        public void RemoveParameter(Guid parameterId)
        {
            foreach (var device in _devices.Values)
            {
                // Removing the parameter at the front changes which parameter probes the device;
                // removing the last one makes the next probe report offline without sending a
                // request.
                lock (device.Parameters)
                {
                    device.Parameters.RemoveAll(p => p.Id == parameterId);
                }
            }
        }

        public async Task<bool> Stop()
        {
            try
            {
                // Returns true without waiting when the loop was never started or has already
                // stopped.
                if (_task == null)
                    return true;

                if (!_isStarted)
                    return true;

                // Cancelling ends the timer wait and stops the loop before its next device; a read
                // already in progress still runs until it completes or times out, and await _task
                // waits for that.
                await _cancellationToken.CancelAsync();

                await _task;

                _isStarted = false;

                return true;
            }
            catch (OperationCanceledException)
            {
                // The cancelled timer wait ends the loop this way on an ordinary stop.
                _isStarted = false;
                return true;
            }
            catch (Exception e)
            {
                // Whatever the loop throws is written to the console and reported as false; the
                // service is still marked stopped.
                _isStarted = false;
                Console.WriteLine(e);
                return false;
            }
        }

        public void ManuallySetDeviceOfflline(Guid deviceId)
        {
            // To prevent situation if developer requested device offline while timer is busy
            var device = _devices.GetValueOrDefault(deviceId);
            // Ids not registered through Add are ignored. For a known device, the next probe
            // reports offline without sending a request.
            if (device == null)
            {
                return;
            }

            _manuallyOfflinedDevices.TryAdd(deviceId, 0);
        }

        public void ManuallySetDeviceOnline(Guid deviceId)
        {
            // Only lifts the manual override; the device stays in the offline set until a later
            // probe succeeds, which then raises the online event.
            _manuallyOfflinedDevices.TryRemove(deviceId, out var _);
        }

        /// <summary>
        /// Changes state silently: neither this nor SetDeviceOnline invokes a handler, and both do
        /// nothing if the state already matches.
        /// </summary>
        public void SetDeviceOffline(Guid deviceId)
        {
            if (IsOfflinedDevice(deviceId))
            {
                return;
            }

            _offlineDevices.TryAdd(deviceId, (byte)0);
        }

        public void SetDeviceOnline(Guid deviceId)
        {
            if (IsOnlineDevice(deviceId))
            {
                return;
            }

            _offlineDevices.TryRemove(deviceId, out var _);
        }

        public void Add(DeviceModel deviceModel, ParameterModel parameterModel)
        {
            // The first parameter registered for a device creates its entry and becomes its probe
            // parameter; later ones are appended, and a parameter id already present is ignored.
            var deviceParamateresModel = _devices.GetValueOrDefault(deviceModel.Id);
            if (deviceParamateresModel == null)
            {
                deviceParamateresModel = new DeviceParametersModel(deviceModel, [parameterModel]);
                _devices.TryAdd(deviceModel.Id, deviceParamateresModel);
            }
            else
            {
                lock (deviceParamateresModel.Parameters)
                {
                    var isParameterAlreadyExistInDevice = deviceParamateresModel.Parameters.Any(p => p.Id == parameterModel.Id);
                    if (isParameterAlreadyExistInDevice)
                    {
                        return;
                    }

                    deviceParamateresModel.Parameters.Add(parameterModel);
                }
            }
        }

        public async ValueTask DisposeAsync()
        {
            await Stop();
            _isStarted = false;
            _deviceStatusTimer.Dispose();
            _cancellationToken.Dispose();
        }

        public void UpdateDevice(DeviceModel deviceModel)
        {
            // Swaps the model inside the existing entry so later probes and event args use it;
            // unknown ids are ignored.
            var isExists = _devices.TryGetValue(deviceModel.Id, out var deviceParameters);
            if (isExists)
            {
                deviceParameters?.SetDevice(deviceModel);
            }
        }

        private async Task Start()
        {
            // A new source per run, so a source cancelled by an earlier Stop does not end this run
            // at once.
            _cancellationToken = new CancellationTokenSource();

            _isStarted = true;

            // PeriodicTimer coalesces ticks missed while a pass was still probing, so a slow pass
            // is followed by at most one immediate extra pass, not a burst.
            while (await _deviceStatusTimer.WaitForNextTickAsync(_cancellationToken.Token))
            {
                // Per-tick snapshot: locked devices are skipped and devices with a parameter
                // visible in the chart are probed first; ToList fixes the list, so Add or
                // RemoveDevices during a pass take effect on the next tick.
                var devices = _devices.Values
                    .Where(d => !IsDeviceLocked(d.Device))
                    .OrderByDescending(d => { lock (d.Parameters) { return d.Parameters.Any(p => p.IsVisibleInChart()); } })
                    .Select(d => d)
                    .ToList();  

                foreach (var deviceModel in devices)
                {
                    if (_cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    var deviceStatusResult = await GetDeviceStatus(deviceModel);

                    var device = deviceModel.Device;
                    var isOffline = deviceStatusResult.IsOffline();
                    var wasOnline = IsOnlineDevice(device);
                    var isOnline = deviceStatusResult.IsOnline();
                    var wasOffline = IsOfflinedDevice(device);

                    // Events fire only on a change. Example: a new device, absent from the offline
                    // set, whose read fails gives isOffline and wasOnline, so the offline handler
                    // runs and the device joins the set; on the next failing tick wasOnline is
                    // false and nothing fires; when a read succeeds, wasOffline triggers the
                    // online handler.
                    if (isOnline && wasOffline)
                    {
                        RaiseDeviceOnline(device, deviceStatusResult.RequestSatrtDate, deviceStatusResult.RequestEndDate);
                    }
                    else if (isOffline && wasOnline)
                    {
                        RaiseDeviceOffline(device, deviceStatusResult.RequestSatrtDate, deviceStatusResult.RequestEndDate);
                    }

                    // A result that is neither online nor offline leaves the recorded state
                    // untouched.
                    if (isOnline)
                    {
                        SetDeviceOnline(deviceModel.Device.Id);
                    }
                    else if (isOffline)
                    {
                        SetDeviceOffline(deviceModel.Device.Id);
                    }
                }
            }
        }

        private void RaiseDeviceOnline(DeviceModel deviceModel, DateTime requestStartDate, DateTime requestEndDate)
        {
            var eventArgs = new DeviceStateEventArgs(deviceModel.Id, deviceModel.DeviceName, requestStartDate, requestEndDate);
            // Handlers run before the set is updated, so during the online handler the device is
            // still recorded as offline.
            OnDeviceOnline?.Invoke(this, eventArgs);
            SetDeviceOnline(deviceModel.Id);
        }

        private void RaiseDeviceOffline(DeviceModel deviceModel, DateTime requestStartDate, DateTime requestEndDate)
        {
            var eventArgs = new DeviceStateEventArgs(deviceModel.Id, deviceModel.DeviceName, requestStartDate, requestEndDate);
            OnDeviceOffline?.Invoke(this, eventArgs);
            SetDeviceOffline(deviceModel.Id);
        }

        private bool IsOnlineDevice(DeviceModel deviceModel)
        {
            return IsOnlineDevice(deviceModel.Id);
        }

        private bool IsOnlineDevice(Guid deviceId)
        {
            return !_offlineDevices.ContainsKey(deviceId);
        }

        private bool IsOfflinedDevice(DeviceModel deviceModel)
        {
            return IsOfflinedDevice(deviceModel.Id);
        }

        private bool IsOfflinedDevice(Guid deviceId)
        {
            return _offlineDevices.ContainsKey(deviceId);
        }

        private void LockDevice(DeviceModel deviceModel)
        {
            if (IsDeviceLocked(deviceModel))
            {
                return;
            }

            _lockedDevices.TryAdd(deviceModel.Id, (byte)0);
        }

        private void UnlockDevice(DeviceModel deviceModel)
        {
            if (IsDeviceLocked(deviceModel))
            {
                _lockedDevices.TryRemove(deviceModel.Id, out var _);
            }
        }

        private bool IsDeviceLocked(DeviceModel deviceModel)
        {
            return _lockedDevices.ContainsKey(deviceModel.Id);
        }

        private async Task<GetDeviceStatusResult> GetDeviceStatus(DeviceParametersModel deviceModel)
        {
            var currentDate = DateTime.Now;
            var device = deviceModel.Device;

            // A locked device already has a read outstanding, so it is reported offline rather
            // than sent a second request.
            if (IsDeviceLocked(device))
            {
                return new GetDeviceStatusResult(DeviceStatus.Offline, currentDate, currentDate, "Device is locked");
            }

            var isManuallyOffline = IsMannuallyOffline(device);
            // Checked before any request, so a manually offlined device raises the offline event
            // once and then stays quiet until ManuallySetDeviceOnline.
            if (isManuallyOffline)
            {
                return new GetDeviceStatusResult(DeviceStatus.Offline, currentDate, currentDate, "Device is offlined mannualy");
            }

            // On cancellation the last known state is returned, so the loop sees no change and
            // raises no event.
            if (_cancellationToken.IsCancellationRequested)
            {
                var prevStatus = DeviceStatus.Online;
                if (IsOfflinedDevice(device) || isManuallyOffline)
                {
                    prevStatus = DeviceStatus.Offline;
                }
                return new GetDeviceStatusResult(prevStatus, currentDate, currentDate, "Task was canceled");
            }

            ParameterModel? parameterModel;
            lock (deviceModel.Parameters)
            {
                parameterModel = deviceModel.Parameters.FirstOrDefault();
            }
            if (parameterModel == null)
            {
                return new GetDeviceStatusResult(DeviceStatus.Offline, currentDate, currentDate, "Device has no parameters");
            }

            // Locked for the duration of the read, which excludes the device from snapshots taken
            // meanwhile.
            LockDevice(device);

            var requestStartDate = DateTime.Now;

            var getParameterResult = await GetParameterValueAsync(device, parameterModel);

            var requestEndDate = DateTime.Now;
            var getDeviceStatusResult = new GetDeviceStatusResult(requestStartDate, requestEndDate);

            var isError = getParameterResult.IsError();
            var isOk = getParameterResult.IsOk();
            // Ok takes precedence over error; a result that is neither leaves the status as the
            // two-date constructor set it.
            if (isOk)
            {
                getDeviceStatusResult.SetStatus(DeviceStatus.Online);
            }
            else if (isError)
            {
                getDeviceStatusResult.SetStatus(DeviceStatus.Offline);
                getDeviceStatusResult.SetMessage(getParameterResult.ErrorMessage);
            }

            UnlockDevice(device);

            return getDeviceStatusResult;
        }

        private bool IsMannuallyOffline(DeviceModel deviceModel)
        {
            return _manuallyOfflinedDevices.ContainsKey(deviceModel.Id);
        }

        private async Task<GetParameterValueResult> GetParameterValueAsync(
            DeviceModel deviceModel,
            ParameterModel parameterModel)
        {
            var deviceId = deviceModel.Id;
            var parameterId = parameterModel.Id;
            // Placeholder value carried by the synthetic cancellation and timeout results.
            var prevParamValue = new ParameterValueBase(0);
            var getParameterTask = _parameterService.GetParameterValue(deviceModel, parameterModel);
            // The delay takes no token and neither task is cancelled when the other wins, so a
            // timed-out read keeps running in the background and, after Stop, a pending read can
            // hold the loop until the timeout elapses.
            var timeoutTask = Task.Delay(Timeout.DeviceWaitingTimeout);
            var task = await Task.WhenAny(getParameterTask, timeoutTask);
            GetParameterValueResult getParameterResult;
            if (task == getParameterTask)
            {
                // The read task has already completed here, so Result does not block; a faulted
                // read rethrows wrapped in an AggregateException.
                getParameterResult = getParameterTask.Result;
            }
            else if (_cancellationToken.IsCancellationRequested)
            {
                // The cancel never interrupts the wait above; it only changes the label of a
                // timeout that happened after Stop was requested.
                getParameterResult = new GetParameterValueResult(
                    deviceId,
                    parameterId,
                    prevParamValue,
                    GetParameterValueStatus.Error,
                    "CancellationRequested");
            }
            else
            {
                getParameterResult = new GetParameterValueResult(
                    deviceId,
                    parameterId,
                    prevParamValue,
                    GetParameterValueStatus.Timeout,
                    "Timeout");
            }

            return getParameterResult;
        }
    }
}
