using System;
using Configurer.CommonObjects.ConfigurationClasses;

namespace CommonMxCommunication.DeviceStructs
{
    /// <summary>
    /// Value type of a node, the low nibble of its property (see NodeProperty.ValueType). The codes
    /// follow the order of the first members of ElementType.
    /// </summary>
    public enum ValueTypes
    {
        Float = 0,
        FixPointFloat = 1,
        Unsigned = 2,
        Signed = 3,
        Enum = 4,
        DateTime = 5,
        Date = 6,
        Time = 7,
        String = 8,
        Stream = 9
    }

    public static class ValueTypesExtensions
    {
        /// <summary>
        /// The configurer's type of a device value. A stream (raw bytes, such as a MAC address) is
        /// shown as CfgMacIp.
        /// </summary>
        public static ElementType ToElementType(this ValueTypes type)
        {
            switch (type)
            {
                case ValueTypes.Float:
                    return ElementType.CfgFloat;
                case ValueTypes.FixPointFloat:
                    return ElementType.CfgFix;
                case ValueTypes.Unsigned:
                    return ElementType.CfgUInt;
                case ValueTypes.Signed:
                    return ElementType.CfgInt;
                case ValueTypes.Enum:
                    return ElementType.CfgEnum;
                case ValueTypes.DateTime:
                    return ElementType.CfgDateTime;
                case ValueTypes.Date:
                    return ElementType.CfgDate;
                case ValueTypes.Time:
                    return ElementType.CfgTime;
                case ValueTypes.String:
                    return ElementType.CfgString;
                case ValueTypes.Stream:
                    return ElementType.CfgMacIp;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
