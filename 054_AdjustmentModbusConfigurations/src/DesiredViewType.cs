namespace Adjustment.ModbusConfigurations
{
    /// <summary>
    /// Вид отображения значения параметра
    /// </summary>
    public enum DesiredViewType
    {
        Default,
        Hexadecimal
    }
}
