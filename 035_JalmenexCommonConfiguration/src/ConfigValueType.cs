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
        Enumeration
    }
}
