/*
 * Registered for ElementType.TimeInMilliseconds. Reads raw bytes as an unsigned number and returns
 * a TimeSpan of that many milliseconds as a TimeParameterValue.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusTimeConverter : ModbusConverterBase
{
    public ModbusTimeConverter()
        : base(ElementType.TimeInMilliseconds)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var seconds = rawValue.ToUlong();
        
        // The ulong is converted to double here; a result beyond TimeSpan's range makes
        // FromMilliseconds throw OverflowException.
        var time = TimeSpan.FromMilliseconds(seconds);

        var value = new TimeParameterValue(time);

        return value;
    }
}
