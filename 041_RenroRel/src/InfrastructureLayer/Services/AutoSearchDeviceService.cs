/*
 * Tries every known device configuration at one address and picks the best match. Each
 * configuration is probed in list order through AutoDiscoverDeviceService. The first clean
 * detection has its readable parameters read and ends the search at once. A conflicted detection
 * is only kept as a fallback. If no clean match turns up, the conflicted device from the last such
 * configuration is returned with a warning status, and null is returned only when nothing
 * answered.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonFileConfigurationCommunication.ViewModels;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using FenleLix.Localization.Properties;

namespace RenroRel.InfrastructureLayer.Services
{
    /// <summary>
    ///     Реализует функциональность поиска устройства на линии в режиме автопоиска
    /// </summary>
    internal class AutoSearchDeviceService
    {
        private readonly CommonProtocolViewModel _commonProtocolViewModel;
        private readonly AutoDiscoverDeviceService _autoDiscoverDeviceService;


        public AutoSearchDeviceService(CommonProtocolViewModel commonProtocolViewModel, AutoDiscoverDeviceService autoDiscoverDeviceService)
        {
            _commonProtocolViewModel = commonProtocolViewModel ?? throw new ArgumentNullException(nameof(commonProtocolViewModel));
            _autoDiscoverDeviceService = autoDiscoverDeviceService ?? throw new ArgumentNullException(nameof(autoDiscoverDeviceService));
        }

        /// <summary>
        ///     Выполняет поиск устройства для всех возможных конфигураций и случаев.
        ///     Если устройство найдено - возвращает объект устройства, иначе - null.
        /// </summary>
        /// <param name="channel">Канал связи</param>
        /// <param name="deviceAddress">Сетевой адрес устройства</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<Device> FindDeviceAsync(CommunicationChannel channel, string deviceAddress, CancellationToken cancellationToken)
        {
            // Holds the latest conflicted match; each later conflict overwrites it, so
            // configurations A (conflict), B (none), C (conflict) end with C.
            Device conflictedDeviceFound = null;
            // List order is the priority order: a clean match early in DeviceConfigs hides any
            // match further down.
            foreach (var deviceConfiguration in _commonProtocolViewModel.DeviceConfigs)
            {
                // Cancellation only stops the loop; it does not throw, so a conflict found before
                // cancelling is still returned.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                // Each probe loads its configuration file and talks to the line, so the search
                // takes time in proportion to the number of configurations.
                var discoveredDevice = await _autoDiscoverDeviceService.DiscoverAsync(deviceConfiguration, channel, deviceAddress, cancellationToken);
                if (discoveredDevice != null)
                {
                    // A clean match wins at once, even if a conflicted match was already
                    // remembered.
                    if (!discoveredDevice.IsDeviceConflict)
                    {
                        await ReadParametersFromDiscoveredDeviceAsync(discoveredDevice);

                        return discoveredDevice;
                    }

                    conflictedDeviceFound = discoveredDevice;
                }
            }

            // Reached when the loop ran out or was cancelled without a clean match.
            if (conflictedDeviceFound == null)
            {
                return null;
            }

            // For a conflicted device this call only adds the conflict warning; no parameters are
            // read.
            await ReadParametersFromDiscoveredDeviceAsync(conflictedDeviceFound);

            return conflictedDeviceFound;
        }

        /// <summary>
        ///     Выполняет чтение параметров из устройства найденного автопоиском
        /// </summary>
        /// <param name="discoveredDevice"></param>
        private static async Task ReadParametersFromDiscoveredDeviceAsync(Device discoveredDevice)
        {
            // A conflicted identity is not certain, so its parameters are not read; the user is
            // told to resolve the conflict instead.
            if (discoveredDevice.IsDeviceConflict)
            {
                discoveredDevice.Statuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.FileConfiguration_ConflictDetectOnSearch));
                return;
            }

            // Only parameters that can be read (Read or RW) and have communication parameters are
            // requested; write-only and purely local parameters are skipped.
            var readResult =
                await discoveredDevice.DeviceCommunication.UpdateParameters(discoveredDevice.AllDeviceParameters.Where(
                    par => (par.AccessRights == AccessRights.Read || par.AccessRights == AccessRights.RW) &&
                           par.CommunicationParameters != null));

            // Null failure lists count as no failures; any failed or out-of-range parameter adds a
            // single warning, and the device is still returned.
            if ((readResult.FailedParameters != null && readResult.FailedParameters.Any()) ||
                (readResult.FailedOutOfRangeParameters != null && readResult.FailedOutOfRangeParameters.Any()))
            {
                discoveredDevice.Statuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.FileConfiguration_PartialReadFailOnSearch));
            }
        }
    }
}
