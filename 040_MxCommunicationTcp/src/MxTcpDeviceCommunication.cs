/*
 * Reads, writes and updates parameters and rereads the configuration of one Modbus TCP device at
 * Address, always as unit 1. Each operation follows the same steps. It parses Address, borrows a
 * pooled connection on port 502 and wraps it in a Modbus IP master with 1500 ms timeouts. It then
 * hands that master to a base-class helper and returns the connection in finally. Read, write and
 * update first call CheckIsOnline; a timeout in any operation becomes DeviceOfflineException.
 * GetModbusMaster and ReleaseModbusMaster instead hold one connection in a field between calls, so
 * they must be used in pairs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CommonMxCommunication;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Services;
using CommunicationManager;
using Configurer.CommonObjects;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;
using DevExpress.Mvvm.Native;
using Device = Configurer.CommonObjects.ProjectClasses.Device;
using Modbus.Device;

namespace MxCommunicationTcp
{
    /// <summary>
    /// Общий класс TCP подключения MODbus.
    /// </summary>
    [DataContract(IsReference = true)]
    public class MxTcpDeviceCommunication : MxDeviceCommunication
    {
        /// <summary>
        /// Адрес устройства при подключении по TCP.
        /// </summary>
        private const int SlaveAddress = 1;

        /// <summary>
        /// Сеть, через которую будет выполняться подключение к устройству.
        /// </summary>
        private TcpConnection _ipConnection;

        /// <summary>
        /// The unit address is fixed at SlaveAddress; no services are copied in.
        /// </summary>
        internal MxTcpDeviceCommunication(string address) : base(SlaveAddress, address) { }

        /// <summary>
        /// The dictionary is copied, but the service objects themselves are shared. Each one that
        /// needs a communication is rebound to this instance, so it stops using its previous owner.
        /// A null services argument makes ToDictionary throw ArgumentNullException.
        /// </summary>
        internal MxTcpDeviceCommunication(string address, IReadOnlyDictionary<string, IDeviceService> services) : this(address)
        {
            _availableServices = services.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            _availableServices.Values.OfType<ICommunicationRequiredService>().ForEach(com => com.Communication = this);
        }

        /// <summary>
        /// Only the address is carried into the settings.
        /// </summary>
        public override ICommunicationSettings GetCommunicationSettings() =>
            new TcpCommunicationSettings {IpAddress = Address};

        /// <summary>
        /// InvalidOperationException and TimeoutException from the connection or the Modbus calls
        /// become DeviceOfflineException. A malformed Address surfaces as the FormatException from
        /// IPAddress.Parse.
        /// </summary>
        public override async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
        {
            try
            {
                var ipConnection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address), port: 502);
                try
                {
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = master.Transport.WriteTimeout = 1500;

                    // The status check runs before any write: Conflict raises
                    // DeviceConflictException, and any status other than Online raises
                    // DeviceOfflineException. Nothing is written in either case.
                    var result = await CheckIsOnline(master);
                    switch (result)
                    {
                        case DeviceOnlineStatus.Conflict:
                            throw new DeviceConflictException(Address);
                        case DeviceOnlineStatus.Online:
                            return await WriteModbusParameters(master, SlaveAddress, parameters);
                        default:
                            throw new DeviceOfflineException(Address);
                    }
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (System.InvalidOperationException)
            {
                throw new DeviceOfflineException(Address);
            }
            catch (System.TimeoutException)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        /// <summary>
        /// Uses the same connection, status and exception handling as WriteParameters and returns
        /// the helper's map of parameters to values.
        /// </summary>
        public override async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
        {
            try
            {
                var ipConnection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address), port: 502);
                try
                {
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = master.Transport.WriteTimeout = 1500;

                    var result = await CheckIsOnline(master);
                    switch (result)
                    {
                        case DeviceOnlineStatus.Conflict:
                            throw new DeviceConflictException(Address);
                        case DeviceOnlineStatus.Online:
                            return await ReadModbusParametersValues(master, SlaveAddress, parameters);
                        default:
                            throw new DeviceOfflineException(Address);
                    }
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (System.InvalidOperationException)
            {
                throw new DeviceOfflineException(Address);
            }
            catch (System.TimeoutException)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        /// <summary>
        /// Rereads the configuration without a status check, passing this instance and a fresh
        /// status list. Only TimeoutException is mapped here; an InvalidOperationException
        /// propagates as is.
        /// </summary>
        public override async Task<Device> RereadDevice(string password, CancellationToken cancellationToken)
        {
            try
            {
                var ipConnection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address), port: 502);
                try
                {
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = master.Transport.WriteTimeout = 1500;

                    var connection = new DeviceModbusConnection(master, SlaveAddress);
                    return
                        await connection.ReadConfigurationAsync(this, password, new List<AdditionalStatus>(), cancellationToken);
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (System.TimeoutException)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        /// <summary>
        /// Uses the same flow as WriteParameters, but through UpdateModbusParameters.
        /// </summary>
        public override async Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
        {
            try
            {
                var ipConnection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address), port: 502);
                try
                {
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = master.Transport.WriteTimeout = 1500;

                    var result = await CheckIsOnline(master);
                    switch (result)
                    {
                        case DeviceOnlineStatus.Conflict:
                            throw new DeviceConflictException(Address);
                        case DeviceOnlineStatus.Online:
                            return await UpdateModbusParameters(master, SlaveAddress, parameters);
                        default:
                            throw new DeviceOfflineException(Address);
                    }
                }
                finally
                {
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (System.TimeoutException)
            {
                throw new DeviceOfflineException(Address);
            }
            catch (System.InvalidOperationException)
            {
                throw new DeviceOfflineException(Address);
            }
        }

        /// <summary>
        /// Gives a caller that drives Modbus itself a master and keeps its connection in
        /// _ipConnection until ReleaseModbusMaster. Any failure to get the connection becomes
        /// DeviceOfflineException. A second call before release overwrites the field, so the
        /// earlier connection can no longer be released through it.
        /// </summary>
        public override async Task<ModbusMaster> GetModbusMaster()
        {
            try
            {
                _ipConnection = await CommunicationPool.GetTcpConnection(IPAddress.Parse(Address), port: 502);
            }
            catch (System.Exception)
            {
                throw new DeviceOfflineException(Address);
            }

            var master = ModbusIpMaster.CreateIp(_ipConnection.Transport);
            master.Transport.ReadTimeout = master.Transport.WriteTimeout = 1500;
            return master;
        }

        /// <summary>
        /// Returns the held connection to the pool and clears the field; call this once per
        /// GetModbusMaster.
        /// </summary>
        public override void ReleaseModbusMaster()
        {
            CommunicationPool.ReleaseConnection(_ipConnection);
            _ipConnection = null;
        }

        /// <summary>
        /// The copy keeps only the address: it has no services and no held connection.
        /// </summary>
        protected override MxDeviceCommunication CopyBaseCommunication()
        {
            return new MxTcpDeviceCommunication(Address);
        }

    }
}
