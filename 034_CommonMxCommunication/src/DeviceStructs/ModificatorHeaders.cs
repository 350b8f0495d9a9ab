namespace CommonMxCommunication.DeviceStructs
{
    /// <summary>
    /// Modificator headers by the name the services use.
    /// </summary>
    public static class ModificatorHeaders
    {
        public const int Register = ModificatorsValues.ModbusRegister;
    }

    /// <summary>
    /// Header of the unit-of-measurement modificator; a dynamic-size header (bit 0x80 set), so the
    /// container reader takes its size from the stream. Its first byte is a UnitOfMeasurement.
    /// </summary>
    public static class NodeModificatorHeaders
    {
        public const int UnitOfMeasurementHeader = 0xA0;
    }

    /// <summary>
    /// Units of measurement that change how a value is shown.
    /// </summary>
    public enum UnitOfMeasurement
    {
        None = 0,
        Промилли = 1
    }
}
