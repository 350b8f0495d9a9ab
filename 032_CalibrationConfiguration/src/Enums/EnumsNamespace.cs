namespace Calibration.Configuration.Enums
{
    /// <summary>
    /// Holds the namespace that the case editor (CalibrationCaseToolMx210) imports; the enums
    /// it names (ConfigValueType, TypeScenario) live in Calibration.Configuration.DataTypes.
    /// </summary>
    internal static class EnumsNamespace
    {
    }
}
