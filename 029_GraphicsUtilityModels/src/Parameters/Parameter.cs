/*
 * Element kinds a parameter can hold, and a parameter description carrying a default value.
 */
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Models.Parameters;

public enum ElementType
{
    Float,
    FixPoint,
    Unsigned,
    Signed,
    Enum,
    DateTime,
    Date,
    Time,
    String,
    Stream,
    IpAddress,
    Bool,
    Test,
    NOT,
    ActiveCheckBox,
    Indicator,
    StatusIndicator,
    Readonly,
    Editable,
    TimeZone,
    // Names used by the protocol modules for the members above.
    FloatingPoint = FixPoint,
    Boolean = Bool,
    Int = Signed,
    UInt = Unsigned,
    UnsignedInt = Unsigned,
    TimeInSeconds = DateTime,
    TimeInMilliseconds = Time,
}

public class ParameterModel(Guid id, string name, ElementType type, string fullName)
{
    public Guid Id { get; } = id;
    public string Name { get; } = name;
    public ElementType ElementType { get; } = type;
    public string FullName { get; } = fullName;
    /// <summary>
    /// Starts as an empty string value whatever ElementType is, until a caller assigns another
    /// value.
    /// </summary>
    public ParameterValueBase DefaultValue { get; set; } = new StringParameterValue(string.Empty);
}
