/*
 * Presents device configurations from every imported communication that has any as a single
 * offline channel. It reads a device by delegating to the communication that owns the chosen
 * configuration. Three lazy values chain together: the title-keyed communications, then their
 * configuration lists, then the view model built from those lists. Nothing is enumerated until the
 * view, the search check or a device read first needs it. Network scanning, channel lookup and
 * direct configuration reads are not supported.
 */
namespace OfflineCommunication
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Configurer.CommonObjects.CommunicationClasses;
    using Configurer.CommonObjects.Interfaces;
    using FenleLix.Localization.Properties;

    using DevExpress.Mvvm.POCO;

    using Views;

    using ViewModels;

    using Device = Configurer.CommonObjects.ProjectClasses.Device;

    [Export(typeof(IOfflineCommunication))]
    public class MainOfflineCommunication : IOfflineCommunication, ICommunication
    {
        /// <summary>
        /// Keyed by Title and built on first use; ToDictionary throws if two imported
        /// communications with configurations share a Title.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<string, ICommunication>> _fileCommunications;
        /// <summary>
        /// Uses the same keys as _fileCommunications, each mapped to that communication's
        /// configuration list; OfflineViewModel turns these lists into rows.
        /// </summary>
        private readonly Lazy<IReadOnlyDictionary<string, IReadOnlyList<IDeviceConfiguration>>> _configurations;
        private readonly Lazy<OfflineViewModel> _viewModel;

        [ImportingConstructor]
        public MainOfflineCommunication(
            [ImportMany] IEnumerable<ICommunication> communications)
        {
            _fileCommunications =
                new Lazy<IReadOnlyDictionary<string, ICommunication>>(
                    () =>
                    communications.Where(com => com.DeviceConfigurations.Any()).ToDictionary(com => com.Title, com => com));

            _configurations =
                new Lazy<IReadOnlyDictionary<string, IReadOnlyList<IDeviceConfiguration>>>(
                    () => _fileCommunications.Value.Values.ToDictionary(com => com.Title, com => com.DeviceConfigurations));

            // ViewModelSource.Create yields the DevExpress POCO subclass, so the virtual
            // properties of OfflineViewModel raise change notifications for the bound view.
            _viewModel = new Lazy<OfflineViewModel>(() => ViewModelSource.Create(() => new OfflineViewModel(_configurations.Value)));
        }

        /// <summary>
        /// Reading this builds all three lazy values; it becomes true once the user picks a row,
        /// which FindDeviceAsync requires.
        /// </summary>
        public bool CanSearchDevice => _viewModel.Value.SelectedConfiguration != null;

        /// <summary>
        /// Экраны нескольких каналов связи
        /// </summary>
        public IEnumerable<CommunicationChannel> Channels => new[] {
            new CommunicationChannel(Resources.OfflineChannel, Guid.NewGuid(), 255)};

        /// <summary>
        /// The offline wrapper reports no title or protocol name of its own.
        /// </summary>
        public string Title => string.Empty;

        public string ProtocolName => string.Empty;

        public System.Windows.Controls.ContentControl ScanContentControl => null;

        /// <summary>
        /// ContentControl с интерфейсом для сканирования сети для одного протокола связи.
        /// Control будет находиться в левом верхнем углу
        /// </summary>
        public System.Windows.Controls.ContentControl FindDeviceContentControl => null;

        /// <summary>
        /// Контрол с выбором порта и другими параметрами конкретного КС.
        /// Control находится в левом верхнем углу
        /// </summary>
        public System.Windows.Controls.ContentControl CommonProtocolView => new CommonView {DataContext = _viewModel.Value};

        /// <summary>
        /// Контрол с выбором порта и другими параметрами конкретного КС.
        /// Control находится в левом верхнем углу. Только для плагинов меню(на основе MenuItemBase)
        /// </summary>
        public System.Windows.Controls.ContentControl ReplaceCommunicationView => null;

        /// <summary>
        /// Доступно ли сканирование для этого транспорта
        /// </summary>
        public bool IsNetworkScanAvailable => false;

        /// <summary>
        /// Список-фабрика для сериализации отдельных сущностей протокола
        /// </summary>
        public List<Type> KnownTypes => new List<Type>();

        /// <summary>
        /// Конфигурации устройств
        /// </summary>
        public IReadOnlyList<IDeviceConfiguration> DeviceConfigurations =>
            _configurations.Value.Values.SelectMany(conf => conf).ToList();

        /// <summary>
        /// Reads go through FindDeviceAsync instead, which picks the owning communication from the
        /// current selection.
        /// </summary>
        public Task<Device> ReadConfiguration(IDeviceConfiguration configuration)
            => throw new NotSupportedException();

        /// <summary>
        /// Builds an offline device communication from a read-only wrapper over the given services
        /// plus their protocol name and version; the channel argument is not consulted.
        /// </summary>
        public IDeviceCommunication UpdateCommunication(IDeviceCommunication configuration, CommunicationChannel channel)
            => new DeviceOfflineCommunication(
                new ReadOnlyDictionary<string, IDeviceService>(configuration.GetServices()),
               configuration.ProtocolName,
               configuration.Version);

        public CommunicationChannel GetChannel(IDeviceCommunication communication)
            => throw new NotSupportedException();

        public Task<List<Device>> ScanNetworkAsync(
            CommunicationChannel channel, string password, IProgress<ScanNetworkAsyncProgress> progress, CancellationToken cancellationToken)
            => throw new NotSupportedException();

        /// <summary>
        /// Ignores channel, password and token and uses the selected row's Protocol as the Title
        /// key. For example, a row listed under the communication titled A is read by calling
        /// ReadConfiguration on _fileCommunications["A"] with that row's Configuration. It requires
        /// a selection, which CanSearchDevice reports, and a Protocol missing from the dictionary
        /// throws KeyNotFoundException.
        /// </summary>
        public async Task<Device> FindDeviceAsync(CommunicationChannel channel, string password, CancellationToken cancellationToken)
            => await _fileCommunications.Value[_viewModel.Value.SelectedConfiguration.Protocol].ReadConfiguration(_viewModel.Value.SelectedConfiguration.Configuration);
    }
}
