/*
 * Implements IDeviceCommunication for a device with no live connection. CheckIsOnline always
 * reports Offline. Writes and updates report every given parameter as updated with Success, reads
 * return an empty dictionary, and RereadDevice returns CurrentDevice unchanged. Services come from
 * a dictionary that the constructor copies. GetService only looks up IProtocolInfoService,
 * matching by type name. The protocol name, version, services, device and images are DataContract
 * members.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.Services;

namespace Configurer.CommonObjects.CommunicationClasses
{
    [DataContract]
    public class DeviceOfflineCommunication : IDeviceCommunication
    {
        /// <summary>
        /// Keyed by service name. GetService looks up the key "IProtocolInfoService", and
        /// GetServices hands out this same mutable dictionary.
        /// </summary>
        [DataMember]
        private readonly Dictionary<string, IDeviceService> _possibleDeviceServices;

        [DataMember]
        public string ProtocolName { get; private set; }

        /// <summary>
        /// Empty rather than null, as the interface requires.
        /// </summary>
        public string Address { get { return string.Empty; } }

        [DataMember]
        public string Version { get; private set; }
        /// <summary>
        /// Never assigned here and not a DataMember, so it stays null.
        /// </summary>
        public string IdentityHash { get; private set; }

        public ICommunicationSettings GetCommunicationSettings()
        {
            return null;
        }

        [DataMember]
        public string AdditionalInfo { get; private set; }

        [DataMember]
        public Device CurrentDevice { get; set; }

        [DataMember]
        public Bitmap OnlineImage { get; private set; }

        [DataMember]
        public Bitmap OfflineImage { get; private set; }

        public IReadOnlyDictionary<string,IDeviceService> PossibleDeviceServices { get { return _possibleDeviceServices; } }

        /// <summary>
        /// Has no await, so the task completes at once.
        /// </summary>
        public async Task<DeviceOnlineStatus> CheckIsOnline()
        {
            return DeviceOnlineStatus.Offline;
        }

        public async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
        {
            // The one-argument ReadWriteResult constructor sets Status to Success and leaves
            // FailedParameters empty. ToList throws ArgumentNullException on a null sequence.
            return new ReadWriteResult(parameters.ToList());
        }

        public async Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
        {
            return new ReadWriteResult(parameters.ToList());
        }


        public async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
        {
            // Returns an empty dictionary, not null, so callers find no values instead of an error
            // result.
            return new Dictionary<Parameter, object>();
        }

        public async Task<Device> RereadDevice(string password, CancellationToken cancellationToken)
        {
            return CurrentDevice;
        }

        public T GetService<T>() where T : class
        {
            // Compares only the simple type name, so a type with the same name in another
            // namespace also matches.
            if (typeof(T).Name == typeof(IProtocolInfoService).Name)
            {
                IDeviceService protocolService;

                // A missing key leaves protocolService null, and "as T" also yields null if the
                // stored service is not a T.
                _possibleDeviceServices.TryGetValue(typeof(T).Name, out protocolService);
                
                return protocolService as T;
            }

            return null;
        }

        public DeviceOfflineCommunication(IReadOnlyDictionary<string,IDeviceService> possbileServices, string deviceProtocolName = "", string version = "")
        {
            ProtocolName = deviceProtocolName;
            Version = version;      
            // ToDictionary throws on a null argument.
            _possibleDeviceServices = possbileServices.ToDictionary(kvp=>kvp.Key, kvp=>kvp.Value);
        }

        public IDictionary<string, IDeviceService> GetServices()
        {
            return _possibleDeviceServices;
        }
    }
}
