using System;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Interfaces;
using DevExpress.Mvvm.DataAnnotations;

namespace CommunicationsUiControls.ViewModels
{
    /// <summary>
    /// One device configuration offered for selection: the configuration, the protocol that reads
    /// it and the file it comes from. Listed by CommonProtocolViewModel (031), the file-configuration
    /// plug-in (041) and the offline plug-in (017).
    /// </summary>
    [POCOViewModel]
    public class DeviceConfigurationViewModel
    {
        public DeviceConfigurationViewModel(IDeviceConfiguration configuration, string protocol, string path = "")
        {
            Configuration = configuration;
            Protocol = protocol;
            ConfigurationPath = path;
        }

        public IDeviceConfiguration Configuration { get; }

        public string ConfigurationPath { get; }

        public string Protocol { get; }

        public string Name => Configuration?.Name;

        public string Category => Configuration?.Category;

        /// <summary>
        /// Empty for configurations that carry no unique id.
        /// </summary>
        public Guid UniqueId => (Configuration as FileDeviceConfiguration)?.UniqueId ?? Guid.Empty;
    }
}
