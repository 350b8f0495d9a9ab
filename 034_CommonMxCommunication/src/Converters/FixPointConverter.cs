/*
 * Converts between signed raw register bytes and a FixPoint holding the integer value together
 * with a point position. The position comes from the node's FixPointPosition modificator when the
 * converter is built and is not part of the register data.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;
using Configurer.CommonObjects.ValueTypes;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class FixPointConverter : IModbusValueConverter
    {
        [DataMember]
        private int _dataLength;

        [DataMember]
        internal readonly int PointPosition;

        public FixPointConverter(int dataLength, Node node)
        {
            _dataLength = dataLength;
            var pointModificator = node.Modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.FixPointPosition);
            var converter = new SignedModbusConverter(1);
            // The modificator is read as a one-byte signed number, and a node without it gets
            // position 0.
            PointPosition = pointModificator.Value != null ? System.Convert.ToInt32(converter.Convert(pointModificator.Value)) : 0;
        }

        public object Convert(byte[] rawValue)
        {
            return new FixPoint((long)new SignedModbusConverter(_dataLength).Convert(rawValue), PointPosition);
        }

        public byte[] ConvertBack(object value)
        {
            var fixPointValue = (FixPoint)value;
            // Only the integer part is written; the point position stays out of the register
            // bytes.
            return new SignedModbusConverter(_dataLength).ConvertBack(fixPointValue.Value);
        }

        public object Update(byte[] rawValue, object oldValue)
        {
            var oldFixPoint = (FixPoint)oldValue;
            // Keeps the previous value's position rather than PointPosition, so an updated reading
            // stays scaled like the value it replaces.
            return new FixPoint((long)new SignedModbusConverter(_dataLength).Convert(rawValue), oldFixPoint.PointPosition);
        }

        public string ValueType
        {
            get
            {
                return string.Format("{0} {1}", Resources.ConfigurationProtocol_FixPointValueType, _dataLength * 8);
            }
        }
    }
}
