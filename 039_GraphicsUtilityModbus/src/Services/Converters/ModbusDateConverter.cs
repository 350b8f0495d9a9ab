/*
 * Reads raw bytes as an unsigned count of seconds after ModbusConstants.BaseModbusDate and returns
 * only the calendar date.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Modbus.Constatnts;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusDateConverter : ModbusConverterBase
{
    public ModbusDateConverter()
        : base(ElementType.Date)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var seconds = rawValue.ToUlong();

        // The ulong becomes a double for AddSeconds, which throws ArgumentOutOfRangeException if
        // the result leaves the DateTime range.
        var time = ModbusConstants.BaseModbusDate.AddSeconds(seconds);

        // The time of day is dropped here.
        var date = DateOnly.FromDateTime(time);

        var value = new DateParameterValue(date);

        return value;
    }
}
