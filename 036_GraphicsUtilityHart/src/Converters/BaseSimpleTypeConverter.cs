/*
 * Abstract base for the fixed-width converters. Each converter turns a raw byte array into a typed
 * parameter value and reports a type label.
 */
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Models.Parameters.ParameterValues;
using System.Runtime.Serialization;

namespace GraphicsUtility.Hart.Converters;

/// <summary>
/// Represents simple hart type converter for reading value.
/// </summary>
[DataContract]
public abstract class BaseSimpleTypeConverter : IHartValueConverter
{
    public abstract ParameterValueBase Convert(byte[] rawValue);
    
    /// <inheritdoc/>
    public abstract string ValueType { get; }
}
