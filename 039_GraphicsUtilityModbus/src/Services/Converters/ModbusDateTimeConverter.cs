/*
 * Registered for ElementType.TimeInSeconds. Reads raw bytes as an unsigned count of seconds after
 * ModbusConstants.BaseModbusDate and keeps both the date and the time of day.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Modbus.Constatnts;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusDateTimeConverter : ModbusConverterBase
{
    public ModbusDateTimeConverter()
        : base(ElementType.TimeInSeconds)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var seconds = rawValue.ToUlong();
        
        // A count large enough to pass DateTime.MaxValue makes AddSeconds throw
        // ArgumentOutOfRangeException.
        var time = ModbusConstants.BaseModbusDate.AddSeconds(seconds);
        
        var value = new DateTimeParameterValue(time);
        
        return value;
    }
}
