using System;
using System.Collections.Generic;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using Jalmenex.Common.ModbusConfigurations.Converters;

namespace Adjustment.ModbusConfigurations
{
    /// <summary>
    /// Picks 025's value converter for a calibration tool element type; size is the data length in
    /// bytes (two per register).
    /// </summary>
    public static class ModbusConverterFactory
    {
        /// <summary>
        /// The view and the error-code texts change only how a value is shown, not its bytes, so the
        /// converter depends on the type and size alone. Types 025 has no converter for (enumerations,
        /// fixed point and dates of the calibration tool) throw.
        /// </summary>
        public static IModbusValueConverter GetConverter(ElementType type, uint size, DesiredViewType desired, IDictionary<int, string> errorCodes)
        {
            switch (type)
            {
                case ElementType.Double:
                    return new FloatModbusConverter((int) size);
                case ElementType.Unit:
                case ElementType.ULong:
                case ElementType.Boolean:
                    return new UnsignedModbusConverter((int) size);
                case ElementType.Long:
                    return new SignedModbusConverter((int) size);
                case ElementType.String:
                    return new StringModbusConverter((int) size);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Type mismatch");
            }
        }
    }
}
