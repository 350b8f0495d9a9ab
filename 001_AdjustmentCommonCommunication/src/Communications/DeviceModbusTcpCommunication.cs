/*
 * Talks to a Modbus TCP device at a fixed IP address and port. Each operation awaits a pooled TCP
 * connection from CommunicationPool and wraps it in an IP master with a 1000 ms read and a 500 ms
 * write timeout. It then hands the master to the base class's read or write loop, or runs the
 * online check, and releases the connection in finally. The Modbus unit address is always 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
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
using Helper = DevExpress.XtraPrinting.Native.Helper;

namespace Adjustment.CommonCommunication.Communications {
    /// <summary>
    /// Class for Modbus Device, connected via TCP
    /// </summary>
    public class DeviceModbusTcpCommunication : DeviceModbusCommunication {

        private readonly IPAddress _ipAddress;
        private readonly int _ipPort;
        /// <summary>
        /// Both timeouts are in milliseconds, and every operation sets both on the transport.
        /// </summary>
        private const int ModbusReadTimeout = 1000;
        private const int ModbusWriteTimeout = 500;

        public DeviceModbusTcpCommunication(IPAddress ipAddress, int ipPort, IReadOnlyDictionary<string, IDeviceService> services) 
            : base($"({ipAddress}:{ipPort})", 1, services) {
            _ipPort = ipPort;
            _ipAddress = ipAddress;
            ProtocolName = Resources.ConfigurationProtocol_ModbusTcp;
           
        }


        public override async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) {
            // Materialized once, because the write loop may enumerate the parameters a second time
            // after a disconnect.
            var paramList = parameters as IList<Parameter> ?? parameters.ToList();
            // The connection is acquired before the try, so if that fails there is nothing to
            // release and the exception reaches the caller.
            var ipConnection = await CommunicationPool.GetTcpConnection(_ipAddress, _ipPort);
            try {
                var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                master.Transport.ReadTimeout = ModbusReadTimeout;
                master.Transport.WriteTimeout = ModbusWriteTimeout;
                return await WriteModbusParameters(master, ModbusAddress, paramList);
            }
            finally {
                // Releases the connection on every path once it was obtained, including when the
                // write loop throws.
                CommunicationPool.ReleaseConnection(ipConnection);
            }
        }

        public override async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) {
            var paramList = parameters as IList<Parameter> ?? parameters.ToList();
            // As in WriteParameters, connection failures here reach the caller, unlike in
            // CheckIsOnline; per-parameter read errors are only logged, and the parameter is left
            // out.
            var ipConnection = await CommunicationPool.GetTcpConnection(_ipAddress, _ipPort);
            try {
                var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                master.Transport.ReadTimeout = ModbusReadTimeout;
                master.Transport.WriteTimeout = ModbusWriteTimeout;
                return await ReadModbusParametersValues(master, ModbusAddress, paramList);
            }
            finally {
                CommunicationPool.ReleaseConnection(ipConnection);
            }
        }

        public override async Task<bool> CheckIsOnline() {
            try {
                // The outer handler catches any exception while awaiting the connection and
                // reports it only as false.
                var ipConnection = await CommunicationPool.GetTcpConnection(_ipAddress, _ipPort);
                try {
                    var master = ModbusIpMaster.CreateIp(ipConnection.Transport);
                    master.Transport.ReadTimeout = ModbusReadTimeout;
                    master.Transport.WriteTimeout = ModbusWriteTimeout;

                    try {
                        var onlineChkr = GetService<OnlineCheckService>();
                        // No service, or no check parameters, counts as offline.
                        if (onlineChkr == null || Helper.IsEmpty(onlineChkr.OnlineCheckParameters)) return false;

                        foreach (var parameter in onlineChkr.OnlineCheckParameters) {
                            // Each value read goes to SetDevInfoAttr; a failing read stops the
                            // loop, is logged and gives false, while values stored earlier stay
                            // set.
                            var resultValue = await ((ModbusParameterCommunication) parameter.CommunicationParameters).ReadData(master, ModbusAddress, parameter.Value);
                            SetDevInfoAttr(parameter.Name, resultValue);
                        }
                        return true;
                    }
                    catch (Exception e) {
                        JalmenexLogging.LogErrorException(typeof(DeviceModbusTcpCommunication), "", "", e);
                        return false;
                    }
                }
                finally {
                    CommunicationPool.ReleaseConnection(ipConnection);
                }
            }
            catch (Exception) {
                return false;
            }
        }
    }
}
