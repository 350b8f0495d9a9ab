/*
 * Enums for a setting's value type, display form and type scenario. Aliases share their values
 * with primary members: Dec and Default both equal None (0), and FixedPoint equals FixPoint (7).
 */
namespace Calibration.Configuration.DataTypes
{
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
        Int32,
        Boolean,
        // Names the device communication (Adjustment.CommonCommunication) uses
        Double = Float,
        UintVarField = Uinteger,
        ULong = UInt32,
        Long = Int32,
        FixedPoint = FixPoint
    }

    public enum DesiredView
    {
        None,
        DecimalWithErrorCode,
        HexadecimalView,
        Dec = None,
        Default = None
    }

    public enum TypeScenario
    {
        Standard,
        Custom
    }
}
