// Stand-in for the HartLite library (Communication.HartLite): the HART short and long addresses.
namespace Communication.HartLite;

/// <summary>
/// Short (polling) address of a HART device, one byte.
/// </summary>
public class ShortAddress
{
    private readonly byte[] _address;

    public ShortAddress(byte pollingAddress)
    {
        _address = [pollingAddress];
    }

    public byte this[int index] => _address[index];

    /// <summary>
    /// Address field of a master frame: primary master bit and the polling address (0..63).
    /// </summary>
    internal byte[] ToByteArray() => [(byte)(0x80 | (_address[0] & 0x3F))];
}

/// <summary>
/// Long (unique) address of a HART device: manufacturer id, device type code and the three-byte device id.
/// </summary>
public class LongAddress
{
    private readonly byte[] _address;

    public LongAddress(byte manufacturerId, byte deviceTypeCode, byte[] deviceId)
    {
        if (deviceId.Length != 3)
        {
            throw new ArgumentException("Device id must have 3 bytes", nameof(deviceId));
        }

        _address = [manufacturerId, deviceTypeCode, deviceId[0], deviceId[1], deviceId[2]];
    }

    /// <summary>
    /// Address field of a master frame: primary master bit with the low six bits of the manufacturer id,
    /// then the device type code and the device id.
    /// </summary>
    internal byte[] ToByteArray()
    {
        var result = (byte[])_address.Clone();
        result[0] = (byte)(0x80 | (result[0] & 0x3F));
        return result;
    }
}
