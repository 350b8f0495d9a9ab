/*
 * Reads and writes the device clock through one Jalmenex parameter address fixed at construction.
 * The loader moves the raw data, and the converter turns it into a DateTime and back.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
using CommonFileConfigurationCommunication.Communications.Loaders;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.Services;

namespace CommonFileConfigurationCommunication.Services.JalmenexProtocol
{
    /// <summary>
    /// Reads and sets the device clock through one clock parameter (hash, channel, index and its
    /// converter). The device keeps local time, so the zone is the computer's.
    /// </summary>
    [DataContract(IsReference = true)]
    public class JalmenexTimeService : ITimeService, IDeviceService, ICommunicationRequiredService
    {
        [DataMember] private readonly JalmenexMasterLoader _loader;
        [DataMember] private readonly string _hash;
        [DataMember] private readonly int _channel;
        [DataMember] private readonly ushort? _index;
        [DataMember] private readonly JalmenexIoConverterWrapper _converter;

        public JalmenexTimeService(JalmenexMasterLoader loader, string hash, int channel, ushort? index, JalmenexIoConverterWrapper converter)
        {
            _loader = loader;
            _hash = hash;
            _channel = channel;
            _index = index;
            _converter = converter;
        }

        public string Name => nameof(JalmenexTimeService);

        public ILoader Loader => _loader;

        /// <summary>
        /// Only a date and time are written, never a zone, so zone sync is reported as unsupported.
        /// </summary>
        public bool CanSyncTimeZone => false;

        public async Task<DeviceTimeInfo> GetTimeInfo()
        {
            var data = await _loader.ReadData(_hash, _channel, _index);
            // ConvertBack must yield a DateTime or the cast throws; the zone is always the
            // computer's local one, whatever the device holds.
            return new DeviceTimeInfo((DateTime) _converter.ConvertBack(data, null), TimeZoneInfo.Local);
        }

        public async Task SetTime(DeviceTimeInfo deviceTimeInfo)
        {
            // Writes to the same hash, channel and index it reads from, so reading and setting
            // always use the one clock parameter.
            await _loader.WriteData(_converter.Convert(deviceTimeInfo.DateTime), _hash, _channel, _index);
        }
    }
}
