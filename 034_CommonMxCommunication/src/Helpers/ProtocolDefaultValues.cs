/*
 * Supplies the zero or empty starting value for each protocol value type, boxed as object.
 */
using System;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ValueTypes;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces;

namespace CommonMxCommunication.Helpers
{
    public static class ProtocolDefaultValues
    {
        /// <summary>
        /// The same base date serves as the default for both Date and DateTime values.
        /// </summary>
        public static readonly DateTime BaseProtocolDate = new DateTime(2000, 01, 01);

        public static Object GetDefaultValue(ValueTypes type, IModbusValueConverter converter)
        {
            // Float maps to decimal, Signed to long, and Unsigned and Stream to ulong, so callers
            // that unbox the result must use these exact types.
            switch (type)
            {
                case ValueTypes.Float:
                    return 0.0m;
                case ValueTypes.Signed:
                    return 0L;
                case ValueTypes.FixPointFloat:
                    // Only FixPointFloat reads the converter. It must be a FixPointConverter, or
                    // the cast throws InvalidCastException, and its PointPosition is passed on
                    // with the zero.
                    var realFixPointConverter = ((FixPointConverter) converter);
                    return new FixPoint(0, realFixPointConverter.PointPosition);
                case ValueTypes.Unsigned:
                case ValueTypes.Stream:
                    return 0UL;
                case ValueTypes.DateTime:
                case ValueTypes.Date:
                    return BaseProtocolDate;
                case ValueTypes.Time:
                    return new TimeSpan();
                case ValueTypes.String:
                    return string.Empty;
                default:
                    // Any unlisted enum value throws instead of getting a default.
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
