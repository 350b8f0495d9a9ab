/*
 * Turns a raw unsigned register value into an enumeration value whose allowed range and names come
 * from the node's property and modificators. The constructor fixes the minimum, the maximum and
 * the optional name list once. Convert rebuilds the full list of choices on each read, while
 * Update reuses the list from an earlier value and only picks the new selection. ConvertBack
 * writes the selected value back as unsigned bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.ExtensionMethods;
using CommonMxCommunication.Interfaces;
using Configurer.CommonObjects.ValueTypes;
using Jalmenex.Common.Tools.Logging;
using FenleLix.Localization.Properties;
using Enum = Configurer.CommonObjects.ValueTypes.Enum;
using CommonMxCommunication.Exceptions;

namespace CommonMxCommunication.Converters
{
    [DataContract]
    public class EnumConverter : IModbusValueConverter
    {
        [DataMember]
        private readonly Int64 _minimumValue;

        [DataMember]
        private readonly Int64 _maximumValue;

        [DataMember]
        private readonly int _dataLength;

        /// <summary>
        /// Names for minimum through maximum in order, or null when the node has no string offset
        /// or the collection is too short.
        /// </summary>
        private readonly List<string> _strings;

        public EnumConverter(Node node, IList<string> strings)
        {
            var size = node.Property.EnumSize();
            _dataLength = node.Property.EnumLength();

            _minimumValue = 0;
            _maximumValue = size - 1;
            var max = node.Modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.MaxValue);
            var min = node.Modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.MinValue);
            if (max.Value != null)
            {
                var convertor = new UnsignedModbusConverter(_dataLength);
                // The limit is raised to at least 1 and capped at size minus 1: with size 5, a
                // limit of 3 gives 3 and a limit of 0 gives 1.
                _maximumValue = Math.Min(_maximumValue, Math.Max(System.Convert.ToInt32(convertor.Convert(max.Value)), 1));
            }

            if (min.Value != null)
            {
                var converter = new UnsignedModbusConverter(_dataLength);
                // The minimum is taken as given, without being checked against the maximum.
                _minimumValue = System.Convert.ToUInt32(converter.Convert(min.Value));
            }

            var stringNumber = node.Modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.StringValueNumber);
            // Names are copied only if every index up to the maximum plus the offset exists: with
            // minimum 1, maximum 3 and offset 10, entries 11 to 13 are used and Count must exceed
            // 13.
            if (stringNumber.Value != null && strings.Count > _maximumValue + BitConverter.ToUInt16(stringNumber.Value, 0))
            {
                _strings = new List<string>();
                var start = BitConverter.ToUInt16(stringNumber.Value, 0);
                for (long index = _minimumValue; index <= _maximumValue; index++)
                {
                    _strings.Add(strings[(int)index + start]);
                }
            }
        }

        public object Convert(byte[] rawValue)
        {
            var enums = new List<Enum>();
            // Builds max minus min plus 1 entries, one per name in _strings, with a minimum of 1
            // entry. Each entry's value is its raw device value, min plus its index.
            for (int i = 0; i < Math.Max(_maximumValue - _minimumValue + 1, 1); i++)
            {
                // Without names the label is the index, not the value: minimum 2 and maximum 4
                // give labels 0, 1, 2 for values 2, 3, 4.
                enums.Add(new Enum(_strings != null ? _strings[i] : i.ToString(), (int)(i + _minimumValue)));
            }

            // Decodes with the raw array's own length rather than _dataLength; a value outside the
            // minimum to maximum range falls back to the first entry.
            var vvalue = System.Convert.ToInt32(new UnsignedModbusConverter(rawValue.Length).Convert(rawValue)) - _minimumValue;
            if (vvalue > enums.Count - 1 || vvalue < 0)
            {
                vvalue = 0;
            }

            return new EnumValue(enums, enums[(int)vvalue], 0);
        }

        public byte[] ConvertBack(object value)
        {
            var enumValue = (EnumValue)value;
            // A zero data length is written as one byte.
            return new UnsignedModbusConverter(_dataLength != 0 ? _dataLength : 1).ConvertBack((ulong)enumValue.SelectedValue.Value);
        }

        public object Update(byte[] rawValue, object oldValue)
        {
            try
            {
                var oldEnum = (EnumValue)oldValue;
                var unsignedConverter = new UnsignedModbusConverter(rawValue.Length);
                var newSelected =
                    oldEnum.ElementPossibleValues.First(en => en.Value == System.Convert.ToInt32(unsignedConverter.Convert(rawValue)));

                return new EnumValue(oldEnum.ElementPossibleValues, newSelected, 0);
            }
            catch (InvalidOperationException ex)
            {
                JalmenexLogging.LogErrorException(typeof(EnumConverter), "Update", string.Format("Device value{0}", BitConverter.ToString(rawValue)), ex, _dataLength.ToString());
                throw new ConvertingToConfigFormatException(ex);
            }
        }

        public string ValueType
        {
            get
            {
                return string.Format("{0} {1}", Resources.ConfigurationProtocol_EnumValueType, _maximumValue - _minimumValue + 1);
            }
        }
    }
}
