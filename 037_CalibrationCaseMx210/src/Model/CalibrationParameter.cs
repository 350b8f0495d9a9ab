using System;
using System.Xml.Serialization;

namespace CalibrationCaseMx210.Model
{
    /// <summary>
    /// Класс, содержащий калибровочный параметр
    /// </summary>
    [Serializable]
    public class CalibrationParameter
    {
        /// <summary>
        /// Номер устройства
        /// </summary>
        [XmlAttribute]
        public int Device { get; set; }
        
        /// <summary>
        /// Номер канала
        /// </summary>
        [XmlAttribute]
        public int Channel { get; set; }
        
        /// <summary>
        /// Адрес параметра
        /// </summary>
        [XmlAttribute]
        public int Parameter { get; set; }
        
        /// <summary>
        /// Значение
        /// </summary>
        [XmlAttribute]
        public double Value { get; set; }
    }
}
