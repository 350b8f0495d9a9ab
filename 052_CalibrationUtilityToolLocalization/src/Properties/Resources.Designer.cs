namespace CalibrationUtilityTool.Localization.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Строки стенда (Resources.resx)
    /// </summary>
    public class Resources
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ??= new ResourceManager("CalibrationUtilityTool.Localization.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string ConfigurationProtocol_DeviceNameParameterName => ResourceManager.GetString("ConfigurationProtocol_DeviceNameParameterName", Culture);

        public static string ConfigurationProtocol_DeviceVersionParameterName => ResourceManager.GetString("ConfigurationProtocol_DeviceVersionParameterName", Culture);

        public static string ConfigurationProtocol_DeviceFactoryIdParameterName => ResourceManager.GetString("ConfigurationProtocol_DeviceFactoryIdParameterName", Culture);

        public static string ConfigurationProtocol_ModbusRtu => ResourceManager.GetString("ConfigurationProtocol_ModbusRtu", Culture);

        public static string ConfigurationProtocol_ModbusTcp => ResourceManager.GetString("ConfigurationProtocol_ModbusTcp", Culture);

        public static string ConfigurationProtocol_WriteParamsDisconnectError => ResourceManager.GetString("ConfigurationProtocol_WriteParamsDisconnectError", Culture);

        public static string ConfigurationProtocol_WriteParamsTimeoutError => ResourceManager.GetString("ConfigurationProtocol_WriteParamsTimeoutError", Culture);

        public static string ConfigurationProtocol_WriteUnknownError => ResourceManager.GetString("ConfigurationProtocol_WriteUnknownError", Culture);
    }
}
