/*
 * Drives one input-grid row whose only displayed calibration value is ∆, which is the B
 * coefficient of the first calibration parameter set. It formats ∆ for display and writes a log
 * entry with it after a calculation. It also pushes an operator instruction whose text depends on
 * the parent grid's CalibrationCaseType string. No calibrations list is passed to the shared
 * input-row base; the other constructor arguments are forwarded unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Calibration.Configuration.TreeNodes;
using CalibrationCaseCommon.Model.GridModel;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationUtilityTool.CommonObject;
using DevExpress.Mvvm.DataAnnotations;
using CalibrationCalculation.Interfaces;
using CalibrationCaseCommon.Extensions;
using CalibrationCaseCommon.Interface;
using CalibrationCaseMx210.Properties;


namespace CalibrationCaseMx210.ViewModels.RowViewModels
{
    [POCOViewModel]
    public class InputTCJGridRowViewModel : InputGridRowViewModel
    {
        /// <summary>
        /// Passes null in the base constructor's calibrations slot, so this row is built only from
        /// parameters, checkpoints, device, UI and algorithm.
        /// </summary>
        public InputTCJGridRowViewModel(int number, IList<Parameter> genericParameters,
            IList<Parameter> valueParameters,   
            IList<CheckPointViewModel> checkPoints,
            Device device,
            ICalibrationCaseUi uiInteraction,
            ICalibrationCalculation calcAlgorithm)
            :base(number, genericParameters, valueParameters, null, checkPoints, device, uiInteraction, calcAlgorithm)
        {
        }

        protected override string GetCalibrationParametersValueStringPresent(int idx)
        {
            // The incoming index is overwritten, so every caller gets the first set's B: idx 3
            // still reads CalibrationParameters[0]. At least one parameter set must exist or the
            // indexer throws.
            idx = 0;
            return
                $"∆={CalibrationParameters[idx].B.ValueNotNullable.RoundToSignificantDigits(CalibrationCaseCommon.Extensions.Extensions.CalibValueSignificantDigits)}";
        }

        protected override void CalibrationCalcNotification()
        {
            // Formats the shared coefficient-log template with the name "∆", an empty index text,
            // the row Number and the first B rounded to CalibValueSignificantDigits. First()
            // throws if there are no parameter sets.
            UiInteraction.CaseLogger.PushMessage(string.Format(
                InstructionResources.LogCalculateCoefMessage, "∆", "", Number,
                CalibrationParameters.First().B.ValueNotNullable.RoundToSignificantDigits(
                    CalibrationCaseCommon.Extensions.Extensions.CalibValueSignificantDigits)),
                CalibrationCaseCommon.Logging.TypeCaseLog.Calculat,
                CalibrationCaseCommon.Logging.TypeCaseLogMessage.User);
        }

        public override void GiveSignalNotification()
        {
            // If the parent is missing or is not a GridViewModel, the ?. yields null, which
            // differs from "Manually", so the automatic branch runs.
            if ((ParentViewModel as GridViewModel)?.CalibrationCaseType != CalibrationCaseRejimCaseEnum.Manually.ToString())
            {
                // The unfixed checkpoint with the lowest Index acts only as a gate here: once
                // every checkpoint is Fixed, no instruction is logged.
                var point = CheckPoints.Where(e => !e.Fixed).OrderBy(p=>p.Index).FirstOrDefault();
                if (point != null)
                {
                    // Case types other than the two named strings fall to default and log nothing.
                    switch ((ParentViewModel as GridViewModel)?.CalibrationCaseType)
                    {
                        case "ReferenceSignal":
                            // The message is pushed unformatted, so no checkpoint value, unit or
                            // index is inserted.
                            var strTcjRs = InstructionResources.GiveSignalMessageTcjRs;
                            UiInteraction.CaseLogger.PushMessage(strTcjRs, CalibrationCaseCommon.Logging.TypeCaseLog.Instruction,
                                CalibrationCaseCommon.Logging.TypeCaseLogMessage.User);
                            break;
                        case "MeasurementMeans":
                            var pMm = InstructionResources.GiveSignalMessageTcjMm;
                            UiInteraction.CaseLogger.PushMessage(pMm, CalibrationCaseCommon.Logging.TypeCaseLog.Instruction,
                                CalibrationCaseCommon.Logging.TypeCaseLogMessage.User);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // In manual mode the message is logged whether or not unfixed checkpoints remain.
                var pMan = InstructionResources.GiveSignalMessageTcjMan;
                UiInteraction.CaseLogger.PushMessage(pMan, CalibrationCaseCommon.Logging.TypeCaseLog.Instruction,
                    CalibrationCaseCommon.Logging.TypeCaseLogMessage.User);
            }
            
        }
    }
}
