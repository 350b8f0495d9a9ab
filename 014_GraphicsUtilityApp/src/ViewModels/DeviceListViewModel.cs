/*
 * Keeps the device list behind the chart: devices in display order, each with its charted
 * parameters, plus selection, deletion and highlight state. Callers add parameters through
 * AddParameter, which creates the owning device on demand and enforces a total cap. Each parameter
 * and device is built with callbacks into this class, so its UI events (select, check, hover,
 * delete) come back here first. Here they are filtered or acted on, then re-raised through the
 * public events to the handlers given to the constructor. After every add or remove,
 * RecalculateNumbers renumbers devices and parameters in one shared sequence, which range
 * selection and test-device ordering depend on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Avalonia.Threading;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.Services;
using GraphicsUtility.App.UserControls.MessageBox;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using ReactiveUI;
using MessageBox = GraphicsUtility.App.UserControls.MessageBox.MessageBox;

namespace GraphicsUtility.App.ViewModels;

public class DeviceListViewModel : ViewModelBase
{
    /// <summary>
    /// Used to report rejected parameters and devices that lost their signal.
    /// </summary>
    private readonly INotificationService _notificationService;

    /// <summary>
    /// List order is display order, and RecalculateNumbers numbers items in this order.
    /// </summary>
    private ObservableCollection<DeviceViewModel> devices { get; } = new();
    /// <summary>
    /// Caps the total number of parameters across all devices, not the number per device.
    /// </summary>
    internal const int MaxParamtersInList = 10;

    private bool _isShiftPressed = false;
    private bool _isCtrlPressed = false;
    /// <summary>
    /// Set through SetIsStarted; a delete that would clear every item asks for confirmation only
    /// while this is true.
    /// </summary>
    private bool _isStarted;

    /// <summary>
    /// True while MultiselectItems is selecting a range, so selection callbacks skip their own
    /// range and deselect logic during that time.
    /// </summary>
    private bool _isMultiSelecting = false;

    public event EventHandler<ParameterEventArgs> ParameterChecked;
    public event EventHandler<ParameterEventArgs> ParameterUnchecked;
    public event EventHandler<ParameterEventArgs> ParamterSelected;
    public event EventHandler<ParameterEventArgs> ParamterDeselected;
    public event EventHandler<ParameterEventArgs> ParameterPointerEntered;
    public event EventHandler<ParameterEventArgs> ParameterPointerExited;
    public event EventHandler<ParameterEventArgs> ParameterRemoved;
    public event EventHandler<ParameterUpdatedEventArgs> ParameterUpdated;
    public event EventHandler<ParameterEventArgs> ParameterAdded;
    public event EventHandler<DeviceRemovedEventArgs> DeviceRemoved;
    public event EventHandler<DeviceEventArgs> DeviceLostConnectionRequestedManually;
    public event EventHandler<DeviceEventArgs> DeviceBecomeOnlineRequestedManually;
    
    /// <summary>
    /// Subscribes each handler to the matching event, so the owner receives everything this class
    /// re-raises without subscribing separately.
    /// </summary>
    public DeviceListViewModel(
        EventHandler<DeviceRemovedEventArgs> onDeviceRemoved,
        EventHandler<ParameterEventArgs> onParameterRemoved,
        EventHandler<ParameterEventArgs> onParameterChecked,
        EventHandler<ParameterEventArgs> onParameterUnchecked,
        EventHandler<ParameterEventArgs> onParameterSelected,
        EventHandler<ParameterEventArgs> onParameterDeselected,
        EventHandler<ParameterEventArgs> onParameterPointerEntered,
        EventHandler<ParameterEventArgs> onParameterPointerExited,
        EventHandler<ParameterUpdatedEventArgs> onParameterUpdated,
        EventHandler<ParameterEventArgs> onParameterAdded,
        EventHandler<DeviceEventArgs> onDeviceLostConnectionRequestedManually,
        EventHandler<DeviceEventArgs> onDeviceBecomeOnlineRequestedManually,
        INotificationService notificationService
    )
    {
        DeviceRemoved += onDeviceRemoved;
        ParameterRemoved += onParameterRemoved;
        ParameterChecked += onParameterChecked;
        ParameterUnchecked += onParameterUnchecked;
        ParamterSelected += onParameterSelected;
        ParamterDeselected += onParameterDeselected;
        ParameterPointerEntered += onParameterPointerEntered;
        ParameterPointerExited += onParameterPointerExited;
        ParameterUpdated += onParameterUpdated;
        ParameterAdded += onParameterAdded;
        DeviceLostConnectionRequestedManually += onDeviceLostConnectionRequestedManually;
        DeviceBecomeOnlineRequestedManually += onDeviceBecomeOnlineRequestedManually;
        _notificationService = notificationService;
    }

    /// <summary>
    /// Deletes every selected device and parameter. It asks first only when the deletion would
    /// empty the whole list and the session is started.
    /// </summary>
    public async Task DeleteSelected()
    {
        var devicesWithAllSelectedParameters = new HashSet<Guid>();
        
        foreach (var deviceViewModel in devices)
        {
            // A device whose parameters are all selected counts as selected for the check below. A
            // device with no parameters also counts, because All is true on an empty sequence.
            var isAllParamsSelected = deviceViewModel.parameters.All(p => p.IsSelected);

            if (isAllParamsSelected)
            {
                devicesWithAllSelectedParameters.Add(deviceViewModel.DeviceId);
            }
        }

        var selectedItemsIds = GetSelectedItemIds().Concat(devicesWithAllSelectedParameters).ToHashSet();
        var allItemIds = GetParameterIds().Concat(GetDeviceIds()).ToHashSet();
        // True only when every device and parameter ID is covered by the selection. For example,
        // two devices with three parameters in total need all five IDs present.
        var confirm = allItemIds.All(p => selectedItemsIds.Contains(p));

        if (confirm && _isStarted)
        {
            var confirmResult = await MessageBox.Show(
                GraphicsUtility.App.Localization.MessageBox.ConfirmDeleteItems, 
                GraphicsUtility.App.Localization.MessageBox.Reset);
            if (confirmResult == MessageBoxResult.No) return;
        }

        // Devices go first. Removing parameters afterwards can also remove a device that was not
        // selected, once its last parameter is gone.
        RemoveSelectedDevices();
        RemoveSelectedParameters();

        RecalculateNumbers();

        _isMultiSelecting = false;
    }

    /// <summary>
    /// Wired to each parameter's delete action. It deletes every selected parameter, not only the
    /// one whose button raised the event.
    /// </summary>
    private async void OnDeleteParameterClicked(object sender, ParameterEventArgs parameterEventArgs)
    {
        var parametersToDelete = GetSelectedParameterIds();
        var allParameterIds = GetParameterIds();
        // Confirmation is needed only when every parameter in the list is selected.
        var confirm = allParameterIds.All(p => parametersToDelete.Contains(p));

        if (confirm && _isStarted)
        {
            var confirmResult = await MessageBox.Show(
                GraphicsUtility.App.Localization.MessageBox.ConfirmDeleteParameters, 
                GraphicsUtility.App.Localization.MessageBox.Reset);
            if (confirmResult == MessageBoxResult.No) return;
        }

        RemoveSelectedParameters();
        RecalculateNumbers();
    }

    private HashSet<Guid> GetDeviceIds() => devices.Select(d => d.DeviceId).ToHashSet();
    
    /// <summary>
    /// Wired to each device's delete action. It removes all selected devices and asks first only
    /// when that would remove every device while started.
    /// </summary>
    private async void OnDeleteDeviceClicked(object sender, DeviceEventArgs deviceEventArgs)
    {
        var deviceToDelete = GetSelectedDeviceIds();
        var allDeviceIds = GetDeviceIds();
        var confirm = allDeviceIds.All(p => deviceToDelete.Contains(p));

        if (confirm && _isStarted)
        {
            var confirmResult = await MessageBox.Show(
                GraphicsUtility.App.Localization.MessageBox.ConfirmDeleteDevices, 
                GraphicsUtility.App.Localization.MessageBox.Reset);
            if (confirmResult == MessageBoxResult.No) return;
        }

        RemoveSelectedDevices();
        RecalculateNumbers();
    }

    /// <summary>
    /// Clears all selection and also resets both modifier flags, so the next click acts as a plain
    /// single selection.
    /// </summary>
    public void DeselectAll()
    {
        var selectedItems = GetSelectedItemIds();
        DeselectItems(selectedItems);

        SetShiftPressed(false);
        SetCtrlPressed(false);
    }
    
    /// <summary>
    /// If a device with this ID is already listed, it only refreshes its names and returns it.
    /// Otherwise it builds a new view model and appends it at the end.
    /// </summary>
    private DeviceViewModel AddDevice(DeviceModel deviceModel)
    {
        var device = GetDevice(deviceModel.Id);

        if (device != null)
        {
            device.SetName(deviceModel.DeviceName);
            device.SetUserDeviceName(deviceModel.UserDeviceName);
            
            return device;
        }

        var newDeviceViewModel = GetDeviceViewModel(deviceModel);
        
        devices.Add(newDeviceViewModel);
        
        return newDeviceViewModel;
    }

    public void MarkDevicesForDelete(HashSet<Guid> deviceIds)
    {
        foreach (var deviceId in deviceIds)
        {
            MarkDeviceForDelete(deviceId);
        }
    }

    /// <summary>
    /// Shows an error notification titled with the device's display name and collapses the device.
    /// It then removes the device after one second, and the timer stops after its first tick.
    /// </summary>
    private void MarkDeviceForDelete(Guid deviceId)
    {
        var device = GetDevice(deviceId);
        if (device == null) return;

        var deviceName = device.DeviceDisplayName;
        _notificationService.ShowError(deviceName, "Пропала связь с прибором");
        device.IsMarkedForDelete = true;
        
        device.CollapseDevice();
        
        var removeDeviceTimer = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(1000)
        };
        
        removeDeviceTimer.Start();
        removeDeviceTimer.Tick += (_, _) =>
        {
            RemoveDevice(deviceId);
            removeDeviceTimer.Stop();
        };
    }

    /// <summary>
    /// The parameter IDs are read before removal so DeviceRemoved can report which chart items go
    /// with the device. A collapsed device is removed at once. An expanded one is collapsed first
    /// and removed 250 ms later by a timer that stops after one tick.
    /// </summary>
    private void RemoveDevice(Guid deviceId)
    {
        var device = GetDevice(deviceId);
        if (device == null) return;

        var parameterIds = device.GetParameterIds();
        device.IsMarkedForDelete = true;
        
        if (!device.IsExpanded)
        {
            devices.Remove(device);
            RecalculateNumbers();
            
            DeviceRemoved(this, new DeviceRemovedEventArgs(deviceId, parameterIds));
        }
        else
        {
            device.CollapseDevice();

            var _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(250)
            };
        
            _timer.Tick += (_, _) =>
            {
                devices.Remove(device);
                RecalculateNumbers();

                DeviceRemoved(this, new DeviceRemovedEventArgs(deviceId, parameterIds));
                _timer.Stop();
            };
        
            _timer.Start();
        }
    }

    /// <summary>
    /// Removes the parameter from whichever device holds it. If that device is left empty, the
    /// device is removed as well. ParameterRemoved is raised even when no device held the ID.
    /// </summary>
    private void RemoveParameter(Guid parameterId)
    {
        var device = GetDeviceByParameterId(parameterId);
        device?.RemoveParameter(parameterId);

        if (device != null && device.GetParameterIds().Count == 0)
        {
            RemoveDevice(device.DeviceId);
        }

        RecalculateNumbers();
        ParameterRemoved(this, new ParameterEventArgs(parameterId));
    }

    
    /// <summary>
    /// Keeps devices whose display name contains DeviceList.TestDevice and sorts them by their
    /// position number.
    /// </summary>
    public IEnumerable<DeviceViewModel> GetTestDevices() => devices
        .Where(d => d.DeviceDisplayName.Contains(DeviceList.TestDevice))
        .OrderBy(d => d.Number);
    
    public ParameterViewModel? GetParameter(Guid parameterId)
    {
        var paramters = GetParaemters();
        return paramters.FirstOrDefault(p => p.ParameterId == parameterId);
    }

    /// <summary>
    /// Checks the total count across all devices before anything is created. With 10 parameters
    /// already listed, the 11th only shows a notification with its name and adds nothing.
    /// </summary>
    public void AddParameter(ParameterModel parameterModel, DeviceModel deviceModel)
    {
        var paramCount = GetParaemterCount();
        
        if (paramCount >= MaxParamtersInList)
        {
            _notificationService.ShowError(GraphicsUtility.App.Localization.Notifications.ParameterNotAddedToChart.Replace("{param}", parameterModel.Name)
                .Replace("{device}", deviceModel.DeviceName).Replace("{count}", MaxParamtersInList.ToString()), parameterModel.Name);
            return;
        }
        
        // The owning device is created on the first parameter added for it.
        var device = GetDevice(deviceModel.Id) ?? AddDevice(deviceModel);
        // The color and line style are picked from the least used among the current devices'
        // parameters, before the new parameter is added.
        var parameterViewModel = GetParameterViewModel(parameterModel);

        device.AddParameter(parameterViewModel);
        RecalculateNumbers();
        
        ParameterAdded(this, new ParameterEventArgs(parameterModel.Id));
    }

    public bool HasCheckedParameters() => GetParaemters().Any(p => p.IsChecked);
    
    public void SetShiftPressed(bool shiftPressed)
    {
        IsShiftPressed = shiftPressed;
    }

    public void SetCtrlPressed(bool ctrlPressed)
    {
        IsCtrlPressed = ctrlPressed;
    }

    private void RemoveSelectedParameters()
    {
        var selectedParameters = GetParaemters().Where(p => p.IsSelected).ToList();

        foreach (var selectedParameter in selectedParameters)
        {
            RemoveParameter(selectedParameter.ParameterId);
        }
    }

    private void RemoveSelectedDevices()
    {
        var selectedDevices = devices.Where(d => d.IsSelected).ToList();

        foreach (var selectedDevice in selectedDevices)
        {
            RemoveDevice(selectedDevice.DeviceId);
        }
    }

    public bool IsShiftPressed
    {
        get => _isShiftPressed;
        set => this.RaiseAndSetIfChanged(ref _isShiftPressed, value);
    }

    public bool IsCtrlPressed
    {
        get => _isCtrlPressed;
        set => this.RaiseAndSetIfChanged(ref _isCtrlPressed, value);
    }

    public void SetIsStarted(bool isStarted)
    {
        _isStarted = isStarted;
    }

    /// <summary>
    /// Does nothing for unknown devices; otherwise it replaces the shown connection address.
    /// </summary>
    public void UpdateDeviceConnection(DeviceModel deviceModel)
    {
        var device = GetDevice(deviceModel.Id);
        if (device == null) return;
        
        var connectionInfo = deviceModel.GetDeviceAddress();
        device.SetAddress(connectionInfo);
    }

    public void UpdateDeviceName(string deviceName, string userDeviceName, Guid deviceId)
    {
        var device = GetDevice(deviceId);
        device?.SetName(deviceName);
        device?.SetUserDeviceName(userDeviceName);
    }

    private IEnumerable<ParameterViewModel> GetParaemters() => devices.Select(d => d.parameters).SelectMany(p => p);

    /// <summary>
    /// Totals the per-device counts; AddParameter compares this against MaxParamtersInList.
    /// </summary>
    public int GetParaemterCount() => devices.Select(d => d.GetParamtersCount()).Sum();

    public HashSet<Guid> GetParameterIds() =>
        devices.Select(d => d.GetParameterIds()).SelectMany(x => x).ToHashSet();

    /// <summary>
    /// Devices and parameters share one running sequence starting at 1, with each device followed
    /// by its own parameters. For example, device A with two parameters and device B with one give
    /// A=1, its parameters 2 and 3, B=4 and its parameter 5.
    /// </summary>
    private void RecalculateNumbers()
    {
        var number = 1;

        foreach (var device in devices)
        {
            device.SetNumber(number);
            number++;
            
            foreach (var parameter in device.parameters)
            {
                parameter.SetNumber(number);
                number++;
            }
        }
    }
        
    /// <summary>
    /// The parameter callbacks below re-raise to the owner's handlers. Update and pointer events
    /// pass the original sender, while the others pass this view model.
    /// </summary>
    private void OnParameterUpdated(object sender, ParameterUpdatedEventArgs e)
    {
        ParameterUpdated(sender, e);
    }

    private void OnParameterPointerExited(object sender, ParameterEventArgs e)
    {
        ParameterPointerExited(sender, e);
    }

    private void OnParameterPointerEntered(object sender, ParameterEventArgs e)
    {
        ParameterPointerEntered(sender, e);
    }

    private void OnParamterDeselected(object sender, ParameterEventArgs e)
    {
        ParamterDeselected(this, e);
    }
    private void OnDeviceDeselected(object sender, DeviceEventArgs e)
    {
    }
    
    /// <summary>
    /// Joins the display name and connection address with no separator. Returns an empty string for
    /// an unknown ID.
    /// </summary>
    public string GetNameForFile(Guid deviceId)
    {
        var device = GetDevice(deviceId);
        if (device == null) return string.Empty;

        var name = device.DeviceDisplayName + device.ConnectionAddress;

        return name;
    }
    private HashSet<Guid> GetSelectedDeviceIds() =>
        devices.Where(d => d.IsSelected).Select(d => d.DeviceId).ToHashSet();

    private HashSet<Guid> GetSelectedParameterIds() => 
        devices.Select(x => x.parameters.Where(p => p.IsSelected).Select(p => p.ParameterId))
            .SelectMany(id => id).ToHashSet();
    
    /// <summary>
    /// Merges parameter and device IDs into one set, so callers can treat both kinds of row alike.
    /// </summary>
    private HashSet<Guid> GetSelectedItemIds()
    {
        var selectedParameters = GetSelectedParameterIds();
        var selectedDevices = GetSelectedDeviceIds();

        var result = new HashSet<Guid>();
        
        foreach (var item in selectedParameters)
        {
            result.Add(item);
        }
        
        foreach (var item in selectedDevices)
        {
            result.Add(item);
        }

        return result;
    }

    /// <summary>
    /// While a range is being selected, this returns early so Select calls made inside
    /// MultiselectItems cannot start another range or deselect.
    /// </summary>
    private void OnDeviceSelected(object sender, DeviceEventArgs e)
    {
        if (_isMultiSelecting) return;
        
        var currentDeviceId = e.DeviceId;
        // The first other selected item in set order serves as the anchor for a Shift range.
        Guid? lastSelectedItemId = GetSelectedItemIds().Where(x => x != currentDeviceId).Cast<Guid?>().FirstOrDefault();

        // Here && binds tighter than ||. Shift alone takes this branch, and so does Ctrl when an
        // anchor exists. With Ctrl, nothing is deselected, so the selection grows. With neither
        // key, the else branch keeps only the clicked device selected.
        if (_isShiftPressed || _isCtrlPressed && lastSelectedItemId != null)
        {
            if (_isShiftPressed && lastSelectedItemId != null)
            {
                MultiselectItems(currentDeviceId, lastSelectedItemId.Value);
            }
        }
        else
        {
            var selectedItems = GetSelectedItemIds();
            selectedItems.Remove(currentDeviceId);
            DeselectItems(selectedItems);
        }
    }

    /// <summary>
    /// Same rules as device selection, but ParamterSelected is raised in every case. That includes
    /// parameters selected during a range, so the chart sees each selected item.
    /// </summary>
    private void OnParameterSelected(object sender, ParameterEventArgs e)
    {
        if (_isMultiSelecting)
        {
            ParamterSelected(this, e);
            return;
        }
        
        var currentParamId = e.ParameterId;
        Guid? lastSelectedItemId = GetSelectedItemIds().Where(x => x != currentParamId).Cast<Guid?>().FirstOrDefault();

        if (_isShiftPressed || _isCtrlPressed && lastSelectedItemId != null)
        {
            if (_isShiftPressed && lastSelectedItemId != null)
            {
                MultiselectItems(currentParamId, lastSelectedItemId.Value);
            }
        }
        else
        {
            var selectedItems = GetSelectedItemIds();
            selectedItems.Remove(currentParamId);
            DeselectItems(selectedItems);
        }

        ParamterSelected(this, e);
    }

    /// <summary>
    /// Finds the item's shared position number, looking in devices first and then in parameters. An
    /// unknown ID gives 0, which no item carries, since numbering starts at 1.
    /// </summary>
    private int GetNumberById(Guid itemId)
    {
        var device = GetDevice(itemId);
        if (device != null)
        {
            return device.Number;
        }

        var param = GetParameter(itemId);
        return param?.Number ?? 0;
    }

    /// <summary>
    /// Selects every row whose number lies between the two items, in either order. For example,
    /// clicking item 2 with item 5 as anchor selects items 2, 3, 4 and 5. Items already selected
    /// are left alone.
    /// </summary>
    private void MultiselectItems(Guid fromId, Guid toId)
    {
        _isMultiSelecting = true;

        var fromNumber = GetNumberById(fromId);
        var toNumber = GetNumberById(toId);
        var min = Math.Min(fromNumber, toNumber);
        var max = Math.Max(fromNumber, toNumber);

        for (var i = min; i <= max; i++)
        {
            foreach (var device in devices)
            {
                if (device.Number == i && !device.IsSelected)
                {
                    device.Select();
                    // Numbers are unique, so once a device matches i, none of its parameters can
                    // match the same i.
                    continue;
                }

                foreach (var param in device.parameters)
                {
                    if (param.Number == i && !param.IsSelected)
                    {
                        param.Select();
                    }
                }
            }
        }

        _isMultiSelecting = false;
    }

    private void OnParameterUnchecked(object sender, ParameterEventArgs parameterEventArgs)
    {
        ParameterUnchecked(this, parameterEventArgs);
    }

    private void OnParameterChecked(object sender, ParameterEventArgs parameterEventArgs)
    {
        ParameterChecked(this, parameterEventArgs);
    }

    private DeviceViewModel? GetDeviceByParameterId(Guid parameterId) => 
        devices.FirstOrDefault(d => d.ContainParameter(parameterId));

    private DeviceViewModel? GetDevice(Guid deviceId) => 
        devices.FirstOrDefault(d => d.DeviceId == deviceId);

    /// <summary>
    /// Wires every parameter callback to this class, so the parameter's events pass through the
    /// selection and deletion logic before reaching the owner.
    /// </summary>
    private ParameterViewModel GetParameterViewModel(ParameterModel parameterModel)
    {
        return new ParameterViewModel(
            parameterModel,
            leastUsedColor: devices.GetLeastUsedColor(),
            leastUsedLine: devices.GetLeastUsedLine(),
            onParameterChecked: OnParameterChecked,
            onParameterUnchecked: OnParameterUnchecked,
            onParameterSelected: OnParameterSelected,
            onParameterDeselected: OnParamterDeselected,
            onParameterPointerEntered: OnParameterPointerEntered,
            onParameterPointerExited: OnParameterPointerExited,
            onParameterUpdated: OnParameterUpdated,
            onDelete: OnDeleteParameterClicked
        );
    }

    private DeviceViewModel GetDeviceViewModel(DeviceModel deviceModel)
    {
        var connectionInfo = deviceModel.GetDeviceAddress();
        return new DeviceViewModel(
            deviceModel.Id, 
            deviceModel.DeviceName, 
            connectionInfo, 
            deviceModel.UserDeviceName,
            onDeviceSelected: OnDeviceSelected,
            onDeviceDeselected: OnDeviceDeselected,
            onDelete: OnDeleteDeviceClicked,
            onDeviceLostConnectionRequestedManually: DeviceLostConnectionRequestedManually,
            onDeviceBecomeOnlineRequestedManually: DeviceBecomeOnlineRequestedManually
        );
    }

    public void SetDeviceOnline(Guid deviceId)
    {
        var device = GetDevice(deviceId);
        device?.SetOnline();
    }

    public void SetDeviceOffline(Guid deviceId)
    {
        var device = GetDevice(deviceId);
        device?.SetOffline();
    }

    /// <summary>
    /// Deselects only items that are both selected and in the given set. Items not in the set keep
    /// their selection.
    /// </summary>
    private void DeselectItems(HashSet<Guid> itemIds)
    {
        foreach (var device in devices)
        {
            foreach (var p in device.parameters)
            {
                if (!p.IsSelected)
                {
                    continue;
                }

                if (itemIds.Contains(p.ParameterId))
                {
                    p.Deselect();
                }
            }

            if (!device.IsSelected)
            {
                continue;
            }

            if (itemIds.Contains(device.DeviceId))
            {
                device.Deselect();
            }
        }
    }

    /// <summary>
    /// Highlights the parameter whose ID matches and its owning device, and removes the highlight
    /// from all other parameters and devices. A null or unknown ID clears every highlight.
    /// </summary>
    public void SetChartItemUnderCursor(Guid? chartItemId)
    {
        var parameters = GetParaemters();
        Guid? hightlightDeviceId = null;
        foreach (var parameter in parameters)
        {
            if (parameter.ParameterId == chartItemId)
            {
                var parameterDevice = GetDeviceByParameterId(parameter.ParameterId);
                hightlightDeviceId = parameterDevice?.DeviceId;
                parameter.HighlightChartItem();
            }
            else
            {
                parameter.HideHighlightChartItem();
            }
        }

        if (hightlightDeviceId != null)
        {
            var highlightDevice = GetDevice(hightlightDeviceId.Value);
            highlightDevice?.HighlightDevice();
        }

        var devicesToDehighlight = devices.Where(d => d.DeviceId != hightlightDeviceId).ToList();
        
        foreach (var deviceViewModel in devicesToDehighlight)
        {
            deviceViewModel.HideHighlightDevice();
        }
    }

    /// <summary>
    /// Collapses every device in the list.
    /// </summary>
    public void CollapseAll()
    {
        foreach (var device in devices)
        {
            device.CollapseDevice();
        }
    }
}
