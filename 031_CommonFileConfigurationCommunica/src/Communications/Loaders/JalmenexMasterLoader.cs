/*
 * Runs one protocol read or write per call. Each call borrows a pooled serial connection matching
 * the stored settings and wraps its transport in a protocol master with logging off and a fixed
 * timeout. The synchronous protocol call runs on a task, and the connection goes back to the pool
 * in finally. IO and timeout failures become DeviceOfflineException naming the address and port.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using CommunicationManager;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ConfigurationClasses;
using OwenioNet;

namespace CommonFileConfigurationCommunication.Communications.Loaders
{
    [DataContract]
    public class JalmenexMasterLoader : ILoader
    {
        [DataMember]
        private JalmenexSerialPortDeviceCommunicationSettings _communicationSettings;
        public IDeviceCommunicationSettings CommunicationSettings
        {
            get { return _communicationSettings; }
            // A settings object of any other type is stored as null.
            set { _communicationSettings = value as JalmenexSerialPortDeviceCommunicationSettings ?? null; }
        }

        /// <summary>
        /// Applied to the transport before each call: the write value in WriteData and the read
        /// value in ReadData.
        /// </summary>
        private const int JalmenexWriteTimeout = 160;
        private const int JalmenexReadTimeout = 160;

        public async Task WriteData(byte[] data, string hash, int channelAddress = 0, ushort? parameterIndex = null)
        {
            CommunicationManager.SerialConnection comCommunication = null;
            try
            {
                var currentSettings = _communicationSettings;
                // A pooled connection for these port parameters; the finally block returns it.
                comCommunication = CommunicationManager.CommunicationPool.GetSerialPortConnection(currentSettings.SerialPort,
                    currentSettings.BaudRate, currentSettings.Parity, currentSettings.DataBits, currentSettings.StopBits);
                var master = JalmenexProtocolMaster.Create(comCommunication.Transport);
                master.DisableLogging = true;
                master.Transport.WriteTimeout = JalmenexWriteTimeout;
                // The protocol call is synchronous, so it runs on a task that is awaited.
                await Task.Factory.StartNew(
                    () =>
                    {
                        // The device address is the numeric Address plus the channel offset, so
                        // "16" with channel 2 gives 18; a non-numeric Address throws
                        // FormatException, which is not mapped to DeviceOfflineException.
                        master.JalmenexWrite(Int32.Parse(_communicationSettings.Address) + channelAddress,
                            _communicationSettings.AddressLengthType,
                            hash, data, parameterIndex);
                    });

            }
            catch (System.IO.IOException ex)
            {
                // IO and timeout failures both surface as DeviceOfflineException carrying the
                // address and port.
                throw new DeviceOfflineException($"{_communicationSettings.Address} ({_communicationSettings.SerialPort})");
            }
            catch (System.TimeoutException ex)
            {
                throw new DeviceOfflineException($"{_communicationSettings.Address} ({_communicationSettings.SerialPort})");
            }
            finally
            {
                CommunicationManager.CommunicationPool.ReleaseConnection(comCommunication);
            }
        }

        public async Task<byte[]> ReadData(string hash, int channelAddress = 0, ushort? parameterIndex = null)
        {
            CommunicationManager.SerialConnection comCommunication = null;
            try
            {
                var currentSettings = _communicationSettings;
                comCommunication = CommunicationManager.CommunicationPool.GetSerialPortConnection(currentSettings.SerialPort,
                    currentSettings.BaudRate, currentSettings.Parity, currentSettings.DataBits, currentSettings.StopBits);
                var master = JalmenexProtocolMaster.Create(comCommunication.Transport);
                master.DisableLogging = true;
                master.Transport.ReadTimeout = JalmenexReadTimeout;
                return await Task.Factory.StartNew(() => master.JalmenexRead(Int32.Parse(_communicationSettings.Address) + channelAddress,
                    _communicationSettings.AddressLengthType, hash, parameterIndex));

            }
            catch (System.IO.IOException ex)
            {
                throw new DeviceOfflineException($"{_communicationSettings.Address} ({_communicationSettings.SerialPort})");
            }
            catch (System.TimeoutException ex)
            {
                throw new DeviceOfflineException($"{_communicationSettings.Address} ({_communicationSettings.SerialPort})");
            }
            finally
            {
                // Released only if the pool handed out a connection.
                if (comCommunication != null)
                    CommunicationManager.CommunicationPool.ReleaseConnection(comCommunication);
            }
        }
    }
}
