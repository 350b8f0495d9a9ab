namespace CalibrationUtilityTool.CommonResources.CustomMessageBox
{
    /// <summary>
    /// Служба окон сообщений стенда; the calibration cases only pass it on.
    /// </summary>
    public interface ICustomMessageBoxService
    {
    }
}
