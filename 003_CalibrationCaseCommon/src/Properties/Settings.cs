namespace CalibrationCaseCommon.Properties
{
    /// <summary>
    /// Настройки фиксации контрольных точек
    /// </summary>
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>
        /// Допустимый разброс выборки, % (Max/Min - 100)
        /// </summary>
        public double SignalDeviationPercent { get; set; } = 1.5;

        /// <summary>
        /// Допустимый разброс выборки для ТХС, %
        /// </summary>
        public double SignalDeviationPercentTcj { get; set; } = 3.0;

        /// <summary>
        /// Число отсчётов для усреднения
        /// </summary>
        public int RollingAverageCount { get; set; } = 5;
    }
}
