/*
 * Row view model for a manual calibration grid, plus the address of the value it calibrates. A row
 * pairs a CalibrationAttributeViewModel, which names the device, channel and parameter numbers,
 * with an ICalibrationParameterUtility. Writing takes K and B from the first calibration parameter
 * and sends K to that address. It then sets the row status to New or WriteFail and refreshes the
 * UI. Reset goes the other way: it restores the previous K and marks the calibration as absent.
 */
using System;
using System.Threading.Tasks;
using CalibrationCalculation.Interfaces;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using CalibrationCaseMx210.Properties;
using CalibrationCaseCommon.Properties;
using CalibrationCaseCommon.Logging;
using CalibrationCalculation.Models;
using CalibrationCaseMx210.Model;
using CalibrationUtilityTool.CommonResources.ViewModel;
using CalibrationUtilityTool.Config.Logging;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.ManualGridViewModel
{
    [POCOViewModel]
    public class CalibrationAttributeViewModel
    {
        public CalibrationAttributeViewModel(int device, int channel, int param)
        {
            DeviceNumber = device;
            ChannelNumber = channel;
            ParameterNumber = param;
            // Text is formatted once here from the resource template using the three numbers. It
            // serves as the label in the successful write log message.
            Text = string.Format(CalibrationCaseMx210.Properties.Resources.CalibrationAttributeTxt, DeviceNumber, ChannelNumber, ParameterNumber);
        }

        public int DeviceNumber { get; }
        public int ChannelNumber { get; }
        public int ParameterNumber { get; }
        public string Text { get; set; }
    }

    [POCOViewModel]
    public class ManualGridRowViewModel : GridRowViewModelBase
    {
        /// <summary>
        /// Sends the coefficient to the device; each write goes out as one CalibrationParameter
        /// passed to WriteCalibrationParameterAsBundle.
        /// </summary>
        protected readonly ICalibrationParameterUtility DeviceUtility;
        public CalibrationAttributeViewModel CalibrationAttribute { get; }

        /// <summary>
        /// Touches only CalibrationParameters[0], so the row needs at least one entry. K goes back
        /// to its previous value and the status reads as no calibration present.
        /// </summary>
        protected override void OnCalibrationResetExecuted()
        {
            SetCalibrationStatus(CalibrationStatus.CalibrationNoExists);
            CalibrationParameters[0].K.RestorePrevious();
            CalibrationParameters[0].UpdateUI();
        }

		public override async Task<bool> WriteCoefficients()
        {
            JalmenexLogging.LogTraceMessage(GetType(), "WriteCoefficients", "", CalibrationCaseCommon.Properties.Resources.LogWriteNewCalibrationParameters);
            // ValueNotNullable is read for both K and B, but only K is sent to the device by the
            // private overload below.
            var newCalibrationSetting = new CalibrationSetting { K = CalibrationParameters[0].K.ValueNotNullable, B = CalibrationParameters[0].B.ValueNotNullable };
            var result =  await WriteCoefficients(newCalibrationSetting);
            if (result)
            {
                SetCalibrationStatus(CalibrationStatus.New);
                CalibrationParameters[0].UpdateUI();
                // Logs the attribute label paired with K; for K = 1.25 the inner string is Text
                // followed by "=1.25".
                UiInteraction.CaseLogger.PushMessage(string.Format(Properties.InstructionResources.LogSetCoefficientDeviceMessage, string.Format("{0}={1}", CalibrationAttribute.Text, newCalibrationSetting.K)), TypeCaseLog.InformationCalibration);
            }
            else
            {
                // The UI is refreshed on failure too, so the WriteFail status shows. The error
                // itself was already logged and shown by the overload.
                SetCalibrationStatus(CalibrationStatus.WriteFail);
                CalibrationParameters[0].UpdateUI();
            }
            return result;
        }
        
		/// <summary>
		/// Returns true once the bundle write completes without throwing. Any exception is logged,
		/// shown as a notification and turned into false, so it never reaches the caller.
		/// </summary>
		private async Task<bool> WriteCoefficients(CalibrationSetting calibration)
        {
			try
            {
                await DeviceUtility.WriteCalibrationParameterAsBundle(new CalibrationParameter
                {
                    Device = CalibrationAttribute.DeviceNumber,
                    Channel = CalibrationAttribute.ChannelNumber,
                    Parameter = CalibrationAttribute.ParameterNumber,
                    Value = calibration.K
                });
                return true;
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(GetType(), "WriteCoefficients", "", ex);
                UiInteraction.ShowNotification(new NotificationViewModel
                    (CalibrationCaseCommon.Properties.Resources.NotificationWriteParametersErrorTitle, CalibrationCaseCommon.Properties.Resources.NotificationWriteCalibrationParametersError, false));
            }
            return false;
        }
    }
}
