/*
 * These classes turn calibration grid events into instruction and log messages sent to
 * UiInteraction.CaseLogger. Mx210GridViewModel handles grid-wide events. After the base reset or
 * write runs, it logs an end-of-calibration message chosen by CalibrationCaseType.
 * InputGridRowViewModel handles row events, such as a check point being fixed or reset, a
 * coefficient being written, or a write failing. After a point changes it calls
 * GiveSignalNotification to prompt for the next signal. The two concrete rows override that prompt
 * and the way coefficients are formatted. A row reads its mode from ParentViewModel cast to
 * GridViewModel, so a row without such a parent gets no mode-specific prompt.
 */
using Calibration.Configuration.TreeNodes;
using CalibrationCalculation.Interfaces;
using CalibrationUtilityTool.CommonObject;
using CalibrationCaseCommon.Extensions;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseMx210.Properties;
using DevExpress.Mvvm.DataAnnotations;
using System.Collections.Generic;
using System.Linq;

namespace CalibrationCaseMx210.ViewModels.RowViewModels
{
    using Extensions = CalibrationCaseCommon.Extensions.Extensions;

    /// <summary>
    ///     ViewModel основного грида окна калибровки
    /// </summary>
    [POCOViewModel]
    public class Mx210GridViewModel : GridViewModel
    {
        /// <summary>
        /// Source of the CaseLogger behind every notification in these classes; it is set once in
        /// the constructor.
        /// </summary>
        protected readonly ICalibrationCaseUi UiInteraction;

        public Mx210GridViewModel(ICalibrationCaseUi uiInteraction)
        {
            UiInteraction = uiInteraction;
        }

        /// <summary>
        /// The base reset runs first, then the end-of-calibration message is logged, and the reset
        /// message comes last.
        /// </summary>
        protected override void OnAllCalibrationReset()
        {
            base.OnAllCalibrationReset();
            CalibrationEndNotification();
            UiInteraction.CaseLogger.PushMessage(InstructionResources.LogResetAllcalibrationMessage, TypeCaseLog.Common);
        }

        protected override void OnCalibrationWrite()
        {
            base.OnCalibrationWrite();
            CalibrationEndNotification();
        }

        /// <summary>
        /// Only the three mode strings below produce a message; any other value, null included,
        /// logs nothing.
        /// </summary>
        private void CalibrationEndNotification()
        {
            switch (CalibrationCaseType)
            {
                case "ReferenceSignal":
                    UiInteraction.CaseLogger.PushMessage(InstructionResources.EndCalibrationMessageRs, TypeCaseLog.Information);
                    break;
                case "MeasurementMeans":
                    UiInteraction.CaseLogger.PushMessage(InstructionResources.EndCalibrationMessageMm, TypeCaseLog.Information);
                    break;
                case "Manually":
                    UiInteraction.CaseLogger.PushMessage(InstructionResources.EndCalibrationMessageMan, TypeCaseLog.Information);
                    break;
            }
        }
    }

    /// <summary>
    ///     ViewModel строки параметров грида окна калибровки с индикацией термоэлектрического преобразователя
    /// </summary>
    [POCOViewModel]
    public class InputTCJGridRowViewModel : InputGridRowViewModel
    {
        /// <summary>
        /// Passes null as the calibrations argument, where InputUIRGridRowViewModel passes its own
        /// list.
        /// </summary>
        public InputTCJGridRowViewModel(int number, IList<Parameter> genericParameters, IList<Parameter> valueParameters,
            IList<CheckPointViewModel> checkPoints, Device device, ICalibrationCaseUi uiInteraction, ICalibrationCalculation calcAlgorithm)
            : base(number, genericParameters, valueParameters, null, checkPoints, device, uiInteraction, calcAlgorithm)
        {
        }

        /// <summary>
        /// Shows a single correction, ∆, taken from the first calibration parameter's B and rounded
        /// to CalibValueSignificantDigits.
        /// </summary>
        protected override string GetCalibrationParametersValueStringPresent(int idx)
        {
            // idx is overwritten, so any idx (for example 3) still reads CalibrationParameters[0];
            // the list must hold at least one entry.
            idx = 0;
            return $"∆={CalibrationParameters[idx].B.ValueNotNullable.RoundToSignificantDigits(Extensions.CalibValueSignificantDigits)}";
        }

        protected override void CalibrationCalcNotification()
        {
            // The empty string fills the index slot that InputUIRGridRowViewModel fills with
            // "[Index]". First() throws if CalibrationParameters is empty.
            UiInteraction.CaseLogger.PushMessage($"{string.Format(InstructionResources.LogCalculateCoefMessage, @"∆", "", Number, CalibrationParameters.First().B.ValueNotNullable.RoundToSignificantDigits(Extensions.CalibValueSignificantDigits))}");
        }

        /// <summary>
        /// In modes other than Manually, a fixed prompt text is logged only while some check point
        /// is still unfixed. In Manually mode the prompt is logged without checking any points.
        /// </summary>
        public override void GiveSignalNotification()
        {
            if ((ParentViewModel as GridViewModel)?.CalibrationCaseType != "Manually")
            {
                // Here the point serves only as a guard; unlike the UIR row, none of its values go
                // into the message.
                var checkedPoint = CheckPoints.Where(e => !e.Fixed).OrderBy(p => p.Index).FirstOrDefault();
                if (checkedPoint == null)
                    return;

                switch ((ParentViewModel as GridViewModel)?.CalibrationCaseType)
                {
                    case "ReferenceSignal":
                        {
                            UiInteraction.CaseLogger.PushMessage(InstructionResources.GiveSignalMessageTcjRs, TypeCaseLog.Information);
                            break;
                        }
                    case "MeasurementMeans":
                        {
                            UiInteraction.CaseLogger.PushMessage(InstructionResources.GiveSignalMessageTcjMm,
                                TypeCaseLog.Information);
                            break;
                        }
                }
            }
            else
            {
                UiInteraction.CaseLogger.PushMessage(InstructionResources.GiveSignalMessageTcjMan, TypeCaseLog.Information);
            }
        }
    }

    /// <summary>
    ///     ViewModel строки параметров грида окна калибровки с индикацией напряжения постоянного тока
    /// </summary>
    [POCOViewModel]
    public class InputUIRGridRowViewModel : InputGridRowViewModel
    {
        public InputUIRGridRowViewModel(int number, IList<Parameter> genericParameters, IList<Parameter> valueParameters,
            IList<CalibrationViewModel> calibrations, IList<CheckPointViewModel> checkPoints, Device device, ICalibrationCaseUi uiInteraction, ICalibrationCalculation calcAlgorithm)
            : base(number, genericParameters, valueParameters, calibrations, checkPoints, device, uiInteraction, calcAlgorithm)
        {
        }

        /// <summary>
        /// Outside Manually mode, prompts for the unfixed check point with the lowest Index. For
        /// example, with points 1 and 2 fixed and point 3 not, the message carries point 3's
        /// instruction value, unit and index. Once every point is fixed, nothing is logged.
        /// </summary>
        public override void GiveSignalNotification()
        {
            if ((ParentViewModel as GridViewModel)?.CalibrationCaseType != "Manually")
            {
                var checkedPoint = CheckPoints.Where(e => !e.Fixed).OrderBy(p => p.Index).FirstOrDefault();
                if (checkedPoint == null)
                    return;

                switch ((ParentViewModel as GridViewModel)?.CalibrationCaseType)
                {
                    case "ReferenceSignal":
                        {
                            var message = InstructionResources.GiveSignalMessageRs;
                            UiInteraction.CaseLogger.PushMessage(string.Format(message, checkedPoint.InstructionValue, checkedPoint.Unit, checkedPoint.Index),
                                TypeCaseLog.Information);
                            break;
                        }
                    case "MeasurementMeans":
                        {
                            var message = InstructionResources.GiveSignalMessageMm;

                            UiInteraction.CaseLogger.PushMessage(
                                string.Format(message, checkedPoint.InstructionValue, checkedPoint.Unit, checkedPoint.Index), TypeCaseLog.Information);
                            break;
                        }
                }
            }
            else
            {
                var message = InstructionResources.GiveSignalMessageMan;
                UiInteraction.CaseLogger.PushMessage(message, TypeCaseLog.Information);
            }
        }

        /// <summary>
        /// idx is 1-based, so idx 1 reads CalibrationParameters[0]. Only visible coefficients are
        /// listed and the values are not rounded. With neither K nor B visible the result is an
        /// empty string.
        /// </summary>
        protected override string GetCalibrationParametersValueStringPresent(int idx)
        {
            var coeffParameters = new List<string>();
            if (CalibrationParameters[idx - 1].K.IsVisible)
                coeffParameters.Add($"K={CalibrationParameters[idx - 1].K.ValueNotNullable}");
            if (CalibrationParameters[idx - 1].B.IsVisible)
                coeffParameters.Add($"B={CalibrationParameters[idx - 1].B.ValueNotNullable}");

            return string.Join(", ", coeffParameters);
        }

        /// <summary>
        /// Builds one line per visible coefficient of each calibration and joins them into a single
        /// newline-separated log message. For example, two calibrations that each show K and B give
        /// four lines. Each line holds the coefficient name, "[Index]", the row Number and the
        /// value rounded to CalibValueSignificantDigits.
        /// </summary>
        protected override void CalibrationCalcNotification()
        {
            var calcResultMessages = new List<string>();

            foreach (var calibration in CalibrationParameters)
            {
                if (calibration.K.IsVisible)
                {
                    calcResultMessages.Add(string.Format(InstructionResources.LogCalculateCoefMessage, "K", $"[{calibration.Index}]", Number,
                        calibration.K.ValueNotNullable.RoundToSignificantDigits(Extensions.CalibValueSignificantDigits)));
                }

                if (calibration.B.IsVisible)
                {
                    calcResultMessages.Add(string.Format(InstructionResources.LogCalculateCoefMessage, "B", $"[{calibration.Index}]", Number,
                        calibration.B.ValueNotNullable.RoundToSignificantDigits(Extensions.CalibValueSignificantDigits)));
                }
            }

            UiInteraction.CaseLogger.PushMessage(string.Join("\n", calcResultMessages));
        }
    }

    /// <summary>
    ///     ViewModel строки параметров грида окна калибровки
    /// </summary>
    [POCOViewModel]
    public abstract class InputGridRowViewModel : Mx200GridRowViewModel
    {
        protected InputGridRowViewModel(int number, IList<Parameter> genericParameters, IList<Parameter> valueParameters,
            IList<CalibrationViewModel> calibrations, IList<CheckPointViewModel> checkPoints, Device device, ICalibrationCaseUi uiInteraction, ICalibrationCalculation calcAlgorithm)
            : base(number, genericParameters, valueParameters, calibrations, checkPoints, device, uiInteraction, calcAlgorithm)
        {
        }

        /// <summary>
        /// First either the all-fixed message or the next signal prompt is logged, and then, in
        /// some modes, the fixed value. checkPoint is null when no point has Index idx, and the
        /// null-conditional calls then put empty values into the message.
        /// </summary>
        protected override void FixedChekpointNotification(int idx)
        {
            var checkPoint = CheckPoints.FirstOrDefault(e => e.Index == idx);
            // All returns true for an empty CheckPoints list, so a row with no points logs the
            // all-fixed message.
            if (CheckPoints.All(e => e.Fixed))
            {
                UiInteraction.CaseLogger.PushMessage(InstructionResources.AllCheckPointsFixedMessage, TypeCaseLog.Information);
            }
            else
            {
                GiveSignalNotification();
            }

            // Only reference-signal and measurement-means modes record the fixed value, with the
            // point shown as idx (the check point's 1-based Index).
            switch ((ParentViewModel as GridViewModel)?.CalibrationCaseType)
            {
                case "ReferenceSignal":
                case "MeasurementMeans":
                    {
                        // The device value is rounded to ValueSignificantDigits, a different
                        // precision from the one used for coefficients.
                        UiInteraction.CaseLogger.PushMessage($"{string.Format(InstructionResources.LogFixedCheckPointMessage, idx, checkPoint?.DeviceValue?.RoundToSignificantDigits(Extensions.ValueSignificantDigits), checkPoint?.Unit)}");
                        break;
                    }
            }
        }

        /// <summary>
        /// The prompt for the next signal is logged before the reset record, which carries the
        /// point idx and the row Number.
        /// </summary>
        protected override void ChekpointResetNotification(int idx)
        {
            GiveSignalNotification();
            UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogResetCheckPointMessage, idx, Number));
        }

        protected override void CalibrationResetNotification()
        {
            // The base runs first, so the prompt that follows reflects the state the base reset
            // leaves behind.
            base.CalibrationResetNotification();
            GiveSignalNotification();
            UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogResetAllCheckPointMessage, Number));
        }

        protected override void CalibrationWrittenFailNotification(int idx)
        {
            // The text comes from the subclass override: the TCJ row ignores idx, and the UIR row
            // treats it as a 1-based position.
            var coeffs = GetCalibrationParametersValueStringPresent(idx);
            UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogSetCoefficientDeviceFailMessage, coeffs));
        }

        protected override void CalibrationWrittenNotification(int idx)
        {
            var coeffs = GetCalibrationParametersValueStringPresent(idx);
            UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogSetCoefficientDeviceMessage, coeffs));
        }
    }
}
