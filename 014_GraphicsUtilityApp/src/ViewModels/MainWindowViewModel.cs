/*
 * Charts device parameter values live from a poller's callbacks and keeps start, pause and reset
 * in step across a window timer, a device list and a chart. Start hands three handlers to the
 * poller. Each received value is formatted for the device list and, when the parameter is charted
 * and the result is not an error, stamped with a date chosen from the timer state and added to the
 * chart. Offline and online events update the list, the poller and the status service together,
 * then mark chart errors or close pauses. Messages from the configuration tool add, update or
 * delete devices and parameters, and move, size or close the main window; almost every chart
 * change ends by refreshing RenderTimeStamp, which raises a property change.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Platform;
using Avalonia.Threading;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Exceptions;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.Models.Chart.ChartData;
using GraphicsUtility.App.Services;
using GraphicsUtility.App.UserControls.MessageBox;
using GraphicsUtility.ConfigurerIntegration.Services;
using GraphicsUtility.Models;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using GraphicsUtility.SystemPowerNotification;
using GraphicsUtility.TestProtocol.Models;
using ReactiveUI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;

namespace GraphicsUtility.App.ViewModels;

public class MainWindowViewModel : ViewModelBase
{

    #region Private properties

    /// <summary>
    /// Source name passed to every log call in this class.
    /// </summary>
    private const string _className = "MainWindowViewModel";

    private readonly IDevicePoller _devicePoller;

    /// <summary>
    /// Timer shared by start, pause, stop and value handling; its completed and paused states
    /// decide the date at which a received value is charted.
    /// </summary>
    private MainWindowTimerViewModel MainWindowTimer { get; }

    /// <summary>
    /// Set to the moment of each Start and cleared by ResetChart, so null means no polling run
    /// since the last reset.
    /// </summary>
    private DateTime? _pollingStartDate;

    private readonly IDeviceStatusService _deviceStatusService;

    private readonly IParameterValueService _parameterValueService;

    private readonly INotificationService _notificationService;

    /// <summary>
    /// Returned by IsExitConfirmRequired. Set true when parameters are added or the polling
    /// duration display is set, and overwritten by the flag in a closing message from the
    /// configurer.
    /// </summary>
    private bool _confirmExit = false;

    private FrequencyItem? _selectedFrequency;

    private bool _resetDisabled = false;

    private bool _isStarted;

    private bool _isPaused;

    /// <summary>
    /// True only between a Start that followed a completed timer run and the first charted value
    /// after it, which then gives the timer its first request date.
    /// </summary>
    private bool _isFirstRequestInCycle;

    private bool _pauseDisabled;

    private bool _showDevicePollingDuration;

    private DateTime _renderTimeStamp;

    private bool _canStartDevicePolling;

    private bool _showStartButton;
    private bool _showPauseButton;

    private bool _isShiftPressed;

    private bool _isCtrlPressed;

    private Guid? _highlightChartItemId;

    /// <summary>
    /// The chart's reset origin: the current local time with its seconds removed by
    /// RemoveSecondsFromDate.
    /// </summary>
    private static DateTime GetBaseDate()
    {
        var startDate = DateTime.Now;
        return startDate.RemoveSecondsFromDate();
    }

    /// <summary>
    /// async void so the event handler can await Pause; passing false records a pause gap on the
    /// chart, unlike the timer completion path.
    /// </summary>
    private async void OnSuspendedMode(object sender, SuspendedModeStartedEventArgs suspendedModeStartedEventArgs)
    {
        await Pause(isTimeCompelted: false);
    }

    /// <summary>
    /// Moves the chart to the present only when every chart item is in error, so no live values are
    /// arriving to move it, and both auto adjust and auto move are on; in every other case the tick
    /// does nothing.
    /// </summary>
    private void OnMainWindowTimerTick(object sender, MainWindowTimerTickEventArgs mainWindowTimerTickEventArgs)
    {
        var allItemsErrored = chartViewModel.AllItemsErrored();
        if (!allItemsErrored)
        {
            // do not perform adjustment if chart is already displaying live status of devices
            return;
        }

        var canBeMovedToActualTime = chartViewModel.IsAutoAdjustEnabled()
                                     && chartViewModel.IsAutoMoveToActiveValuesEnabled();

        if (!canBeMovedToActualTime)
        {
            return;
        }

        // Refreshing the timestamp is the tick's only effect.
        UpdateTimeStamp();
    }

    #endregion

    /// <summary>
    /// Creates the timer, the device list and the chart with this class's handlers, offers the
    /// frequencies with the default selected, creates the menu commands and subscribes to the
    /// suspended-mode notice and to each message from the configurer. The window starts stopped,
    /// with nothing to reset.
    /// </summary>
    public MainWindowViewModel(
        IDevicePoller devicePoller,
        IDeviceStatusService deviceStatusService,
        IParameterValueService parameterValueService,
        INotificationService notificationService,
        ISystemPowerNotificationService systemPowerNotificationService,
        IConfigurerMessageService configurerMessageService)
    {
        _devicePoller = devicePoller;
        _deviceStatusService = deviceStatusService;
        _parameterValueService = parameterValueService;
        _notificationService = notificationService;

        MainWindowTimer = new MainWindowTimerViewModel(ParameterConstants.DefaultFrequencyItem, OnMainWindowTimerTimeCompleted, OnMainWindowTimerTick);
        deviceListViewModel = new DeviceListViewModel(OnDeviceRemoved, OnParameterRemoved, OnParameterChecked,
            OnParameterUnchecked, OnParameterSelected, OnParameterDeselected, OnParameterPointerOver,
            OnParameterPointerReleased, OnParameterUpdated, OnParameterAdded, OnDeviceLostConnectionRequestedManually,
            OnDeviceReconnectionRequestedManually, notificationService);
        chartViewModel = new ChartViewModel(OnChartItemPointerOverChanged, GetBaseDate());

        FrequencyItems = new ObservableCollection<FrequencyItem>(ParameterConstants.FrequencyItems);
        SelectedFrequency = ParameterConstants.DefaultFrequencyItem;

        StartCommand = ReactiveCommand.Create(Start);
        PauseCommand = ReactiveCommand.Create(OnPause);
        StopCommand = ReactiveCommand.Create(Stop);
        AddTestParameterCommand = ReactiveCommand.Create(AddTestParameter);
        AdjustScaleCommand = ReactiveCommand.Create(AdjustScale);
        OpenSavedFilesCommand = ReactiveCommand.Create(OpenSavedFiles);

        systemPowerNotificationService.SuspendedModeStarted += OnSuspendedMode;

        configurerMessageService.AddParameterMessageReceived += AddParameterMessageReceived;
        configurerMessageService.AddParametersMessageReceived += AddParametersMessageReceived;
        configurerMessageService.UpdateDeviceMessageReceived += UpdateDeviceMessageReceived;
        configurerMessageService.DeleteDeviceMessageReceived += DeleteDeviceMessageReceived;
        configurerMessageService.WindowSizeMessageReceived += WindowSizeMessageReceived;
        configurerMessageService.InitialConfigurerMessageReceived += InitialConfigurerMessageReceived;
        configurerMessageService.ChangePositionRequestMessageReceived += ChangePositionRequestMessageReceived;
        configurerMessageService.ConfigurerClosingMessageReceived += ConfigurerClosingMessageReceived;
        configurerMessageService.UpdateDeviceConnectionMessageReceived += UpdateDeviceConnectionMessageReceived;

        IsStarted = false;
        ResetDisabled = true;
    }

    #region View model properties

    /// <summary>
    /// Source of parameters looked up by id when values arrive; also told of start state, selection
    /// and modifier keys.
    /// </summary>
    private DeviceListViewModel deviceListViewModel { get; }

    public FrequencyItem? SelectedFrequency
    {
        get => _selectedFrequency;
        set
        {
            this.RaiseAndSetIfChanged(ref _selectedFrequency, value);
            // A null selection falls back to ParameterConstants.DefaultFrequencyItem, so the
            // poller and the timer always get a frequency. Both are updated on every set, even
            // when the value is unchanged.
            var frequencyItem = value ?? ParameterConstants.DefaultFrequencyItem;
            var period = frequencyItem.IntervalInMilisecs;
            _devicePoller.SetFrequency(period);
            MainWindowTimer.SetFrequency(frequencyItem);
        }
    }

    private ChartViewModel chartViewModel { get; set; }

    public ObservableCollection<FrequencyItem>? FrequencyItems { get; set; }

    public bool ResetDisabled
    {
        get => _resetDisabled;
        set
        {
            this.RaiseAndSetIfChanged(ref _resetDisabled, value);
        }
    }

    public bool IsStarted
    {
        get => _isStarted;
        set
        {
            // Started shows Pause and hides Start, stopped does the reverse; the device list is
            // told on every set.
            this.RaiseAndSetIfChanged(ref _isStarted, value);
            if (value)
            {
                ShowStartButton = false;
                ShowPauseButton = true;
            }
            else
            {
                ShowPauseButton = false;
                ShowStartButton = true;
            }

            deviceListViewModel.SetIsStarted(value);
        }
    }

    public bool IsPaused
    {
        get => _isPaused;
        set
        {
            // Mirrors IsStarted the other way round: paused shows Start, unpaused shows Pause.
            this.RaiseAndSetIfChanged(ref _isPaused, value);
            if (value)
            {
                ShowStartButton = true;
                ShowPauseButton = false;
            }
            else
            {
                ShowStartButton = false;
                ShowPauseButton = true;
            }

        }
    }

    public ReactiveCommand<Unit, Task> StartCommand { get; }

    public ReactiveCommand<Unit, Task> PauseCommand { get; }
    public ReactiveCommand<Unit, Task> StopCommand { get; }

    private async Task Stop()
    {
        // Reset asks for confirmation; answering No leaves polling, timer and chart untouched.
        var confirmResult = await UserControls.MessageBox.MessageBox.Show(Localization.MessageBox.ConfirmResetMessage, Localization.MessageBox.Reset);

        if (confirmResult == MessageBoxResult.No)
        {
            return;
        }

        await _devicePoller.Stop();

        MainWindowTimer.Stop();

        IsStarted = false;
        // Setting IsPaused false after IsStarted false leaves Pause visible; ResetChart right
        // after sets Start visible and Pause hidden again.
        IsPaused = false;
        ResetChart();
    }

    private async Task Start()
    {
        // After the timer has completed its run, a new Start discards the previous run's points
        // and gaps, but only once the user confirms.
        if (MainWindowTimer.IsCompleted())
        {
            var confirmResult = await UserControls.MessageBox.MessageBox.Show(Localization.MessageBox.ConfirmResetMessage, Localization.MessageBox.Reset);
            if (confirmResult == MessageBoxResult.No)
            {
                return;
            }

            chartViewModel.ClearChartDataItems();
            chartViewModel.ClearGaps();
            ShowDevicePollingDuration = false;
            // Makes the first charted value of the new run hand its request end date to the timer.
            _isFirstRequestInCycle = true;
        }

        _pollingStartDate = DateTime.Now;

        // A fresh start sets the chart's minimum date to now. When resuming from a pause, the
        // chart pause is closed at the resume time only if every item is errored; otherwise the
        // pause is left open here.
        if (!IsPaused)
        {
            chartViewModel.SetMinDate(_pollingStartDate.Value);
        }
        else if (chartViewModel.AllItemsErrored())
        {
            chartViewModel.CompletePause(_pollingStartDate.Value);
        }

        // StartDevicePolling returns without starting the poller when no parameter is checked,
        // while the flags and timer below are still set.
        await StartDevicePolling();

        IsStarted = true;
        IsPaused = false;
        ResetDisabled = false;
        MainWindowTimer.Start();
    }

    public bool PauseDisabled
    {
        get => _pauseDisabled;
        set
        {
            this.RaiseAndSetIfChanged(ref _pauseDisabled, value);
        }
    }

    /// <summary>
    /// A user pause always records a gap on the chart.
    /// </summary>
    private async Task OnPause() => await Pause(false);

    /// <summary>
    /// Disables start, pause and reset while the poller and the timer pause. isTimeCompelted true
    /// means the timer ran out, and then no pause gap is added.
    /// </summary>
    private async Task Pause(bool isTimeCompelted)
    {
        try
        {
            CanStartDevicePolling = false;
            PauseDisabled = true;
            ResetDisabled = true;
            await _devicePoller.Pause();
            MainWindowTimer.Pause();
            IsPaused = true;

            if (!isTimeCompelted)
            {
                // The gap begins at the timer's pause start date, or now when the timer has none.
                chartViewModel.AddPause(MainWindowTimer.GetPauseStartDate() ?? DateTime.Now);
            }

            UpdateTimeStamp();
        }
        catch (Exception e)
        {
            LogExtensions.LogException(e, _className, nameof(Pause));
            Console.WriteLine(e);
        }
        finally
        {
            // Re-enabling is queued on the UI thread and runs whether the pause succeeded or
            // threw, so the controls are never left disabled.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                CanStartDevicePolling = true;
                PauseDisabled = false;
                ResetDisabled = false;
            });
        }
    }

    private void OnMainWindowTimerTimeCompleted(object sender, MainWindowTimerTimeCompletedEventArgs mainWindowTimerCompletedTimerEventArgs)
    {
        // Timer completion pauses polling without adding a pause gap.
        Pause(isTimeCompelted: true);
    }

    public bool ShowDevicePollingDuration
    {
        get => _showDevicePollingDuration;
        set
        {
            // Every set, including false from ResetChart and Start, refreshes the timestamp and
            // marks exit confirmation as required.
            this.RaiseAndSetIfChanged(ref _showDevicePollingDuration, value);
            UpdateTimeStamp();

            _confirmExit = true;
        }
    }

    /// <summary>
    /// Changed only through UpdateTimeStamp; each change raises a property notification.
    /// </summary>
    private DateTime RenderTimeStamp
    {
        get => _renderTimeStamp;
        set
        {
            this.RaiseAndSetIfChanged(ref _renderTimeStamp, value);
        }
    }

    private void UpdateTimeStamp() => RenderTimeStamp = DateTime.Now;

    /// <summary>
    /// Handles one poll result: the parameter's text value is always updated, but a chart point is
    /// added only for a charted parameter and a result that is not an error.
    /// </summary>
    private void OnParameterValueReceived(object sender, ParameterValueReceivedEventArgs parameterValueReceivedEventArgs)
    {
        try
        {
            var getHttpValueResult = parameterValueReceivedEventArgs.GetParameterValueResult;
            var parameterId = getHttpValueResult.ParameterId;
            _className.LogInfo(nameof(OnParameterValueReceived), "Got parameter value", getHttpValueResult);
            var parameter = deviceListViewModel.GetParameter(parameterId);

            // The parameter is no longer in the device list, so the value is dropped without
            // touching the chart.
            if (parameter == null)
            {
                // parameter was removed 
                return;
            }

            var value = getHttpValueResult.Value;
            var stringValue = _parameterValueService.GetString(value, parameter.ParameterType);
            // The current value text is set before the chart check, so unchecked parameters still
            // show live values.
            parameter.SetCurrentValue(stringValue);

            var isVisibleInChart = parameter.IsVisibleInChart();

            if (!isVisibleInChart)
            {
                return;
            }

            var doubleValue = _parameterValueService.GetDouble(value, parameter.ParameterType);
            // Charting date, by precedence: a paused timer's pause start date, else the timer's
            // last request date once it has completed, else the common start date of the request.
            // For example, values arriving after a pause began all land on the pause start date.
            var requestStartDate = parameterValueReceivedEventArgs.CommonRequestStartDate;

            if (_isFirstRequestInCycle)
            {
                // Uses the request end date, not the common start date, as the timer's first
                // request date.
                MainWindowTimer.SetFirstRequestDate(parameterValueReceivedEventArgs.ParameterRequestEndDate);
                _isFirstRequestInCycle = false;
            }

            if (MainWindowTimer.IsCompleted())
            {
                requestStartDate = MainWindowTimer.GetLastRequestDate();
            }

            var isPaused = MainWindowTimer.IsPaused();
            if (isPaused)
            {
                requestStartDate = MainWindowTimer.GetPauseStartDate() ?? requestStartDate;
            }

            // Error results add no point here; device loss is drawn as errors by OnDeviceOffline
            // instead.
            var isError = getHttpValueResult.IsError();
            if (!isError)
            {
                _className.LogInfo(nameof(OnParameterValueReceived), "Pass value to chart", doubleValue);
                // The point keeps the raw double together with the parameter's CoeffK and CoeffB.
                var chartDataItem = new ChartDataItem(requestStartDate, doubleValue, (double)parameter.CoeffK, (double)parameter.CoeffB);
                chartViewModel.AddChartDataItem(parameterId, chartDataItem);
                _className.LogInfo(nameof(OnParameterValueReceived), "Value passed to chart", doubleValue);
            }

            UpdateTimeStamp();
        }
        catch (Exception exc)
        {
            LogExtensions.LogException(exc, _className, nameof(OnParameterValueReceived));
        }
    }

    /// <summary>
    /// The chart shows the plain connection-lost text, while the warning log text also names the
    /// device.
    /// </summary>
    private void AddParameterError(string deviceName, Guid parameterId, DateTime requestDate)
    {
        var errorText = Notifications.DeviceConnectionLost.Replace("{device}", deviceName);
        var warningLogText = errorText + $" ({deviceName})";
        chartViewModel.AddParameterError(parameterId, requestDate, errorText, warningLogText);
    }

    /// <summary>
    /// Parameter ids come from the poller's registry for that device.
    /// </summary>
    private HashSet<Guid> GetDeviceParameterIds(Guid deviceId) => _devicePoller.GetDeviceParameterIds(deviceId);

    /// <summary>
    /// Updates the device list, poller and status service and shows a notification; only while
    /// paused does it also close the chart pause of each of the device's parameters at the request
    /// start date.
    /// </summary>
    private void OnDeviceOnline(object sender, DeviceStateEventArgs deviceOnlineEventArgs)
    {
        var deviceId = deviceOnlineEventArgs.DeviceId;
        var deviceName = deviceOnlineEventArgs.DeviceName;
        deviceListViewModel.SetDeviceOnline(deviceId);
        var infoText = Notifications.DeviceIsOnline.Replace("{device}", deviceName);
        _notificationService.ShowMessage(deviceName, infoText);
        _devicePoller.SetDeviceOnline(deviceId);
        _deviceStatusService.SetDeviceOnline(deviceId);

        if (!IsPaused)
        {
            return;
        }

        var parameterIds = GetDeviceParameterIds(deviceId);

        foreach (var parameterId in parameterIds)
        {
            chartViewModel.CompletePause(parameterId, deviceOnlineEventArgs.RequestStartDate);
        }

        UpdateTimeStamp();
    }

    /// <summary>
    /// Updates the same three places as OnDeviceOffline's counterpart, shows an error and adds an
    /// error entry at the request start date for every parameter of the device.
    /// </summary>
    private void OnDeviceOffline(object sender, DeviceStateEventArgs deviceOfflineEventArgs)
    {
        var deviceId = deviceOfflineEventArgs.DeviceId;
        var deviceName = deviceOfflineEventArgs.DeviceName;
        deviceListViewModel.SetDeviceOffline(deviceId);
        _devicePoller.SetDeviceOffline(deviceId); // should set offline in dictionary to prevent parameter from being requested
        _deviceStatusService.SetDeviceOffline(deviceId);
        var errorText = Notifications.DeviceConnectionLost.Replace("{device}", deviceName);
        _notificationService.ShowError(deviceName, errorText);
        var parameterIds = GetDeviceParameterIds(deviceId);

        foreach (var parameterId in parameterIds)
        {
            AddParameterError(deviceName, parameterId, deviceOfflineEventArgs.RequestStartDate);
        }

        UpdateTimeStamp();
    }

    /// <summary>
    /// The poller is started only when at least one parameter is checked, and it receives the
    /// value, offline and online handlers as callbacks.
    /// </summary>
    private async Task StartDevicePolling()
    {
        var hasCheckedParameters = deviceListViewModel.HasCheckedParameters();

        if (!hasCheckedParameters)
        {
            return;
        }

        _devicePoller.Start(OnParameterValueReceived, OnDeviceOffline, OnDeviceOnline);

        UpdateTimeStamp();
    }

    /// <summary>
    /// Returns the chart to a fresh base date, reapplies the selected frequency to the poller and
    /// the timer, and shows Start; reset is disabled because nothing is left to reset.
    /// </summary>
    private void ResetChart()
    {
        var baseDate = GetBaseDate();
        chartViewModel.Reset(baseDate);
        _pollingStartDate = null;
        ShowDevicePollingDuration = false;
        var frequencyItem = SelectedFrequency ?? ParameterConstants.DefaultFrequencyItem;
        _devicePoller.SetFrequency(frequencyItem.IntervalInMilisecs);
        MainWindowTimer.SetFrequency(frequencyItem);
        UpdateTimeStamp();
        ShowStartButton = true;
        ShowPauseButton = false;
        ResetDisabled = true;
    }

    public ReactiveCommand<Unit, Unit> AddTestParameterCommand { get; }

    public ReactiveCommand<Unit, Unit> AdjustScaleCommand { get; }
    public ReactiveCommand<Unit, Unit> OpenSavedFilesCommand { get; }

    private void OpenSavedFiles()
    {

    }

    private void AdjustScale()
    {
        chartViewModel.AdjustScale();
        UpdateTimeStamp();
    }

    /// <summary>
    /// Appends a test parameter to the last test device, taken by Number order, or starts a new
    /// test device when there is none or the last one holds four or more parameters.
    /// </summary>
    private void AddTestParameter()
    {
        _confirmExit = true;
        var testDevices = deviceListViewModel.GetTestDevices().OrderBy(x => x.Number).ToList();
        var lastDevice = testDevices.LastOrDefault();
        TestDeviceModel device;

        if (lastDevice == null || lastDevice.parameters.Count >= 4)
        {
            var deviceName = Localization.DeviceList.TestDevice;
            var deviceId = Guid.NewGuid();
            // For example, with three test devices and the last one full, the new device is named
            // with the number 4 and gets a fresh id.
            var deviceNumber = lastDevice == null ? 1 : testDevices.Count() + 1;
            var templateDeviceName = $"{deviceName} {deviceNumber}";
            device = new TestDeviceModel(deviceId, templateDeviceName, templateDeviceName);
        }
        else
        {
            // A new TestDeviceModel is built with the last device's id and names, so the parameter
            // joins that device.
            device = new TestDeviceModel(lastDevice.DeviceId, lastDevice.GetDeviceName(), lastDevice.GetUserDeviceName());
        }

        var parameterId = Guid.NewGuid();
        // Numbered from the last test device's parameter count plus one, or 1 when a new test
        // device is started.
        var parameterName = lastDevice == null || lastDevice.parameters.Count >= 4 ? 1 : lastDevice.parameters.Count + 1;
        var templateParameterName = $"{Localization.MainMenu.TestParamButtonText} {parameterName}";

        var parameter = new TestParameterModel(parameterId,
                                                     templateParameterName,
                                                     ElementType.Float,
                                                     templateParameterName);

        // The same device and parameter pair is registered in the device list, the poller and the
        // status service so all three track it.
        deviceListViewModel.AddParameter(parameter, device);
        _devicePoller.Add(device, parameter);
        _deviceStatusService.Add(device, parameter);
        CanStartDevicePolling = deviceListViewModel.HasCheckedParameters();

        _className.LogInfo(nameof(AddTestParameter), $"{parameter.Name} was added");
    }

    private static void InitialConfigurerMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {
    }

    private async void ConfigurerClosingMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {
        // Only CloseChartMessage is handled; its ConfirmationRequired flag replaces _confirmExit
        // before the window closes.
        if (configurerMessageBase is not CloseChartMessage closeData) return;
        _confirmExit = closeData.ConfirmationRequired;
        deviceListViewModel.CollapseAll();
        deviceListViewModel.DeselectAll();
        // The poller is stopped and awaited before the close is queued on the UI thread.
        await _devicePoller.Stop();
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            var mainWindow = WindowExtensions.GetMainWindow();
            mainWindow.Close();
        });
    }

    /// <summary>
    /// A connection change is applied to the device list, poller and status service together.
    /// </summary>
    private void UpdateDeviceConnectionMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {
        if (configurerMessageBase is not UpdateDeviceConnectionMesssage updateDeviceConnectionMesssage)
        {
            return;
        }

        var device = updateDeviceConnectionMesssage.DeviceModel;
        deviceListViewModel.UpdateDeviceConnection(device);
        _devicePoller.UpdateDevice(device);
        _deviceStatusService.UpdateDevice(device);
    }

    private static void ChangePositionRequestMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {
        if (configurerMessageBase is not PositionMessage positionMessage)
        {
            return;
        }

        // Left and Top go through GetScreenScaledSize, whose Width becomes the left position and
        // Height the top position.
        var screenScaledSize = WindowExtensions.GetScreenScaledSize(positionMessage.Left, positionMessage.Top);
        var requiredLeftPosition = screenScaledSize.Width;
        var requiredTopPosition = screenScaledSize.Height;
        var normalWindowWidth = 872;
        var normalWindowHeight = 393;

        // On the UI thread the window is moved, given a fixed size and activated.
        Dispatcher.UIThread.InvokeAsync(() =>
        {
            var mainWindow = WindowExtensions.GetMainWindow();
            mainWindow.Position = new PixelPoint((int)requiredLeftPosition, (int)requiredTopPosition);
            mainWindow.Width = normalWindowWidth;
            mainWindow.Height = normalWindowHeight;
            mainWindow.Activate();
        });
    }

    private static void WindowSizeMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {

        if (configurerMessageBase is not WindowSizeMessage winSizeMessage)
        {
            return;
        }

        var mainWindow = WindowExtensions.GetMainWindow();

        // State arrives as an int and is compared with the WindowState enum value.
        if (winSizeMessage.State == (int)WindowState.Maximized)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                var screen = WindowExtensions.GetMainScreen();

                // Places the window at working-area width minus window width and working-area
                // height minus window height.
                var left = screen.WorkingArea.Size.Width - mainWindow.Width;
                var top = screen.WorkingArea.Size.Height - mainWindow.Height;
                mainWindow.Position = new PixelPoint((int)left, (int)top);
            });
        }
        else
        {
            // Any non-maximized state just applies the sent width and height.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                mainWindow.Width = winSizeMessage.Width;
                mainWindow.Height = winSizeMessage.Height;
            });
        }
    }

    private void DeleteDeviceMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {
        if (configurerMessageBase is not DeleteDevicesMessage deleteDevicesMessage)
        {
            return;
        }

        // An empty id list is ignored; otherwise devices are only marked for delete in the device
        // list.
        if (deleteDevicesMessage.DeviceIds.Count == 0)
        {
            return;
        }

        deviceListViewModel.MarkDevicesForDelete(deleteDevicesMessage.DeviceIds);
    }

    private void UpdateDeviceMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {
        // Only the device list's names are updated; other message types are ignored.
        if (configurerMessageBase is not UpdateDeviceMessage updateDeviceRequest) return;
        deviceListViewModel.UpdateDeviceName(updateDeviceRequest.DeviceName, updateDeviceRequest.UserDeviceName, updateDeviceRequest.DeviceId);
    }

    /// <summary>
    /// Each parameter of the message takes the path of a single AddParameterMessage.
    /// </summary>
    private void AddParametersMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {
        if (configurerMessageBase is not AddParametersMessage addParametersMessage) return;
        foreach (var parameter in addParametersMessage.ParameterModels)
        {
            AddParameterMessageReceived(sender, new AddParameterMessage(addParametersMessage.DeviceModel, parameter));
        }
    }

    private void AddParameterMessageReceived(object sender, ConfigurerMessageBase configurerMessageBase)
    {
        // Kept outside the try so the error notification can name the parameter, which stays empty
        // when the failure comes before it is read.
        var parameterName = string.Empty;
        var deviceName = string.Empty;

        try
        {
            _confirmExit = true;
            // Any other message type throws ErrorReadingParameterMessage, which the catch below
            // turns into a notification and a log entry.
            var addParameterMessage =
                configurerMessageBase as AddParameterMessage ??
                throw new ErrorReadingParameterMessage(configurerMessageBase);
            var device = addParameterMessage.DeviceModel;
            var parameter = addParameterMessage.ParameterModel;
            parameterName = parameter.Name;
            deviceName = device.DeviceName;
            deviceListViewModel.AddParameter(parameter, device);
            _devicePoller.Add(device, parameter);
            _deviceStatusService.Add(device, parameter);
            // Recomputed after every add so the start control follows the checked state.
            CanStartDevicePolling = deviceListViewModel.HasCheckedParameters();
            _className.LogInfo(nameof(AddParameterMessageReceived), $"{parameter.Name} was added", $"parameterId = {parameter.Id}");
        }
        catch (Exception exc)
        {
            Console.WriteLine(exc);
            _notificationService.ShowError(Notifications.ParameterNotAddedToChart.Replace("{param}", parameterName)
                .Replace("{device}", deviceName).Replace("{count}", DeviceListViewModel.MaxParamtersInList.ToString()), parameterName);
            LogExtensions.LogException(exc, _className, nameof(AddParameterMessageReceived), configurerMessageBase);
        }
    }

    public bool CanStartDevicePolling
    {
        get => _canStartDevicePolling;
        set
        {
            this.RaiseAndSetIfChanged(ref _canStartDevicePolling, value);
        }
    }

    public bool ShowStartButton
    {
        get => _showStartButton;
        set
        {
            this.RaiseAndSetIfChanged(ref _showStartButton, value);
        }
    }

    public bool ShowPauseButton
    {
        get => _showPauseButton;
        set
        {
            this.RaiseAndSetIfChanged(ref _showPauseButton, value);
        }
    }

    public void SetShiftPressed(bool shiftPressed)
    {
        IsShiftPressed = shiftPressed;
    }

    public async Task DeleteSelected()
    {
        await deviceListViewModel.DeleteSelected();
    }

    public void Deselect()
    {
        deviceListViewModel.DeselectAll();
    }

    public void SetCtrlPressed(bool ctrlPressed)
    {
        IsCtrlPressed = ctrlPressed;
    }

    /// <summary>
    /// Every set is forwarded to the device list.
    /// </summary>
    public bool IsShiftPressed
    {
        get => _isShiftPressed;
        set
        {
            this.RaiseAndSetIfChanged(ref _isShiftPressed, value);
            deviceListViewModel.SetShiftPressed(value);
        }
    }

    /// <summary>
    /// Every set is forwarded to the device list.
    /// </summary>
    public bool IsCtrlPressed
    {
        get => _isCtrlPressed;
        set {
            this.RaiseAndSetIfChanged(ref _isCtrlPressed, value);
            deviceListViewModel.SetCtrlPressed(value);
        }
    }

    /// <summary>
    /// Pushes a parameter's new name, color, line and coefficients to its chart item.
    /// </summary>
    private void OnParameterUpdated(object sender, ParameterUpdatedEventArgs e)
    {
        var chartItem = new UpdateChartItemModel(e.ParameterName, e.ParameterId, e.Color, e.LineId, (double)e.СoeffK, (double)e.СoeffB);
        chartViewModel.UpdateChartItem(chartItem);
        UpdateTimeStamp();
    }

    /// <summary>
    /// Chart item to highlight while the pointer is over a parameter in the list; null clears the
    /// highlight.
    /// </summary>
    public Guid? HightlightChartItemId
    {
        get => _highlightChartItemId;
        set
        {
            this.RaiseAndSetIfChanged(ref _highlightChartItemId, value);
        }
    }

    private void OnParameterPointerReleased(object sender, ParameterEventArgs e)
    {
        HightlightChartItemId = null;
    }

    private void OnParameterPointerOver(object sender, ParameterEventArgs e)
    {
        HightlightChartItemId = e.ParameterId;
    }

    /// <summary>
    /// The reverse direction: the chart item under the cursor is reported to the device list.
    /// </summary>
    private void OnChartItemPointerOverChanged(object sender, Models.Chart.ChartItemEventArgs e)
    {
        deviceListViewModel.SetChartItemUnderCursor(e.ChartItemId);
    }

    private static void OnParameterDeselected(object sender, EventArgs e)
    {

    }

    private static void OnParameterSelected(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Unchecking hides the parameter's chart item and may leave nothing to poll, so
    /// CanStartDevicePolling is recomputed.
    /// </summary>
    private void OnParameterUnchecked(object sender, ParameterEventArgs e)
    {
        CanStartDevicePolling = deviceListViewModel.HasCheckedParameters();
        chartViewModel.DisableChartItem(e.ParameterId);
        UpdateTimeStamp();
    }

    /// <summary>
    /// Checking shows the parameter's chart item again and recomputes CanStartDevicePolling.
    /// </summary>
    private void OnParameterChecked(object sender, ParameterEventArgs e)
    {
        CanStartDevicePolling = deviceListViewModel.HasCheckedParameters();
        chartViewModel.EnableChartItem(e.ParameterId);
        UpdateTimeStamp();
    }

    /// <summary>
    /// The event carries only an id, so the model is looked up; an id missing from the device list
    /// adds no chart item.
    /// </summary>
    private void OnParameterAdded(object sender, ParameterEventArgs e)
    {
        var parameterModel = deviceListViewModel.GetParameter(e.ParameterId);

        if (parameterModel == null)
        {
            return;
        }

        var chartItem = new UpdateChartItemModel(parameterModel.Name, parameterModel.ParameterId, parameterModel.SelectedColor, parameterModel.SelectedLine, (double)parameterModel.CoeffK, (double)parameterModel.CoeffB);
        chartViewModel.AddChartItem(chartItem);
    }

    /// <summary>
    /// A manual offline is applied to the poller and the status service only.
    /// </summary>
    private void OnDeviceLostConnectionRequestedManually(object sender, DeviceEventArgs e)
    {
        _devicePoller.ManuallySetDeviceOfflline(e.DeviceId);
        _deviceStatusService.ManuallySetDeviceOfflline(e.DeviceId);
    }

    private void OnDeviceReconnectionRequestedManually(object sender, DeviceEventArgs e)
    {
        _devicePoller.ManuallySetDeviceOnline(e.DeviceId);
        _deviceStatusService.ManuallySetDeviceOnline(e.DeviceId);
    }

    /// <summary>
    /// The parameter leaves the poller and the status service before its chart item is deleted.
    /// </summary>
    private async void OnParameterRemoved(object sender, ParameterEventArgs e)
    {
        _devicePoller.RemoveParameter(e.ParameterId);
        _deviceStatusService.RemoveParameter(e.ParameterId);
        await RemoveParameters(new HashSet<Guid>() { e.ParameterId });
    }

    /// <summary>
    /// The device leaves the poller first, then its parameters' chart items are removed, then the
    /// status service drops it.
    /// </summary>
    private async void OnDeviceRemoved(object sender, DeviceRemovedEventArgs deviceEventArgs)
    {
        _devicePoller.RemoveDevice(deviceEventArgs.DeviceId);
        await RemoveParameters(deviceEventArgs.DeviceParameterIds);
        _deviceStatusService.RemoveDevices(new HashSet<Guid>() { deviceEventArgs.DeviceId } );
    }

    /// <summary>
    /// Returns _confirmExit.
    /// </summary>
    public bool IsExitConfirmRequired() => _confirmExit;

    /// <summary>
    /// Deletes the chart items and recomputes CanStartDevicePolling; once the last parameter is
    /// gone, polling stops and the chart resets as Stop does, but without asking for confirmation.
    /// </summary>
    private async Task RemoveParameters(HashSet<Guid> parameterIds)
    {
        chartViewModel.DeleteChartItems(parameterIds);
        CanStartDevicePolling = deviceListViewModel.HasCheckedParameters();
        var countAfterRemoving = deviceListViewModel.GetParaemterCount();

        if (countAfterRemoving > 0)
        {
            UpdateTimeStamp();
            return;
        }

        await _devicePoller.Stop();
        IsStarted = false;
        IsPaused = false;
        MainWindowTimer.Stop();
        ResetChart();
    }

    #endregion
}
