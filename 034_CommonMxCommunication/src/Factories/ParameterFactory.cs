/*
 * Builds a configuration Parameter from one parsed device node. It reads the node's modificators
 * for the default, the limits, the unit-string index, the display hint and the profile index, and
 * derives anything absent from the value size and the element type. Enum nodes take a short path:
 * only the default is converted, against the string table, and they get no validator, limits or
 * unit. Other nodes also get min and max attributes, a validator built from those two values, and
 * a unit attribute, a view and a suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Interfaces;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DataValidators;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.ValueTypes;
using FenleLix.Localization.Properties;

using Attribute = Configurer.CommonObjects.ConfigurationClasses.Attribute;

namespace CommonMxCommunication.Factories
{
    public static class ParameterFactory
    {
        /// <summary>
        /// The unit, min and max attributes are added to the caller's own attributes list, so the
        /// list passed in is changed. parentOptions, by contrast, is copied into a new list.
        /// </summary>
        public static Parameter GetParameter(string parameterName, ElementType elementType,
            Node node,
            List<Attribute> attributes,
            AccessRights accessRights, IModbusValueConverter conveter, bool isOperative,
            ParameterCatalogue parent, IEnumerable<IOption> parentOptions, IList<string> stringResources)
        {
            var valueSize = (int) node.Property.ValueSize;
            // The communication object is built first, from the node index and any profile index,
            // and both paths use it.
            var parametersCommunication = GetParametersCommunication(node.Index, node.Modificators,
                valueSize, node.Property.ValueType, conveter);
            var options = new List<IOption>(parentOptions);
            if(node.Property.ValueType == ValueTypes.Enum)
            {
                // Here and below, a missing modificator is detected by a null Value on the
                // FirstOrDefault result, not by a null result.
                var convertedValueModificator = node.Modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.DefaultValue);
                // Enum defaults are converted through the string table and the node rather than
                // the Modbus converter. The parameter then gets no validator, the Default view and
                // an empty suffix.
                var convertedValue = Helpers.ValueConverter.Convert(convertedValueModificator.Value, node.Property.ValueType, node, stringResources);
                return new Parameter(parameterName, accessRights, elementType, attributes, options,
                    parametersCommunication, convertedValue, parent, null, ElementDesiredView.Default, $"", isOperative);
            }
            var defaultValue = GetDefaultValue(node, conveter);

            var minValue = GetMinValue(node, conveter, elementType);
            var maxValue = GetMaxValue(node, conveter, elementType);
            // Limits are computed before the string check, so string nodes also pass through
            // GetMinValue and GetMaxValue, even though only the size reaches their validator.
            var validator = SelectValidator(elementType, valueSize, minValue.Value, maxValue.Value);

            // Strings get no min, max or unit attributes. For the other types, the unit is added
            // first, then min, then max.
            if (elementType != ElementType.CfgString)
            {
                var attribute = CreateSuffixAttribute(node.Modificators, stringResources);
                if (attribute != null)
                {
                    attributes.Add(attribute);
                }
                attributes.Add(minValue);
                attributes.Add(maxValue);

            }
            return new Parameter(parameterName, accessRights, elementType, attributes, options,
                parametersCommunication, defaultValue, parent, validator,
                GetDesiredView(node.Modificators, node.Property),
                GetSuffix(node.Modificators, stringResources), isOperative);
        }

        /// <summary>
        /// Each limit is cast to the validator's type, so the objects from the converter or from
        /// the Default*Value methods must already be of that exact type. A boxed int for CfgInt,
        /// for example, would throw InvalidCastException.
        /// </summary>
        private static IValidator SelectValidator(ElementType valueType, int valueSize,
            object minValue, object maxValue)
        {
            switch (valueType)
            {
                case ElementType.CfgFloat:
                    return new NumericValidator<decimal>((decimal) minValue, (decimal) maxValue);
                case ElementType.CfgFix:
                    return new NumericValidator<FixPoint>((FixPoint) minValue, (FixPoint) maxValue);
                case ElementType.CfgUInt:
                    return new NumericValidator<ulong>((ulong) minValue, (ulong) maxValue);
                case ElementType.CfgInt:
                    return new NumericValidator<long>((long) minValue, (long) maxValue);
                case ElementType.CfgDate:
                case ElementType.CfgDateTime:
                    return new NumericValidator<DateTime>((DateTime) minValue, (DateTime) maxValue);
                case ElementType.CfgTime:
                    return new NumericValidator<TimeSpan>((TimeSpan) minValue, (TimeSpan) maxValue);
                case ElementType.CfgString:
                    return new Validators.StringValidator(valueSize);
                // These types get no range check. Any element type not listed throws
                // ArgumentOutOfRangeException.
                case ElementType.CfgEnum:
                case ElementType.CfgMacIp:
                case ElementType.CfgIp:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(valueType), valueType, null);
            }
        }

        /// <summary>
        /// String-valued nodes always get the String view. Otherwise the first byte of the
        /// display-hint modificator picks the view, and an absent hint gives Default.
        /// </summary>
        private static ElementDesiredView GetDesiredView(IEnumerable<NodeModificator> modificators, NodeProperty property)
        {
            if (property.ValueType == ValueTypes.String)
            {
                return ElementDesiredView.String;
            }
            var representation = modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.DesiredView).Value;
            if (representation == null)
            {
                return ElementDesiredView.Default;
            }
            // The address views need an unsigned node, and IpAddress4 also needs a ValueSize of 4.
            // Hint 0x04 on an unsigned size-4 node gives IpAddress4, while the same hint with size
            // 8 gives Default. Hint 0x00 gives MacAddress for any type, and unlisted hints fall to
            // Default.
            switch (representation[0])
            {
                case 0x00:
                    return ElementDesiredView.MacAddress;
                case 0x01:
                    if (property.ValueType != ValueTypes.Unsigned)
                        return ElementDesiredView.Default;
                    return ElementDesiredView.IpAddress;
                case 0x02:
                    if (property.ValueType != ValueTypes.Unsigned)
                        return ElementDesiredView.Default;
                    return ElementDesiredView.IpAddress6;
                case 0x04:
                    if (property.ValueType != ValueTypes.Unsigned || property.ValueSize != 4)
                        return ElementDesiredView.Default;
                    return ElementDesiredView.IpAddress4;
                default:
                    return ElementDesiredView.Default;
            }
        }

        private static Attribute CreateSuffixAttribute(IEnumerable<NodeModificator> modificators, IList<string> stringResources)
        {
            // A null, empty or whitespace suffix yields no attribute. GetSuffix is evaluated
            // twice: once for the test and once for the value.
            if (!string.IsNullOrWhiteSpace(GetSuffix(modificators, stringResources)))
            {
                return new Attribute(Resources.UnitOfMesurement, GetSuffix(modificators, stringResources),
                    AccessRights.IsHumanReadable, ElementType.CfgString);
            }
            return null;
        }

        /// <summary>
        /// Reads the first two bytes of the unit-string modificator as a UInt16 in BitConverter's
        /// order and uses it as an index into the string table. On a little-endian machine, bytes
        /// 0x02 0x00 select entry 2.
        /// </summary>
        private static string GetSuffix(IEnumerable<NodeModificator> modificators, IList<string> stringResources)
        {
            try
            {
                var value = modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.StringValueNumber).Value;
                if (value == null)
                    return string.Empty;
                if (BitConverter.ToUInt16(value, 0) > stringResources.Count)
                    return string.Empty;
                return stringResources[BitConverter.ToUInt16(value, 0)];
            }
            catch (Exception)
            {
                // Any failure, such as a value shorter than two bytes, a missing table or an index
                // past its end, gives an empty suffix instead of throwing.
                return string.Empty;
            }

        }

        /// <summary>
        /// Uses the default-value modificator through the converter when it is present, and
        /// otherwise the protocol default for the node's value type. A converter exception also
        /// falls back to the protocol default.
        /// </summary>
        private static object GetDefaultValue(Node node, IModbusValueConverter conveter)
        {
            try
            {
                var defaultModificator = node.Modificators
                               .FirstOrDefault(mod => mod.Header == ModificatorsValues.DefaultValue);
                return defaultModificator.Value != null
                    ? conveter.Convert(defaultModificator.Value)
                    : ProtocolDefaultValues.GetDefaultValue(node.Property.ValueType, conveter);
            }
            catch (Exception)
            {
                return ProtocolDefaultValues.GetDefaultValue(node.Property.ValueType, conveter);
            }
        }

        /// <summary>
        /// The max attribute takes the converted modificator when present, or else a type-based
        /// default. Its Value later feeds SelectValidator, so its runtime type must match that
        /// method's cast.
        /// </summary>
        private static Attribute GetMaxValue(Node node, IModbusValueConverter conveter, ElementType elementType)
        {
            var maxValueModificator = node.Modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.MaxValue);
            var value = maxValueModificator.Value != null
                ? conveter.Convert(maxValueModificator.Value)
                : DefaultMaxValue((int) node.Property.ValueSize, elementType);

            return new Attribute(ModificatorsValues.GetModificatorHumanReadableName(ModificatorsValues.MaxValue), value, AccessRights.IsHumanReadable, elementType);
        }

        /// <summary>
        /// Derives the widest allowed value from the value size and element type. Dates count the
        /// unsigned maximum in seconds from the protocol base date, and times are that many
        /// seconds. Types not listed, such as strings, get null.
        /// </summary>
        private static object DefaultMaxValue(int dataSize, ElementType elementType)
        {
            switch (elementType)
            {
                case ElementType.CfgInt:
                    return ValueConverter.GetSignedMaxValue(dataSize);
                case ElementType.CfgFix:
                    return new FixPoint(ValueConverter.GetSignedMaxValue(dataSize), 0);
                case ElementType.CfgUInt:
                case ElementType.CfgMacIp:
                    return ValueConverter.GetUnsignedMaxValue(dataSize);
                case ElementType.CfgFloat:
                    return decimal.MaxValue;
                case ElementType.CfgDate:
                case ElementType.CfgDateTime:
                    return ProtocolDefaultValues.BaseProtocolDate.AddSeconds((double) ValueConverter.GetUnsignedMaxValue(dataSize));
                case ElementType.CfgTime:
                    return TimeSpan.FromSeconds((double) ValueConverter.GetUnsignedMaxValue(dataSize));
                case ElementType.CfgIp:
                    return System.Net.IPAddress.Parse(@"255.255.255.254");
                default:
                    return null;
            }
        }

        private static Attribute GetMinValue(Node node, IModbusValueConverter conveter, ElementType elementType)
        {
            var minValueModificator = node.Modificators.FirstOrDefault(mod => mod.Header == ModificatorsValues.MinValue);
            var value = minValueModificator.Value != null
                ? conveter.Convert(minValueModificator.Value)
                : DefaultMinValue((int) node.Property.ValueSize, elementType);

            return new Attribute(ModificatorsValues.GetModificatorHumanReadableName(ModificatorsValues.MinValue), value, AccessRights.IsHumanReadable, elementType);
        }

        /// <summary>
        /// Mirrors DefaultMaxValue at the low end. Unsigned and MAC-IP limits are a boxed ulong
        /// zero so that the ulong cast in SelectValidator holds. Times start at zero and dates at
        /// the protocol base date.
        /// </summary>
        private static object DefaultMinValue(int dataSize, ElementType elementType)
        {
            switch (elementType)
            {
                case ElementType.CfgInt:
                    return ValueConverter.GetSignedMinValue(dataSize);
                case ElementType.CfgFix:
                    return new FixPoint(ValueConverter.GetSignedMinValue(dataSize), 0);
                case ElementType.CfgUInt:
                case ElementType.CfgMacIp:
                    return (ulong)0;
                case ElementType.CfgFloat:
                    return decimal.MinValue;
                case ElementType.CfgTime:
                    return TimeSpan.Zero;
                case ElementType.CfgDate:
                case ElementType.CfgDateTime:
                    return ProtocolDefaultValues.BaseProtocolDate;
                case ElementType.CfgIp:
                    return System.Net.IPAddress.Parse(@"0.0.0.0");
                default:
                    return null;
            }
        }

        /// <summary>
        /// A node with no modificator whose header is 3 gets a communication object with no profile
        /// index and no converter. Otherwise that modificator's bytes are read as an unsigned
        /// number of its own Size and narrowed with Convert.ToUInt16, which throws
        /// OverflowException above 65535.
        /// </summary>
        private static IParametersCommunication GetParametersCommunication(int index,
            IEnumerable<NodeModificator> modificators, int valueLength, ValueTypes type, IModbusValueConverter conveter)
        {
            var profileModificator = modificators.FirstOrDefault(mod => mod.Header == 3);
            if (profileModificator.Value == null)
                return  new ParameterCommunication(index, null, valueLength, type, null);
            var profileIndex = Convert.ToUInt16(new UnsignedModbusConverter(profileModificator.Size).Convert(profileModificator.Value));

            return new ParameterCommunication(index, profileIndex, valueLength, type, conveter);
        }
    }
}
