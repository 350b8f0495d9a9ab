/*
 * Talks to a Modbus RTU device over a serial port. Each operation borrows a connection for the
 * stored port settings from CommunicationPool and wraps its transport in an RTU master with a 150
 * ms timeout. It then runs the base class's read or write loop, or the online check, and releases
 * the connection in a finally block. The online check also fills Dev, Ver and Id from the values
 * it reads.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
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
    /// Class for Modbus Device, connected via serial port
    /// </summary>
    public class DeviceModbusSerialCommunication : DeviceModbusCommunication {
        private readonly int _baudRate;
        private readonly Parity _parity;
        private readonly int _dataBits;
        private readonly StopBits _stopBits;
        private readonly string _serialPort;
        /// <summary>
        /// Transport timeouts are in milliseconds, so the device has 150 ms to answer each request.
        /// </summary>
        private const int ModbusReadTimeout = 150;
        private const int ModbusWriteTimeout = 150;

        public DeviceModbusSerialCommunication(byte address, int baudRate, Parity parity, int dataBits, StopBits stopBits, string serialPort, IReadOnlyDictionary<string, IDeviceService> services) 
            : base($"{address} ({serialPort})", address, services) {
            _baudRate = baudRate;
            _parity = parity;
            _dataBits = dataBits;
            _stopBits = stopBits;
            _serialPort = serialPort;
            ProtocolName = Resources.ConfigurationProtocol_ModbusRtu;
        }

        public override async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) {
            // Materializes the sequence once, because WriteModbusParameters enumerates it again
            // when a disconnect marks the remaining parameters as failed.
            var paramList = parameters as IList<Parameter> ?? parameters.ToList();
            var comCommunication = CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate, _parity, _dataBits, _stopBits);
            try {
                var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
                // Only the write timeout is set here; the read timeout keeps whatever value the
                // pooled transport already has.
                master.Transport.WriteTimeout = ModbusWriteTimeout;

                return await WriteModbusParameters(master, ModbusAddress, paramList);
            }
            finally {
                // Returns the connection to the pool even when the write loop throws.
                CommunicationPool.ReleaseConnection(comCommunication);
            }
        }

        public override async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) {
            var paramList = parameters as IList<Parameter> ?? parameters.ToList();
            var comCommunication = CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate, _parity, _dataBits, _stopBits);
            try {
                var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
                // Only the read timeout is set; ReadModbusParametersValues logs and drops failed
                // reads rather than throwing them.
                master.Transport.ReadTimeout = ModbusReadTimeout;
                return await ReadModbusParametersValues(master, ModbusAddress, paramList);
            }
            finally {
                CommunicationPool.ReleaseConnection(comCommunication);
            }
        }

        public override async Task<bool> CheckIsOnline() {
            // The outer try turns failures in getting the port or building the master into false,
            // without logging them.
            try {
                var comCommunication = CommunicationPool.GetSerialPortConnection(_serialPort, _baudRate, _parity, _dataBits, _stopBits);
                try {
                    var master = ModbusSerialMaster.CreateRtu(comCommunication.Transport);
                    master.Transport.ReadTimeout = ModbusReadTimeout;

                    try {
                        var onlineChkr = GetService<OnlineCheckService>();
                        // Without an OnlineCheckService, or when Helper.IsEmpty reports its check
                        // parameters as empty, the device counts as offline even though the port
                        // opened.
                        if (onlineChkr == null || Helper.IsEmpty(onlineChkr.OnlineCheckParameters)) return false;

                        foreach (var parameter in onlineChkr.OnlineCheckParameters) {
                            // A failed read ends the loop and returns false through the inner
                            // catch; values read before it have already been stored by
                            // SetDevInfoAttr.
                            var resultValue = await ((ModbusParameterCommunication) parameter.CommunicationParameters).ReadData(master, ModbusAddress, parameter.Value);
                            SetDevInfoAttr(parameter.Name, resultValue);
                        }
                        // Reached only when every check parameter was read without an exception.
                        return true;
                    }
                    catch (Exception e) {
                        JalmenexLogging.LogErrorException(typeof(DeviceModbusSerialCommunication), "", "", e);
                        return false;
                    }
                }
                finally {
                    CommunicationPool.ReleaseConnection(comCommunication);
                }
            }
            catch(Exception) {
                return false;
            }
        }
    }
}
