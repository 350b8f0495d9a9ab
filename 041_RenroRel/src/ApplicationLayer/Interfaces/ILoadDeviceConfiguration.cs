/*
 * Contract for loading a DeviceConfiguration from its view model asynchronously with cancellation;
 * the caching proxy both implements it and wraps another implementation.
 */
using CommunicationsUiControls.ViewModels;
using Jalmenex.CommonConfiguration;
using System.Threading;
using System.Threading.Tasks;

namespace RenroRel.ApplicationLayer.Interfaces
{
    internal interface ILoadDeviceConfiguration
    {
        /// <summary>Загружает конфигурацию устройства.</summary>
        Task<DeviceConfiguration> LoadConfigurationAsync(DeviceConfigurationViewModel configurationViewModel, CancellationToken cancellationToken);
    }
}
