using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// A protocol: it lists its channels, finds devices on them and builds or replaces their
    /// IDeviceCommunication.
    /// </summary>
    public interface ICommunication
    {
        /// <summary>
        /// Progress receives ScanNetworkAsyncProgress values, each carrying a single Device.
        /// </summary>
        Task<List<Device>> ScanNetworkAsync(CommunicationChannel channel, string password, IProgress<ScanNetworkAsyncProgress> progress,
                                            CancellationToken cancellationToken);

        /// <summary>
        /// Finds device.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="password"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Found device, null if there's no device; status of search.</returns>
        Task<Device> FindDeviceAsync(CommunicationChannel channel, string password, CancellationToken cancellationToken);

        /// <summary>
        /// Returns true if Scan Network is available
        /// </summary>
        bool CanSearchDevice { get; }

        /// <summary>
        /// Shows all available communication channels.
        /// </summary>
        IEnumerable<CommunicationChannel> Channels { get; }

        /// <summary>
        /// Title shown to user.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Protocol name.
        /// </summary>
        string ProtocolName { get; }

        /// <summary>
        /// Network scan view.
        /// </summary>
        ContentControl ScanContentControl { get; }

        /// <summary>
        /// Find device view.
        /// </summary>
        ContentControl FindDeviceContentControl { get; }

        /// <summary>
        /// Returns view to choose communication parameters.
        /// </summary>
        ContentControl CommonProtocolView { get; }

        /// <summary>
        /// Returns view to replace communication
        /// </summary>
        ContentControl ReplaceCommunicationView { get; }

        /// <summary>
        /// True if protocol support network scan.
        /// </summary>
        bool IsNetworkScanAvailable { get; }

        /// <summary>
        /// List of known types used in prior or other instance versions.
        /// </summary>
        List<System.Type> KnownTypes { get; }

        /// <summary>
        /// ReadConfiguration takes an IDeviceConfiguration, the type listed here.
        /// </summary>
        IReadOnlyList<IDeviceConfiguration> DeviceConfigurations { get; }

        /// <summary>
        /// Reads complete configuration. Used when device is offline.
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        Task<Device> ReadConfiguration(IDeviceConfiguration configuration);

        /// <summary>
        /// Updates communication of deviceCommunication.
        /// </summary>
        /// <param name="communication"> </param>
        /// <param name="channel"></param>
        /// <returns></returns>
        IDeviceCommunication UpdateCommunication(IDeviceCommunication communication, CommunicationChannel channel);

        /// <summary>
        /// Returns current communication channel of device.
        /// </summary>
        /// <param name="communication"></param>
        CommunicationChannel GetChannel(IDeviceCommunication communication);
    }
}
