namespace CalibrationCaseCommon.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Строки модуля калибровки (Resources.resx)
    /// </summary>
    public class Resources
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("CalibrationCaseCommon.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string CalibrationGridCheckpointBtnFixed_Txt => ResourceManager.GetString("CalibrationGridCheckpointBtnFixed_Txt", Culture);

        public static string CalibrationGridCheckpointBtnUnfixed_Txt => ResourceManager.GetString("CalibrationGridCheckpointBtnUnfixed_Txt", Culture);

        public static string CalibrationGridColumnB_Txt => ResourceManager.GetString("CalibrationGridColumnB_Txt", Culture);

        public static string CalibrationGridColumnCurMeasuring_Txt => ResourceManager.GetString("CalibrationGridColumnCurMeasuring_Txt", Culture);

        public static string CalibrationGridColumnCurSignal_Txt => ResourceManager.GetString("CalibrationGridColumnCurSignal_Txt", Culture);

        public static string CalibrationGridColumnDelta_Txt => ResourceManager.GetString("CalibrationGridColumnDelta_Txt", Culture);

        public static string CalibrationGridColumnFixed_Txt => ResourceManager.GetString("CalibrationGridColumnFixed_Txt", Culture);

        public static string CalibrationGridColumnNumChannel_Txt => ResourceManager.GetString("CalibrationGridColumnNumChannel_Txt", Culture);

        public static string CalibrationGridColumnNumber_Txt => ResourceManager.GetString("CalibrationGridColumnNumber_Txt", Culture);

        public static string CalibrationGridColumnParameter_Txt => ResourceManager.GetString("CalibrationGridColumnParameter_Txt", Culture);

        public static string CalibrationGridColumnR_Txt => ResourceManager.GetString("CalibrationGridColumnR_Txt", Culture);

        public static string CalibrationGridColumnStatus_Txt => ResourceManager.GetString("CalibrationGridColumnStatus_Txt", Culture);

        public static string CalibrationGridColumnUnfixed_Txt => ResourceManager.GetString("CalibrationGridColumnUnfixed_Txt", Culture);

        public static string CalibrationGridColumnValue_Txt => ResourceManager.GetString("CalibrationGridColumnValue_Txt", Culture);

        public static string CalibrationStatusCalculated_Txt => ResourceManager.GetString("CalibrationStatusCalculated_Txt", Culture);

        public static string CalibrationStatusEmpty_Txt => ResourceManager.GetString("CalibrationStatusEmpty_Txt", Culture);

        public static string CalibrationStatusError_Txt => ResourceManager.GetString("CalibrationStatusError_Txt", Culture);

        public static string CalibrationStatusFixation_Txt => ResourceManager.GetString("CalibrationStatusFixation_Txt", Culture);

        public static string CalibrationStatusWritten_Txt => ResourceManager.GetString("CalibrationStatusWritten_Txt", Culture);

        public static string LogCalibrationCharacteristicChanged => ResourceManager.GetString("LogCalibrationCharacteristicChanged", Culture);

        public static string LogOverridePresets => ResourceManager.GetString("LogOverridePresets", Culture);

        public static string LogPluginLoadMessage => ResourceManager.GetString("LogPluginLoadMessage", Culture);

        public static string LogReadCalibrationParameter => ResourceManager.GetString("LogReadCalibrationParameter", Culture);

        public static string LogReadCalibrationParameters => ResourceManager.GetString("LogReadCalibrationParameters", Culture);

        public static string LogResetCalibrationParameters => ResourceManager.GetString("LogResetCalibrationParameters", Culture);

        public static string LogRestoreOriginalPresets => ResourceManager.GetString("LogRestoreOriginalPresets", Culture);

        public static string LogRestorePrevCalibrationParameters => ResourceManager.GetString("LogRestorePrevCalibrationParameters", Culture);

        public static string LogSaveAllCalibrationParameters => ResourceManager.GetString("LogSaveAllCalibrationParameters", Culture);

        public static string LogSaveOriginalPresets => ResourceManager.GetString("LogSaveOriginalPresets", Culture);

        public static string LogSavePrevCalibrationParameters => ResourceManager.GetString("LogSavePrevCalibrationParameters", Culture);

        public static string LogSetPresets => ResourceManager.GetString("LogSetPresets", Culture);

        public static string LogTakeAverageValueCheckPoint => ResourceManager.GetString("LogTakeAverageValueCheckPoint", Culture);

        public static string LogTakeRollingAverageValueCheckPoint => ResourceManager.GetString("LogTakeRollingAverageValueCheckPoint", Culture);

        public static string LogWriteCalibrationParameters => ResourceManager.GetString("LogWriteCalibrationParameters", Culture);

        public static string LogWriteNewCalibrationParameters => ResourceManager.GetString("LogWriteNewCalibrationParameters", Culture);

        public static string NotificationReadCalibrationParametersError => ResourceManager.GetString("NotificationReadCalibrationParametersError", Culture);

        public static string NotificationReadParametersErrorTitle => ResourceManager.GetString("NotificationReadParametersErrorTitle", Culture);

        public static string NotificationReadSignalError => ResourceManager.GetString("NotificationReadSignalError", Culture);

        public static string NotificationRestorePresetParametersError => ResourceManager.GetString("NotificationRestorePresetParametersError", Culture);

        public static string NotificationWriteCalibrationParametersError => ResourceManager.GetString("NotificationWriteCalibrationParametersError", Culture);

        public static string NotificationWriteParametersError => ResourceManager.GetString("NotificationWriteParametersError", Culture);

        public static string NotificationWriteParametersErrorTitle => ResourceManager.GetString("NotificationWriteParametersErrorTitle", Culture);

        public static string NotificationWritePresetParametersError => ResourceManager.GetString("NotificationWritePresetParametersError", Culture);

        public static string Scheme_Caption => ResourceManager.GetString("Scheme_Caption", Culture);

        public static string Scheme_Tooltip => ResourceManager.GetString("Scheme_Tooltip", Culture);

        public static string Scheme_Txt => ResourceManager.GetString("Scheme_Txt", Culture);

        public static string Direction_Input_Txt => ResourceManager.GetString("Direction_Input_Txt", Culture);

        public static string Direction_Output_Txt => ResourceManager.GetString("Direction_Output_Txt", Culture);
    }
}
