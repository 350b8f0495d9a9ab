using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Hart.Interfaces;

/// <summary>
/// Represents interface for hart parameter value converter.
/// </summary>
public interface IHartValueConverter
{
    /// <summary>
    /// Maps raw value into corresponding type value and coerces loaded value into parameter value.
    /// </summary>
    /// <param name="rawValue">Raw value to set.</param>
    /// <returns>Resolved graphics utility parameter value.</returns>
    ParameterValueBase Convert(byte[] rawValue);

    #region Properties

    /// <summary>
    /// Stands for value type can be received by conversion.
    /// </summary>
    string ValueType { get; }

    #endregion Properties
}
