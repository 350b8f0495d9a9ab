/*
 * Fixed-point number held as an integer Value plus a PointPosition, both written as XML
 * attributes. The copy constructor duplicates both fields, just as plain struct assignment does.
 */
using System;
using System.Xml.Serialization;

namespace Calibration.Configuration.DataTypes
{
    [Serializable]
    public struct FixPoint
    {
        [XmlAttribute]
        public int Value { get; set; }

        [XmlAttribute]
        public int PointPosition { get; set; }

        public FixPoint(int value, int pointPosition)
        {
            Value = value;
            PointPosition = pointPosition;
        }

        public FixPoint(FixPoint value)
        {
            Value = value.Value;
            PointPosition = value.PointPosition;
        }

        public override string ToString() => nameof(FixPoint);
    }
}
