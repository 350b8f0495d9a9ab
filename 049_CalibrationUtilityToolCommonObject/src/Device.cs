using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using ConfigParameter = Calibration.Configuration.TreeNodes.Parameter;

namespace CalibrationUtilityTool.CommonObject
{
    /// <summary>
    /// Прибор, подключённый к стенду. Parameters of a calibration case are converted by the
    /// IParameterConvertor and read or written through the device's IDeviceCommunication.
    /// </summary>
    public class Device
    {
        private readonly IParameterConvertor _parameterConvertor;

        public Device(string deviceName, IDeviceCommunication communication, IParameterConvertor parameterConvertor)
        {
            DeviceName = deviceName;
            Communication = communication;
            _parameterConvertor = parameterConvertor;
        }

        public string DeviceName { get; set; }

        /// <summary>
        /// Заводской номер прибора
        /// </summary>
        public string DeviceId { get; set; }

        public bool IsDeviceOnline { get; set; }

        public IDeviceCommunication Communication { get; }

        /// <summary>
        /// Reads the values of the parameters; a parameter that could not be read has no entry.
        /// </summary>
        public Task<Dictionary<Parameter, object>> ReadParameters(IEnumerable<ConfigParameter> parameters)
        {
            return Communication.ReadParametersValues(parameters.Select(_parameterConvertor.Convert).ToList());
        }

        /// <summary>
        /// Writes the DefaultValue of each parameter, in the given order.
        /// </summary>
        public Task<ReadWriteResult> WriteParameters(IEnumerable<ConfigParameter> parameters)
        {
            return Communication.WriteParameters(parameters.Select(_parameterConvertor.Convert).ToList());
        }
    }
}
