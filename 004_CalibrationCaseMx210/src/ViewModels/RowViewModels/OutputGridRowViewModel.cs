/*
 * Base for grid rows that drive an output signal during calibration, layered on
 * Mx200GridRowViewModel. The checkpoint, reset and write notification overrides push instruction
 * messages to the case logger. Several of them also prompt for the next signal through
 * GiveSignalNotification. SetSignal writes a value to the first value parameter carrying a
 * SignalOption. It blocks the caller while SetSignalPreset performs the async device write, and
 * marks the row suspended for that time. Restoring the generic preset first drives the output back
 * to zero.
 */
using Calibration.Configuration;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseMx210.Properties;
using CalibrationCalculation.Interfaces;
using Calibration.Configuration.TreeNodes;
using CalibrationUtilityTool.CommonObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Calibration.Configuration.NodeOptions;
using CalibrationCaseCommon.Properties;
using CalibrationCaseCommon.ViewModels.Utils;
using CalibrationUtilityTool.CommonResources.ViewModel;
using CalibrationUtilityTool.CommonTools.DeviceDataExchange;
using CalibrationUtilityTool.Config.Logging;
using CalibrationCaseCommon.Extensions;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.RowViewModels
{
    [POCOViewModel]
    public abstract class OutputGridRowViewModel : Mx200GridRowViewModel
    {
        protected OutputGridRowViewModel(int number, IList<Parameter> genericParameters, IList<Parameter> valueParameters, IList<CalibrationViewModel> calibrations, IList<CheckPointViewModel> checkPoints, Device device, ICalibrationCaseUi uiInteraction, ICalibrationCalculation calcAlgorithm) : base(number, genericParameters, valueParameters, calibrations, checkPoints, device, uiInteraction, calcAlgorithm)
        {
        }
        /// <summary>
        /// Метод для обработки зафиксированной контрольной точки
        /// </summary>
        /// <param name="idx">индекс контрольной точки</param>
        protected override void FixedChekpointNotification(int idx)
        {
            // The index lookup may find nothing. The null-conditional reads below then pass nulls,
            // which string.Format renders as empty text.
            var checkpoint = CheckPoints.FirstOrDefault(e => e.Index == idx);
            //Проверяем все ли контрольные точки зафиксированны
            if (CheckPoints.All(e => e.Fixed))
            {
                //Если да, то уведомляем пользователя через лог о начале вычисления калибровочных коэффициентов
                UiInteraction.CaseLogger.PushMessage(InstructionResources.AllCheckPointsFixedMessage, TypeCaseLog.ImportantInformationInstructions);
            }
            else
            {
                // Reached only while some checkpoint is still unfixed. An empty CheckPoints list
                // counts as all fixed, because All returns true when there are no elements.
                GiveSignalNotification();
            }
            // If the parent is missing or not a GridViewModel, the switch value is null and no
            // case runs. Only MeasurementMeans logs the fixed point, with its device value rounded
            // to the shared significant-digit count and its unit; Manually and ReferenceSignal log
            // nothing.
            switch ((this.ParentViewModel as GridViewModel)?.CalibrationCaseType )
            {
                 case "MeasurementMeans" :

                UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogFixedCheckPointMessage, idx, checkpoint?.DeviceValue?.RoundToSignificantDigits(CalibrationCaseCommon.Extensions.Extensions.ValueSignificantDigits), checkpoint?.Unit), TypeCaseLog.InformationCalibration);

                    break;
                case "Manually" :
                    break;
                case "ReferenceSignal" :
                    break;

            }
         
        }

        protected override Task<bool> RestoreGenericPreset()
        {
            // Zeroes the output synchronously, so this write has finished before the base restore
            // starts.
            SetSignal(0);
            return base.RestoreGenericPreset();
        }

        /// <summary>
        /// Метод обработки сброса выбранной контрольной точки
        /// </summary>
        /// <param name="idx">индекс контрольной точки</param>
        protected override void ChekpointResetNotification(int idx)
        {
            //Уведомляем пользователя через лог
            GiveSignalNotification();
            // The message carries both the checkpoint index and this row's Number.
            UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogResetCheckPointMessage, idx, Number), TypeCaseLog.InformationCalibration);
        }

        /// <summary>
        /// Метод обработки сброса калибровочных коэффициентов для выбранного вычислителя
        /// </summary>
        protected override void CalibrationResetNotification()
        {
            // The base reset handling runs first; the user is then prompted for a signal and the
            // reset is logged under this row's Number.
            base.CalibrationResetNotification();
            //Уведомляем пользователя через лог
            GiveSignalNotification();
            UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogResetAllCheckPointMessage, Number), TypeCaseLog.InformationCalibration);
        }

        /// <summary>
        /// Метод для обработки записи нового набора коэффициентов в прибор
        /// </summary>
        /// <param name="idx">индекс калибровочного коэффициента</param>
        protected override void CalibrationWrittenFailNotification(int idx)
        {
            // Formats the coefficients the same way as the success path below; only the resource
            // template differs.
            var calibrationValueStr = GetCalibrationParametersValueStringPresent(idx);
            //Уведомляем пользователя через лог
            UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogSetCoefficientDeviceFailMessage, calibrationValueStr), TypeCaseLog.InformationCalibration);
        }

        /// <summary>
        /// Метод для обработки записи нового набора коэффициентов в прибор
        /// </summary>
        /// <param name="idx">индекс калибровочного коэффициента</param>
        protected override void CalibrationWrittenNotification(int idx)
        {
            var calibrationValueStr = GetCalibrationParametersValueStringPresent(idx);
            //Уведомляем пользователя через лог
            UiInteraction.CaseLogger.PushMessage(string.Format(InstructionResources.LogSetCoefficientDeviceMessage, calibrationValueStr), TypeCaseLog.InformationCalibration);
        }

        /// <summary>
        /// Метод для задания сигнала на выходе
        /// </summary>
        /// <param name="value">значение сигнала</param>
        protected void SetSignal(double value)
        {
            // Holds the prior IsSuspend so the finally block can put it back. A row that was
            // already suspended stays suspended after the call.
            var suspend = false;
            try
            {
                suspend = IsSuspend;
                IsSuspend = true;
                System.Threading.Thread.Sleep(300); // Надо, чтобы не было подвисаний приложения
                // Task.Run puts the async write on the thread pool and .Result blocks until it
                // ends, so SetSignal returns only after the device write has finished. An
                // exception escaping the task would arrive wrapped in an AggregateException and be
                // logged by the catch below.
                var t = Task.Run(() => SetSignalPreset(value)).Result;
            }
            catch (Exception e)
            {
                JalmenexLogging.LogErrorException(GetType(), "SetSignal", "", e);
            }
            finally
            {
                IsSuspend = suspend;
            }
        }

        /// <summary>
        /// Returns false for a FailWriting or FailCommunication status, or for any exception; each
        /// of these is reported by a log entry and a user notification. Every other status counts
        /// as success.
        /// </summary>
        protected virtual async Task<bool> SetSignalPreset(double value)
        {
            try
            {
                // GetType is compared exactly, so an option whose type derives from SignalOption
                // does not select the parameter.
                var writeSignalParameter = ValueParameters.FirstOrDefault(e => e.Options.Any(o => o.GetType() == typeof(SignalOption)));
                // The target value is stored in the parameter's DefaultValue before the write and
                // remains there after the call.
                writeSignalParameter.DefaultValue = value;
                JalmenexLogging.LogTraceMessage(GetType(), "SetSignalPreset",
                                            $"{string.Join(",", new[] { writeSignalParameter }.Select(p => $"[{p.Name}={Convert.ToString(p.DefaultValue)}]"))}",
                                            CalibrationCaseCommon.Properties.Resources.LogSetPresets);
                // Only the signal parameter is written, passed as a one-element array.
                var writeResult = await Device.WriteParameters(new[] { writeSignalParameter });
                if (writeResult.Status == CalibrationUtilityTool.CommonObject.Communication.ReadWriteStatus.FailWriting ||
                    writeResult.Status == CalibrationUtilityTool.CommonObject.Communication.ReadWriteStatus.FailCommunication)
                {
                    // The failed parameter list goes both to the warning log and into the
                    // notification text.
                    JalmenexLogging.LogWarnMessage(GetType(), "SetSignalPreset", $"{writeResult.Status}|{writeResult.GetFailedParameterList()}",
                                               CalibrationCaseCommon.Properties.Resources.NotificationWritePresetParametersError);
                    UiInteraction.ShowNotification(new NotificationViewModel
                    (CalibrationCaseCommon.Properties.Resources.NotificationWriteParametersErrorTitle,
                     $"{CalibrationCaseCommon.Properties.Resources.NotificationWritePresetParametersError}:\n{writeResult.GetFailedParameterList()}", false));
                    return false;
                }
                JalmenexLogging.LogTraceMessage(GetType(), "SetSignalPreset", "Success", CalibrationCaseCommon.Properties.Resources.LogSetPresets);
                return true;
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(GetType(), "SetSignalPreset", "", ex);
                UiInteraction.ShowNotification(new NotificationViewModel
                (CalibrationCaseCommon.Properties.Resources.NotificationWriteParametersErrorTitle, CalibrationCaseCommon.Properties.Resources.NotificationWritePresetParametersError, false));
            }
            return false;
        }
    }
}
