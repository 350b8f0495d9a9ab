using System.Collections.Generic;

namespace Calibration.DeviceMap.Models
{
    /// <summary>
    /// Модуль прибора. Direction holds a TypeDirectionIO name ("Input" or "Output").
    /// </summary>
    public class Device
    {
        public string Direction { get; set; }

        public int Number { get; set; }

        public int Channels { get; set; }

        public List<ParameterGroup> ParameterGroups { get; set; } = new List<ParameterGroup>();

        /// <summary>
        /// Методики калибровки ("ReferenceSignal", "MeasurementMeans", "Manually")
        /// </summary>
        public List<string> Strategies { get; set; } = new List<string>();

        /// <summary>
        /// Число контрольных точек
        /// </summary>
        public int CheckPoints { get; set; }
    }
}
