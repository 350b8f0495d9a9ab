/*
 * Read-only description of one calibration, passed to IGridBuilderFactory.GetInstance: title, I/O
 * direction, parameter and case name.
 */
using Calibration.Configuration.TreeNodes;

namespace CalibrationCaseCommon.ViewModels.ToolbarGridViewModels
{
    public interface ICalibrationDescription
    {
        string Title { get; }
        TypeDirectionIO Direction { get; }
        string CalibrationParameter { get; }

        string CalibrationCase { get; }
    }
}
