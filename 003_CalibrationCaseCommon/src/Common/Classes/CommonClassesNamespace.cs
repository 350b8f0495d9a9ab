namespace CalibrationCaseCommon.Common.Classes
{
    /// <summary>
    /// Holds a namespace that the calibration cases import; none of its types is used by them.
    /// </summary>
    internal static class CommonClassesNamespace
    {
    }
}
