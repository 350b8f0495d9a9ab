namespace CalibrationUtilityTool.CommonResources.Utils.Invoke
{
    /// <summary>
    /// Holds the namespace that the manual grid imports; none of its types is used by it.
    /// </summary>
    internal static class InvokeNamespace
    {
    }
}
