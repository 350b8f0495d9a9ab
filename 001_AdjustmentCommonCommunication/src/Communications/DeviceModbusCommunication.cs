/*
 * Defines the shared base for Modbus device links. It keeps the device's Modbus unit address, a
 * display address and a name-keyed set of optional services. It also supplies loops that read or
 * write a list of parameters through a ModbusMaster passed in by the caller. Subclasses borrow a
 * pooled connection, build the master with their own timeouts and pass it with ModbusAddress into
 * WriteModbusParameters or ReadModbusParametersValues. Each parameter carries a
 * ModbusParameterCommunication object that does the actual transfer. Subclasses fill the identity
 * strings Dev, Ver and Id through SetDevInfoAttr while they check whether the device is online.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Adjustment.CommonCommunication.Services;
using CommunicationManager;
using Jalmenex.Common.ModbusConfigurations.Communications;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using CalibrationUtilityTool.Config.Logging;
using CalibrationUtilityTool.Localization.Properties;
using Modbus.Device;

namespace Adjustment.CommonCommunication.Communications {
    /// <summary>
    /// Modbus Device (TCP, Serial) Communication
    /// </summary>
    [DataContract]
    public abstract class DeviceModbusCommunication : IDeviceCommunication {

        /// <summary>
        /// Holds the services keyed by type name, which is how GetService looks them up; the
        /// dictionary is serialized with the object.
        /// </summary>
        [DataMember]
        private Dictionary<string, IDeviceService> _availableServices;

        /// <summary>
        /// Modbus-адрес устройства
        /// </summary>
        [DataMember]
        public byte ModbusAddress { get; private set; }

        /// <summary>
        /// Название протокола связи
        /// </summary>
        public string ProtocolName { get; protected set; }
        [DataMember]
        public string Address { get; private set; }
        /// <summary>
        /// Ver, Dev and Id are set here only by SetDevInfoAttr, from parameters named VER, DEV and
        /// ID in any letter case.
        /// </summary>
        public string Ver { get; protected set; }
        public string Dev { get; protected set; }
        public string Id { get; protected set; }

        [DataMember]
        public Device CurrentDevice { get; set; }

        /// <summary>
        /// Параметры связи с устройством
        /// </summary>
        /// <param name="address"></param>
        /// <param name="modbusAddress"></param>
        /// <param name="services"></param>
        protected DeviceModbusCommunication(string address, byte modbusAddress, IReadOnlyDictionary<string, IDeviceService> services) {
            ModbusAddress = modbusAddress;
            Address = address;
            // Copies the entries into a new dictionary, so later changes to the caller's
            // collection do not reach this object; a null services argument makes ToDictionary
            // throw.
            _availableServices = services.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        #region Implementation of IDeviceCommunication

        /// <summary>
        /// Проверка наличия соединения с устройством
        /// </summary>
        /// <returns></returns>
        public abstract Task<bool> CheckIsOnline();

        /// <summary>
        /// Always throws, because rereading a device is not available over these Modbus links.
        /// </summary>
        public Task<Device> RereadDevice(string password, CancellationToken cancellationToken) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Запись параметров
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public abstract Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);

        /// <summary>
        /// Чтение значений параметров
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public abstract Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);

        /// <summary>
        /// Запись параметров в устройство для Modbus каналов связей
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected async Task<ReadWriteResult> WriteModbusParameters(ModbusMaster master, byte slaveAddress, IEnumerable<Parameter> parameters) {
            var currentType = GetType();
            var method = "WriteModbusParameters";
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            JalmenexLogging.LogMethodStartingFinished(currentType, method);
            // The sucessful and failed lists split the processed parameters between them; the
            // final status depends only on which of the two is non-empty.
            var sucessful = new List<Parameter>();
            var failed = new List<Parameter>();
            var message = string.Empty;
            try {
                foreach (var parameter in parameters) {
                    // The cast sits outside the per-parameter handlers, so a parameter without
                    // ModbusParameterCommunication settings ends the whole call with an exception
                    // instead of being listed as failed.
                    var modbusCom = (ModbusParameterCommunication)parameter.CommunicationParameters;
                    try {
                        await modbusCom.WriteData(master, slaveAddress, parameter.Value);
                        sucessful.Add(parameter);
                    }
                    catch (InvalidOperationException ex) {
                        JalmenexLogging.LogErrorException(currentType, method, parameter.Name, ex, modbusCom.ToString());
                        // After a disconnect the rest of the batch cannot succeed, so every
                        // parameter not yet written and not already failed is moved to failed and
                        // the loop stops. For A, B, C with A written and B throwing IOException,
                        // failed becomes B, C and the result is PartialComplete.
                        failed = failed.Concat(parameters.Except(sucessful).Except(failed)).ToList();
                        message = Resources.ConfigurationProtocol_WriteParamsDisconnectError;
                        break;
                    }
                    catch (IOException ex) {
                        JalmenexLogging.LogErrorException(currentType, method, parameter.Name, ex, modbusCom.ToString());
                        failed = failed.Concat(parameters.Except(sucessful).Except(failed)).ToList();
                        message = Resources.ConfigurationProtocol_WriteParamsDisconnectError;
                        break;
                    }
                    catch (TimeoutException) {
                        // A timeout fails only this parameter and the loop goes on; its message
                        // overwrites any earlier one.
                        failed.Add(parameter);
                        message = Resources.ConfigurationProtocol_WriteParamsTimeoutError;
                    }
                    catch (Exception) {
                        // Other errors also let the loop continue; the generic message is used
                        // only when no earlier timeout has set a message.
                        failed.Add(parameter);
                        if (string.IsNullOrWhiteSpace(message)) message = Resources.ConfigurationProtocol_WriteUnknownError;
                    }
                }
                // With no failures the result is a plain success; with some successes it is
                // PartialComplete, otherwise Error. An empty input gives a success with no
                // parameters.
                if (!failed.Any()) {
                    return new ReadWriteResult(sucessful);
                }
                return sucessful.Any()
                    ? new ReadWriteResult(sucessful, failed, ReadWriteStatus.PartialComplete, message)
                    : new ReadWriteResult(sucessful, failed, ReadWriteStatus.Error, message);
            }
            finally {
                // Runs on return and on exception, so the end entry and the elapsed time are
                // logged for every call.
                JalmenexLogging.LogMethodStartingFinished(currentType, method, "", false);
                sw.Stop();
                JalmenexLogging.LogElapsedTime(currentType, method, sw.Elapsed);
            }
        }

        /// <summary>
        /// Чтение значений параметров для Modbus каналов связей
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected async Task<Dictionary<Parameter, Object>> ReadModbusParametersValues(ModbusMaster master, byte slaveAddress, IEnumerable<Parameter> parameters) {
            // Unlike the write loop, this loop never stops early and reports no errors. A
            // parameter that throws, or whose read returns null, is simply absent from the
            // dictionary, so callers find failures by missing keys.
            var result = new Dictionary<Parameter, object>();

            foreach (var parameter in parameters) {
                try {
                    var res = await ((ModbusParameterCommunication)parameter.CommunicationParameters).ReadData(master, slaveAddress, parameter.Value);
                    if (res != null) result[parameter] = res;
                }
                catch (Exception ex) {
                    JalmenexLogging.LogErrorException(typeof(DeviceModbusCommunication), "ReadModbusParametersValues", parameter.Name, ex);
                }
            }
            return result;
        }

     

        /// <summary>
        /// Falls back to a new empty dictionary when the field is null, which can happen after
        /// data-contract deserialization because it skips constructors; anything added to that
        /// fallback is not kept.
        /// </summary>
        public Dictionary<string, IDeviceService> AvailableServices => _availableServices ?? new Dictionary<string, IDeviceService>();

        /// <summary>
        /// Looks services up by the type's short name, so GetService&lt;OnlineCheckService&gt;()
        /// reads the "OnlineCheckService" entry; a missing key or an entry of another type gives
        /// null.
        /// </summary>
        public T GetService<T>() where T : class {
            AvailableServices.TryGetValue(typeof(T).Name, out var srv);
            return srv as T;
        }

        /// <summary>
        /// Matching ignores letter case, and names other than DEV, VER and ID are ignored; the
        /// value must be a string or null, or the cast throws.
        /// </summary>
        protected void SetDevInfoAttr(string name, object value) {
            switch (name.ToUpper()) {
                case("DEV"): Dev = (string) value; break;
                case("VER"): Ver = (string)value; break;
                case("ID"): Id = (string) value; break; 
            }
        }

        #endregion
    }
}
