using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// Offline is 0, the default value. The other states mean reachable but protected or
    /// mismatched.
    /// </summary>
    public enum DeviceOnlineStatus
    {
        Offline,
        Online,
        OnlineProtected,
        OnlineTreeMismatch,
        OnlineVersionMismatch,
        /// <summary>
        /// На адресе отвечает другое устройство (или устройство занято другим мастером).
        /// </summary>
        Conflict,
        Another = Conflict,
        AnotherMaster = Conflict,
        CorruptedConfiguration,
        Undefined,
        NotSet,
        NotDetected,
        Detected
    }

    /// <summary>
    /// Connection to one device. DeviceOfflineCommunication is the implementation for a device that
    /// is not connected.
    /// </summary>
    public interface IDeviceCommunication
    {
        string ProtocolName { get; }
        /// <summary>
        /// Returns device address. Used for flashing firmware or online status check. Never returns null.
        /// </summary>
        string Address { get; }
        /// <summary>
        /// Device version according to .ddl file.
        /// </summary>
        string Version { get; }
        /// <summary>
        /// JSON hash of ddl file. Used for comparison between device in project and online if their version matches.
        /// </summary>
        string IdentityHash { get; }
        /// <summary>
        /// Reurns communication parameters of device. Should not be used outside of communication.
        /// </summary>
        ICommunicationSettings GetCommunicationSettings();

        /// <summary>
        /// Additional info such as "MB module slot with MB5101 module, slot number = 1.". Never returns null.
        /// </summary>
        string AdditionalInfo { get; }
     
        /// <summary>
        /// Returns parameters, catalogues, properties, etc of device. Used for file update.
        /// </summary>
        Device CurrentDevice { get; set; }

        /// <summary>
        /// These are System.Drawing bitmaps, not WPF image sources, so WPF views must convert them.
        /// </summary>
        Bitmap OnlineImage { get; }

        Bitmap OfflineImage { get; }


        /// <summary>
        /// Should not throw any exceptions. 
        /// </summary>
        Task<DeviceOnlineStatus> CheckIsOnline();

        /// <summary>
        /// Определяет, подходит ли отвечающее устройство к конфигурации (Detected/NotDetected/Conflict).
        /// </summary>
        Task<DeviceOnlineStatus> CheckIsAutoDetected() => Task.FromResult(DeviceOnlineStatus.NotSet);

        /// <summary>
        /// The result's Status and lists tell which parameters went through. Fail and
        /// PartialSuccess are expected to fill FailedParameters.
        /// </summary>
        Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);
        Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters);
        /// <summary>
        /// Returns newly read copy of parameters or null if error happend;
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);
        /// <summary>
        /// Rereads complete device configuration.
        /// </summary>
        /// <returns></returns>
        Task<Device> RereadDevice(string password, CancellationToken cancellationToken);

        /// <summary>
        /// The offline implementation returns null for services it does not serve, so callers check
        /// for null.
        /// </summary>
        T GetService<T>() where T : class;

        /// <summary>
        /// Keyed by name. The offline implementation returns its live dictionary.
        /// </summary>
        IDictionary<string, IDeviceService> GetServices();
    }
}
