using Calibration.Configuration.CalibrationTree;

namespace Calibration.Configuration
{
    /// <summary>
    /// Interface for provider of calibration data
    /// </summary>
    public interface ICalibrationTreeProvider
    {
        /// <summary>
        /// Deserializes file with catalog to the CalibrationTree
        /// </summary>
        /// <param name="catalogPath">Path to the catalog file</param>
        /// <returns>CalibrationTree for binded object</returns>
        CalibrationTree.CalibrationTree DeserializeCalibrationData(string catalogPath);

        /// <summary>
        /// Selects the device language used by the deserializer.
        /// </summary>
        /// <param name="language">Name of culture.</param>
        void SetDeviceLanguage(string language);
    }
}
