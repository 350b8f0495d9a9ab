namespace CalibrationCaseCommon.Model.GridModel
{
    /// <summary>
    /// Holds a namespace that the calibration cases import; none of its types is used by them.
    /// </summary>
    internal static class ModelGridModelNamespace
    {
    }
}
