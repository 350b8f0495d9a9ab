namespace CalibrationUtilityTool.CommonObject
{
    /// <summary>
    /// Методика калибровки; the names are the case types stored in a calibration case.
    /// </summary>
    public enum CalibrationCaseRejimCaseEnum
    {
        ReferenceSignal,
        MeasurementMeans,
        Manually
    }
}
