namespace CalibrationUtilityTool.CommonTools.DeviceDataExchange
{
    /// <summary>
    /// Holds the namespace that the output-channel rows import; none of its types is used by them.
    /// </summary>
    internal static class DeviceDataExchangeNamespace
    {
    }
}
