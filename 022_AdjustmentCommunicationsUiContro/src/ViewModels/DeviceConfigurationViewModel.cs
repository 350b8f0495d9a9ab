/*
 * Holds a device's name, protocol and optional configuration path. The constructor sets them once,
 * and they are exposed as read-only properties.
 */
using DevExpress.Mvvm.DataAnnotations;

namespace Adjustment.CommunicationsUiControls.ViewModels
{
    [POCOViewModel]
    public class DeviceConfigurationViewModel
    {
        public DeviceConfigurationViewModel(string deviceName, string protocol, string path = "")
        {
            Name = deviceName;
            Protocol = protocol;
            ConfigurationPath = path;
        }

        public string ConfigurationPath { get; }

        public string Protocol { get; }

        public string Name { get; }
    }
}
