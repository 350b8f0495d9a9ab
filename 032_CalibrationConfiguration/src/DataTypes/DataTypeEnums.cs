namespace Calibration.Configuration.DataTypes
{
    /// <summary>
    /// The kind of value a setting holds, which decides how it is edited and shown.
    /// </summary>
    public enum ConfigValueType
    {
        Integer,
        Uinteger,
        Float,
        String,
        Date,
        DateTime,
        TimeSpan,
        FixPoint,
        Enumeration,
        UInt32,
        Int32
    }

    public enum DesiredView
    {
        None,
        DecimalWithErrorCode,
        Dec
    }

    public enum TypeScenario
    {
        Standard,
        Custom
    }
}
