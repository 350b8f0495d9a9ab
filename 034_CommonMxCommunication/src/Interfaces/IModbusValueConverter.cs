namespace CommonMxCommunication.Interfaces
{
    /// <summary>
    /// Converts the raw bytes of a device value (little-endian, as read from the registers) to the
    /// configurer's value and back.
    /// </summary>
    public interface IModbusValueConverter
    {
        object Convert(byte[] rawValue);

        byte[] ConvertBack(object value);

        /// <summary>
        /// Converts a fresh reading, keeping what the old value carries beyond the raw bytes.
        /// </summary>
        object Update(byte[] rawValue, object oldValue);

        /// <summary>
        /// Name of the data type shown in the protocol table.
        /// </summary>
        string ValueType { get; }
    }
}
