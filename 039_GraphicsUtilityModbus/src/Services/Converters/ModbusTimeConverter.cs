/*
 * Registered for ElementType.TimeInMilliseconds. Reads raw bytes as an unsigned number and returns
 * a TimeSpan of that many seconds as a TimeParameterValue.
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
        // FromSeconds throw OverflowException.
        var time = TimeSpan.FromSeconds(seconds);

        var value = new TimeParameterValue(time);

        return value;
    }
}
