/*
 * Base for talking to MX devices over Modbus. Derived classes supply the Modbus master, the
 * communication settings and the concrete read, write and reread operations. This class provides
 * the shared online check, loops that update, write or read parameters one at a time, and a
 * registry of device services keyed by interface name. Each instance is built with firmware
 * update, password, info and read/write services bound to itself, and the password service
 * supplies the session password used during the online check. Equality depends only on Address,
 * and after data contract deserialization the registry is restored at least as far as the
 * read/write service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CommonMxCommunication.Services;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.Common.Tools.Extensions;
using Jalmenex.Common.Tools.Logging;
using Modbus.Device;
using BrandResources = FenleLix.Brand.Properties.Resources;
using Resources = FenleLix.Localization.Properties.Resources;
using CommonMxCommunication.Converters;
using Configurer.CommonObjects.Services;

namespace CommonMxCommunication.Communications
{
    /// <summary>
    /// Базовый класс для общения с устройствами по протоколу MX
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class MxDeviceCommunication : IDeviceCommunication
    {
        /// <summary>
        /// Доступные устройству службы
        /// </summary>
        [DataMember]
        protected Dictionary<string, IDeviceService> _availableServices;

        /// <summary>
        /// Конструктор класса MxDeviceCommunication
        /// </summary>
        protected MxDeviceCommunication(byte modbusAddress, string address)
        {
            ModbusAddress = modbusAddress;
            Address = address;
            // Each service receives this instance. Keys are the simple type names of the service
            // interfaces, which is exactly what GetService<T> looks up, so a service stored under
            // any other key cannot be found through it.
            _availableServices = new Dictionary<string, IDeviceService>
            {
                {typeof(IFirmwareUpdateService).Name, new FirmwareUpdateService(this) },
                {typeof(IPasswordService).Name, new PasswordService(this) },
                {typeof(IInfoService).Name, new InfoService(this) },
                {typeof(IReadWriteService).Name, new ReadWriteService(this) }
            };
        }
        #region ReadOnly Свойства    

        /// <summary>
        /// Имя используемого коммуникационного протокола
        /// </summary>
        public string ProtocolName
        {
            get { return Properties.Resources.MxProtocol; }
        }

        /// <summary>
        /// Адрес устройства
        /// </summary>
        [DataMember]
        public string Address { get; private set; }

        /// <summary>
        /// Версия устройства
        /// </summary>
        [DataMember]
        public string Version { get; internal set; }

        /// <summary>
        /// версия протокола устройства
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ProtocolVersion { get; internal set; }

        /// <summary>
        /// Уникальный идентификатор устройства
        /// </summary>
        public string IdentityHash { get; private set; }

        /// <summary>
        /// Заводской номер устройства
        /// </summary>
        [DataMember]
        public string DeviceNumber { get; internal set; }

        /// <summary>
        /// Конфигурация устройства
        /// </summary>
        [DataMember]
        public Device CurrentDevice { get; set; }

        /// <summary>
        /// Дополнительная информация об устройстве, выводится в скобках после наименования устройства в списке устройств.
        /// </summary>
        public string AdditionalInfo
        {
            // A device number of 123456 gives the DeviceNumber resource label, a space and 123456.
            // A null, empty or whitespace-only number gives an empty string, so nothing is shown
            // after the device name.
            get { return !string.IsNullOrWhiteSpace(DeviceNumber) ? string.Format("{0} {1}", Resources.DeviceNumber, DeviceNumber) : ""; }
        }

        /// <summary>
        /// Изображение устройста в сети
        /// </summary>
        public System.Drawing.Bitmap OnlineImage => Properties.Resources.Mx200Online;

        /// <summary>
        /// Изображение устройства не в сети
        /// </summary>
        public System.Drawing.Bitmap OfflineImage => Properties.Resources.Mx200Offline;

        /// <summary>
        /// Проверить возможность работы с устройством.
        /// </summary>
        /// <returns>Статус устройства в сети.</returns>
        public async Task<DeviceOnlineStatus> CheckIsOnline()
        {
            // Any failure is reported as Offline rather than thrown, including a failure in
            // GetModbusMaster itself. In that case nothing is released, because the overload that
            // calls ReleaseModbusMaster is never reached.
            try
            {
                var master = await GetModbusMaster();
                return await CheckIsOnline(master);
            }
            catch (System.Exception)
            {
                return DeviceOnlineStatus.Offline;
            }
        }

        /// <summary>
        /// Проверить возможность работы с устройством.
        /// </summary>
        /// <returns>Статус устройства в сети.</returns>
        protected async Task<DeviceOnlineStatus> CheckIsOnline(ModbusMaster master) {

            try {
                try {
                    // Fast path: the string read from register 61572 is compared with the
                    // remembered factory number, and a match counts as Online without reading the
                    // configuration.
                    var deviceFactoryNumber = await DeviceModbusConnection.GetStringFromRegister(master, ModbusAddress, 61572, 16);
                    if (deviceFactoryNumber == DeviceNumber)
                        return DeviceOnlineStatus.Online;
                    // On a mismatch the whole configuration is read through a copy from
                    // CopyBaseCommunication, so the read leaves this object untouched. It uses the
                    // current session password and a fresh status list.
                    var connection = new DeviceModbusConnection(master, ModbusAddress);
                    var device = await connection.ReadConfigurationAsync(CopyBaseCommunication(), Password, new List<AdditionalStatus>(), CancellationToken.None);
                    // A configuration carrying any CRITICAL status is reported as corrupted before
                    // it is compared with CurrentDevice.
                    if (device.Statuses.Any(status => status.ErrorLevel == ErrorLevel.CRITICAL)) {
                        return DeviceOnlineStatus.CorruptedConfiguration;
                    }
                    // Device.Equals decides the result. On a match the factory number read above
                    // is stored, so the next check takes the fast path. Otherwise the result is
                    // Another and DeviceNumber keeps its old value.
                    var isSameDevice = CurrentDevice.Equals(device);
                    if (isSameDevice) {
                        DeviceNumber = deviceFactoryNumber;
                    }
                    return isSameDevice ? DeviceOnlineStatus.Online : DeviceOnlineStatus.Another;
                }
                finally {
                    // Runs on every path once a master was passed in, including early returns and
                    // exceptions, so each check releases the master it used.
                    ReleaseModbusMaster();
                }
            }
            catch (System.Exception) {
                // Errors from reading, comparing or releasing all map to Offline.
                return DeviceOnlineStatus.Offline;
            }
        }

        /// <summary>
        /// Пароль устройства для текущего сеанса связи
        /// </summary>
        internal string Password
        {
            // Gives an empty string when the password service is absent, is not a PasswordService,
            // or holds no session password, so callers never get null.
            get { return (GetService<IPasswordService>() as PasswordService)?.CurrentSessionPassword ?? ""; }
        }

        /// <summary>
        /// Адрес устройства во фреймах связи
        /// </summary>
        /// <remarks>
        /// Устанавливается в конструкторе класса, изменять после создания запрещено
        /// </remarks>
        [DataMember]
        public byte ModbusAddress { get; private set; }
        #endregion       

        /// <summary>
        /// Получить настройки связи с устройством
        /// </summary>
        /// <returns>Настройки связи</returns>
        public abstract ICommunicationSettings GetCommunicationSettings();

        #region Методы, используемые при отправке комманд
        /// <summary>
        /// Записать список параметров в устройство
        /// </summary>
        /// <param name="parameters">Список параметров для записи</param>
        /// <returns>Результат записи</returns>
        public abstract Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);

        /// <summary>
        /// Чтение параметров без полной перезагрузки работы с устройством. Производится с учетом типа данных в параметре
        /// </summary>
        /// <param name="parameters">Список параметров для перезагрузки</param>
        /// <returns>Словарь с параметрами и их значениями</returns>
        public abstract Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);

        /// <summary>
        /// Полностью перечитать данные о текущем устройстве
        /// </summary>
        /// <param name="password">Пароль</param>
        /// <param name="cancellationToken">Токен для отмены</param>
        /// <returns>Конфиграция устройства</returns>
        public abstract Task<Device> RereadDevice(string password, CancellationToken cancellationToken);

        /// <summary>
        /// Обновить список параметров устройства
        /// </summary>
        /// <param name="parameters">Список параметров для обновления</param>
        /// <returns>Результат записи</returns>
        public abstract Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters);
        #endregion

        #region Методы, общие для всех устройств типа МХх00

        /// <summary>
        /// Этот метод нужен, чтобы копировать текущий объект с целью не изменять текущий.
        /// </summary>
        protected abstract MxDeviceCommunication CopyBaseCommunication();
        #endregion

        /// <summary>
        /// Получить мастер Modbus для связи с устройством
        /// </summary>
        /// <returns>Мастер Modbus</returns>
        public abstract Task<ModbusMaster> GetModbusMaster();

        /// <summary>
        /// Counterpart of GetModbusMaster. The protected CheckIsOnline calls it in its finally
        /// block after every check that received a master.
        /// </summary>
        public abstract void ReleaseModbusMaster();

        /// <summary>
        /// Objects with the same Address compare equal even when ModbusAddress, DeviceNumber or
        /// CurrentDevice differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as MxDeviceCommunication;
            if (other == null)
            {
                return false;
            }
            return Address == other.Address;
        }

        /// <summary>
        /// Hashes only Address, so it stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Address.GetHashCode();
        }

        /// <summary>
        /// Reads each parameter from the device and applies the value with UpdateValueFromDevice.
        /// An InvalidOperationException or IOException stops the loop and fails every parameter not
        /// yet read. A timeout or any other exception fails only the current parameter, and the
        /// loop goes on. Example: five parameters, and the third throws IOException, so two
        /// succeed, three fail and the status is Some. No failures, which includes empty input,
        /// gives a successful result with an empty message. No successes gives Failed.
        /// </summary>
        protected async Task<ReadWriteResult> UpdateModbusParameters(ModbusMaster master, byte slaveAddress, IEnumerable<Parameter> parameters)
        {
            const string method = "UpdateModbusParameters";
            var type = typeof(MxDeviceCommunication);

            var sucessful = new List<Parameter>();
            var failed = new List<Parameter>();
            // Materialized once, so the Except calls below can enumerate the items again without
            // re-running a lazy query.
            var enumerableParams = parameters as IList<Parameter> ?? parameters.ToList();
            var message = string.Empty;

            foreach (var parameter in enumerableParams)
            {
                // This cast sits outside the try, so a parameter whose CommunicationParameters is
                // not a ParameterCommunication throws out of the method instead of being counted
                // as failed.
                var mxParameterCom = (ParameterCommunication)parameter.CommunicationParameters;
                try
                {
                    var fromDevice = await mxParameterCom.ReadRegistry(master, slaveAddress, parameter.Value);
                    parameter.UpdateValueFromDevice(fromDevice);
                    sucessful.Add(parameter);
                }
                catch (System.InvalidOperationException ex)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
                    // Except drops both read and already-failed parameters, so nothing is added
                    // twice. Being a set operation, it also yields each remaining parameter only
                    // once.
                    failed.AddRange(enumerableParams.Except(sucessful).Except(failed).ToList());
                    // The disconnect text replaces any earlier timeout or unknown-error message.
                    message = string.Format(Resources.ReadParamsDisconnectError, BrandResources.AppTitleMessage);
                    break;
                }
                catch (System.IO.IOException ex)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
                    failed.AddRange(enumerableParams.Except(sucessful).Except(failed).ToList());
                    message = string.Format(Resources.ReadParamsDisconnectError, BrandResources.AppTitleMessage);
                    break;
                }
                catch (System.TimeoutException ex)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
                    failed.Add(parameter);
                    // Timeout text overwrites the message every time it occurs, while the
                    // unknown-error text below is set only when no message exists yet.
                    message = string.Format(Resources.ReadParamsTimeoutError, BrandResources.AppTitleMessage);
                }
                catch (System.Exception ex)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
                    failed.Add(parameter);
                    if (string.IsNullOrWhiteSpace(message))
                    {
                        message = string.Format(Resources.ReadUnknownError, BrandResources.AppTitleMessage, BrandResources.AppTitleMessageLowecase);
                    }                    
                }
            }
            if (!failed.Any())
            {
                return new ReadWriteResult(sucessful, "");
            }
            return sucessful.Any() ? new ReadWriteResult(sucessful, failed, ReadWriteStatus.Some, message) : new ReadWriteResult(sucessful, failed, ReadWriteStatus.Failed, message);
        }

        /// <summary>
        /// Writes each parameter's Value and clears IsChanged on success, following the same
        /// stop-or-continue rules and result shape as UpdateModbusParameters. Timeouts and other
        /// non-disconnect errors are recorded as failures without being logged. Start, finish and
        /// elapsed time are logged under the runtime type in the finally block, even when an
        /// exception escapes.
        /// </summary>
        protected async Task<ReadWriteResult> WriteModbusParameters(ModbusMaster master, byte slaveAddress, IEnumerable<Parameter> parameters)
        {
            const string method = "WriteModbusParameters";
            var type = GetType();
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            JalmenexLogging.LogMethodStartingFinished(type, method, "", true, "");
            var sucessful = new List<Parameter>();
            var failed = new List<Parameter>();
            var message = string.Empty;
            try
            {

                foreach (var parameter in parameters)
                {
                    var mxParameterCom = (ParameterCommunication)parameter.CommunicationParameters;
                    try
                    {
                        await mxParameterCom.WriteRegistry(master, slaveAddress, parameter.Value);
                        // IsChanged is cleared only after a completed write, so failed parameters
                        // keep their pending change.
                        parameter.IsChanged = false;
                        sucessful.Add(parameter);
                    }
                    catch (System.InvalidOperationException ex)
                    {
                        JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
                        // Here the caller's enumerable is enumerated again, so a lazy sequence is
                        // re-run to find the remaining parameters.
                        failed = failed.Concat(parameters.Except(sucessful).Except(failed)).ToList();
                        message = string.Format(Resources.WriteParamsDisconnectError, BrandResources.AppTitleMessage);
                        break;
                    }
                    catch (System.IO.IOException ex)
                    {
                        JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
                        failed = failed.Concat(parameters.Except(sucessful).Except(failed)).ToList();
                        message = string.Format(Resources.WriteParamsDisconnectError, BrandResources.AppTitleMessage);
                        break;
                    }
                    catch (System.TimeoutException)
                    {
                        failed.Add(parameter);
                        message = string.Format(Resources.WriteParamsTimeoutError, BrandResources.AppTitleMessage);
                    }
                    catch (System.Exception)
                    {
                        failed.Add(parameter);
                        if (string.IsNullOrWhiteSpace(message))  
                        {
                            message = string.Format(Resources.WriteUnknownError, BrandResources.AppTitleMessage);
                        }
                    }           
                }

                if (!failed.Any())
                {
                    return new ReadWriteResult(sucessful, "");
                }
                return sucessful.Any() ? new ReadWriteResult(sucessful, failed, ReadWriteStatus.Some, message) : new ReadWriteResult(sucessful, failed, ReadWriteStatus.Failed, message);
            }
            finally
            {
                JalmenexLogging.LogMethodStartingFinished(type, method, "", false, "");
                sw.Stop();
                JalmenexLogging.LogElapsedTime(type, method, sw.Elapsed);
            }
            
        }

        /// <summary>
        /// Reads current values without changing the parameters and keys each value by its
        /// Parameter. Every exception is logged and swallowed, and null readings are skipped. A
        /// parameter missing from the dictionary therefore could not be read, and no error status
        /// or message is returned.
        /// </summary>
        protected async Task<Dictionary<Parameter, object>> ReadModbusParametersValues(ModbusMaster master, byte slaveAddress, IEnumerable<Parameter> parameters)
        {
            const string method = "UpdateModbusParameters";
            var type = typeof(MxDeviceCommunication);

            var result = new Dictionary<Parameter, object>();
            foreach (var parameter in parameters)
            {
                var mxParameterCom = (ParameterCommunication)parameter.CommunicationParameters;
                try
                {
                    var fromDevice = await mxParameterCom.ReadRegistry(master, slaveAddress, parameter.Value);
                    if (fromDevice != null)
                    {
                        result[parameter] = fromDevice;
                    }
                }
                catch (System.Exception ex)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, ex, mxParameterCom.ToString());
                }
            }
            return result;
        }

        #region Методы, обслуживающие доступные устройству службы         
        /// <summary>
        /// Доступные устройству службы
        /// </summary>
        internal Dictionary<string, IDeviceService> AvailableServices => _availableServices ?? new  Dictionary<string, IDeviceService>();

        /// <summary>
        /// Доступные устройству службы
        /// </summary>
        public IReadOnlyDictionary<string, IDeviceService> CommunicationServices => _availableServices ?? new Dictionary<string, IDeviceService>();

        /// <summary>
        /// Метод для получения необходимой службы
        /// </summary>
        /// <typeparam name="T">Тип необходимой службы</typeparam>
        /// <returns>Нужная служба</returns>
        public T GetService<T>() where T : class
        {
            // Uses the simple name of T, the same key used at registration. Returns null when
            // nothing is registered under that name or the service is not a T.
            IDeviceService result;
            AvailableServices.TryGetValue(typeof(T).Name, out result);
            return result as T;
        }

        /// <summary>
        /// Returns the live registry when the field is set, so changes made through it alter the
        /// services this object uses. When the field is null, a new empty dictionary is returned
        /// and is not kept.
        /// </summary>
        public IDictionary<string, IDeviceService> GetServices()
        {
            return AvailableServices;
        }

        #endregion


        /// <summary>
        /// Метод, выполняемый после десериализации объекта типа <see cref="MxDeviceCommunication"/>
        /// </summary>
        /// <param name="context">Контекст сериализации/десериализации</param>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            // Data contract deserialization does not run the constructor, so the field stays null
            // when the stream carried no services.
            if (_availableServices == null)
            {
                _availableServices = new Dictionary<string, IDeviceService>();
            }
            // Only the read/write service is restored here. The firmware, password and info
            // services exist after deserialization only if they were serialized.
            if (!AvailableServices.ContainsKey(typeof(IReadWriteService).Name))
            {
                AvailableServices[typeof(IReadWriteService).Name] = new ReadWriteService(this);
            }
        }
    }
}
