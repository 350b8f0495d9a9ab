/*
 * Reads a little-endian two's-complement integer of the configured byte width and widens it to a
 * signed 64-bit value.
 */
using GraphicsUtility.Models.Parameters.ParameterValues;
using System.Runtime.Serialization;

namespace GraphicsUtility.Hart.Converters;

/// <summary>
/// Represents signed converted for reading.
/// </summary>
[DataContract]
public class SignedHartConverter : BaseSimpleTypeConverter
{
    #region Constructor

    /// <summary>
    /// Initializes signed converter instance.
    /// </summary>
    /// <param name="dataLength">Data length.</param>
    public SignedHartConverter(int dataLength)
    {
        DataLength = dataLength;
    }

    #endregion Constructor

    protected long ConvertSigned(byte[] rawValue)
    {
        // The sign is the top bit of the last byte within the width, which is the most significant
        // byte. rawValue therefore needs at least DataLength bytes.
        var sign = (rawValue.Take(DataLength).Last() & 0x80) == 0x80;

        var correctedValueBytes = new byte[8];
        if (sign)
        {
            // Sign extension fills the bytes above the width with 0xFF so a negative value stays
            // negative. For example, width 2 with {0xFE, 0xFF} becomes -2.
            for (var i = 7; i >= DataLength; i--)
            {
                correctedValueBytes[i] = 255;
            }
        }

        for (var i = 0; i < DataLength; i++)
        {
            correctedValueBytes[i] = rawValue[i];
        }

        return BitConverter.ToInt64(correctedValueBytes, 0);
    }

    public override ParameterValueBase Convert(byte[] rawValue)
    {
        return new LongParameterValue(ConvertSigned(rawValue));
    }

    #region Properties

    /// <inheritdoc/>
    public override string ValueType => $@"Signed {DataLength * 8}";

    #endregion Properties

    #region Fields

    [DataMember]
    protected readonly int DataLength;

    #endregion Fields
}
