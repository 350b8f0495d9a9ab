/*
 * Assembles raw bytes into an unsigned 64-bit value, least significant byte first, and wraps it as
 * an unsigned parameter value.
 */
using GraphicsUtility.Models.Parameters.ParameterValues;
using System.Runtime.Serialization;

namespace GraphicsUtility.Hart.Converters;

/// <summary>
/// Represents unsigned converter for reading.
/// </summary>
[DataContract]
public class UnsignedHartConverter : BaseSimpleTypeConverter
{
    #region Constructor

    /// <summary>
    /// Initializes unsigned type converter instance.
    /// </summary>
    /// <param name="dataLength">Length of data in bytes.</param>
    public UnsignedHartConverter(int dataLength)
    {
        DataLength = dataLength;
    }

    #endregion Constructor

    protected ulong ConvertUnsigned(byte[] rawValue)
    {
        var multiplier = 0;

        var res = 0UL;

        // Each byte is shifted 8 bits further than the one before it, so {0x34, 0x12} gives
        // 0x1234. Every byte in the array is used, not only DataLength of them.
        foreach (var b in rawValue)
        {
            var v = (ulong)b;
            // For ulong, shift counts wrap modulo 64, so a ninth byte would be ORed back into the
            // lowest byte.
            res |= v << multiplier;
            multiplier += 8;
        }

        return res;
    }

    public override ParameterValueBase Convert(byte[] rawValue)
    {
        return new UlongParameterValue(ConvertUnsigned(rawValue));
    }

    #region Properties

    /// <inheritdoc/>
    public override string ValueType => $@"Unsigned {DataLength * 8}";

    #endregion Properties

    #region Fields

    [DataMember]
    protected readonly int DataLength;

    #endregion Fields
}
