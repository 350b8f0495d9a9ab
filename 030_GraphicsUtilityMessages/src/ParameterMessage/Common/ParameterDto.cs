/*
 * Abstract base for parameters: id, short and full names, and an element type that defaults to
 * Float, its first member; Id starts as Guid.Empty.
 */
using System;

namespace GraphicsUtility.Messages.ParameterMessage.Common;

public abstract class ParameterDto
{
    public Guid Id { get; set; } = Guid.Empty;
    public string  Name { get; set; } = string.Empty;
    public ElementTypeDto ElementType { get; set; }
    public string FullName { get; set; } = string.Empty;
}

public enum ElementTypeDto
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
    // Same number as ElementType.TimeZone, which follows the chart program's own members.
    TimeZone = 19
}
