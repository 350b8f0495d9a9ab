/*
 * Enumerates parameter kinds with no explicit values, so each member's number is its position from
 * zero; inserting or reordering members changes those numbers.
 */
namespace GraphicsUtility.Hart.Models
{
    public enum HartParameterMessage
    {
        // Device ID & Type
        DeviceId,
        DeviceType,

        // Variables & measurements
        PrimaryVariableValue,
        UnitOfMeasurement,
        UpperRangeValue,
        LowerRangeValue,

        // Damping & loop control
        DampingValue,
        AlarmLoopCurrent,
        TransferFunctionCode,

        // Calibration / zero point
        PrimaryVariableZero,
    }
}
