/*
 * Abstract base for output rows that passes every constructor argument unchanged to
 * Mx200GridRowViewModel and adds no members of its own.
 */
using System.Collections.Generic;
using CalibrationCalculation.Interfaces;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.Config;
using Calibration.Configuration.TreeNodes;

namespace CalibrationCaseMx210.ViewModels.RowViewModels
{
    [DevExpress.Mvvm.DataAnnotations.POCOViewModel]
    public abstract class OutputGridRowViewModel : Mx200GridRowViewModel
    {
        /// <summary>
        /// Protected, so only derived row types construct it. The parameter lists, calibrations,
        /// check points, device and calculation algorithm all go straight to the base.
        /// </summary>
        protected OutputGridRowViewModel(int number, IList<Parameter> genericParameters, IList<Parameter> valueParameters,
            IList<CalibrationViewModel> calibrations, IList<CheckPointViewModel> checkPoints, Device device, ICalibrationCaseUi uiInteraction,
            ICalibrationCalculation calcAlgorithm)
            : base(number, genericParameters, valueParameters, calibrations, checkPoints, device, uiInteraction, calcAlgorithm)
        {
        }
        
    }
}
