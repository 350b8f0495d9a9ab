/*
 * Lists the value kinds a device parameter can carry; ModbusConverterFactory picks its converter
 * from these.
 */
namespace CalibrationUtilityTool.CommonObject.ConfigurationClasses
{
    /// <summary>
    /// Тип значения параметра прибора
    /// </summary>
    public enum ElementType
    {
        Double,
        Unit,
        ULong,
        Long,
        String,
        Enum,
        Boolean,
        Date,
        DateTime,
        FixPoint
    }
}
