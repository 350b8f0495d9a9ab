using System.Collections.Generic;

namespace Calibration.DeviceMap.Models
{
    /// <summary>
    /// Группа калибровочных коэффициентов одного калибруемого параметра (U, I, R, TCJ)
    /// </summary>
    public class ParameterGroup
    {
        public string Name { get; set; }

        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
    }
}
