using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.ViewModels;
using RenroRel.ApplicationLayer.Interfaces;
using RenroRel.ApplicationLayer.Services;
using FenleLix.Localization.Properties;

namespace RenroRel.InfrastructureLayer.Services
{
    /// <summary>
    ///     Реализует функциональность поиска устройства на линии в режиме ручного выбора устройства
    /// </summary>
    internal class ManualSearchDeviceService
    {
        private readonly CommonProtocolViewModel _commonProtocolViewModel;
        private readonly ILoadDeviceConfiguration _loadDeviceConfigurationService;
        private readonly ConstructDeviceService _constructDeviceService;

        public ManualSearchDeviceService(CommonProtocolViewModel commonProtocolViewModel, ILoadDeviceConfiguration loadDeviceConfigurationService, ConstructDeviceService constructDeviceService)
        {
            _commonProtocolViewModel = commonProtocolViewModel ?? throw new ArgumentNullException(nameof(commonProtocolViewModel));
            _loadDeviceConfigurationService = loadDeviceConfigurationService ?? throw new ArgumentNullException(nameof(loadDeviceConfigurationService));
            _constructDeviceService = constructDeviceService ?? throw new ArgumentNullException(nameof(constructDeviceService));
        }
        /// <summary>
        ///     Выполняет поиск устройства для выбранной в поле выбора конфигурации.
        ///     Если устройство найдено - возвращает объект устройства, иначе - null
        /// </summary>
        /// <param name="channel">Канал связи</param>
        /// <param name="deviceAddress">Сетевой адрес устройства</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<Device> FindDeviceAsync(CommunicationChannel channel, string deviceAddress, CancellationToken cancellationToken)
        {
            var additionalStatuses = new List<AdditionalStatus>();
            var communicationSettings = CreateCommunicationSettings(channel, deviceAddress);

            // Configuration may be null here if loading failed; it is passed on unchecked.
            var configuration = await _loadDeviceConfigurationService.LoadConfigurationAsync(_commonProtocolViewModel.SelectedConfigurationToAdd, cancellationToken);

            var selectedDevice = _constructDeviceService.ConstructDeviceFromConfiguration(configuration, _commonProtocolViewModel.SelectedConfigurationToAdd.Category, _commonProtocolViewModel.SelectedConfigurationToAdd.Name, communicationSettings, additionalStatuses);

            //Устройство не найдено
            var deviceOnlineStatus = await selectedDevice.DeviceCommunication.CheckIsOnline();

            // Only NotDetected means not found. NotSet and other statuses go on as online.
            if (deviceOnlineStatus == DeviceOnlineStatus.Offline)
            {
                return null;
            }

            //Устройство найдено
            selectedDevice.IsDeviceOnline = true;

            //Выполняем проверку если устройство в сети и корректно ли мы его определили
            if (selectedDevice.IsDeviceOnline)
            {
                //Устройство найдено, но корректно определить не получилось
                selectedDevice.IsDeviceConflict = deviceOnlineStatus == DeviceOnlineStatus.Conflict;

                if (selectedDevice.IsDeviceConflict)
                {
                    //Пользователю нужно вызрать один из вариантов нескольких найденных устройств
                    additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.FileConfiguration_ConflictDetectOnSearch));
                }
                else
                {
                    //После того как определили устройство в сети - нужно обновить значения параметров после загрузки
                    var readResult =
                        await selectedDevice.DeviceCommunication.UpdateParameters(selectedDevice.AllDeviceParameters.Where(
                            par => (par.AccessRights == AccessRights.Read || par.AccessRights == AccessRights.RW) &&
                                   par.CommunicationParameters != null));

                    if ((readResult.FailedParameters != null && readResult.FailedParameters.Any()) ||
                        (readResult.FailedOutOfRangeParameters != null && readResult.FailedOutOfRangeParameters.Any()))
                    {
                        //Сообщим пользователю о том что параметры не прочитаны - дадим шанс обновить данные
                        additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.FileConfiguration_PartialReadFailOnSearch));
                    }
                }
            }
            else
            {
                //Устройство найдено, но не отвечает на команды
                additionalStatuses.Add(new AdditionalStatus(ErrorLevel.Warning, Resources.FileConfiguration_DeviceOfflineWarning));
            }

            return selectedDevice;
        }

        /// <summary>
        ///     Создает настройки связи для устройства
        /// </summary>
        /// <param name="channel">Выбранный канал</param>
        /// <param name="deviceAddress">Сетевой адрес устройства</param>
        /// <returns>Настройки связи</returns>
        private JalmenexSerialPortDeviceCommunicationSettings CreateCommunicationSettings(CommunicationChannel channel, string deviceAddress)
        {
            return new JalmenexSerialPortDeviceCommunicationSettings(deviceAddress, (int)_commonProtocolViewModel.SpeedSettings.SelectedValue.Value,
                _commonProtocolViewModel.ParitySettings.SelectedValue.Value,
                (int)_commonProtocolViewModel.DataBitsSettings.SelectedValue.Value,
                _commonProtocolViewModel.StopBitSettings.SelectedValue.Value, ((SerialPortChannel)channel).PortName,
                _commonProtocolViewModel.AddressLengthSettings.SelectedValue.Value == 8
                    ? OwenioNet.Types.AddressLengthType.EightSymbolsAddress
                    : OwenioNet.Types.AddressLengthType.ElevenSymbolsAddress);
        }
    }
}
