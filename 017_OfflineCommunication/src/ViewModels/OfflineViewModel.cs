/*
 * Turns the per-communication configuration lists into one flat collection of rows for the offline
 * view. Each row is tagged with its communication's key and the configuration's Bundle text. The
 * bound SelectedConfiguration is what the offline communication later reads a device from.
 */
namespace OfflineCommunication.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    using Configurer.CommonObjects.Interfaces;

    using CommunicationsUiControls.ViewModels;

    using DevExpress.Mvvm.DataAnnotations;

    [POCOViewModel]
    public class OfflineViewModel
    {
        private readonly IReadOnlyDictionary<string, IReadOnlyList<IDeviceConfiguration>> _configurations;

        private readonly IEnumerable<DeviceConfigurationViewModel> _configurationViewModels;

        public OfflineViewModel(IReadOnlyDictionary<string, IReadOnlyList<IDeviceConfiguration>> configurations)
        {
            _configurations = configurations;
            var configurationViewModels = new List<DeviceConfigurationViewModel>();
            // Rows follow key enumeration order, then list order; a key with an empty list adds no
            // rows but still appears in Protocols.
            foreach (string configurationsKey in configurations.Keys)
            {
                configurationViewModels.AddRange(configurations[configurationsKey].Select(c => new DeviceConfigurationViewModel(
                    c,
                    configurationsKey,
                    c.Bundle.ToString())));
                
            }
            _configurationViewModels = configurationViewModels;
            Protocols = new List<string>(configurations.Keys);
            // The observable collection is a separate copy of the built list, so later edits to it
            // leave _configurationViewModels unchanged.
            DeviceConfigs = new ObservableCollection<DeviceConfigurationViewModel>(_configurationViewModels);
        }

        public virtual ObservableCollection<DeviceConfigurationViewModel> DeviceConfigs { get; protected set; }

        public virtual DeviceConfigurationViewModel SelectedConfiguration { get; set; }

        /// <summary>
        /// Constant Collapsed, whatever the data.
        /// </summary>
        public Visibility IsProtocolVisible => Visibility.Collapsed;

        public virtual IEnumerable<string> Protocols { get; }
    }
}
