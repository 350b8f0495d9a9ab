/*
 * Turns a protocol name into a live device link. "Modbus RTU" builds a serial Modbus link and
 * "Modbus TCP" a TCP one, and each is handed the service map. Names must match exactly, including
 * letter case, and unrecognized names throw ArgumentException.
 */
using Adjustment.CommonCommunication.Communications;
using CalibrationUtilityTool.CommonObject.Communication;

namespace Adjustment.CommonCommunication.Factories
{
    using System;
    using System.Collections.Generic;

    internal static class DeviceCommunicationFactory
    {
        internal static IDeviceCommunication CreateCommunication(
           string configurationProtocol,
           IReadOnlyDictionary<string, IDeviceService> services,
           IDeviceCommunicationSettings settings,
           string version = "")
        {
            switch (configurationProtocol)
            {
                case "Modbus RTU":
                    // RTU needs the serial settings subtype; any other subtype makes this cast
                    // throw InvalidCastException.
                    var serialSetting = (SerialPortDeviceCommunicationSettings)settings;
                    // byte.Parse accepts only numeric address text from 0 to 255: "247" works,
                    // while "300" throws OverflowException.
                    return new DeviceModbusSerialCommunication(byte.Parse(settings.Address), serialSetting.BaudRate, serialSetting.Parity, serialSetting.DataBits, serialSetting.StopBits, serialSetting.SerialPort, services);
                case "Modbus TCP":
                    var tcpSetting = (TcpPortDeviceCommunicationSettings)settings;
                    return new DeviceModbusTcpCommunication(tcpSetting.IpAddress, tcpSetting.IpPort, services);
                case "Jalmenex":
                    throw new NotImplementedException();
                default:
                    throw new ArgumentException(nameof(configurationProtocol));
            }
        }
    }
}
