/*
 * Serves as a plug-in, exported through MEF as an ICommunication, that talks to devices over
 * serial ports using configuration files found on disk. The constructor scans the configuration
 * directory into the common view model, takes a snapshot of those configurations, and keeps the
 * find view model's address length in step with the common view model. FindDeviceAsync and
 * UpdateCommunication both build serial settings from the common view model's current selections.
 * Problems while searching come back as AdditionalStatus entries on the returned Device rather
 * than as exceptions. Network scanning is not offered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommonFileConfigurationCommunication;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Factories;
using CommonFileConfigurationCommunication.Services;
using CommonFileConfigurationCommunication.ViewModels;
using CommonFileConfigurationCommunication.Views;
using CommunicationsUiControls;
using CommunicationsUiControls.ViewModels;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.ProjectClasses;
using DevExpress.Mvvm.POCO;
using Jalmenex;
using Jalmenex.CommonConfiguration;
using DeviceConfiguration = Jalmenex.CommonConfiguration.DeviceConfiguration;
using Jalmenex.Common.Tools.Logging;
using FenleLix.Localization.Properties;
using OwenioNet.Types;

namespace RenroRel
{
	[Export(typeof (ICommunication))]
	public class MainCommunication : ICommunication
	{
		private readonly CommonProtocolViewModel _commonViewModel;
		private readonly FindViewModel _findViewModel;

		public bool CanSearchDevice
		{
			// Address must lie in 0..MaxAddress inclusive, e.g. with MaxAddress 255, address 256
			// disables search; a configuration must also be selected.
			get { return _findViewModel != null && CommonViewModel != null && _findViewModel.DeviceAddress <= _findViewModel.MaxAddress && _findViewModel.DeviceAddress >= 0 && CommonViewModel.SelectedConfiguration != null; }
		}

		public IEnumerable<CommunicationChannel> Channels
		{
			get
			{
				// Evaluated on every access, so GetChannel matches against the port list as of its
				// own call.
				return SerialPortChannel.GetSerialPortChannels(255);
			}
		}

		public string Title
		{
			get { return Resources.JalmenexProtocol; }
		}

		public string ProtocolName
		{
			get { return Resources.JalmenexProtocol; }
		}

		public ContentControl ScanContentControl
		{
			// No scan UI, in line with IsNetworkScanAvailable being false.
			get { return null; }
		}

		public ContentControl FindDeviceContentControl
		{
			// A new view on each access, all sharing the one find view model.
			get { return new FindView {DataContext = _findViewModel}; }
		}

		public ContentControl CommonProtocolView { get; }
		public ContentControl ReplaceCommunicationView { get; }

		public bool IsNetworkScanAvailable
		{
			get { return false; }
		}

		public List<Type> KnownTypes
		{
			get { return CommonFileKnownTypes.KnownTypes; }
		}

		/// <summary>
		/// A snapshot taken once in the constructor; configurations added to DeviceConfigs later do
		/// not appear here.
		/// </summary>
		public IReadOnlyList<IDeviceConfiguration> DeviceConfigurations { get; private set; }

		public FindViewModel FindViewModel
		{
			get { return _findViewModel; }
		}

		public CommonProtocolViewModel CommonViewModel
		{
			get { return _commonViewModel; }
		}

		public int AddressStart { get; set; }

		public int AddressEnd { get; set; }

		/// <summary>
		/// Reads the selected configuration file, connects at the find view model's address and
		/// probes the device, recording offline, conflict or partial-read outcomes as warnings on
		/// the returned device.
		/// </summary>
		public async Task<Device> FindDeviceAsync(CommunicationChannel channel, string password, CancellationToken cancellationToken)
		{
			DeviceConfiguration deviceConfiguration; 
			try
			{
				// Runs off the caller's thread; the token can only stop the task from starting,
				// not halt a read already under way.
				deviceConfiguration = await Task.Run(() => ConfigurationReader.ReadConfiguration(CommonViewModel.SelectedConfiguration.ConfigurationPath), cancellationToken);
			}
			catch (Exception ex)
			{
				JalmenexLogging.LogErrorException(typeof(MainCommunication), nameof(FindDeviceAsync), CommonViewModel?.SelectedConfiguration?.Name,ex.Message, ex);
				// Reports a failed read as a device carrying a FatalError status instead of
				// throwing, so the search caller always gets a Device.
				return new Device
					(null, null, CommonViewModel?.SelectedConfiguration?.Name,
					new List<AdditionalStatus>()
					{
						new AdditionalStatus(ErrorLevel.FatalError, Resources.FileConfiguration_UnknownError)
					}
				);
			}

			// An address length of 8 maps to Short and any other value to Long, e.g. 11 gives
			// Long.
			var communicationSettings = new JalmenexSerialPortDeviceCommunicationSettings(_findViewModel.DeviceAddress.ToString(CultureInfo.InvariantCulture),
				(int)CommonViewModel.SpeedSettings.SelectedValue.Value,
				(Parity)CommonViewModel.ParitySettings.SelectedValue.Value,
				(int)CommonViewModel.DataBitsSettings.SelectedValue.Value,
				(StopBits)CommonViewModel.StopBitSettings.SelectedValue.Value,
				((SerialPortChannel)channel).PortName, (int)CommonViewModel.AddressLengthSettings.SelectedValue.Value==8 ? AddressLengthType.Short : AddressLengthType.Long);
			// The same list goes to CreateDevice and is appended to below, so later warnings land
			// in the list the factory received.
			var additionalStatuses = new List<AdditionalStatus>();
			Device selectedDevice = DeviceFactory.CreateDevice(deviceConfiguration, communicationSettings, additionalStatuses);
			var onlineResult = await selectedDevice.DeviceCommunication.CheckIsOnline();
			// Only Offline counts as offline; Conflict is treated as online.
			selectedDevice.IsDeviceOnline = onlineResult != DeviceOnlineStatus.Offline;
			if (selectedDevice.IsDeviceOnline)
			{
				// On a conflict no parameters are read; only a warning is added.
				selectedDevice.IsDeviceConflict = (onlineResult == DeviceOnlineStatus.Conflict);
				if (selectedDevice.IsDeviceConflict)
				{
					additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.FileConfiguration_ConflictDetectOnSearch));
				}
				else
				{
					// Only readable parameters (R or RW) that have communication parameters are
					// polled.
					var parameters = selectedDevice.AllDeviceParameters.Where(par => (par.AccessRights == AccessRights.R || par.AccessRights == AccessRights.RW) && par.CommunicationParameters != null);
					var kiints = await selectedDevice.DeviceCommunication.UpdateParameters(parameters);
					// A partial read is a warning; the device is still returned.
					if (kiints.FailedParameters.Any())
					{
						additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.FileConfiguration_PartialReadFailOnSearch));
					}
				}
			}
			else
			{
				additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.FileConfiguration_DeviceOfflineWarning));
			}
			return selectedDevice;
		}

		public Task<List<Device>> ScanNetworkAsync(CommunicationChannel channel, string password, IProgress<ScanNetworkAsyncProgress> progress, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// FindDevices must fill DeviceConfigs before DisplayConfigurations runs and the
		/// DeviceConfigurations snapshot is taken. The find view model starts with the current
		/// address length and is then updated through AdressLengthChanged.
		/// </summary>
		public MainCommunication()
		{
			_commonViewModel = ViewModelSource.Create(() => new CommonProtocolViewModel());
			FindDevices(_commonViewModel.DeviceConfigs);
			new InfrastructureLayer.Services.DisplayDeviceConfigurationsService().DisplayConfigurations(_commonViewModel);
			DeviceConfigurations = _commonViewModel.DeviceConfigs.Select(config => (IDeviceConfiguration) config.Configuration).ToList();
			_findViewModel = ViewModelSource.Create(() => new FindViewModel());
			_findViewModel.SetAdressLength((int)_commonViewModel.AddressLengthSettings.SelectedValue.Value);
			_commonViewModel.AdressLengthChanged += (value, args) =>
			{
				_findViewModel.SetAdressLength((int) value);
			};
			CommonProtocolView = new global::CommonFileConfigurationCommunication.Views.CommonProtocolAdrLehgth {DataContext = _commonViewModel};
			ReplaceCommunicationView = new Views.ReplaceView{DataContext = this};
		}

		private void FindDevices(IList<DeviceConfigurationViewModel> devices)
		{
			var deviceDirectory = Jalmenex.Configuration.Default.JalmenexDevicesConfigurationPath;
			// A missing directory leaves the list empty without any error.
			if (!Directory.Exists(deviceDirectory)) return;
			foreach (var groupDirectory in Directory.GetDirectories(deviceDirectory))
			{
				string groupName;
				try
				{
					// Looks up a localized name keyed "GroupName" plus the folder name, falling
					// back to the folder name when the key is absent or the lookup throws.
					groupName = Resources.ResourceManager.GetString(Path.GetFileName(string.Format("GroupName{0}", Path.GetFileName(groupDirectory)))) ?? Path.GetFileName(groupDirectory);
				}
				catch (Exception)
				{
					groupName = Path.GetFileName(groupDirectory);
				}
				var files = Directory.GetFiles(groupDirectory);
				foreach (var file in files)
				{
					try
					{
						string name, fullName, version;
						// Each file is handled on its own; a file whose metadata cannot be read is
						// logged and skipped, and the scan goes on.
						ConfigurationReader.ReadMetaData(file, out name, out fullName, out version);
						var device = new FileDeviceConfiguration(name, groupName, fullName, version, file);
						// The add is marshalled to the UI dispatcher because DeviceConfigs belongs
						// to a view model.
						Application.Current.Dispatcher.Invoke(() => devices.Add(new DeviceConfigurationViewModel(device, Title, file)));
					}
					catch (Exception ex)
					{
						JalmenexLogging.LogErrorException(typeof(MainCommunication), nameof(FindDevices), file, ex);
					}
				}
			}
		}

		/// <summary>
		/// Accepts only FileDeviceConfiguration. Unlike FindDeviceAsync, a read failure is logged
		/// and rethrown rather than turned into a status.
		/// </summary>
		public async Task<Device> ReadConfiguration(IDeviceConfiguration configuration)
		{
			var fileConfig = configuration as FileDeviceConfiguration;
			if (fileConfig == null) throw new ArgumentException(string.Format("{0} != {1}", configuration.GetType(), typeof(FileDeviceConfiguration)));
			DeviceConfiguration deviceConfiguration;
			try
			{
				deviceConfiguration = await Task.Run(() => ConfigurationReader.ReadConfiguration(fileConfig.FilePath));
			}
			catch (Exception ex)
			{
				JalmenexLogging.LogErrorException(typeof(MainCommunication), nameof(FindDeviceAsync), CommonViewModel?.SelectedConfiguration?.Name, ex.Message, ex);
				throw;
			}
			// Builds the device without communication settings; only the protocol title is passed.
			return DeviceFactory.CreateDevice(deviceConfiguration, Title);
		}

		public IDeviceCommunication UpdateCommunication(IDeviceCommunication communication, CommunicationChannel channel)
		{
			// Takes the address from the common view model, not from the find view model used by
			// FindDeviceAsync.
			var communicationSettings = new JalmenexSerialPortDeviceCommunicationSettings(CommonViewModel.DeviceAddress.ToString(CultureInfo.InvariantCulture),
				(int)CommonViewModel.SpeedSettings.SelectedValue.Value,
				(Parity)CommonViewModel.ParitySettings.SelectedValue.Value,
				(int)CommonViewModel.DataBitsSettings.SelectedValue.Value,
				(StopBits)CommonViewModel.StopBitSettings.SelectedValue.Value,
				((SerialPortChannel)channel).PortName, (int)CommonViewModel.AddressLengthSettings.SelectedValue.Value == 8 ? AddressLengthType.Short : AddressLengthType.Long);
			var offlineCommunication = communication as DeviceOfflineCommunication;
			if (offlineCommunication != null)
			{
				// An offline communication's required services get the new settings before they
				// are reused by the new online communication.
				foreach (var requiredService in offlineCommunication.PossibleDeviceServices.Values.OfType<ICommunicationRequiredService>())
				{
					requiredService.Loader.CommunicationSettings = communicationSettings;
				}
				return new DeviceJalmenexCommunication(communicationSettings, offlineCommunication.Version, offlineCommunication.AdditionalInfo, offlineCommunication.PossibleDeviceServices);
			}
			var comminication = communication as DeviceJalmenexCommunication;
			if (comminication != null)
			{
				// An existing online communication is rebuilt from the new settings and the old
				// instance.
				return new DeviceJalmenexCommunication(communicationSettings, comminication);
			}
			// Any other communication type is rejected.
			throw new ArgumentException(string.Format("Communication type {0} not supported", communication.GetType()));
		}

		public CommunicationChannel GetChannel(IDeviceCommunication communication)
		{
			// Uses the first service that needs communication; if there is none, no channel can be
			// derived and null is returned.
			var service = communication.GetServices().Values.OfType<ICommunicationRequiredService>().FirstOrDefault();
			if (service == null) return null;
			// Non-serial settings give an empty port name, which matches no channel unless one has
			// an empty name, so null is returned.
			var port = (service.Loader.CommunicationSettings as SerialPortDeviceCommunicationSettings)?.SerialPort ?? string.Empty;
			return Channels.OfType<SerialPortChannel>().FirstOrDefault(c => c.PortName.Equals(port));
		}
	}
}
