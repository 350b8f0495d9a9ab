/*
 * Holds a device's network endpoint, fixed at construction.
 */
using System.Net;
using CalibrationUtilityTool.CommonObject.Communication;

namespace Adjustment.CommonCommunication.Communications
{
    /// <summary>
    /// Адрес прибора в сети: IP address and port.
    /// </summary>
    public class TcpPortDeviceCommunicationSettings : IDeviceCommunicationSettings
    {
        public TcpPortDeviceCommunicationSettings(IPAddress ipAddress, int ipPort)
        {
            IpAddress = ipAddress;
            IpPort = ipPort;
        }

        public IPAddress IpAddress { get; }

        public int IpPort { get; }

        /// <summary>
        /// Address is built on each read from the IP address text, a colon and the port number.
        /// </summary>
        public string Address => $"{IpAddress}:{IpPort}";
    }
}
