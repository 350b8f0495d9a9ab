namespace Calibration.Configuration.ViewSettings
{
    /// <summary>
    /// Holds the namespace that the case editor (CalibrationCaseToolMx210) imports; the view
    /// settings it names (DesiredView) live in Calibration.Configuration.DataTypes.
    /// </summary>
    internal static class ViewSettingsNamespace
    {
    }
}
