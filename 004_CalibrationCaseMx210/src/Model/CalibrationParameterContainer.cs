/*
 * XML-serializable calibration records. Each CalibrationParameter addresses a device, channel and
 * parameter number with a double value, all written as XML attributes. The container groups these
 * records under a device name and serial number, inside a CalibrationParameters element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalibrationCaseMx210.Model
{
    [Serializable]
    public class CalibrationParameter
    {
        [XmlAttribute]
        public int Device { get; set; }
        [XmlAttribute]
        public int Channel { get; set; }
        [XmlAttribute]
        public int Parameter { get; set; }
        [XmlAttribute]
        public double Value { get; set; }
    }
    [Serializable]
    public class CalibrationParameterContainer
    {
        [XmlAttribute]
        public string DeviceName { get; set; }
        [XmlAttribute]
        public string DeviceSerialNumber { get; set; }
        [XmlArray(ElementName = "CalibrationParameters")]
        public List<CalibrationParameter> Parameters { get; set; }
        /// <summary>
        /// A new container starts with an empty, non-null Parameters list.
        /// </summary>
        public CalibrationParameterContainer()
        {
            Parameters = new List<CalibrationParameter>();
        }
    }
}
