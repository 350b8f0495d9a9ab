using System.Collections.Generic;
using Calibration.DeviceMap.Models.Communication;

namespace Calibration.DeviceMap.Models
{
    /// <summary>
    /// Группа калибровочных коэффициентов одного калибруемого параметра (U, I, R, TCJ)
    /// </summary>
    public class ParameterGroup
    {
        public string Name { get; set; }

        /// <summary>
        /// Единица измерения параметра
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// Регистр сигнала параметра; item i is channel i
        /// </summary>
        public ModbusRegister Signal { get; set; }

        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
    }
}
