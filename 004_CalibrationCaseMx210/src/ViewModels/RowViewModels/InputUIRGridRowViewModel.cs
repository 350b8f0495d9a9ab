/*
 * Drives one input-grid row that carries K and B coefficients for one or more indexed calibration
 * parameter sets. The parent grid's CalibrationCaseType decides between a manual instruction and
 * an automatic one. The automatic instruction is filled with the instruction value, unit and index
 * of the lowest-indexed unfixed checkpoint. The display string and the calculation log both
 * include only the coefficients marked visible. The display string shows raw values, while the log
 * rounds them to CalibValueSignificantDigits.
 */
using System.Collections.Generic;
using System.Linq;
using Calibration.Configuration.TreeNodes;
using CalibrationCalculation.Interfaces;
using CalibrationCaseCommon.Extensions;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.Properties;
using CalibrationUtilityTool.CommonObject;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.RowViewModels
{
    [POCOViewModel]
    public class InputUIRGridRowViewModel : InputGridRowViewModel
    {
        /// <summary>
        /// Forwards every argument, including the calibrations list, to the shared input-row base
        /// unchanged.
        /// </summary>
        public InputUIRGridRowViewModel(int number, IList<Parameter> genericParameters,
            IList<Parameter> valueParameters, IList<CalibrationViewModel> calibrations,
            IList<CheckPointViewModel> checkPoints,
            Device device,
            ICalibrationCaseUi uiInteraction,
            ICalibrationCalculation calcAlgorithm)
            :base(number, genericParameters, valueParameters, calibrations, checkPoints, device, uiInteraction, calcAlgorithm)
        {
        }

        public override void GiveSignalNotification()
        {
            // A parent that is null or not a GridViewModel gives null here, which does not equal
            // "Manually", so the automatic branch is taken.
            if ((ParentViewModel as GridViewModel)?.CalibrationCaseType != CalibrationCaseRejimCaseEnum.Manually.ToString())
            {
                // Picks the next checkpoint to drive. For example, with Index 1 fixed and Index 2
                // and 3 unfixed, point is Index 2. When all are fixed, nothing is logged.
                var point = CheckPoints.Where(e => !e.Fixed).OrderBy(p=>p.Index).FirstOrDefault();
                if (point != null)
                {
                    switch ((ParentViewModel as GridViewModel)?.CalibrationCaseType)
                    {
                        case "ReferenceSignal":
                            var pRs = InstructionResources.GiveSignalMessageRs;
                            // InstructionValue, Unit and Index become format arguments 0, 1 and 2
                            // of the resource template.
                            UiInteraction.CaseLogger.PushMessage(string.Format(pRs, point.InstructionValue, point.Unit, point.Index),
                                CalibrationCaseCommon.Logging.TypeCaseLog.Instruction,
                                CalibrationCaseCommon.Logging.TypeCaseLogMessage.User);
                            break;
                        case "MeasurementMeans":
                            var pMm = InstructionResources.GiveSignalMessageMm;
                            UiInteraction.CaseLogger.PushMessage(string.Format(pMm,
                                point.InstructionValue, point.Unit, point.Index),
                                CalibrationCaseCommon.Logging.TypeCaseLog.Instruction,
                                CalibrationCaseCommon.Logging.TypeCaseLogMessage.User);
                            break;
                        // Any other case-type string logs no instruction.
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Manual mode ignores checkpoints and logs a fixed text.
                var pMan = InstructionResources.GiveSignalMessageMan;
                UiInteraction.CaseLogger.PushMessage(pMan,
                    CalibrationCaseCommon.Logging.TypeCaseLog.Instruction,
                    CalibrationCaseCommon.Logging.TypeCaseLogMessage.User);
            }
        }

        /// <summary>
        /// idx is 1-based: idx 1 reads CalibrationParameters[0], and idx 0 throws. If K is visible
        /// with 1.02 and B is hidden, the result is "K=1.02". If both are hidden, the result is an
        /// empty string.
        /// </summary>
        protected override string GetCalibrationParametersValueStringPresent(int idx)
        {
            List<string> collectres = new List<string>();
            if (CalibrationParameters[idx - 1].K.IsVisible)
            {
                // Values are shown unrounded here, unlike in the calculation log.
                collectres.Add(string.Format($"K={CalibrationParameters[idx - 1].K.ValueNotNullable}"));
            }

            if (CalibrationParameters[idx - 1].B.IsVisible)
            {
                collectres.Add(string.Format($"B={CalibrationParameters[idx - 1].B.ValueNotNullable}"));
            }

            return string.Join(", ", collectres);
        }

        protected override void CalibrationCalcNotification()
        {
            // Builds one line per visible coefficient across all parameter sets, in set order with
            // K before B, each tagged with the set's own Index. For example, sets 1 and 2 with
            // everything visible give K[1], B[1], K[2], B[2].
            var collect = new List<string>();
            foreach (var cal in CalibrationParameters)
            {
                if (cal.K.IsVisible)
                {
                    collect.Add(string.Format(
                        InstructionResources.LogCalculateCoefMessage, "K", $"[{cal.Index}]",
                        Number,
                        cal.K.ValueNotNullable.RoundToSignificantDigits(
                            CalibrationCaseCommon.Extensions.Extensions.CalibValueSignificantDigits)));
                }

                if (cal.B.IsVisible)
                {
                    collect.Add(string.Format(
                        InstructionResources.LogCalculateCoefMessage,"B", $"[{cal.Index}]",
                        Number,
                        cal.B.ValueNotNullable.RoundToSignificantDigits(
                            CalibrationCaseCommon.Extensions.Extensions.CalibValueSignificantDigits)));
                }
            }
            
            // All lines go out as a single newline-joined log entry. If no coefficient is visible,
            // an empty message is still pushed.
            UiInteraction.CaseLogger.PushMessage(string.Join("\n", collect),
                CalibrationCaseCommon.Logging.TypeCaseLog.Calculat,
                CalibrationCaseCommon.Logging.TypeCaseLogMessage.User);
        }
    }
}
