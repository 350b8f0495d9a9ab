/*
 * Decodes IEEE floating-point values from raw bytes, choosing single or double precision from the
 * converter data's DataLength. Lengths of 2 and 3 bytes are widened to a single by zero-filling
 * its low-order bytes.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Modbus.Models;

namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusFloatConverter : ModbusConverterBase
{
    public ModbusFloatConverter() 
        : base(ElementType.Float)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var typedParameter = GetTypedParameter(parameterModel);
        
        return GetParameterValue(rawValue, typedParameter);
    }

    private ParameterValueBase GetParameterValue(byte[] rawValue, ModbusParameterModel typedParameter)
    {
        // This value and an empty string go into every value created below.
        int pointPos = -1;
        int dataLength = typedParameter.ModbusConverterData.DataLength;
        switch (dataLength)
        {
            case 2:
            {
                // BitConverter uses the platform's byte order; on a little-endian machine the two
                // raw bytes become the high half of the single (sign, exponent, top of the
                // mantissa), so raw bytes 0x80, 0x3F give 1.0f.
                var floatVal = BitConverter.ToSingle([0, 0, rawValue[0], rawValue[1]], 0);
                return new FloatParameterValue(floatVal, pointPos, "");
            }
            case 3:
            {
                // Same widening for three bytes: only the lowest mantissa byte is zero.
                var floatVal = BitConverter.ToSingle([0, rawValue[0], rawValue[1], rawValue[2]], 0);
                return new FloatParameterValue(floatVal, pointPos, "");
            }
            case 4:
            {
                // rawValue is used as it stands, so it must hold at least four bytes.
                var floatVal = BitConverter.ToSingle(rawValue, 0);
                return new FloatParameterValue(floatVal, pointPos, "");
            }
            case 8:
            {
                // Eight bytes give a double, wrapped in DoubleParameterValue instead of
                // FloatParameterValue.
                var doubleVal = BitConverter.ToDouble(rawValue, 0);
                return new DoubleParameterValue(doubleVal, pointPos, "");
            }
            default:
                // Any other length, including 0 from default converter data, is rejected with the
                // raw bytes.
                throw new InvalidModbusFloatValue(rawValue);
        }
    }
}
