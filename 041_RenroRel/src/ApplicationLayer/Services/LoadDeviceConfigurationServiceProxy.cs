/*
 * Caches device configurations by unique id in front of another loader. A repository hit is
 * returned without calling the wrapped loader. A miss loads through it and stores the result when
 * that result has a usable id. Repeated requests for the same view model id are then served from
 * memory.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalmenex.CommonConfiguration;
using RenroRel.ApplicationLayer.Interfaces;
using RenroRel.DomainLayer.Interfaces;
using CommunicationsUiControls.ViewModels;
using System.Threading;

namespace RenroRel.ApplicationLayer.Services
{
    internal sealed class LoadDeviceConfigurationServiceProxy : ILoadDeviceConfiguration
    {
        private readonly ILoadDeviceConfiguration _deviceConfigurationsManager;
        private readonly IDeviceConfigurationRepository _deviceConfigurationRepository;

        public LoadDeviceConfigurationServiceProxy(ILoadDeviceConfiguration deviceConfigurationsManager, 
                                                   IDeviceConfigurationRepository deviceConfigurationRepository)
        {
            _deviceConfigurationsManager = deviceConfigurationsManager ?? throw new ArgumentNullException(nameof(deviceConfigurationsManager));
            _deviceConfigurationRepository = deviceConfigurationRepository ?? throw new ArgumentNullException(nameof(deviceConfigurationRepository));
        }
        public async Task<DeviceConfiguration> LoadConfigurationAsync(DeviceConfigurationViewModel configurationViewModel, CancellationToken cancellationToken)
        {
            // The lookup uses the view model's id, but the store step uses the loaded
            // configuration's own id, so a later hit depends on the two matching.
            if (_deviceConfigurationRepository.Contains(configurationViewModel.UniqueId))
            {
                return _deviceConfigurationRepository.LoadById(configurationViewModel.UniqueId);
            }

            var config = await _deviceConfigurationsManager.LoadConfigurationAsync(configurationViewModel, cancellationToken);
            // Null results and results with an empty Guid are returned but not cached. The
            // Contains check keeps Store from adding a duplicate key, which the dictionary-backed
            // repository rejects with an exception.
            if (config != null && 
                config.UniqueId != Guid.Empty && 
                !_deviceConfigurationRepository.Contains(config.UniqueId))
            {
                _deviceConfigurationRepository.Store(config);
            }

            return config;
        }
    }
}
