/*
 * Models a Modbus device link as a base class: it holds the device's identity (address text,
 * Modbus slave address, version, extra info) and a map of named services, and supplies shared
 * loops that write, refresh or only read a list of parameters through a ModbusMaster given by a
 * subclass. A subclass opens the transport and sets its timeouts, then calls one of the three
 * loops with its slave address. Each loop handles one parameter at a time through the
 * ModbusParameterCommunication held in the parameter's CommunicationParameters. In the write and
 * refresh loops, an InvalidOperationException or IOException ends the loop and fails every
 * parameter not yet done, while a timeout or any other error fails only that parameter and moves
 * on.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CommonFileConfigurationCommunication.Services;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using FenleLix.Localization.Properties;
using Modbus.Device;
using Jalmenex.Common.ModbusConfigurations.Communications;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.CommonConfiguration;
using Parameter = Configurer.CommonObjects.ConfigurationClasses.Parameter;
using Jalmenex.CommonConfiguration.Extensions;
using Brand = FenleLix.Brand;

#endregion

namespace CommonFileConfigurationCommunication.Communications
{
	[DataContract]
	public abstract class DeviceModbusCommunication : IDeviceCommunication
	{
		#region Fields

		/// <summary>
		/// Services keyed by name; GetService looks them up by typeof(T).Name, so a key must equal
		/// the service type's short name to be found.
		/// </summary>
		[DataMember] private Dictionary<string, IDeviceService> _availableServices;

		#endregion

		#region Properties

		[DataMember]
		public byte ModbusAddress { get; private set; }

		public string ProtocolName => Resources.ModbusRtu;

		[DataMember]
		public string Address { get; private set; }

		[DataMember]
		public string Version { get; private set; }

		public string IdentityHash { get; protected set; }

		[DataMember]
		public string AdditionalInfo { get; private set; }

		[DataMember]
		public Device CurrentDevice { get; set; }

		public Bitmap OnlineImage { get; }

		public Bitmap OfflineImage { get; }

		#endregion

		#region .ctor

		protected DeviceModbusCommunication(string address, byte modbusAddress, string version, string additionalInfo,
			IReadOnlyDictionary<string, IDeviceService> services)
		{
			ModbusAddress = modbusAddress;
			Address = address;
			Version = version;
			AdditionalInfo = additionalInfo;
			// ToDictionary builds a new dictionary, so later changes to the caller's map do not
			// reach this one; a null services argument makes ToDictionary throw.
			_availableServices = services.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
		}

		#endregion

		#region Communications methods

		public abstract ICommunicationSettings GetCommunicationSettings();

		public abstract Task<DeviceOnlineStatus> CheckIsOnline();

		public abstract Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);

		public abstract Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters);

		public abstract Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);

		public abstract Task<Device> RereadDevice(string password, CancellationToken cancellationToken);

		protected async Task<ReadWriteResult> UpdateModbusParameters(ModbusMaster master, byte slaveAddress,
			IEnumerable<Parameter> parameters)
		{
			var method = $"{nameof(UpdateModbusParameters)}";
			var type = typeof(DeviceModbusCommunication);
			var sucessful = new List<Parameter>();
			var failed = new List<Parameter>();
			// Materialized once because the catch blocks call Except on the same sequence; a lazy
			// sequence would be enumerated again.
			var enumerableParams = parameters as IList<Parameter> ?? parameters.ToList();
			var message = string.Empty;
			foreach (var parameter in enumerableParams)
			{
				// This cast is outside the try, so an InvalidCastException leaves the method
				// instead of being counted as a failed parameter.
				var parameterCom = (ModbusParameterCommunication) parameter.CommunicationParameters;
				try
				{
					var val = await parameterCom.ReadData(master, slaveAddress, parameter.Value);
					parameter.UpdateValueFromDevice(val);
					sucessful.Add(parameter);
				}
				catch (InvalidOperationException ex)
				{
					JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, parameterCom.ToString());
					// Failed holds the current parameter plus every later one; earlier timeouts
					// are already in failed and are not added again.
					failed.AddRange(enumerableParams.Except(sucessful).Except(failed));
					message = string.Format(Resources.ReadParamsDisconnectError,
						Brand.Properties.Resources.AppTitleMessage);
					break;
				}
				catch (System.IO.IOException ex)
				{
					JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, parameterCom.ToString());
					failed.AddRange(enumerableParams.Except(sucessful).Except(failed));
					message = string.Format(Resources.ReadParamsDisconnectError,
						Brand.Properties.Resources.AppTitleMessage);
					break;
				}
				catch (TimeoutException ex)
				{
					// A timeout fails only this parameter and the loop goes on; its message
					// replaces any earlier message.
					JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, parameterCom.ToString());
					failed.Add(parameter);
					message = string.Format(Resources.ReadParamsTimeoutError,
						Brand.Properties.Resources.AppTitleMessage);
				}
				catch (Exception ex)
				{
					JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, parameterCom.ToString());
					failed.Add(parameter);
					// The generic text only fills an empty message, so a disconnect or timeout
					// message set earlier is kept.
					if (string.IsNullOrWhiteSpace(message))
					{
						message = string.Format(Resources.ReadUnknownError, Brand.Properties.Resources.AppTitleMessage,
							Brand.Properties.Resources.AppTitleMessageLowecase);
					}
				}
			}
			// Example: with three parameters where the second times out, successful is {1,3} and
			// failed is {2}, giving Partial; an IOException on the first gives failed {1,2,3} and
			// Fail; an empty list gives a plain success.
			if (!failed.Any())
			{
				return new ReadWriteResult(sucessful);
			}
			return sucessful.Any()
				? new ReadWriteResult(sucessful, failed, ReadWriteStatus.Partial, message)
				: new ReadWriteResult(sucessful, failed, ReadWriteStatus.Fail, message);
		}

		protected async Task<ReadWriteResult> WriteModbusParameters(ModbusMaster master, byte slaveAddress,
			IEnumerable<Parameter> parameters)
		{
			#region Log

			var method = $"{nameof(WriteModbusParameters)}";
			// GetType() logs the concrete subclass, whereas the refresh loop logs the base type.
			var type = GetType();
			var sw = new Stopwatch();
			sw.Start();
			JalmenexLogging.LogMethodStartingFinished(type, method);

			#endregion

			var sucessful = new List<Parameter>();
			var failed = new List<Parameter>();
			var message = string.Empty;
			try
			{
				// The sequence is enumerated here and again by Except in the catch blocks.
				foreach (var parameter in parameters)
				{
					var mxParameterCom = (ModbusParameterCommunication) parameter.CommunicationParameters;
					try
					{
						await mxParameterCom.WriteData(master, slaveAddress, parameter.Value);
						// IsChanged is cleared only once WriteData has finished without throwing.
						parameter.IsChanged = false;
						sucessful.Add(parameter);
					}
					catch (InvalidOperationException ex)
					{
						JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
						// Builds a new list of the earlier failures plus the current and every
						// later parameter, each listed once.
						failed = failed.Concat(parameters.Except(sucessful).Except(failed)).ToList();
						message = string.Format(Resources.WriteParamsDisconnectError,Brand.Properties.Resources.AppTitleMessage);
						break;
					}
					catch (System.IO.IOException ex)
					{
						JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
						failed = failed.Concat(parameters.Except(sucessful).Except(failed)).ToList();
						message = string.Format(Resources.WriteParamsDisconnectError,
							Brand.Properties.Resources.AppTitleMessage);
						break;
					}
					catch (TimeoutException)
					{
						failed.Add(parameter);
						message = string.Format(Resources.WriteParamsTimeoutError,
							Brand.Properties.Resources.AppTitleMessage);
					}
					catch (Exception)
					{
						failed.Add(parameter);
						if (string.IsNullOrWhiteSpace(message))
						{
							message = string.Format(Resources.WriteUnknownError,
								Brand.Properties.Resources.AppTitleMessage);
						}
					}
				}
				if (!failed.Any())
				{
					return new ReadWriteResult(sucessful);
				}
				return sucessful.Any()
					? new ReadWriteResult(sucessful, failed, ReadWriteStatus.Partial, message)
					: new ReadWriteResult(sucessful, failed, ReadWriteStatus.Fail, message);
			}
			finally
			{
				#region Log

				// Runs in finally, so the end and elapsed time are logged on return and on an
				// exception.
				JalmenexLogging.LogMethodStartingFinished(type, method, isStart: false);
				sw.Stop();
				JalmenexLogging.LogElapsedTime(type, method, sw.Elapsed);

				#endregion
			}
		}

		/// <summary>
		/// Reads values without changing the parameters; an exception or a null value leaves that
		/// parameter out, so the result can hold fewer entries than the input.
		/// </summary>
		protected async Task<Dictionary<Parameter, object>> ReadModbusParametersValues(ModbusMaster master,
			byte slaveAddress, IEnumerable<Parameter> parameters)
		{
			var result = new Dictionary<Parameter, object>();
			foreach (var parameter in parameters)
			{
				try
				{
					// The cast is inside the try here, so a wrong type is logged and skipped like
					// any other error.
					var mxParameterCom = (ModbusParameterCommunication) parameter.CommunicationParameters;
					var val = await mxParameterCom.ReadData(master, slaveAddress, parameter.Value);
					if (val != null)
					{
						result[parameter] = val;
					}
				}
				catch (Exception e)
				{
					JalmenexLogging.LogErrorException(typeof(DeviceModbusCommunication), nameof(ReadModbusParametersValues),
						$"{parameter.FullName}", e);
				}
			}
			return result;
		}

		#endregion

		#region Services

		/// <summary>
		/// The field can be null when DataContract deserialization leaves it unset, as that skips
		/// the constructor; the fallback is a new empty dictionary each call, so anything added to
		/// it is lost.
		/// </summary>
		internal Dictionary<string, IDeviceService> AvailableServices
			=> _availableServices ?? new Dictionary<string, IDeviceService>();

		public T GetService<T>() where T : class
		{
			IDeviceService service;
			AvailableServices.TryGetValue(typeof(T).Name, out service);
			// Gives null when the key is missing or the stored service is not a T.
			return service as T;
		}

		public IDictionary<string, IDeviceService> GetServices()
		{
			// Returns the stored dictionary itself, so changes by the caller act on this instance
			// unless the fallback was returned.
			return AvailableServices;
		}

		#endregion

		#region Equal members

		/// <summary>
		/// ModbusAddress is not compared; in the serial subclass it is already part of Address.
		/// </summary>
		public override bool Equals(object obj)
		{
			var comm = obj as DeviceModbusCommunication;
			return comm != null &&
			       Address == comm.Address &&
			       AdditionalInfo == comm.AdditionalInfo &&
			       Version == comm.Version;
		}

		public override int GetHashCode()
		{
			// Uses only Address and Version, both also compared in Equals, so equal objects share
			// a hash; a null Address or Version throws here.
			return Address.GetHashCode() ^ Version.GetHashCode();
		}
		#endregion
	}
}
