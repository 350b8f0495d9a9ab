/*
 * Holds the IP address typed in the find-device view as raw text, as the parsed address and as an
 * input error shown through IDataErrorInfo. A valid entry updates IpAddress and is saved to
 * settings. An invalid entry keeps the previous IpAddress and sets the error, which
 * MainCommunication reads to block searching.
 */
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using Jalmenex.Common.Tools.Extensions;
using Jalmenex.Common.Tools.Logging;
using MxCommunicationTcp.Properties;

namespace MxCommunicationTcp.ViewModels
{              
    /// <summary>
    /// Модель представления окна поиска устройства.
    /// </summary>
    public class FindDeviceViewModel : Jalmenex.UI.Framework.ViewModels.ViewModelBase, IDataErrorInfo
    {       
        /// <summary>
        /// Raw text as typed, kept even when it does not parse.
        /// </summary>
        private string _ipAddressString;

        /// <summary>
        /// Ошибка ввода.
        /// </summary>
        private string _error;

        public FindDeviceViewModel()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());            
            if (IPAddress.TryParse(Settings.Default.FindIp, out var newIpAddress))
            {                
                _ipAddressString = newIpAddress.ToString();
                IpAddress = newIpAddress;
                return;
            }

            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    var segments = ip.GetAddressBytes();                    
                    IpAddressString = ip.ChangeLastOctet(++segments[segments.Length - 1]).ToString();
                }
            }
        }

        /// <summary>
        /// IP адрес строкой.
        /// </summary>
        public string IpAddressString
        {
            get { return _ipAddressString; }
            set
            {
                if (value == _ipAddressString)                    
                    return;

                _ipAddressString = value;
                if (IPAddress.TryParse(value, out var newIpAddress))
                {
                    _error = string.Empty;
                    IpAddress = newIpAddress;

                    Settings.Default.FindIp = _ipAddressString;
                    Settings.Default.Save();
                }
                else
                {
                    _error = FenleLix.Localization.Properties.Resources.IpValueError;
                }

                OnPropertyChanged(() => IpAddressString);
            }
        }

        /// <summary>
        /// IP адрес.
        /// </summary>
        public IPAddress IpAddress { get; private set; }       

        /// <summary>
        /// Every column gets the same single error.
        /// </summary>
        public string this[string columnName] => _error;

        public string Error => _error;
    }
}
