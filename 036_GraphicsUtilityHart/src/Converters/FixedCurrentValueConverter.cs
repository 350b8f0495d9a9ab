/*
 * Maps a four-byte float reading onto a one-byte code drawn from a fixed list of current levels.
 */
using GraphicsUtility.Models.Parameters.ParameterValues;
using System.ComponentModel.DataAnnotations;

namespace GraphicsUtility.Hart.Converters;

/// <summary>
/// Represents fixed current value converter.
/// </summary>
public class FixedCurrentValueConverter
{
    /// <summary>
    /// Convert returns these codes. The numeric value of each member is the byte that is emitted.
    /// </summary>
    private enum FixedCurrenrValue
    {
        V38 = 0,
        V4 = 1,
        V8 = 2,
        V15 = 3,
        V16 = 4,
        V20 = 5,
        V208 = 6
    }

    public byte[] Convert(byte[] array)
    {
        // Tolerance added to every threshold below.
        var delta = 0.001;

        // Each check uses a signed difference, so the first threshold that the value does not
        // exceed by delta or more wins. For example, 3.0 gives 0 and 10.0 passes 8 but not 12,
        // giving 3. Only values from about 20.801 upward reach the throw. The array needs at least
        // four bytes.
        if (BitConverter.ToSingle(array, 0) - 3.8 < delta)
        {
            return new byte[] { (byte)FixedCurrenrValue.V38 };
        }
        if (BitConverter.ToSingle(array, 0) - 4 < delta)
        {
            return new byte[] { (byte)FixedCurrenrValue.V4 };
        }
        if (BitConverter.ToSingle(array, 0) - 8 < delta)
        {
            return new byte[] { (byte)FixedCurrenrValue.V8 };
        }
        if (BitConverter.ToSingle(array, 0) - 12 < delta)
        {
            return new byte[] { (byte)FixedCurrenrValue.V15 };
        }
        if (BitConverter.ToSingle(array, 0) - 16 < delta)
        {
            return new byte[] { (byte)FixedCurrenrValue.V16 };
        }
        if (BitConverter.ToSingle(array, 0) - 20 < delta)
            {
            return new byte[] { (byte)FixedCurrenrValue.V20 };
        }
        if (BitConverter.ToSingle(array, 0) - 20.8 < delta)
        {
            return new byte[] { (byte)FixedCurrenrValue.V208 };
        }

        throw new ArgumentOutOfRangeException(nameof(array), "Unsupported value");
    }
}
