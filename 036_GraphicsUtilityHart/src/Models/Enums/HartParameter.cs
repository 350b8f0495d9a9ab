namespace GraphicsUtility.Hart.Models.Enums;

/// <summary>
/// Represents HART parameters can be read by HART communication.
/// </summary>
public enum HartParameter
{
    /// <summary>HART device id.</summary>
    DeviceId,

    /// <summary>HART device type.</summary>
    DeviceType,

    /// <summary>HART device primary variable value.</summary>
    PrimaryVariableValue,

    /// <summary>HART device unit of measurement.</summary>
    UnitOfMeasurement,

    /// <summary>HART device upper range value.</summary>
    UpperRangeValue,

    /// <summary>HART device lower range value.</summary>
    LowerRangeValue,

    /// <summary>HART device damping value.</summary>
    DampingValue,

    /// <summary>HART device alarm loop current value.</summary>
    AlarmLoopCurrent,

    /// <summary>HART device transfer function code.</summary>
    TransferFunctionCode,

    /// <summary>Primary Variable Zero.</summary>
    PrimaryVariableZero,
}
