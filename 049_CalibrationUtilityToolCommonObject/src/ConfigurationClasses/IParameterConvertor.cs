namespace CalibrationUtilityTool.CommonObject.ConfigurationClasses
{
    /// <summary>
    /// Converts a calibration case parameter into a parameter of the device communication.
    /// </summary>
    public interface IParameterConvertor
    {
        Parameter Convert(Calibration.Configuration.TreeNodes.Parameter parameter);
    }
}
