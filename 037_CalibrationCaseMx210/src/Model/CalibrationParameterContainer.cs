using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalibrationCaseMx210.Model
{
    /// <summary>
    /// Класс, содержащий список калибровочных параметров и имя устройства
    /// </summary>
    [Serializable]
    public class CalibrationParameterContainer
    {
        /// <summary>
        /// Имя устройства
        /// </summary>
        [XmlAttribute]
        public string DeviceName { get; set; }

        /// <summary>
        /// Серийный номер устройства
        /// </summary>
        [XmlAttribute]
        public string DeviceSerialNumber { get; set; }
        
        /// <summary>
        /// Список калибровочных параметров
        /// </summary>
        [XmlArray("CalibrationParameters")]
        public List<CalibrationParameter> Parameters { get; set; }

        /// <summary>
        /// The list is created here so a new container never has a null Parameters. A file without
        /// a CalibrationParameters element therefore deserializes to an empty list, not null.
        /// </summary>
        public CalibrationParameterContainer()
        {
            Parameters = new List<CalibrationParameter>();
        }
    }
}
