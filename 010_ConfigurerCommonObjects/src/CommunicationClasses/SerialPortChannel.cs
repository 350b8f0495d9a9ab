/*
 * Builds the list of serial ports as communication channels. It first queries WMI Win32_SerialPort
 * for friendly names and device IDs. It then adds any port names reported by
 * SerialPort.GetPortNames that WMI missed. If WMI fails or is unsupported, it falls back to bare
 * port names. Channels compare equal by Id.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using Configurer.CommonObjects.ArchiveClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    public class SerialPortChannel : CommunicationChannel
    {
        /// <summary>
        /// Private, so instances come only from GetSerialPortChannels. portId goes to the base as
        /// Id.
        /// </summary>
        private SerialPortChannel(string title, string portName, string portId, byte priority = 255) : base(title, portId, priority)
        {
            PortName = portName;
        }

        /// <summary>
        /// Returns PortName such as in device manager - "COMX". Do not use for connect to serial port. Use Id for that.
        /// </summary>
        public string PortName { get; private set; }

        public static IReadOnlyList<SerialPortChannel> GetSerialPortChannels(byte priority = 255)
        {
            var serialServices = new List<SerialPortChannel>();
            // Read before the WMI query so the list can fill gaps later.
            var portNames = SerialPort.GetPortNames();

            try
            {
                using (var query = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_SerialPort"))
                {
                    // Limits the WMI query to 200 ms.
                    query.Options.Timeout = TimeSpan.FromMilliseconds(200);
                    using (var serialPortCollection = query.Get())
                    {
                        try
                        {
                            // Each management object is disposed after use. Name becomes the
                            // title, and DeviceId is used both as PortName and as Id. A
                            // ManagementException thrown partway is logged, and the channels added
                            // before it are kept.
                            foreach (var mo in serialPortCollection)
                                using (mo)
                                    serialServices.Add(new SerialPortChannel(mo["Name"].ToString(),
                                                                        mo["DeviceId"].ToString(),
                                                                        mo["DeviceId"].ToString(),
                                                                        priority));
                        }
                        catch (ManagementException ex)
                        {
                            Jalmenex.Common.Tools.Logging.JalmenexLogging.LogInfoException(typeof(SerialPortChannel), "GetSerialPortChannels", string.Empty, ex);
                        }

                        if (serialServices.Count < portNames.Length)
                        {
                            // Adds missing ports by comparing on PortName. Example: WMI gives COM1
                            // and GetPortNames gives COM1 and COM3, so COM3 is added with its name
                            // as the title. Nothing is added when the counts are already equal.
                            serialServices.AddRange(portNames.Except(serialServices.Select(serial => serial.PortName)).Select(name => new SerialPortChannel(name, name, name, priority)));
                        }
                    }
                }
            }
            catch (Exception e) when (e is ManagementException || e is PlatformNotSupportedException)
            {
                // Any WMI results gathered so far are dropped, and the names are read again.
                return SerialPort.GetPortNames().Select(port => new SerialPortChannel(port, port, port, priority))
                    .ToList();
            }

            return serialServices;
        }
        
        public override bool Equals(object obj)
        {
            var other = obj as SerialPortChannel;
            // Compares Id, whereas the base compares Title. A plain CommunicationChannel never
            // equals a SerialPortChannel here.
            return other != null && Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            // Hashes the same Id that Equals compares.
            return Id.GetHashCode();
        }
    }
}
