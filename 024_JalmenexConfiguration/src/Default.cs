/*
 * Defines the folders, file names and registry locations the application uses, mostly rooted at
 * the machine-wide common application data folder. Static readonly initializers run in textual
 * order, so ProgramDataPath and AppDataPath come before the paths combined from them. The two
 * properties instead recompute their value on every read.
 */
using System;
using System.IO;

namespace Jalmenex.Configuration
{
    public static class Default
    {
        #region Property

        public static string AdjustmentToolName
        {
            get
            {
                // A relative path with a backslash separator; nothing here combines it with a base
                // folder.
                return @"Adjustment\CalibrationUtilityTool.exe";
            }
        }
        public static string AdjustmentToolParameterFilePath
        {
            get
            {
                return Path.Combine(ProgramDataPath, AdjustmentAppDataPath, "AppParameters");
            }
        }

        #endregion

        #region Readonly variable

        public static readonly string ProgramDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        public static readonly string LocalizationWizardRegistryKey = "Language";
        public static readonly string AppDataPath = @"Jalmenex\UniversalConfigurer";
        public static readonly string LocalizationWizardRegistryPath = @"SOFTWARE\Jalmenex\FenleLix\Settings";
        public static readonly string LogDataPath = "LogData";
        public static readonly string PluginFolderPath = "Plugins";
        public static readonly string CommunicationFolderPath = "Communications";

        /// <summary>
        /// With common application data at C:\ProgramData this yields
        /// C:\ProgramData\Jalmenex\UniversalConfigurer\Configurations\ModbusConfigurations.
        /// </summary>
        public static readonly string ModbusDevicesConfigurationPath = Path.Combine(ProgramDataPath, AppDataPath, "Configurations", "ModbusConfigurations");
        public static readonly string JalmenexDevicesConfigurationPath = Path.Combine(ProgramDataPath, AppDataPath, "Configurations", "JalmenexConfigurations");

        public static readonly string JalmenexFirmwareFilesPath = Path.Combine(ProgramDataPath, AppDataPath, "Firmware");
        public static readonly string JalmenexFirmwareLocalConfigsPath = Path.Combine(ProgramDataPath, AppDataPath, "FirmwarePath");
        public static readonly string AutoDetectionDevicesConfigurationPath = Path.Combine(ProgramDataPath, AppDataPath, "Configurations", "AutoDetectionConfigurations");
        public static readonly string AutoDetectionFirmwareFilesPath = Path.Combine(ProgramDataPath, AppDataPath, "Firmware", "AutoDetection");

        /// <summary>
        /// Declared after the combined paths yet still valid, since only
        /// AdjustmentToolParameterFilePath reads it, and that property runs after type
        /// initialization completes.
        /// </summary>
        public static readonly string AdjustmentAppDataPath = @"Jalmenex\CalibrationUtility";

        #endregion
    }
}
