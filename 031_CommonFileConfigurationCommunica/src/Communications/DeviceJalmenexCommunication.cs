/*
 * Connects one configured device, reached over a serial-port Jalmenex link, to the configurer's
 * read, write and online-check operations. The constructor sets up a JalmenexMasterLoader that
 * does the actual transfers, and each parameter's JalmenexParameterCommunication reads or writes
 * through that shared loader. ReadParameters, UpdateParameters and WriteParameters first run the
 * private online check, which reads optional online-check and conflict-check parameters found
 * through the service dictionary and compares them with their expected values. Only an Online
 * result lets the batch run; the batch loops then sort parameters into successful and failed lists
 * and turn them into a ReadWriteResult with a status and a localized message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using CommonFileConfigurationCommunication.Communications.Loaders;
using CommonFileConfigurationCommunication.Services;
using CommonFileConfigurationCommunication.Services.JalmenexProtocol;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.Services;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.CommonConfiguration.Extensions;
using OwenioNet.Types;
using BrandResources = FenleLix.Brand.Properties.Resources;
using LocalResources = FenleLix.Localization.Properties.Resources;

namespace CommonFileConfigurationCommunication.Communications
{
    [DataContract]
    public class DeviceJalmenexCommunication : IDeviceCommunication
    {
        #region [Props]

        [DataMember]
        public List<Type> KnownTypes { get; private set; }

        public string ProtocolName => LocalResources.JalmenexProtocol;

        [DataMember]
        public List<Parameter> OnlineCheckParameters;

        [DataMember]
        public string Address { get; private set; }

        [DataMember]
        public string Version { get; private set; }

        /// <summary>
        /// Not a data member, so it is not serialized; it is rebuilt by every online check that
        /// gets through all its reads, and keeps its old value when a check fails.
        /// </summary>
        public string IdentityHash { get; private set; }

        [DataMember]
        public string AdditionalInfo { get; private set; }
        [DataMember] private AddressLengthType _addressLength;

        [DataMember]
        public Device CurrentDevice { get; set; }

        [DataMember]
        private readonly int _address;

        [DataMember]
        private Dictionary<string, IDeviceService> _availableServices;

        [DataMember] private readonly JalmenexMasterLoader _loader;

        [DataMember]
        public Bitmap OnlineImage { get; private set; }

        [DataMember]
        public Bitmap OfflineImage { get; private set; }

        #endregion

        /// <summary>
        /// Returns no settings object; the serial settings passed to the constructors are held only
        /// by _loader and by the service loaders.
        /// </summary>
        public ICommunicationSettings GetCommunicationSettings() => null;

        public DeviceJalmenexCommunication(JalmenexSerialPortDeviceCommunicationSettings comSettings, string version,
            string addInfo, IReadOnlyDictionary<string, IDeviceService> services)
        {
            _addressLength = comSettings.AddressLengthType;
            // Address is only a display string, for example address "5" on port COM3 gives "5
            // (COM3)", while _address keeps the parsed number; a non-numeric address makes
            // int.Parse throw and construction fail.
            Address = $"{comSettings.Address} ({comSettings.SerialPort})";
            _address = int.Parse(comSettings.Address);
            Version = version;
            AdditionalInfo = addInfo;
            _loader = new JalmenexMasterLoader
            {
                CommunicationSettings = comSettings
            };

            // ToDictionary copies only the dictionary, so the service objects themselves are
            // shared with the caller's collection.
            if (services != null)
                _availableServices = services.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            else
            {
                // Without supplied services the device gets just a protocol-info entry, keyed by
                // the short interface name that GetService<IProtocolInfoService> looks up.
                _availableServices = new Dictionary<string, IDeviceService>();
                AvailableServices.Add(typeof(IProtocolInfoService).Name, new JalmenexProtocolInfo(LocalResources.JalmenexProtocol));
            }
        }

        public DeviceJalmenexCommunication(JalmenexSerialPortDeviceCommunicationSettings comSettings,
            DeviceJalmenexCommunication communication) : this(comSettings, communication.Version, communication.AdditionalInfo,  communication.AvailableServices)
        {
            // The chained constructor already built a loader, but this one replaces it so the copy
            // talks through the new settings.
            _loader = new JalmenexMasterLoader(){CommunicationSettings = comSettings};
            // Retargets every service that owns a loader to the new settings; because the
            // dictionary holds the same service objects as the source communication, those
            // services use comSettings from now on there too.
            foreach (var service in communication.AvailableServices.Values.OfType<ICommunicationRequiredService>())
                service.Loader.CommunicationSettings = comSettings;
        }
 
        #region [IDeviceCommunication]

        public async Task<DeviceOnlineStatus> CheckIsOnline()
        {
            // CurrentDevice is dereferenced before the guarded check runs, so a missing device
            // throws here instead of reporting Offline.
            return await CheckIsOnline(CurrentDevice.AllDeviceParameters);
        }

        /// <summary>
        /// Whether the answering device fits this configuration: the online check in the terms of
        /// automatic search (Detected, Conflict, NotDetected).
        /// </summary>
        public async Task<DeviceOnlineStatus> CheckIsAutoDetected()
        {
            switch (await CheckIsOnline())
            {
                case DeviceOnlineStatus.Online:
                    return DeviceOnlineStatus.Detected;
                case DeviceOnlineStatus.Conflict:
                    return DeviceOnlineStatus.Conflict;
                // Offline, and any status other than Online or Conflict, counts as not detected.
                default:
                    return DeviceOnlineStatus.NotDetected;
            }
        }

        /// <summary>
        /// Reads back known parameters to tell whether the expected device answers on this address.
        /// Any exception inside, including one from an empty list, yields Offline without touching
        /// IdentityHash.
        /// </summary>
        private async Task<DeviceOnlineStatus> CheckIsOnline(IEnumerable<Parameter> parameters)
        {
            try
            {
                var onlineCheckService = GetService<OnlineCheckService>();
                var hashList = new List<int>();

                if (onlineCheckService == null)
                {
                    // Without an online-check service, a bare read of the first parameter's raw
                    // hash, channel and index is the whole test; the value is ignored, only a
                    // failed read matters, and nothing is added to hashList.
                    var testParam = (JalmenexParameterCommunication) parameters.First().CommunicationParameters;
                    await _loader.ReadData(testParam.Hash, testParam.ChannelIndex, testParam.Index);
                }
                else
                {
                    foreach (var par in onlineCheckService.OnlineCheckParameters)
                    {
                        var parameter = par;
                        var com = (JalmenexParameterCommunication) parameter.CommunicationParameters;
                        var value = await com.ReadData(_loader, parameter);

                        // A single mismatch with the expected value ends the check as Offline at
                        // once, before the conflict parameters are read and before IdentityHash is
                        // updated.
                        if (!value.Equals(parameter.Value))
                            return DeviceOnlineStatus.Offline;

                        hashList.Add(com.GetIdentityHashCode(value));
                    }
                }

                var isConflict = false;
                var conflictService = GetService<ConflictCheckService>();
                if (conflictService != null)
                    foreach (var par in conflictService.ConflictCheckParameters)
                    {
                        var parameter = par;
                        var com = (JalmenexParameterCommunication) parameter.CommunicationParameters;
                        var value = await com.ReadData(_loader, parameter);

                        // Unlike the online check, a conflict mismatch only sets a flag, so every
                        // conflict parameter is still read and hashed.
                        if (!value.Equals(parameter.Value))
                            isConflict = true;

                        hashList.Add(com.GetIdentityHashCode(value));
                    }

                // The identity hash combines the hashes of every value read by both services, in
                // read order; with neither service it is the hash of an empty list.
                IdentityHash = hashList.CalculateCollectionHash().ToString();

                if (isConflict)
                    return DeviceOnlineStatus.Conflict;

                return DeviceOnlineStatus.Online;
            }
            catch (Exception)
            {
                return DeviceOnlineStatus.Offline;
            }

        }

        public async Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters)
        {
            // Writes are gated on the whole device's parameter list, while reads and updates test
            // with the parameters they were given.
            var status = await CheckIsOnline(CurrentDevice.AllDeviceParameters);

            if (status == DeviceOnlineStatus.Conflict)
                throw new DeviceConflictException(Address);

            if (status != DeviceOnlineStatus.Online)
                throw new DeviceOfflineException(Address);

            return await WriteJalmenexParameters(parameters);
        }

        public async Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters)
        {
            // Materialized once so the online check and the batch read walk the same items without
            // enumerating the source twice.
            var paramList = parameters as IList<Parameter> ?? parameters.ToList();

            var status = await CheckIsOnline(paramList);

            if (status == DeviceOnlineStatus.Conflict)
                throw new DeviceConflictException(Address);

            if (status != DeviceOnlineStatus.Online)
                throw new DeviceOfflineException(Address);

            return await UpdateJalmenexParameters(paramList);
        }

        /// <summary>
        /// Reads each parameter in order and stores the device value into it. A disconnect stops
        /// the batch, while a timeout or other error fails just that parameter and the loop goes
        /// on.
        /// </summary>
        private async Task<ReadWriteResult> UpdateJalmenexParameters(IList<Parameter> parameters)
        {
            const string method = "UpdateJalmenexParameters";
            var type = typeof(DeviceJalmenexCommunication);
            var sucessful = new List<Parameter>();
            var failed = new List<Parameter>();
            // The list is already materialized by UpdateParameters, so enumerableParams is that
            // same list.
            var enumerableParams = parameters ?? parameters.ToList();
            var message = string.Empty;

            foreach (var parameter in enumerableParams)
            {
                // The cast sits outside the try, so a parameter with other communication
                // parameters throws out of the method instead of being counted as failed.
                var parameterCom = (JalmenexParameterCommunication) parameter.CommunicationParameters;

                try
                {
                    var value = await parameterCom.ReadData(_loader, parameter);
                    parameter.UpdateValueFromDevice(value);
                    sucessful.Add(parameter);
                }
                catch (InvalidOperationException x)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                    // A lost connection fails this parameter and every later one at once; the two
                    // Except calls keep parameters already counted as successful or failed from
                    // being added again.
                    failed.AddRange(enumerableParams.Except(sucessful).Except(failed));
                    message = string.Format(LocalResources.ReadParamsDisconnectError, BrandResources.AppTitleMessage);
                    break;
                }
                catch (IOException x)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                    failed.AddRange(enumerableParams.Except(sucessful).Except(failed));
                    message = string.Format(LocalResources.ReadParamsDisconnectError, BrandResources.AppTitleMessage);
                    break;

                }
                catch (TimeoutException x)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                    failed.Add(parameter);
                    // A timeout overwrites any earlier message, so the timeout text wins over the
                    // unknown-error text.
                    message = string.Format(LocalResources.ReadParamsTimeoutError, BrandResources.AppTitleMessage);
                }
                catch (Exception x)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                    failed.Add(parameter);

                    // The unknown-error text is used only when no other message has been set yet.
                    if (string.IsNullOrWhiteSpace(message))
                        message = string.Format(LocalResources.ReadUnknownError, BrandResources.AppTitleMessage, BrandResources.AppTitleMessageLowecase);
                }

            }

            // Example: five parameters where the second times out and the fourth throws
            // IOException give successful {1, 3} and failed {2, 4, 5}, so the result is
            // PartialSuccessful with the disconnect message. With no failures the result carries
            // an empty message.
            return (failed.Any())
                ? ((sucessful.Any()) ? new ReadWriteResult(sucessful, failed, ReadWriteStatus.PartialSuccessful, message) : new ReadWriteResult(sucessful, failed, ReadWriteStatus.Failed, message))
                : new ReadWriteResult(sucessful, "");
        }

        /// <summary>
        /// Collects raw values with no online check and no stop on disconnect: each failing read is
        /// logged and skipped, and a null value is left out, so the dictionary may hold fewer
        /// entries than were asked for.
        /// </summary>
        public async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters)
        {
            var result = new Dictionary<Parameter, object>();

            foreach (var parameter in parameters)
            {
                try
                {
                    var value = await ((JalmenexParameterCommunication) parameter.CommunicationParameters).ReadData(_loader,
                        parameter);

                    if (value != null)
                        result[parameter] = value;
                }
                catch (Exception x)
                {
                    JalmenexLogging.LogErrorException(typeof(DeviceJalmenexCommunication), "ReadParametersValues",
                        $"{parameter.FullName}", x);
                }
            }

            return result;
        }

        /// <summary>
        /// Same loop and result rules as UpdateJalmenexParameters; parameters that are not already
        /// a list are copied so the disconnect branch can take Except over them.
        /// </summary>
        protected async Task<ReadWriteResult> ReadJalmenexParameters(IEnumerable<Parameter> parameters)
        {
            const string method = "ReadJalmenexParameters";
            var type = typeof(DeviceJalmenexCommunication);
            var sucessful = new List<Parameter>();
            var failed = new List<Parameter>();
            var enumerableParams = parameters as IList<Parameter> ?? parameters.ToList();
            var message = string.Empty;

            foreach (var parameter in enumerableParams)
            {
                var parameterCom = (JalmenexParameterCommunication) parameter.CommunicationParameters;

                try
                {
                    var value = await parameterCom.ReadData(_loader, parameter);
                    parameter.UpdateValueFromDevice(value);
                    sucessful.Add(parameter);
                }
                catch (InvalidOperationException x)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                    failed.AddRange(enumerableParams.Except(sucessful).Except(failed));
                    message = string.Format(LocalResources.ReadParamsDisconnectError, BrandResources.AppTitleMessage);
                    break;
                }
                catch (IOException x)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                    failed.AddRange(enumerableParams.Except(sucessful).Except(failed));
                    message = string.Format(LocalResources.ReadParamsDisconnectError, BrandResources.AppTitleMessage);
                    break;
                }
                catch (TimeoutException x)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                    failed.Add(parameter);
                    message = string.Format(LocalResources.ReadParamsTimeoutError, BrandResources.AppTitleMessage);
                }
                catch (Exception x)
                {
                    JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                    failed.Add(parameter);

                    if (string.IsNullOrWhiteSpace(message))
                        message = string.Format(LocalResources.ReadUnknownError, BrandResources.AppTitleMessage, BrandResources.AppTitleMessageLowecase);
                }

            }

            return (failed.Any())
                ? ((sucessful.Any())
                    ? new ReadWriteResult(sucessful, failed, ReadWriteStatus.PartialSuccessful, message)
                    : new ReadWriteResult(sucessful, failed, ReadWriteStatus.Failed, message))
                : new ReadWriteResult(sucessful, "");
        }

        /// <summary>
        /// Writes each parameter in order through the shared loader and times the whole batch for
        /// the log.
        /// </summary>
        protected async Task<ReadWriteResult> WriteJalmenexParameters(IEnumerable<Parameter> parameters)
        {
            const string method = "WriteJalmenexParameters";
            var type = GetType();
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            JalmenexLogging.LogMethodStartingFinished(type, method);
            var sucessful = new List<Parameter>();
            var failed = new List<Parameter>();
            string message = string.Empty;

            try
            {

                foreach (var parameter in parameters)
                {
                    var parameterCom = (JalmenexParameterCommunication) parameter.CommunicationParameters;
                    try
                    {
                        await parameterCom.WriteData(_loader, parameter);
                        // The changed flag is cleared only after the device accepted the value, so
                        // failed parameters stay marked for a later write.
                        parameter.IsChanged = false;
                        sucessful.Add(parameter);
                    }
                    catch (InvalidOperationException x)
                    {
                        JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                        // Builds a new list rather than adding in place; parameters is enumerated
                        // again here, so the caller's sequence has to give the same items a second
                        // time.
                        failed = failed.Concat(parameters.Except(sucessful).Except(failed)).ToList();
                        message = string.Format(LocalResources.WriteParamsDisconnectError,
                            BrandResources.AppTitleMessage);
                        break;

                    }
                    catch (IOException x)
                    {
                        JalmenexLogging.LogErrorException(type, method, parameter.Name, x, parameterCom.ToString());
                        failed = failed.Concat(parameters.Except(sucessful).Except(failed)).ToList();
                        message = string.Format(LocalResources.WriteParamsDisconnectError,
                            BrandResources.AppTitleMessage);
                        break;

                    }
                    catch (TimeoutException)
                    {
                        failed.Add(parameter);

                        message = string.Format(LocalResources.WriteParamsTimeoutError, BrandResources.AppTitleMessage);
                    }
                    catch (Exception)
                    {
                        // Unknown write errors get the unknown-error text, and only when no message
                        // has been set yet.
                        failed.Add(parameter);

                        if (string.IsNullOrWhiteSpace(message))
                            message = string.Format(LocalResources.WriteUnknownError,
                                BrandResources.AppTitleMessage);
                    }

                }

                // Same mapping as the read paths: any failure with some successes gives
                // PartialSuccessful, failures only give Failed, and no failures give success with
                // an empty message.
                return
                    (failed.Any())
                        ? ((sucessful.Any())
                            ? new ReadWriteResult(sucessful, failed, ReadWriteStatus.PartialSuccessful, message)
                            : new ReadWriteResult(sucessful, failed, ReadWriteStatus.Failed, message))
                        : new ReadWriteResult(sucessful, "");
            }
            finally
            {
                // Runs on every exit, including an exception that escapes the loop, so the finish
                // entry and elapsed time are always logged.
                JalmenexLogging.LogMethodStartingFinished(type, method, isStart:false);
                sw.Stop();
                JalmenexLogging.LogElapsedTime(type, method, sw.Elapsed);
            }
        }

        public async Task<ReadWriteResult> ReadParameters(IEnumerable<Parameter> parameters)
        {
            var paramList = parameters as IList<Parameter> ?? parameters.ToList();

            // The first parameter of this list is the test read when no online-check service is
            // registered.
            var status = await CheckIsOnline(paramList);

            if (status == DeviceOnlineStatus.Conflict)
                throw new DeviceConflictException(Address);

            if (status != DeviceOnlineStatus.Online)
                throw new DeviceOfflineException(Address);

            return await ReadJalmenexParameters(paramList);
        }

        #endregion

        #region [IDeviceMemoryCommands]

        public Task<Device> RereadDevice(string password, CancellationToken cancellationToken)
        {
            // Rereading the whole device is not available over this protocol; callers get
            // NotSupportedException right away.
            throw new NotSupportedException();
        }
        #endregion

        #region [IDeviceServices]

        /// <summary>
        /// When no dictionary is set, a fresh empty one is returned on each call and not stored, so
        /// anything added to it is lost.
        /// </summary>
        internal Dictionary<string, IDeviceService> AvailableServices => _availableServices ?? new Dictionary<string, IDeviceService>();

        /// <summary>
        /// Services are keyed by the short type name, so T has to be exactly the type the entry was
        /// registered under; a missing entry or one of another type gives null.
        /// </summary>
        public T GetService<T>() where T : class
        {
            AvailableServices.TryGetValue(typeof(T).Name, out var service);

            if (service == null)
                Console.WriteLine();

            return service as T;
        }

        public IDictionary<string, IDeviceService> GetServices() => AvailableServices;

        #endregion
    }
}
