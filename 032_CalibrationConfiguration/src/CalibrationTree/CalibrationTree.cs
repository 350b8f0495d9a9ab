namespace Calibration.Configuration.CalibrationTree
{
    /// <summary>
    /// Calibration data of a device catalog, as ICalibrationTreeProvider deserializes it and
    /// ICalibrationTreeValidator checks it. No member of it is used in this code base.
    /// </summary>
    public class CalibrationTree
    {
    }
}
