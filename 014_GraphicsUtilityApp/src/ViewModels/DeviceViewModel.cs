/*
 * Holds the display and interaction state of one device row: its display name, address, parameter
 * list, panel height and the selected, default, highlighted, marked-for-delete and success/error
 * flags. The constructor wires caller-supplied handlers to private and public events, so every
 * selection change and every manual reconnect or termination request is reported to the owner with
 * the device id. Parameters are kept unique by id and feed the panel height through their expand,
 * collapse and height-change notifications. PanelHeight is the sum of parameter heights while
 * expanded and zero while collapsed.
 */
using Avalonia.Threading;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.MessageBusContracts;
using GraphicsUtility.App.Models;
using GraphicsUtility.Models.Device;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;

namespace GraphicsUtility.App.ViewModels;

public class DeviceViewModel : ValidatableViewModel
{
    private string _userDeviceName;
    private string _deviceName;
    private string _connectionAddress;
    private bool _isExpanded;
    private string _deviceDisplayName;
    private double _panelHeight;

    /// <summary>
    /// Picks the first non-blank of user name, reported device name and the id, trimmed; for
    /// example user "  Lab " gives "Lab", a blank user name with device " X1 " gives "X1", and both
    /// blank give the Guid string.
    /// </summary>
    private string GetDeviceDisplayName()
    {
        var displayName = string.IsNullOrWhiteSpace(_userDeviceName)
            ? (string.IsNullOrWhiteSpace(_deviceName)
                ? DeviceId.ToString()
                : _deviceName.Trim())
            : _userDeviceName.Trim();

        return displayName;
    }

    public int Number { get; private set; } = 0;

    private bool _isSelected;
    private bool _isMarkedForDelete;
    private bool _isSuccessDevice;
    private bool _isErrorDevice;
    private bool _isDefault = true;
    private bool _isHighlighted;

    private DeviceStatus _deviceStatus = DeviceStatus.Online;

    /// <summary>
    /// Private, so only the constructor's handlers can subscribe; they fire from the IsSelected
    /// setter.
    /// </summary>
    private event EventHandler<DeviceEventArgs> DeviceSelected;
    private event EventHandler<DeviceEventArgs> DeviceDeselected;
    public event EventHandler<DeviceEventArgs> DeviceLostConnectionRequestedManually;
    public event EventHandler<DeviceEventArgs> DeviceBecomeOnlineRequestedManually;

    public DeviceViewModel(
        Guid id,
        string deviceName,
        string connectionAddress,
        string userDeviceName,
        EventHandler<DeviceEventArgs> onDeviceSelected,
        EventHandler<DeviceEventArgs> onDeviceDeselected,
        EventHandler<DeviceEventArgs> onDelete,
        EventHandler<DeviceEventArgs> onDeviceLostConnectionRequestedManually,
        EventHandler<DeviceEventArgs> onDeviceBecomeOnlineRequestedManually)
    {
        DeviceId = id;
        _userDeviceName = userDeviceName;
        _deviceName = deviceName;

        // The field is filled before the setter call below, so that call raises no change
        // notification.
        _deviceDisplayName = GetDeviceDisplayName();

        // The setter also runs RecalcHeight before parameters is created; this works only because
        // IsExpanded is still false, so the collection is not read.
        DeviceDisplayName = GetDeviceDisplayName();

        ConnectionAddress = connectionAddress;
        parameters = new();

        ExpandCommand = ReactiveCommand.Create(ExpandDevice);

        DeviceSelected += onDeviceSelected;
        DeviceDeselected += onDeviceDeselected;
        DeviceLostConnectionRequestedManually += onDeviceLostConnectionRequestedManually;
        DeviceBecomeOnlineRequestedManually += onDeviceBecomeOnlineRequestedManually;

        // Selecting before raising the delete callback fires DeviceSelected first, so the owner
        // sees this device as the current selection when it handles the delete.
        this.RemoveDeviceCommand = ReactiveCommand.Create(() =>
        {
            Select();

            DeviceEventArgs args = GetDeviceEventArgs();

            onDelete.Invoke(this, args);
        });
    }

    /// <summary>
    /// For a device that reports to the message bus instead of to handlers: selection, deletion and
    /// manual connection requests are sent with their DeviceEventArgsContracts.
    /// </summary>
    protected DeviceViewModel(Guid id, string deviceName, string connectionAddress, string userDeviceName, string fileNameAddr)
        : this(id, deviceName, connectionAddress, userDeviceName,
            (_, e) => ReactiveUI.MessageBus.Current.SendMessage(e, DeviceEventArgsContracts.DeviceSelected),
            (_, e) => ReactiveUI.MessageBus.Current.SendMessage(e, DeviceEventArgsContracts.DeviceDeselected),
            (_, e) => ReactiveUI.MessageBus.Current.SendMessage(e, DeviceEventArgsContracts.DeleteDevice),
            (_, e) => ReactiveUI.MessageBus.Current.SendMessage(e, DeviceEventArgsContracts.DeviceLostConnectionRequestedManually),
            (_, e) => ReactiveUI.MessageBus.Current.SendMessage(e, DeviceEventArgsContracts.DeviceBecomeOnlineRequestedManually))
    {
        FileNameAddr = fileNameAddr;
    }

    protected IMessageBus MessageBus => ReactiveUI.MessageBus.Current;

    /// <summary>
    /// The file a device was read from; empty for a polled device.
    /// </summary>
    public string FileNameAddr { get; } = string.Empty;

    /// <summary>
    /// A device whose values are not polled (an archive).
    /// </summary>
    public virtual bool IsStatic => false;

    public ReactiveCommand<Unit, Unit> ExpandCommand { get; }
    private ReactiveCommand<Unit, Unit> RemoveDeviceCommand { get; }
    public Guid DeviceId { get; }
    public string GetDeviceName() => _deviceName;
    public string GetUserDeviceName() => _userDeviceName;

    public void SetName(string name)
    {
        _deviceName = name;
        DeviceDisplayName = GetDeviceDisplayName();
    }

    public void SetUserDeviceName(string userDeviceName)
    {
        _userDeviceName = userDeviceName;
        DeviceDisplayName = GetDeviceDisplayName();
    }

    public void SetAddress(string newAddress)
    {
        ConnectionAddress = newAddress;
    }

    public String? ConnectionAddress
    {
        get => _connectionAddress;
        private set => this.RaiseAndSetIfChanged(ref _connectionAddress, value);
    }

    public ObservableCollection<ParameterViewModel> parameters { get; set; }
    public int GetParamtersCount() => parameters.Count;

    public void SetNumber(int number) => this.Number = number;

    public void ManuallyRequestReconnection()
    {
        this.DeviceBecomeOnlineRequestedManually.Invoke(this, GetDeviceEventArgs());
    }

    public void ManuallyRequestTermination()
    {
        this.DeviceLostConnectionRequestedManually.Invoke(this, GetDeviceEventArgs());
    }

    /// <summary>
    /// Ignores a parameter whose ParameterId is already present. A newly added one is subscribed
    /// for height updates, and adding it expands a collapsed device so it is visible at once.
    /// </summary>
    public void AddParameter(ParameterViewModel parameter)
    {
        ParameterViewModel? paramWithSameId = GetParameter(parameter.ParameterId);

        if (paramWithSameId is not null)
        {
            return;
        }

        parameter.ParameterExpanded += OnParameterExpanded;
        parameter.ParameterCollapsed += OnParameterCollapsed;
        parameters.Add(parameter);

        parameter.OnParameterHeightChanged += (_, _) =>
        {
            RecalcHeight();
        };

        // ExpandDevice toggles, so the guard keeps this from collapsing an already expanded
        // device.
        if (!IsExpanded)
        {
            ExpandDevice();
        }
    }

    public void RemoveParameter(Guid parameterId)
    {
        ParameterViewModel? parameterToDelete = GetParameter(parameterId);

        if (parameterToDelete is null)
        {
            return;
        }

        parameters.Remove(parameterToDelete);

        RecalcHeight();
    }

    public HashSet<Guid> GetParameterIds()
    {
        return parameters.Select(x => x.ParameterId).ToHashSet();
    }

    public bool ContainParameter(Guid parameterId)
    {
        return parameters.Any(p => p.ParameterId == parameterId);
    }

    public bool IsExpanded
    {
        get => _isExpanded;
        protected set
        {
            this.RaiseAndSetIfChanged(ref _isExpanded, value);
            RecalcHeight();
        }
    }

    public string DeviceDisplayName
    {
        get => _deviceDisplayName;
        private set
        {
            this.RaiseAndSetIfChanged(ref _deviceDisplayName, value);
            RecalcHeight();
        }
    }

    /// <summary>
    /// Reads parameters only when expanded; for example, heights 40, 40 and 60 give 140, and a
    /// collapsed device gives 0 whatever it holds.
    /// </summary>
    protected virtual void RecalcHeight()
    {
        if (IsExpanded)
        {
            PanelHeight = parameters.Select(p => p.GetHeight()).Sum();
        }
        else
        {
            PanelHeight = 0;
        }
    }

    public double PanelHeight
    {
        get => _panelHeight;
        set
        {
            this.RaiseAndSetIfChanged(ref _panelHeight, value);
        }
    }

    private ParameterViewModel? GetParameter(Guid parameterId) => 
        parameters.FirstOrDefault(p => p.ParameterId == parameterId);

    private void OnParameterExpanded(object sender, ParameterEventArgs parameterEventArgs)
    {
        RecalcHeight();
    }

    private void OnParameterCollapsed(object sender, ParameterEventArgs parameterEventArgs)
    {
        RecalcHeight();
    }

    public void CollapseDevice()
    {
        IsExpanded = false;
        RecalcHeight();
    }

    /// <summary>
    /// Toggles the expanded state; both branches end with a fresh height because the IsExpanded
    /// setter recalculates it.
    /// </summary>
    private void ExpandDevice()
    {
        if(IsExpanded)
        {
            IsExpanded = false;
        }
        else
        {
            IsExpanded = true;
            RecalcHeight();
        }
    }

    /// <summary>
    /// Select and Deselect return early on no change because the IsSelected setter raises its event
    /// on every assignment, even when the value is the same.
    /// </summary>
    public void Deselect()
    {
        if (!_isSelected)
        {
            return;
        }

        this.IsSelected = false;
    }

    public void Select()
    {
        if(_isSelected)
        {
            return;
        }

        this.IsSelected = true;
    }

    /// <summary>
    /// Selection and IsDefault are kept opposite here, and the owner is told through DeviceSelected
    /// or DeviceDeselected with this device's id.
    /// </summary>
    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            this.RaiseAndSetIfChanged(ref _isSelected, value);

            this.IsDefault = !value;

            DeviceEventArgs args = GetDeviceEventArgs();

            if (_isSelected)
            {
                this.DeviceSelected.Invoke(this, args);
            }
            else
            {
                this.DeviceDeselected.Invoke(this, args);
            }
        }
    }

    public bool IsDefault
    {
        get => this._isDefault;
        set => this.RaiseAndSetIfChanged(ref this._isDefault, value);
    }

    /// <summary>
    /// Marking for delete clears selection, which raises DeviceDeselected, and clears IsDefault.
    /// Unmarking leaves both unchanged.
    /// </summary>
    public bool IsMarkedForDelete
    {
        get => _isMarkedForDelete;
        set
        {
            this.RaiseAndSetIfChanged(ref _isMarkedForDelete, value);

            if (!value)
            {
                return;
            }

            this.IsSelected = false;
            this.IsDefault = false;
        }
    }

    public bool IsSuccessDevice
    {
        get => _isSuccessDevice;
        set => this.RaiseAndSetIfChanged(ref _isSuccessDevice, value);
    }

    public bool IsErrorDevice
    {
        get => _isErrorDevice;
        set => this.RaiseAndSetIfChanged(ref _isErrorDevice, value);
    }

    /// <summary>
    /// Shows the error flag for one 100 ms tick with selection and default cleared, then restores
    /// the values captured on entry; the timer stops on its first tick, so the restore runs once.
    /// Clearing and restoring IsSelected each raise a selection event.
    /// </summary>
    private void AnimateDeviceOffline()
    {
        bool isSelected = IsSelected;
        bool isDefault = IsDefault;

        IsErrorDevice = true;
        IsSelected = false;
        IsDefault = false;

        DispatcherTimer _timer = new() { Interval = TimeSpan.FromMilliseconds(100) };

        _timer.Tick += (_, _) =>
        {
            _timer.Stop();
            IsErrorDevice = false;
            IsSelected = isSelected;
            IsDefault = isDefault;
        };

        _timer.Start();
    }

    /// <summary>
    /// Same 100 ms flash as AnimateDeviceOffline, using the success flag.
    /// </summary>
    private void AnimateDeviceOnline()
    {
        bool isSelected = IsSelected;
        bool isDefault = IsDefault;

        IsSuccessDevice = true;
        IsSelected = false;
        IsDefault = false;

        DispatcherTimer _timer = new() { Interval = TimeSpan.FromMilliseconds(100) };

        _timer.Tick += (_, _) =>
        {
            _timer.Stop();
            IsSuccessDevice = false;
            IsSelected = isSelected;
            IsDefault = isDefault;
        };

        _timer.Start();
    }

    public void SetOnline()
    {
        this.DeviceStatus = DeviceStatus.Online;
    }

    public void SetOffline()
    {
        this.DeviceStatus = DeviceStatus.Offline;
    }

    public DeviceStatus DeviceStatus
    {
        get => _deviceStatus;
        set
        {
            var isChanged = !value.Equals(_deviceStatus);
            this.RaiseAndSetIfChanged(ref _deviceStatus, value);

            if (!isChanged)
            {
                return;
            }

            DeviceStatus status = value;
            switch (status)
            {
                case DeviceStatus.Offline:
                    AnimateDeviceOffline();
                    break;
                case DeviceStatus.Online:
                    AnimateDeviceOnline();
                    break;
                default:
                    break;
            }

        }
    }

    private DeviceEventArgs GetDeviceEventArgs()
    {
        return new DeviceEventArgs(this.DeviceId);
    }

    public bool IsHightlighted
    {
        get => _isHighlighted;
        set => this.RaiseAndSetIfChanged(ref _isHighlighted, value);
    }

    /// <summary>
    /// Highlighting clears IsDefault, and hiding the highlight sets it back to true without looking
    /// at IsSelected.
    /// </summary>
    public void HighlightDevice()
    {
        this.IsHightlighted = true;
        this.IsDefault = false;
    }

    public void HideHighlightDevice()
    {
        this.IsHightlighted = false;
        this.IsDefault = true;
    }
}
