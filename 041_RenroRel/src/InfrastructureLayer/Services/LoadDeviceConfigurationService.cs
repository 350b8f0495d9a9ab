/*
 * Loads a full device configuration off the calling thread and turns every failure into a null
 * result. The file is read inside Task.Run, and any exception, cancellation included, is logged
 * with the entry's category and message.
 */
using CommunicationsUiControls.ViewModels;
using Jalmenex.CommonConfiguration;
using Jalmenex.Common.Tools.Logging;
using RenroRel.ApplicationLayer.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenroRel.InfrastructureLayer.Services
{
    /// <summary>
    /// Выполняет загрузку конфигурации устройства
    /// </summary>
    internal sealed class LoadDeviceConfigurationService : ILoadDeviceConfiguration
    {
        public async Task<DeviceConfiguration> LoadConfigurationAsync(DeviceConfigurationViewModel configurationViewModel, CancellationToken cancellationToken)
        {
            try
            {
                // The token only stops the work from starting; once ReadConfiguration is running
                // it runs to the end.
                var taskResult = await Task.Run(() => ConfigurationReader.ReadConfiguration(configurationViewModel.ConfigurationPath), cancellationToken);

                return taskResult;
            }
            catch (Exception exception)
            {
                // Callers such as AutoDiscoverDeviceService treat null as not loaded, so this
                // catch is what keeps one bad file from ending a whole search.
                JalmenexLogging.LogErrorException(GetType(), nameof(LoadConfigurationAsync), configurationViewModel.Category, exception.Message, exception);
                return null;
            }
        }
    }
}
