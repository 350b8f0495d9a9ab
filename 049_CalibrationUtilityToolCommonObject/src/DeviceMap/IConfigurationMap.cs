namespace CalibrationUtilityTool.CommonObject.DeviceMap
{
    /// <summary>
    /// Карта устройств прибора; a calibration case module casts it to its own map type.
    /// </summary>
    public interface IConfigurationMap
    {
    }
}
