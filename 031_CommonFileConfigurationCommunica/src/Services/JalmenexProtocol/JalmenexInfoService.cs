/*
 * Builds device information by reading, one after another through the Jalmenex loader, every
 * parameter given to the constructor. Each parameter yields one row of name, displayed value and
 * error text, so a failed read still shows up instead of ending the whole call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Communications.Loaders;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Services;
using Jalmenex.Common.Tools.Logging;

namespace CommonFileConfigurationCommunication.Services.JalmenexProtocol
{
    /// <summary>
    /// Device information made of the parameters marked with the device-info option: name, value
    /// read from the device and an error text when the read failed.
    /// </summary>
    [DataContract(IsReference = true)]
    public class JalmenexInfoService : IInfoService, IDeviceService, ICommunicationRequiredService
    {
        [DataMember] private readonly JalmenexMasterLoader _loader;
        [DataMember] private readonly List<Parameter> _parameters;

        public JalmenexInfoService(JalmenexMasterLoader loader, IEnumerable<Parameter> parameters)
        {
            _loader = loader;
            _parameters = parameters.ToList();
        }

        public string Name => nameof(JalmenexInfoService);

        public ILoader Loader => _loader;

        public async Task<DeviceInfo> GetDeviceInfo()
        {
            var mainInfo = new List<Tuple<string, string, string>>();
            foreach (var parameter in _parameters)
            {
                try
                {
                    // A parameter whose communication is not a Jalmenex one fails this cast; the
                    // InvalidCastException is caught below like a read error and becomes that
                    // parameter's error row.
                    var value = await ((JalmenexParameterCommunication) parameter.CommunicationParameters).ReadData(_loader, parameter);
                    // Trim drops the space left by an empty or null suffix: value 25 with suffix V
                    // gives "25 V", and without a suffix just "25".
                    mainInfo.Add(new Tuple<string, string, string>(parameter.Name, $"{value} {parameter.Suffix}".Trim(), string.Empty));
                }
                catch (Exception e)
                {
                    JalmenexLogging.LogErrorException(typeof(JalmenexInfoService), nameof(GetDeviceInfo), parameter.Name, e);
                    mainInfo.Add(new Tuple<string, string, string>(parameter.Name, string.Empty, e.Message));
                }
            }
            // Only the main list is filled; the second list and the final text stay empty.
            return new DeviceInfo(mainInfo, new List<Tuple<string, string, string>>(), string.Empty);
        }
    }
}
