namespace Jalmenex.CommonConfiguration {
    /// <summary>
    /// Тип значения
    /// </summary>
    public enum ConfigValueType {
        /// <summary>
        /// Members take the values 0 to 8 in this order, so inserting one shifts every later value.
        /// </summary>
        Integer,
        Uinteger,
        Float,
        String,
        Date,
        DateTime,
        TimeSpan,
        FixPoint,
        Enumeration,
        /// <summary>
        /// Имена типов значения по версии файлов конфигурации JalmenexProtocol (те же значения, что и выше).
        /// </summary>
        Int = Integer,
        DecDot = FixPoint,
        Clock = DateTime,
        Time = TimeSpan,
        Enum = Enumeration,
        /// <summary>
        /// Формат часов устройства (CLK_frm)
        /// </summary>
        Frame,
        /// <summary>
        /// Логическое значение
        /// </summary>
        Bool
    }
}
