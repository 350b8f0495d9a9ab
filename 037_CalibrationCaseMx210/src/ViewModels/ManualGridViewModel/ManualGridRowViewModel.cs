/*
 * A grid row for one calibration coefficient read from the device. The constructor loads the
 * coefficient into the K of the row's first calibration parameter and saves it as the restore
 * point. Reset brings that saved K back and marks the row uncalibrated. The public
 * WriteCoefficients sends the current K through the ICalibrationParameterUtility as a single
 * CalibrationParameter addressed by the row's device, channel and parameter numbers. It then sets
 * the status to Calibrated or CalibrationError and refreshes the UI.
 */
using System.Threading.Tasks;
using CalibrationCaseCommon.Logging;
using DevExpress.Mvvm.DataAnnotations;
using Calibration.Configuration.TreeNodes;
using CalibrationCaseCommon;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseMx210.Model;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using CalibrationUtilityTool.CommonResources.ViewModel;
using CalibrationUtilityTool.Config;
using CalibrationUtilityTool.Config.Logging;
using static CalibrationUtilityTool.CommonObject.Communication.ReadWriteStatus;
using CalibrationCalculation.Models;
using System;

namespace CalibrationCaseMx210.ViewModels.ManualGridViewModel
{
    [POCOViewModel]
    public class ManualGridRowViewModel : GridRowViewModelBase
    {
        /// <summary>
        /// Performs the actual device write for this row.
        /// </summary>
        protected readonly ICalibrationParameterUtility DeviceUtility;

        /// <summary>
        /// Device, channel and parameter numbers addressing the coefficient, plus the text that
        /// identifies it in the log.
        /// </summary>
        public CalibrationAttributeViewModel CalibrationAttribute { get; }

        public ManualGridRowViewModel(int number, Model.CalibrationParameter parameter, ICalibrationParameterUtility deviceUtility, ICalibrationCaseUi uiInteraction)
            : base(number, null, uiInteraction)
        {
            DeviceUtility = deviceUtility;
            CalibrationAttribute = new CalibrationAttributeViewModel(parameter.Device, parameter.Channel, parameter.Parameter);
            // K holds the coefficient read from the device; a reset returns to it.
            CalibrationParameters[0].K.Value = parameter.Value;
            CalibrationParameters[0].K.SavePrevious();
        }
        
        protected override void OnCalibrationResetExecuted()
        {
            SetCalibrationStatus(CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Uncalibrated);
            // Returns K to the value saved in the constructor, discarding any edit made since.
            CalibrationParameters[0].K.RestorePrevious();
            CalibrationParameters[0].UpdateUI();
        }


        public override async Task<bool> WriteCoefficients()
        {
            JalmenexLogging.LogTraceMessage(GetType(), nameof(WriteCoefficients), "", CalibrationCaseCommon.Properties.Resources.LogWriteNewCalibrationParameters);

            // B is copied along with K, but only K is put into the parameter sent to the device.
            var newCalibrationSetting = new CalibrationSetting()

            {
                K = CalibrationParameters[0].K.ValueNotNullable,
                B = CalibrationParameters[0].B.ValueNotNullable
            };
            var result = await WriteCoefficients(newCalibrationSetting);
            if (result)
            {
                SetCalibrationStatus(CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.Calibrated);
                CalibrationParameters[0].UpdateUI();
                // The log entry pairs the attribute text with the K that was written, as "text=K".
                UiInteraction.CaseLogger.PushMessage(string.
                    Format(Properties.InstructionResources.
                        LogSetCoefficientDeviceMessage,
                        $"{CalibrationAttribute.Text}={newCalibrationSetting.K}")
                    , TypeCaseLog.Empty, TypeCaseLogMessage.Info);
            }
            else
            {
                SetCalibrationStatus(CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationStatus.CalibrationError);
                CalibrationParameters[0].UpdateUI();
            }

            return result;
        }

        /// <summary>
        /// Reports failure as false instead of throwing: any exception from the write is logged and
        /// shown as a notification, so the caller only has to set the error status.
        /// </summary>
        private async Task<bool> WriteCoefficients(CalibrationSetting calibration)
        {
            try
            {
                var parsms = new CalibrationParameter()
                {
                    Device = CalibrationAttribute.DeviceNumber,
                    Channel = CalibrationAttribute.ChannelNumber,
                    Parameter = CalibrationAttribute.ParameterNumber,
                    Value = calibration.K
                };

                // Any exception from this call, such as a failed or partial write, lands in the
                // catch below.
                await DeviceUtility.WriteCalibrationParameterAsBundle(parsms);

                return true;
            }
            catch (Exception e)
            {
                JalmenexLogging.LogErrorException(GetType(), nameof(WriteCoefficients), "", e);

                UiInteraction.ShowNotification(new NotificationViewModel(CalibrationCaseCommon.Properties.Resources.NotificationWriteParametersErrorTitle,
                    CalibrationCaseCommon.Properties.Resources.NotificationWriteCalibrationParametersError));

            }

            return false;
        }
    }
}
