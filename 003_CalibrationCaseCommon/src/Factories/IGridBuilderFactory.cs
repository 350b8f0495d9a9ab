/*
 * Creates a GridBuilder from a calibration description and exposes the UI interaction object
 * alongside it.
 */
using CalibrationCaseCommon.Builders;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;

namespace CalibrationCaseCommon.Factories
{
    public interface IGridBuilderFactory
    {
        ICalibrationCaseUi UiInteraction { get; }

        GridBuilder GetInstance(ICalibrationDescription parameter);
    }
}
