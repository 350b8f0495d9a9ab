/*
 * Extends the shared grid view model so that each finished calibration ends with an operator
 * instruction in the case log. After the base reset-all or write handling runs, it logs an
 * end-of-calibration text chosen by CalibrationCaseType. A reset additionally logs a reset notice.
 * The logger comes from the UI interface supplied to the constructor.
 */
using CalibrationCaseCommon.Extensions;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.Model.GridModel.CellValueContainer;
using CalibrationCaseCommon.Models.Interfaces.KeyboardHandler;
using CalibrationCaseCommon.Services.DialogService;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseMx210.Properties;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Grid;

namespace CalibrationCaseMx210.ViewModels.RowViewModels
{
    [POCOViewModel]
    public class Mx210GridViewModel : GridViewModel
    {
        /// <summary>
        /// Must be non-null, because every notification below writes through its CaseLogger.
        /// </summary>
        protected readonly ICalibrationCaseUi UiInteraction;
        public Mx210GridViewModel(ICalibrationCaseUi uiInteraction)
        {
            UiInteraction = uiInteraction;
        }

        protected override void OnAllCalibrationReset()
        {
            // The base reset runs first, then the end instruction, then the reset notice, so the
            // log shows the end text before the reset message.
            base.OnAllCalibrationReset();
            CalibrationEndNotification();
            UiInteraction.CaseLogger.PushMessage(InstructionResources.LogResetAllcalibrationMessage
                , TypeCaseLog.Calculat, TypeCaseLogMessage.User);
        }

        protected override void OnCalibrationWrite()
        {
            // The end instruction is logged only after the base write handling returns normally.
            base.OnCalibrationWrite();
            CalibrationEndNotification();
        }

        private void CalibrationEndNotification()
        {
            // Matches the same case-type strings the rows test, with "Manually" equal to
            // CalibrationCaseRejimCaseEnum.Manually.ToString(). Any other value, including null,
            // logs nothing.
            switch (CalibrationCaseType)
            {
                case "ReferenceSignal":
                    UiInteraction.CaseLogger.PushMessage(InstructionResources.EndCalibrationMessageRs
                        , TypeCaseLog.Instruction, TypeCaseLogMessage.User);
                    break;
                case "MeasurementMeans":
                    UiInteraction.CaseLogger.PushMessage(InstructionResources.EndCalibrationMessageMm
                        , TypeCaseLog.Instruction, TypeCaseLogMessage.User);
                    break;
                case "Manually":
                    UiInteraction.CaseLogger.PushMessage(InstructionResources.EndCalibrationMessageMan
                        , TypeCaseLog.Instruction, TypeCaseLogMessage.User);
                    break;
            }
            
        }
    }
}
