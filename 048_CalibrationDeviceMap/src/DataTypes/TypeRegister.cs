namespace Calibration.DeviceMap.DataTypes
{
    /// <summary>
    /// Назначение регистра; the names are also the names of the case's parameter nodes.
    /// </summary>
    public enum TypeRegister
    {
        DefaultValue,
        Equal
    }
}
