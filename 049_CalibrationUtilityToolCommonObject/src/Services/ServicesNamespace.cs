namespace CalibrationUtilityTool.CommonObject.Services
{
    /// <summary>
    /// Holds the namespace that the calibration cases import; none of its types is used by them.
    /// </summary>
    internal static class ServicesNamespace
    {
    }
}
