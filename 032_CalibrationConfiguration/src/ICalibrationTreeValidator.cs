using Calibration.Configuration.CalibrationTree;

namespace Calibration.Configuration
{
    /// <summary>
    /// Interface for validation CalibrationTree
    /// </summary>
    public interface ICalibrationTreeValidator
    {
        /// <summary>
        /// Validates calibration tree.
        /// </summary>
        bool IsValid(CalibrationTree.CalibrationTree calibrationTree);
    }
}
