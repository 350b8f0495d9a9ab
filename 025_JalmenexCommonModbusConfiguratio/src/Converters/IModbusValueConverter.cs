/*
 * Maps raw Modbus bytes to typed values and back, or merges new bytes into an earlier value.
 */
namespace Jalmenex.Common.ModbusConfigurations.Converters
{
    public interface IModbusValueConverter
    {
        string ValueType { get; }
        object Convert(byte[] rawValue);
        byte[] ConvertBack(object value);
        object Update(byte[] rawValue, object oldValue);
        
    }
}
