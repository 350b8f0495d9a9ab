/*
 * Maps each element type to a value converter, grouping types that share one. Int, Integer and
 * Signed go to the signed converter, Bool and Unsigned to the unsigned one, and DecDot and
 * FixPoint to the fix-point one. Every other listed type gets its own converter. An unlisted type
 * throws ArgumentOutOfRangeException.
 */
using System;
using Configurer.CommonObjects.ConfigurationClasses;

namespace Jalmenex.Common.ModbusConfigurations.Converters
{
    /// <summary>
    /// Picks the value converter for an element type; byteLength is the register data length in
    /// bytes (two per register).
    /// </summary>
    public static class ModbusConverterFactory
    {
        public static IModbusValueConverter GetConverter(ElementType type, uint byteLength)
        {
            var length = (int) byteLength;
            switch (type)
            {
                case ElementType.Int:
                case ElementType.Integer:
                case ElementType.Signed:
                    return new SignedModbusConverter(length);
                case ElementType.Bool:
                case ElementType.Unsigned:
                    return new UnsignedModbusConverter(length);
                case ElementType.DecDot:
                case ElementType.FixPoint:
                    return new FixPointModbusConverter(length);
                case ElementType.Float:
                    return new FloatModbusConverter(length);
                case ElementType.Enum:
                    return new EnumModbusConverter(length);
                case ElementType.String:
                    return new StringModbusConverter(length);
                case ElementType.IpAddress:
                    // The IP address converter fixes its own length of four bytes, so byteLength
                    // is ignored for this type.
                    return new IpAddressModbusConverter();
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Type mismatch");
            }
        }
    }
}
