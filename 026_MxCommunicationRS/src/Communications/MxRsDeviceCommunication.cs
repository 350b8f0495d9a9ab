/*
 * Talks Modbus RTU to one device over a serial line and keeps the port settings as serialized
 * fields. Each read, write, update and reread takes a connection from CommunicationPool and wraps
 * its transport in an RTU master. It then checks that the device is online, runs the operation
 * from the base class and returns the connection in a finally block. GetModbusMaster and
 * ReleaseModbusMaster split that lifetime across two calls and share the connection through a
 * field. The four per-operation methods report failures to callers as either a conflict or an
 * offline exception.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CommonMxCommunication;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Services;
using CommunicationManager;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.Services;
using DevExpress.Mvvm.Native;
using Modbus.Device;

namespace MxCommunicationRS.Communications
{
    /// <summary>
    /// The serial settings below are data members, so a serialized instance keeps what is needed to
    /// open the same port again; the live connection field is not a data member.
    /// </summary>
    [DataContract(IsReference = true)]
    public class MxRsDeviceCommunication : MxDeviceCommunication
    {
        [DataMember]
        private int _baudRate;
        [DataMember]
        private Parity _parity;
        [DataMember]
        private int _dataBits;
        [DataMember]
        private StopBits _stopBits;
        [DataMember]
        private string _serialPort;

        /// <summary>
        /// Set only between GetModbusMaster and ReleaseModbusMaster; the per-operation methods use
        /// a local connection instead.
        /// </summary>
        private SerialConnection _comCommunication;

        /// <summary>
        /// The address must parse as a byte, so a non-numeric value or one outside 0 to 255 throws;
        /// address "5" on "COM3" gives the display name "5 (COM3)".
        /// </summary>
        public MxRsDeviceCommunication(string address, int baudRate, Parity parity, int dataBits, StopBits stopBits, string serialPort)
            : base(Byte.Parse(address), string.Format("{0} ({1})", address, serialPort))
        {
            _baudRate = baudRate;
            _parity = parity;
            _dataBits = dataBits;
            _stopBits = stopBits;
            _serialPort = serialPort;
        }

        public MxRsDeviceCommunication(IReadOnlyDictionary<string, IDeviceService> services, string address, int baudRate, Parity parity, int dataBits, StopBits stopBits, string serialPort)
            : this(address, baudRate, parity, dataBits, stopBits, serialPort)
        {
            // Copies the caller's dictionary so later changes to it do not alter this device's
            // services.
            _availableServices = services.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            // Services that need a communication get this instance, so their traffic goes over
            // this serial link.
            _availableServices.Values.OfType<ICommunicationRequiredService>().ForEach(com => com.Communication = this);
        }

        /// <summary>
        /// Used when the configuration is read on search: the password becomes the password of
        /// the current session.
        /// </summary>
        public MxRsDeviceCommunication(string address, int baudRate, Parity parity, int dataBits, StopBits stopBits, string serialPort, string password)
            : this(address, baudRate, parity, dataBits, stopBits, serialPort)
        {
            GetService<IPasswordService>().CurrentSessionPassword = password;
        }

        public override ICommunicationSettings GetCommunicationSettings()
        {
            // Rebuilt from the fields on every call; the byte address is turned back into text, so
            // 5 gives "5".
            return new SerialCommunicationSettings
            {
                StopBits = _stopBits,
                Address = ModbusAddress.ToString(),
                BaudRate = _baudRate,
                DataBits = _dataBits,
                Parity = _parity,
                Port = _serialPort
            };
        }

        public override async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
        {
            try
            {
                // The connection is obtained outside the inner try, so a failure here skips the
                // release and goes straight to the outer catch as offline.
                var comCommunication = CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate, _parity, _dataBits, _stopBits);
                try
                {
                    var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
                    master.Transport.WriteTimeout = 1500;
                    // The online check runs before any write: AnotherMaster means a different
                    // master holds the bus and becomes a conflict, and every other non-online
                    // status becomes offline.
                    var cm = await CheckIsOnline(master);
                    if (cm == DeviceOnlineStatus.AnotherMaster)
                        throw new DeviceConflictException(Address);
                    if (cm != DeviceOnlineStatus.Online)
                        throw new DeviceOfflineException(Address);
                    return await WriteModbusParameters(master, ModbusAddress, parameters);
                }
                finally
                {
                    // Runs on success and on every failure after the connection was obtained, so
                    // the port is handed back before the outer catch maps the exception.
                    CommunicationPool.ReleaseConnection(comCommunication);
                }
            }
            catch (DeviceConflictException)
            {
                // Rethrown unchanged so callers can tell a bus conflict apart from an unreachable
                // device.
                throw;
            }
            catch (Exception e)
            {               
                // Any other failure, including the offline exception thrown inside, is reported as
                // a new offline exception for the same address.
                throw new DeviceOfflineException(Address);
            }
        }

        public override async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
        {
            try
            {
                var comCommunication = CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate, _parity, _dataBits, _stopBits);
                try
                {
                    var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
                    // The read path waits for the reply, so the read timeout is set here.
                    master.Transport.ReadTimeout = 1500;
                    var cm = await CheckIsOnline(master);
                    if (cm == DeviceOnlineStatus.AnotherMaster)
                        throw new DeviceConflictException(Address);
                    if (cm != DeviceOnlineStatus.Online)
                        throw new DeviceOfflineException(Address);
                    // Same connect, check and release sequence as writing; only the timeout that
                    // is set and the final operation differ.
                    return await ReadModbusParametersValues(master, ModbusAddress, parameters);
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(comCommunication);
                }
            }
            catch (DeviceConflictException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        public override async Task<Device> RereadDevice(string password, CancellationToken cancellationToken)
        {
            try
            {
                var comCommunication = CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate, _parity, _dataBits, _stopBits);
                try
                {
                    var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
                    master.Transport.ReadTimeout = 1500;
                    var cm = await CheckIsOnline(master);
                    if (cm == DeviceOnlineStatus.AnotherMaster)
                        throw new DeviceConflictException(Address);
                    if (cm != DeviceOnlineStatus.Online)
                        throw new DeviceOfflineException(Address);
                    // Wraps the master and this device's address so the whole configuration can be
                    // read; the status list starts empty and the token lets the caller cancel the
                    // read.
                    var mxMaster = new DeviceModbusConnection(master, ModbusAddress);
                    return await mxMaster.ReadConfigurationAsync(this, password, new List<AdditionalStatus>(), cancellationToken);
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(comCommunication);
                }
            }
            catch (DeviceConflictException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        public override async Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
        {
            try
            {
                var comCommunication = CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate, _parity, _dataBits, _stopBits);
                try
                {
                    var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
                    master.Transport.ReadTimeout = 1500;
                    var cm = await CheckIsOnline(master);
                    if (cm == DeviceOnlineStatus.AnotherMaster)
                        throw new DeviceConflictException(Address);
                    if (cm != DeviceOnlineStatus.Online)
                        throw new DeviceOfflineException(Address);
                    // Like reading, only the read timeout is set before the online check and the
                    // update.
                    return await UpdateModbusParameters(master, ModbusAddress, parameters);
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(comCommunication);
                }
            }
            catch (DeviceConflictException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        public async override Task<global::Modbus.Device.ModbusMaster> GetModbusMaster()
        {
            try
            {
                // Kept in the field because the caller uses the master across several operations
                // and returns the connection through ReleaseModbusMaster.
                _comCommunication = CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate, _parity, _dataBits, _stopBits);
            }
            catch (Exception ex)
            {
                throw new DeviceOfflineException(Address);
            }
            // Both timeouts are set to 1500 ms here, because the caller may read and write with
            // this one master.
            var mst = ModbusSerialMaster.CreateRtu(_comCommunication.Transport);
            mst.Transport.ReadTimeout = 1500;
            mst.Transport.WriteTimeout = 1500;
            return mst;
        }
        /// <summary>
        /// Must follow each GetModbusMaster; the field holds one connection, so a second
        /// GetModbusMaster before this call replaces the one that gets released.
        /// </summary>
        public override void ReleaseModbusMaster()
        {
            CommunicationPool.ReleaseConnection(_comCommunication);
            // Cleared so this object no longer refers to a connection that has been handed back to
            // the pool.
            _comCommunication = null;
        }

        protected override MxDeviceCommunication CopyBaseCommunication()
        {
            // The copy keeps the address and port settings but gets no services, because it uses
            // the plain constructor; the byte address goes through text and back.
            return new MxRsDeviceCommunication(ModbusAddress.ToString(), _baudRate, _parity, _dataBits, _stopBits, _serialPort);
        }
    }
}
