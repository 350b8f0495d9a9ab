/*
 * Reads raw bytes as an unsigned 64-bit number and wraps it in UlongParameterValue. Unlike the
 * signed converter, it ignores the parameter model and its DataLength.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusUnsignedConverter : ModbusConverterBase
{
    public ModbusUnsignedConverter()
        : base(ElementType.Unsigned)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var unsigned = rawValue.ToUlong();

        var value = new UlongParameterValue(unsigned);

        return value;
    }

}
