using System.Runtime.CompilerServices;

namespace GraphicsUtility.Hart.Models;

/// <summary>
/// Represents commands supported by hart communication module.
/// </summary>
public enum HartReadCommand
{
    /// <summary>Device identity command number 0.</summary>
    Command0,

    /// <summary>Read primary variable command number 1.</summary>
    Command1,

    /// <summary>Read variance command number 2.</summary>
    Command2,

    /// <summary>Hardware information and transfer function code command number 15.</summary>
    Command15,
}
