/*
 * Holds a project's ordered device list, its name, version, group name and last-change time. Add,
 * insert and remove keep devices unique by Id, update the change time and raise DevicesChanged.
 * The project also watches devices that are offline when added or loaded. On each device's first
 * transition to online, without a conflict, it starts a background comparison of parameter values
 * and stops watching that device. Known types for serialization are kept in a static list shared
 * by all projects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Configurer.CommonObjects.ConfigurationClasses;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.Configuration;


namespace Configurer.CommonObjects.ProjectClasses
{
    /// <summary>
    /// Project class
    /// </summary>
    [DataContract]
    public sealed class Project
    {
        /// <summary>
        /// Devices are unique by Id. The order is kept, and InsertDevice relies on it.
        /// </summary>
        [DataMember(IsRequired = true)]
        private readonly List<Device> _devices = new List<Device>();
        
        /// <summary>
        /// Project constructor.
        /// </summary>
        public Project()
        {
            Version = Config.CurrentProjectVersion;
            ProjectName = FenleLix.Localization.Properties.Resources.DefaultProjectName;
        }

        [DataMember(IsRequired = true)]
        private string _deviceGroupName;

        public IEnumerable<Device> Devices => _devices;

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public Version Version { get; private set; }
  
        /// <summary>
        /// Static and shared by every Project, so AddKnownTypes affects all instances.
        /// </summary>
        private static readonly List<Type> KnownTypes;
        
        [DataMember] private DateTime _lastChagnesTime;

        [field: NonSerialized]
        public event EventHandler DevicesChanged;

        /// <summary>
        /// Devices still waiting for their first online event; not serialized, and rebuilt in
        /// OnDeserialized.
        /// </summary>
        private List<Device> _firstTimeOfflineDevices = new List<Device>();
        
        public DateTime LastChagnesTime => _lastChagnesTime;

        public bool IsUpToDateVersion
        {
            get
            {
                Version requiredVersion = Config.CurrentProjectVersion;
                // Only Major and Minor have to match, so 2.3.1 against 2.3.5 counts as up to date.
                // A null Version compares unequal and gives false.
                return Version?.Major == requiredVersion.Major && Version?.Minor == requiredVersion.Minor;
            }
        }

        public void AddDevice(Device device)
        {
            // A device whose Id is already present is not added again, but the change time and
            // DevicesChanged below still fire.
            if (Devices.All(x => x.Id != device.Id))
            {
                _devices.Add(device);
                if (!device.IsDeviceOnline) _firstTimeOfflineDevices.Add(device);
                device.DeviceOnlineStatusChanged += OnDeviceOnlineStatusChanged;
            }

            RefreshLastChangesTime();
            OnDevicesChanged();
        }

        public void InsertDevice(Device anchor, Device device)
        {
            if (!Devices.Contains(anchor))
                return;

            // The new device goes just after the anchor. An anchor at index 2 puts the device at
            // index 3.
            int anchorPosition = _devices.IndexOf(anchor);

            if (Devices.All(x => x.Id != device.Id))
            {
                _devices.Insert(anchorPosition + 1, device);
                if (!device.IsDeviceOnline)
                    _firstTimeOfflineDevices.Add(device);
                device.DeviceOnlineStatusChanged += OnDeviceOnlineStatusChanged;
            }

            RefreshLastChangesTime();
            OnDevicesChanged();
        }

        public void AddDevices(IEnumerable<Device> devices)
        {
            // Evaluated lazily inside the loop, so each check sees devices added earlier in the
            // same call. A duplicate Id within the input is therefore added only once.
            var newDevices = devices.Where(device => Devices.All(x => x.Id != device.Id));

            foreach (Device newDevice in newDevices)
            {
                _devices.Add(newDevice);
                if (!newDevice.IsDeviceOnline) _firstTimeOfflineDevices.Add(newDevice);
                newDevice.DeviceOnlineStatusChanged += OnDeviceOnlineStatusChanged;
            }

            RefreshLastChangesTime();
            OnDevicesChanged();
        }

        public void RefreshLastChangesTime()
        {
            _lastChagnesTime = DateTime.Now;
        }

        public void RemoveDevice(Device device)
        {
            if (!Devices.Contains(device))
            {
                return;
            }

            _devices.Remove(device);
            device.DeviceOnlineStatusChanged -= OnDeviceOnlineStatusChanged;
            // Also drops the device from the waiting list so that no stale reference is left
            // there.
            if (_firstTimeOfflineDevices.Contains(device))
                _firstTimeOfflineDevices.Remove(device);
            RefreshLastChangesTime();
            OnDevicesChanged();
        }

        private void OnDevicesChanged()
        {
            DevicesChanged?.Invoke(this, new EventArgs());
        }

        #region DeviceGroupName

        public string DeviceGroupName
        {
            get { return _deviceGroupName; }
            set
            {
                // An identical name returns early, so the change time is not refreshed.
                if (value == _deviceGroupName)
                {
                    return;
                }

                _deviceGroupName = value;
                RefreshLastChangesTime();
            }
        }

        #endregion

        /// <summary>
        /// Static constructor.
        /// </summary>
        static Project()
        {
            KnownTypes = new List<Type> { typeof(Project), typeof(EventHandler), typeof(Device), typeof(Parameter), typeof(CommunicationClasses.DeviceOfflineCommunication) };
        }

        /// <summary>
        /// Get known types.
        /// </summary>
        /// <returns>Known types</returns>
        public List<Type> GetKnownTypes()
        {
            var knowTypesResult = new List<Type>();
            // Device types come first, then the project's own. Entries repeated across the two
            // lists are not removed.
            knowTypesResult.AddRange(Device.KnownTypes);
            knowTypesResult.AddRange(KnownTypes);
            return knowTypesResult;
        }

        /// <summary>
        /// Add known types.
        /// </summary>
        /// <param name="knownTypes">Known types</param>
        public static void AddKnownTypes(IEnumerable<Type> knownTypes)
        {
            foreach (var type in knownTypes)
            {
                if (!KnownTypes.Contains(type))
                {
                    KnownTypes.Add(type);
                }
            }
        }


        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Serialization leaves this field without its initializer, so it is rebuilt here.
            // Every loaded device is treated as waiting, so its first online event triggers a
            // comparison.
            _firstTimeOfflineDevices = new List<Device>();
            _firstTimeOfflineDevices.AddRange(Devices);
            foreach (var device in _firstTimeOfflineDevices)
            {
                device.DeviceOnlineStatusChanged += OnDeviceOnlineStatusChanged;
            }
        }

        private void OnDeviceOnlineStatusChanged(object sender, bool isOnline)
        {
            try
            {
                // Going offline is ignored; the device stays subscribed for a later online event.
                if (!isOnline) return;
                Device device = sender as Device;
                if (device == null) return;
                // A device in conflict is skipped but stays subscribed, so it is checked again
                // when it next comes online.
                if (device.IsDeviceConflict) return;
                // Runs the comparison on a background task without awaiting it, so the event
                // handler returns at once.
                Task.Factory.StartNew(device.CheckParameterValuesForDifference);
                _firstTimeOfflineDevices.Remove(device);
                // Unsubscribing makes the comparison run only once per device while it is in this
                // project.
                device.DeviceOnlineStatusChanged -= OnDeviceOnlineStatusChanged;
            }
            catch (Exception ex)
            {
                // Any exception in this handler is logged rather than thrown back to the device
                // raising the event.
                JalmenexLogging.LogErrorException(typeof(Project), nameof(OnDeviceOnlineStatusChanged), "", ex);
            }
        }
    }
}
