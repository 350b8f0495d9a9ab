/*
 * Lets the user edit a start and end IPv4 address for a network scan as text, parses each into an
 * IPAddress and saves valid values to application settings. Both string setters share one error
 * message, which IDataErrorInfo reports for every property. On a valid parse a setter clears that
 * message, and it raises a change notification for the other field so its binding re-reads the
 * cleared error. The constructor restores the last saved range, or else derives one from the
 * host's first IPv4 address.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Net;
using Jalmenex.Common.Tools;
using Jalmenex.Common.Tools.Extensions;
using Jalmenex.UI.Framework.ViewModels;
using UIResources = FenleLix.Localization.Properties.Resources;

namespace MxCommunicationTcp.ViewModels
{
    public class ScanNetworkViewModel : ViewModelBase, IDataErrorInfo
    {
        #region RealizationOfInterface
        /// <summary>
        /// True while the start text fails to parse. It stops the end setter from re-notifying the
        /// start field, which would otherwise read the now-empty shared error and show the bad
        /// start text as valid.
        /// </summary>
        private bool _ipAddressStartValueError;
        private string _ipAddressStartString;
        private bool _ipAddressEndValueError;
        private string _ipAddressEndString;
        /// <summary>
        /// One message shared by both fields: empty means no error, and it is null until a setter
        /// runs.
        /// </summary>
        private string _error;

        public ScanNetworkViewModel()
        {
            // Both addresses start as IPAddress.None, so they are not null even if neither the
            // settings nor the host lookup supplies a value.
            IpAddressEnd = IPAddress.None;
            IpAddressStart = IPAddress.None;
            IPAddress ip, ip2;
            // Both saved strings must parse, or both are rebuilt from the host below. Backing
            // fields are written directly, so nothing is saved again or notified here.
            if (IPAddress.TryParse(Properties.Settings.Default.ScanStartIp, out ip) &&
                IPAddress.TryParse(Properties.Settings.Default.ScanFinishIp, out ip2))
            {
                _ipAddressStartString = ip.ToString();
                IpAddressStart = ip;
                _ipAddressEndString = ip2.ToString();
                IpAddressEnd = ip2;
                return;
            }

            // если не удалось загрузить из настроек, то берем исходя из реалий сети

            // берем первый IPv4
            foreach (var ipAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
                if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    // Uses the public setters, so the range built with last octets 1 and 254 is
                    // validated and saved. If the host has no IPv4 address, the strings stay null.
                    var ipStart = ipAddress.ChangeLastOctet(1);
                    IpAddressStartString = ipStart.ToString();
                    var ipEnd = ipAddress.ChangeLastOctet(254);
                    IpAddressEndString = ipEnd.ToString();
                    break;
                }
        }

        public string IpAddressStartString
        {
            get { return _ipAddressStartString; }
            set
            {
                // Unchanged text returns early, with no save and no notification.
                if (value == _ipAddressStartString) return;
                _ipAddressStartString = value;
                IPAddress ip;
                if (IPAddress.TryParse(value, out ip))
                {
                    _error = string.Empty;
                    _ipAddressStartValueError = false;
                    IpAddressStart = ip;
                    // сохранение в настройки
                    Properties.Settings.Default.ScanStartIp = _ipAddressStartString;
                    Properties.Settings.Default.Save();

                    if (IpHelper.Compare(IpAddressStart, IpAddressEnd) == 1)
                        _error = UIResources.IpStartBigger;
                    else
                        // доп триггер для revalidate, поскольку не сливаются ошибки между полями.
                        if (!_ipAddressEndValueError)
                            OnPropertyChanged(() => IpAddressEndString);
                }
                else
                {
                    _error = UIResources.IpValueError;
                    _ipAddressStartValueError = true;
                }
                OnPropertyChanged(() => IpAddressStartString);
            }
        }

        public string IpAddressEndString
        {
            get { return _ipAddressEndString; }
            set
            {
                if (value == _ipAddressEndString) return;
                _ipAddressEndString = value;
                IPAddress ip;
                if (IPAddress.TryParse(value, out ip))
                {
                    _error = string.Empty;
                    IpAddressEnd = ip;
                    _ipAddressEndValueError = false;
                    // сохранение в настройки
                    Properties.Settings.Default.ScanFinishIp = _ipAddressEndString;
                    Properties.Settings.Default.Save();

                    // Mirror of the start check: the end value is kept and saved even when it is
                    // below the start.
                    if (IpHelper.Compare(IpAddressStart, IpAddressEnd) == 1)
                        _error = UIResources.IpEndSmaller;
                    else
                        // доп триггер для revalidate, поскольку не сливаются ошибки между полями.
                        if (!_ipAddressStartValueError)
                            OnPropertyChanged(() => IpAddressStartString);
                }
                else
                {
                    _error = UIResources.IpValueError;
                    _ipAddressEndValueError = true;
                }
                OnPropertyChanged(() => IpAddressEndString);
            }
        }

        public IPAddress IpAddressStart { get; private set; }

        public IPAddress IpAddressEnd { get; private set; }
        #endregion
        #region IDataErrorInfo

        /// <summary>
        /// The column name is ignored, so every bound property shows the same latest message.
        /// </summary>
        public string this[string columnName] {get { return _error; }}

        public string Error {get { return _error; }}
        #endregion
    }
}
