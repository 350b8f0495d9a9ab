/*
 * Carries Modbus RTU over a serial port: it keeps the port settings and plugs them into the base
 * read, write and refresh loops. Each public operation first runs the private online check, then
 * takes a serial connection from the shared pool, makes an RTU master on its transport with a 150
 * ms timeout, runs the base loop and gives the connection back in finally. The online check takes
 * and returns its own pooled connection before the operation takes one again. It also refreshes
 * IdentityHash from the values it reads whenever it reports Online or Conflict. Rereading the
 * device is not supported.
 */
#region

using CommonFileConfigurationCommunication.Services;
using Configurer.CommonObjects;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;
using Modbus.Device;
using Jalmenex.Common.ModbusConfigurations.Communications;
using Jalmenex.Common.Tools.Logging;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Jalmenex.CommonConfiguration.Extensions;
using Parameter = Configurer.CommonObjects.ConfigurationClasses.Parameter;

#endregion

namespace CommonFileConfigurationCommunication.Communications
{
	[DataContract]
	public class DeviceModbusSerialCommunication : DeviceModbusCommunication
	{
		#region Fields

		[DataMember] private readonly int _baudRate;

		[DataMember] private readonly Parity _parity;

		[DataMember] private readonly int _dataBits;

		[DataMember] private readonly StopBits _stopBits;

		[DataMember] private readonly string _serialPort;

		/// <summary>
		/// Given to the transport's ReadTimeout and WriteTimeout, in milliseconds.
		/// </summary>
		private const int ModbusReadTimeout = 150;

		private const int ModbusWriteTimeout = 150;

		#endregion

		#region .ctor

		public DeviceModbusSerialCommunication(
			byte address,
			string version,
			string additionalInfo,
			int baudRate,
			Parity parity,
			int dataBits,
			StopBits stopBits,
			string serialPort,
			IReadOnlyDictionary<string, IDeviceService> services)
			: base($"{address} ({serialPort})", address, version, additionalInfo, services)
		{
			_baudRate = baudRate;
			_parity = parity;
			_dataBits = dataBits;
			_stopBits = stopBits;
			_serialPort = serialPort;
		}

		/// <summary>
		/// Copies a link onto new settings; byte.Parse throws for a non-numeric address or one
		/// above 255.
		/// </summary>
		public DeviceModbusSerialCommunication(
			DeviceModbusSerialCommunication communication, SerialPortDeviceCommunicationSettings settings
		)
			: base(
				$"{settings.Address} ({settings.SerialPort})",
				byte.Parse(settings.Address),
				communication.Version,
				communication.AdditionalInfo,
				communication.AvailableServices
		)
		{
			// The new object holds the same service instances, so pointing their loaders at the
			// new settings also changes what the original object's services see.
			foreach (var o in communication.AvailableServices.Values.OfType<ICommunicationRequiredService>())
			{
				o.Loader.CommunicationSettings = settings;
			}
			_baudRate = settings.BaudRate;
			_parity = settings.Parity;
			_dataBits = settings.DataBits;
			_stopBits = settings.StopBits;
			_serialPort = settings.SerialPort;
		}

		#endregion

		public override ICommunicationSettings GetCommunicationSettings()
		{
			return new SerialCommunicationSettings
			{
				Address = Address,
				BaudRate = _baudRate,
				Parity = _parity,
				DataBits = _dataBits,
				StopBits = _stopBits,
				Port = _serialPort,
			};
		}


		#region Checks

		public override async Task<DeviceOnlineStatus> CheckIsOnline()
		{
			// CurrentDevice must be set; its parameters are only read when no OnlineCheckService
			// is present.
			return await CheckIsOnline(CurrentDevice.AllDeviceParameters);
		}

		#endregion

		#region Read/Write

		public override async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
		{
			// Materialized because the list is read by the online check and again by the write
			// loop.
			var paramList = parameters as IList<Parameter> ?? parameters.ToList();

			var status = await CheckIsOnline(paramList);
			// Conflict is tested before the general non-Online case so it gets its own exception.
			if (status == DeviceOnlineStatus.Conflict)
			{
				throw new DeviceConflictException(Address);
			}

			if (status != DeviceOnlineStatus.Online)
			{
				throw new DeviceOfflineException(Address);
			}

			var comCommunication = CommunicationManager.CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate,
				_parity, _dataBits, _stopBits);
			// The pooled connection is released in finally even if the write throws.
			try
			{
				var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
				// Only the write timeout is set for writes; the read timeout stays as the
				// transport has it.
				master.Transport.WriteTimeout = ModbusWriteTimeout;
				return await WriteModbusParameters(master, ModbusAddress, paramList);
			}
			finally
			{
				CommunicationManager.CommunicationPool.ReleaseConnection(comCommunication);
			}
		}

		public override async Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
		{
			var paramList = parameters as IList<Parameter> ?? parameters.ToList();

			var status = await CheckIsOnline(paramList);
			if (status == DeviceOnlineStatus.Conflict)
			{
				throw new DeviceConflictException(Address);
			}

			if (status != DeviceOnlineStatus.Online)
			{
				throw new DeviceOfflineException(Address);
			}

			var comCommunication = CommunicationManager.CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate,
				_parity, _dataBits, _stopBits);
			try
			{
				var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
				master.Transport.ReadTimeout = ModbusReadTimeout;
				return await UpdateModbusParameters(master, ModbusAddress, paramList);
			}
			finally
			{
				CommunicationManager.CommunicationPool.ReleaseConnection(comCommunication);
			}
		}

		public override async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
		{
			var paramList = parameters as IList<Parameter> ?? parameters.ToList();

			var status = await CheckIsOnline(paramList);
			if (status == DeviceOnlineStatus.Conflict)
			{
				throw new DeviceConflictException(Address);
			}

			if (status != DeviceOnlineStatus.Online)
			{
				throw new DeviceOfflineException(Address);
			}

			var comCommunication = CommunicationManager.CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate,
				_parity, _dataBits, _stopBits);
			try
			{
				var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
				master.Transport.ReadTimeout = ModbusReadTimeout;
				return await ReadModbusParametersValues(master, ModbusAddress, paramList);
			}
			finally
			{
				CommunicationManager.CommunicationPool.ReleaseConnection(comCommunication);
			}
		}

		#endregion

		public override Task<Device> RereadDevice(string password, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns Offline when a read fails or an online-check value differs, Conflict when only a
		/// conflict-check value differs, otherwise Online.
		/// </summary>
		private async Task<DeviceOnlineStatus> CheckIsOnline(IEnumerable<Parameter> parameters)
		{
			try
			{
				var comCommunication = CommunicationManager.CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate,
					_parity, _dataBits, _stopBits);
				try
				{
					var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
					master.Transport.ReadTimeout = ModbusReadTimeout;
					try
					{
						var onlineCheckService = GetService<OnlineCheckService>();
						var hashList = new List<int>();
						if (onlineCheckService == null)
						{
							// Without an OnlineCheckService, the device counts as online if the
							// first parameter reads without error; its value is not compared, and
							// an empty list gives a null parameter whose exception yields Offline.
							var parameter = parameters.FirstOrDefault();
							var parameterCom = (ModbusParameterCommunication) parameter.CommunicationParameters;
							await parameterCom.ReadData(master, ModbusAddress, parameter.Value);
						}
						else
						{
							foreach (var parameter in onlineCheckService.OnlineCheckParameters)
							{
								var parameterCom = (ModbusParameterCommunication) parameter.CommunicationParameters;
								var val = await parameterCom.ReadData(master, ModbusAddress, parameter.Value);
								// A mismatch returns Offline at once, skipping the conflict check
								// and leaving IdentityHash unchanged.
								if (!val.Equals(parameter.Value))
								{
									return DeviceOnlineStatus.Offline;
								}
								hashList.Add(parameterCom.GetIdentityHashCode(val));
							}
						}
						var isConflict = false;
						var conflictCheckService = GetService<ConflictCheckService>();
						if (conflictCheckService != null)
						{
							foreach (var parameter in conflictCheckService.ConflictCheckParameters)
							{
								var parameterCom = (ModbusParameterCommunication) parameter.CommunicationParameters;
								var val = await parameterCom.ReadData(master, ModbusAddress, parameter.Value);
								if (!val.Equals(parameter.Value))
								{
									// A conflict does not stop the loop, so every conflict
									// parameter is read and added to the hash.
									isConflict = true;
								}
								hashList.Add(parameterCom.GetIdentityHashCode(val));
							}
						}

						// The hash covers online-check values first, then conflict-check values,
						// in service order.
						IdentityHash = hashList.CalculateCollectionHash().ToString();

						if (isConflict)
						{
							return DeviceOnlineStatus.Conflict;
						}
						return DeviceOnlineStatus.Online;
					}
					catch (Exception e)
					{
						// Any read error inside the check is logged and reported as Offline
						// instead of propagating.
						JalmenexLogging.LogErrorException(typeof(DeviceModbusSerialCommunication), "", "", e);
						return DeviceOnlineStatus.Offline;
					}
				}
				finally
				{
					CommunicationManager.CommunicationPool.ReleaseConnection(comCommunication);
				}
			}
			catch (Exception)
			{
				return DeviceOnlineStatus.Offline;
			}
		}
	}
}
