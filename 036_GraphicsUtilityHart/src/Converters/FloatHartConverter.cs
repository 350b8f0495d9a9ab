/*
 * Turns two, three, four or eight raw bytes into a float parameter value. The byte count is fixed
 * at construction and also appears in the type label.
 */
using GraphicsUtility.Models.Parameters.ParameterValues;
using System.Runtime.Serialization;

namespace GraphicsUtility.Hart.Converters;

/// <summary>
/// Represents float converter for reading.
/// </summary>
[DataContract]
public class FloatHartConverter : BaseSimpleTypeConverter
{
    #region Constructor

    /// <summary>
    /// Initializes float type converter instance.
    /// </summary>
    /// <param name="dataLength">Length of data in bytes.</param>
    public FloatHartConverter(int dataLength)
    {
        _dataLength = dataLength;
    }

    #endregion Constructor

    public override ParameterValueBase Convert(byte[] rawValue)
    {
        object floatValue;

        switch (_dataLength)
        {
            case 2:
                // Short inputs are padded with zero bytes at the low end, so the given bytes
                // become the high-order bytes of a four-byte float. For example, {0x80, 0x3F}
                // reads as 1.0 on a little-endian machine.
                floatValue = BitConverter.ToSingle(new byte[] { 0, 0, rawValue[0], rawValue[1] }, 0);
                break;
            case 3:
                floatValue = BitConverter.ToSingle(new byte[] { 0, rawValue[0], rawValue[1], rawValue[2] }, 0);
                break;
            case 4:
                floatValue = BitConverter.ToSingle(rawValue, 0);
                break;
            case 8:
                // Eight-byte input is read as a double and then narrowed, which loses precision
                // and gives infinity for values beyond float range.
                floatValue = (float)BitConverter.ToDouble(rawValue, 0);
                break;
            default:
                throw new ArgumentOutOfRangeException($"{nameof(_dataLength)}");
        }

        return new FloatParameterValue((float)floatValue, -1, string.Empty);
    }

    #region Properties

    /// <inheritdoc/>
    public override string ValueType => $@"Float {_dataLength * 8}";

    #endregion Parameters

    #region Fields

    /// <summary>
    /// Serialized so that a restored converter keeps its width. Any other width makes Convert
    /// throw.
    /// </summary>
    [DataMember]
    private readonly int _dataLength;

    #endregion Fields
}
