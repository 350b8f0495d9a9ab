using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Exceptions;
using CommonMxCommunication.Factories;
using CommonMxCommunication.Services;
using CommonMxCommunication.Validators;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using FenleLix.Localization.Properties;
using Jalmenex.Common.Tools.Logging;
using Modbus;
using Modbus.Device;
using static System.Text.Encoding;

namespace CommonMxCommunication
{
    /// <summary>
    /// класс для обмена с реальным устройством. 
    /// Содержит константы DeviceNameRegistry, DeviceFirmwareVerRegistry, DeviceFactoryNumberRegistry, DeviceProtocolVerRegistry.
    /// Методы: ReadConfigurationAsync, GetMxDevice, GetMxDeviceCalibration.
    /// Инициализация переменных.
    /// </summary>
    public class DeviceModbusConnection
    {
        protected object Addition;
        private readonly ModbusMaster _master;
        private readonly byte _slaveAddress;

        /// <summary>
        /// Таймаут приема данных от modbus-устройства в мс
        /// </summary>
        public const int ModbusReadTimeout = 1500;

        /// <summary>
        /// Таймаут передачи данных к modbus-устройству в мс
        /// </summary>
        public const int ModbusWriteTimeout = 1500;
        /// <summary>
        /// регистр, в котором записано имя устройства
        /// </summary>
        public const int DeviceNameRegistry = 0xF000;
        /// <summary>
        /// регистр, в котором записана версия устройства
        /// </summary>
        public const int DeviceFirmwareVerRegistry = 0xF010;

        /// <summary>
        /// регистр, в котором записан фабричный номер устройства
        /// </summary>
        public const int DeviceFactoryNumberRegistry = 0xF084;
        /// <summary>
        /// регистр, в котором записана версия протокола устройства
        /// </summary>
        public const int DeviceProtocolVerRegistry = 0xF030;

        /// <summary>
        /// Types of the device objects (converters, services, validators) for data-contract
        /// serialization of a project.
        /// </summary>
        public static List<Type> KnownTypes { get; } = new List<Type>
        {
            typeof(ParameterCommunication), typeof(StringValidator),
            typeof(UnsignedModbusConverter), typeof(SignedModbusConverter), typeof(FloatModbusConveter),
            typeof(DecimalWithErrorCodeConveter<FloatModbusConveter>), typeof(FixPointConverter), typeof(EnumConverter),
            typeof(DateConveter), typeof(DateTimeConveter), typeof(TimeConverter), typeof(TimeZoneConverter),
            typeof(StringConverter), typeof(StreamConveter), typeof(IpAddressConverter),
            typeof(FirmwareUpdateService), typeof(PasswordService), typeof(InfoService), typeof(ReadWriteService),
            typeof(TimeService), typeof(ArchiveService), typeof(ProtocolInfoService)
        };

        /// <summary>
        /// инициализация modbus-мастера,
        /// адреса устройства,
        /// дополнительных данных
        /// </summary>
        /// <param name="master"></param>
        /// <param name="slaveAddress"></param>
        /// <param name="addition"></param>
        public DeviceModbusConnection(ModbusMaster master, byte slaveAddress, object addition = null)
        {
            Addition = addition;
            _master = master;
            _slaveAddress = slaveAddress;
        }
        /// <summary>
        /// чтение конфигурации в зависимости от версии прошивки устройства.
        /// </summary>
        /// <param name="communication"></param>
        /// <param name="password"></param>
        /// <param name="additionalStatuses"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>конфигурацию</returns>
        /// <exception cref="VersionException">версия не поддерживается</exception>
        public async Task<Device> ReadConfigurationAsync(MxDeviceCommunication communication, string password, List<AdditionalStatus> additionalStatuses, CancellationToken cancellationToken)
        {
            Device result = null;
            string method = nameof(DeviceModbusConnection);
            Type type = GetType();
            Stopwatch sw = new Stopwatch();
            sw.Start();
            JalmenexLogging.LogMethodStartingFinished(type, method, "", true, "");
            try
            {
                // Each identification string is read from 16 holding registers, so at most 32
                // bytes per field.
                string deviceName = await GetStringFromRegister(_master, _slaveAddress, DeviceNameRegistry, 16);
                string deviceFirmwareVer = await GetStringFromRegister(_master, _slaveAddress, DeviceFirmwareVerRegistry, 16);

                
                string deviceFactoryNumber = await GetStringFromRegister(_master, _slaveAddress, DeviceFactoryNumberRegistry, 16);
                string deviceProtocolVer = await GetStringFromRegister(_master, _slaveAddress, DeviceProtocolVerRegistry, 16);

                communication.DeviceNumber = deviceFactoryNumber;
                communication.Version = deviceFirmwareVer;
                communication.ProtocolVersion = deviceProtocolVer;

                // This placeholder is returned only when one of the logged, swallowed exceptions
                // below ends the read early; a full read returns the constructed device instead.
                result = new Device(null, communication, deviceName, additionalStatuses);


                MxProtocolDevice mxDevice =
                    await GetMxDevice(_master, _slaveAddress, deviceProtocolVer, password, additionalStatuses, cancellationToken);
#if MX_015_CALIBRATION_FILES
                // A calibration read failure is logged and swallowed so that the configuration can
                // still be built without calibration files.
                try
                {
                    IEnumerable<string> files =
                        await GetMxDeviceCalibration(_master, _slaveAddress, deviceProtocolVer, password, cancellationToken);
                    if (Addition is DeviceCommunicationExtension ext)
                    {
                        // The files may be null when GetMxDeviceCalibration swallowed a slave or
                        // timeout error, and UpdateCalibrationsFiles receives that null as it is.
                        await ext?.Serializer?.UpdateCalibrationsFiles(files);
                    }
                }
                catch (Exception ex)
                {
                    JalmenexLogging.LogErrorException(type, method, ex.Message, ex, Resources.ConfigurationProtocol_DeviceReadCalibrFile);
                }
#endif




                // The name read from the registers overwrites whatever name the program file
                // carried.
                mxDevice.Name = deviceName;

                // Service analysis and node option setup depend on the protocol version, so both
                // analysts are chosen by the same version string.
                AnalystsFactory.GetDeviceFunctionAnalyst(deviceProtocolVer, Addition)
                    .ServiceAnalysys(mxDevice, communication, additionalStatuses);

                {
                    var treeAnalysis = AnalystsFactory.GetTreeOptionAnalist(deviceProtocolVer);
                    foreach (Node node in mxDevice.AllNodesFlatten)
                    {
                        treeAnalysis.SetNodeOptions(node, additionalStatuses);
                    }
                }



                DeviceConstructor deviceConstructor = new DeviceConstructor();
                Device device = deviceConstructor.ConstructDevice(mxDevice, communication, additionalStatuses, password);
                // Parameter values are read only after the tree is built, because the device's
                // parameter list comes from the constructed device.
                await DeviceConstructor.ReadParametersValue(device.AllDeviceParameters, _master, _slaveAddress);

                return device;
            }
            catch (VersionException ex)
            {
                JalmenexLogging.LogErrorException(type, method, ex.Message, ex, Resources.ConfigurationProtocol_AdditionalInfoProtocolVersionNotSupported);
            }
            catch (System.Security.Cryptography.CryptographicException) // нужно программно отлавливать ошибку неверного пароля для запроса пароя у пользователя
            {
                JalmenexLogging.LogInfoMessage(type, method, "", "password", Resources.ConfigurationProtocol_AdditionalInfoPasswordRequired);
                throw;
            }
            catch (TreeConstructingException ex)
            {
                JalmenexLogging.LogErrorException(type, method, ex.Message, ex);
                JalmenexLogging.LogInfoMessage(type, method, communication.Address, Resources.ConfigurationProtocol_LogConfigurationTreeConstructionError);
            }
            catch (ConvertingToConfigFormatException ex)
            {
                JalmenexLogging.LogErrorException(type, method, ex.Message, ex);
            }
            catch (System.IO.IOException ex)
            {
                JalmenexLogging.LogErrorException(type, method, ex.Message, ex, Resources.ConfigurationProtocol_DeviceDisconnectedError);
            }
            catch (InvalidOperationException ex)
            {
                JalmenexLogging.LogErrorException(type, method, ex.Message, ex, Resources.ConfigurationProtocol_DeviceDisconnectedError);
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(type, method, Resources.ConfigurationProtocol_UnknownError, ex);
                throw;
            }
            finally
            {
                JalmenexLogging.LogMethodStartingFinished(type, method, "", false, "");
                sw.Stop();

                JalmenexLogging.LogElapsedTime(type, method, sw.Elapsed);

            }
            return result;
        }
        /// <summary>
        /// метод для получения устройства РМ
        /// </summary>
        /// <returns>устройство РМ</returns>
        private async Task<MxProtocolDevice> GetMxDevice(ModbusMaster master, byte slaveAddress,
            string deviceProtocolVer, string password, List<AdditionalStatus> additionalStatuses, CancellationToken cancellationToken)
        {
            bool isCurrentPrgReadFailed = false;
            MxProtocolDevice res = null;
            string method = nameof(GetMxDevice);
            Type type = GetType();
            try
            {
                // The current working program is tried first; on a slave error, timeout or parse
                // failure the user program is read instead.
                byte[] workingProgramBytes = await master.ReadFileRecordAsync(slaveAddress, 0xFFF0, cancellationToken); //Рабочая программа (текущая)
                DeviceSerializer ser = new DeviceSerializer(workingProgramBytes, deviceProtocolVer, additionalStatuses);
                res = ser.ReadConfiguration(password);
            }
            catch (SlaveException)//ошибка 
            {
                isCurrentPrgReadFailed = true;
                JalmenexLogging.LogInfoMessage(type, method, String.Empty, Resources.ConfigurationProtocol_LogCurrentPrgDownloadError);
            }
            catch (TimeoutException)
            {
                isCurrentPrgReadFailed = true;
                JalmenexLogging.LogInfoMessage(type, method, String.Empty, Resources.ConfigurationProtocol_LogCurrentPrgDownloadError);
            }
            catch (TreeConstructingException)//непредвиденная ошибка при парсинге ответа
            {
                JalmenexLogging.LogInfoMessage(type, method, String.Empty, Resources.ConfigurationProtocol_LogConfigurationTreeConstructionError);
                isCurrentPrgReadFailed = true;
            }
            if (isCurrentPrgReadFailed)
            {
                try
                {
                    byte[] programmBytes = await master.ReadFileRecordAsync(slaveAddress, 0xFFE0, cancellationToken); // Программа (пользовательская)
                    DeviceSerializer ser = new DeviceSerializer(programmBytes, deviceProtocolVer, additionalStatuses);
                    res = ser.ReadConfiguration(password);
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                    // Password and version errors are rethrown without the "no program on device"
                    // log, because they do not mean that the program is absent.
                    throw;
                }
                catch (VersionException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    JalmenexLogging.LogErrorException(type, method, Resources.ConfigurationProtocol_AdditionalInfoNoProgramOnDevice, ex);
                    throw;
                }
            }
            // Without a failure this is the working program's configuration; with one, the
            // fallback result, or an exception if the fallback also failed.
            return res;
        }

#if MX_015_CALIBRATION_FILES
        /// <summary>
        /// метод для получения калибровок платы РМ
        /// </summary>
        /// <param name="master"></param>
        /// <param name="slaveAddress"></param>
        /// <param name="deviceProtocolVer"></param>
        /// <returns>файл калибровки</returns>
        private async Task<IEnumerable<string>> GetMxDeviceCalibration(ModbusMaster master, byte slaveAddress, string deviceProtocolVer, string password, CancellationToken cancellationToken)
        {
            string method = nameof(GetMxDeviceCalibration);
            Type type = GetType();

            try
            {
                byte[] calibrationBytes = await master.ReadFileRecordAsync(slaveAddress, 0xFFA0, cancellationToken);
                return new CalibDeviceSerializer(calibrationBytes, deviceProtocolVer).ReadCalibration(password);
            }
            catch (SlaveException)
            {
                JalmenexLogging.LogInfoMessage(type, method, String.Empty, Resources.ConfigurationProtocol_LogCalibDownloadError);
            }
            catch (TimeoutException)
            {
                JalmenexLogging.LogInfoMessage(type, method, String.Empty, Resources.ConfigurationProtocol_LogCalibDownloadError);
            }
            // Null here means the calibration could not be downloaded; other exceptions, such as a
            // wrong password, propagate to the caller.
            return null;
        }
#endif
        /// <summary>
        /// методы для чтения строк из регистров
        /// </summary>
        /// <returns>строка с байтами</returns>
        public static async Task<string> GetStringFromRegister(ModbusMaster master, byte address,
            ushort regStart, ushort length)
        {
            try
            {
                var deviceName = await master.ReadHoldingRegistersAsync(address, regStart, length);
                // Each register yields 2 bytes in machine byte order, and all zero bytes are
                // dropped, not only the trailing padding.
                var bytes = deviceName.SelectMany(BitConverter.GetBytes).Where(b => b != 0).ToArray();
                // Code page 1251 decodes the remaining bytes; trailing whitespace is trimmed.
                return GetEncoding(1251).GetString(bytes).TrimEnd();
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(typeof(DeviceModbusConnection), nameof(GetStringFromRegister), regStart.ToString(), ex);
                throw;
            }
        }
    }



}
