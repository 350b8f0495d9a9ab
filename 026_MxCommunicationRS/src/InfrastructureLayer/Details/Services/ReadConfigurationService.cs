/*
 * Reads a device's configuration over Modbus RTU on a serial port and returns it, or null if the
 * read fails. It accepts only a serial-port channel, takes a connection from CommunicationPool for
 * that port and line settings, and builds an RTU master on the connection's transport with the
 * timeouts from DeviceModbusConnection. DeviceModbusConnection then does the actual read for the
 * given slave address. The method logs its start, its finish and the elapsed time, and it returns
 * the connection to the pool in the finally block on every path after the connection is taken.
 */
using CommunicationManager;
using CommonMxCommunication;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using MxCommunicationRS.Communications;
using Modbus.Device;
using Jalmenex.Common.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace MxCommunicationRS.InfrastructureLayer.Details.Services
{
    /// <summary>
    /// Сервис для чтения конфигурации (Modbus)
    /// </summary>
    public class ReadConfigurationService
    {
        /// <summary>
        /// Чтение конфигурации устройства
        /// </summary>
        /// <param name="slaveAddress">Адрес Modbus-устройства</param>
        /// <param name="channel">Канал связи</param>
        /// <param name="serialCommunicationSettings">Настройки канала связи</param>
        /// <param name="password">Пароль для чтения защищённых конфигурационных параметров</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<Device> ReadConfigurationAsync(
            byte slaveAddress,
            CommunicationChannel channel, 
            SerialCommunicationSettings serialCommunicationSettings,
            string password,
            CancellationToken cancellationToken)
        {
            Type objectType = GetType();

            Stopwatch sw = new Stopwatch();
            sw.Start();

            JalmenexLogging.LogMethodStartingFinished(objectType, nameof(ReadConfigurationAsync));

            Device device = null;

            // Проверяем, что канал COM-порт
            if (!(channel is SerialPortChannel serialChannel))
            {
                // This check runs before the try block, so a channel that is not a
                // SerialPortChannel (null included) throws to the caller instead of being logged.
                // No connection has been taken at this point, so there is nothing to release.
                throw new ArgumentException();
            }

            // Получаем соединение
            SerialConnection connection = CommunicationPool.GetSerialPortConnection(
                serialChannel.PortName, serialCommunicationSettings.BaudRate, serialCommunicationSettings.Parity,
                serialCommunicationSettings.DataBits, serialCommunicationSettings.StopBits);

            // Exceptions raised inside this block, cancellation included, are logged and not
            // rethrown, so the caller sees them only as a null result.
            try
            {
                // Создаём Modbus-мастер
                ModbusSerialMaster modbusMaster = ModbusSerialMaster.CreateRtu(connection.Transport);

                // These timeouts are set on the transport of the pooled connection, so each Modbus
                // write or read on it waits at most that long.
                modbusMaster.Transport.WriteTimeout = DeviceModbusConnection.ModbusWriteTimeout;
                modbusMaster.Transport.ReadTimeout = DeviceModbusConnection.ModbusReadTimeout;

                // The list is passed to the read call and is not used after it, so anything added
                // to it is dropped when the method returns.
                List<AdditionalStatus> additionalStatusList = new List<AdditionalStatus>();

                // Создаём объект для Modbus-соединения
                MxRsDeviceCommunication mxDeviceCommunication =
                    new MxRsDeviceCommunication(
                        slaveAddress.ToString(),
                        serialCommunicationSettings.BaudRate,
                        serialCommunicationSettings.Parity,
                        serialCommunicationSettings.DataBits,
                        serialCommunicationSettings.StopBits,
                        serialChannel.PortName,
                        string.Empty);

                // This object pairs the RTU master with the slave address that every request in
                // the read is sent to.
                DeviceModbusConnection modbusConnection = new DeviceModbusConnection(modbusMaster, slaveAddress);

                device = await modbusConnection.ReadConfigurationAsync(
                    mxDeviceCommunication, password, additionalStatusList, cancellationToken);
            }
            catch (Exception exception)
            {
                // The port name is logged so the failing port can be identified. The device stays
                // null.
                JalmenexLogging.LogErrorException(objectType, nameof(ReadConfigurationAsync), serialChannel.PortName, exception);
            }
            finally
            {
                // This runs on success, failure and cancellation, so the pooled connection is
                // always returned.
                CommunicationPool.ReleaseConnection(connection);

                JalmenexLogging.LogMethodStartingFinished(objectType, nameof(ReadConfigurationAsync), string.Empty, false);

                sw.Stop();
                JalmenexLogging.LogElapsedTime(objectType, nameof(ReadConfigurationAsync), sw.Elapsed);
            }

            // The result is null whenever an exception was caught above.
            return device;
        }
    }
}
