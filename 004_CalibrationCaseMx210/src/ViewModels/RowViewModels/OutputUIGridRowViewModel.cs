/*
 * Drives one output-grid row: in automatic modes it sets the output signal to the next unfixed
 * checkpoint's instruction value. It also logs an instruction for the MeasurementMeans case type.
 * The mode is read from the parent GridViewModel's CalibrationCaseType, and manual mode only logs
 * a fixed instruction. K and B coefficients per parameter set are shown and logged only when
 * visible. Display values are raw, and logged values are rounded to CalibValueSignificantDigits.
 */
using System.Collections.Generic;
using System.Linq;
using CalibrationCalculation.Interfaces;
using Calibration.Configuration.TreeNodes;
using CalibrationCaseCommon.Extensions;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseMx210.Properties;
using CalibrationUtilityTool.CommonObject;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.RowViewModels
{
    [POCOViewModel]
    public class OutputUIGridRowViewModel : OutputGridRowViewModel
    {
        /// <summary>
        /// Forwards every argument unchanged to the shared output-row base.
        /// </summary>
        public OutputUIGridRowViewModel(int number, IList<Parameter> genericParameters,
            IList<Parameter> valueParameters, IList<CalibrationViewModel> calibrations,
            IList<CheckPointViewModel> checkPoints,
            Device device,
            ICalibrationCaseUi uiInteraction,
            ICalibrationCalculation calcAlgorithm)
            : base(number, genericParameters, valueParameters, calibrations, checkPoints, device, uiInteraction,
                calcAlgorithm)
        {
        }

        public override void GiveSignalNotification()
        {
            // A missing or non-GridViewModel parent yields null, which is treated as a non-manual
            // mode.
            if ((ParentViewModel as GridViewModel)?.CalibrationCaseType != CalibrationCaseRejimCaseEnum.Manually.ToString())
            {
                // Takes the unfixed checkpoint with the lowest Index. If every checkpoint is
                // Fixed, no signal is set and nothing is logged.
                var point =
                    CheckPoints.Where(e => !e.Fixed).OrderBy(p=>p.Index).FirstOrDefault();
                if (point != null)
                {
                    // A null InstructionValue sets the signal to 0. The signal is set before the
                    // switch, so it is applied for every non-manual case type, including
                    // unrecognised ones.
                    SetSignal(point.InstructionValue ?? 0);
                    switch ((ParentViewModel as GridViewModel)?.CalibrationCaseType)
                    {
                        // In ReferenceSignal mode only the signal is set, and no instruction is
                        // logged.
                        case "ReferenceSignal":
                            break;
                        case "MeasurementMeans":
                            var smm = InstructionResources.GiveSignalMessageOutMm;
                            // InstructionValue, Unit and Index become format arguments 0, 1 and 2
                            // of the template.
                            UiInteraction.CaseLogger.PushMessage(string.Format(smm, point.InstructionValue, point.Unit, point.Index)
                                , TypeCaseLog.Instruction, TypeCaseLogMessage.User);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // Manual mode sets no signal and logs the same manual text the input row uses.
                var s = InstructionResources.GiveSignalMessageMan;
                UiInteraction.CaseLogger.PushMessage(s, TypeCaseLog.Instruction,
                    TypeCaseLogMessage.User);
            }
        }

        /// <summary>
        /// idx is 1-based: idx 1 reads CalibrationParameters[0], and idx 0 throws. If neither
        /// coefficient is visible, the result is an empty string. For example, with both visible, K
        /// 1.5 and B 0.2 give "K=1.5, B=0.2".
        /// </summary>
        protected override string GetCalibrationParametersValueStringPresent(int idx)
        {
            List<string> collectres = new List<string>();
            if (CalibrationParameters[idx - 1].K.IsVisible)
            {
                collectres.Add(string.Format($"K={CalibrationParameters[idx - 1].K.ValueNotNullable}"));
            }

            if (CalibrationParameters[idx - 1].B.IsVisible)
            {
                collectres.Add(string.Format($"B={CalibrationParameters[idx - 1].B.ValueNotNullable}"));
            }
            
            return string.Join(", ",collectres);
        }

        protected override void CalibrationCalcNotification()
        {
            // Adds one rounded line per visible K or B, tagged with the parameter set's Index, in
            // set order with K before B.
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
                        InstructionResources.LogCalculateCoefMessage, "B", $"[{cal.Index}]",
                        Number,
                        cal.B.ValueNotNullable.RoundToSignificantDigits(
                            CalibrationCaseCommon.Extensions.Extensions.CalibValueSignificantDigits)));
                }
            }

            // Pushes all lines as one newline-joined entry, which is empty when nothing is
            // visible.
            UiInteraction.CaseLogger.PushMessage(string.Join("\n", collect),
                TypeCaseLog.Calculat, TypeCaseLogMessage.User);
        }
    }
}
