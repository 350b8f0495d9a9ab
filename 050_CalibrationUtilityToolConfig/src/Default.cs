namespace CalibrationUtilityTool.Config
{
    /// <summary>
    /// Настройки стенда по умолчанию; percentages, 10.0 meaning ten percent.
    /// </summary>
    public static class Default
    {
        /// <summary>
        /// Допуск калибровочного коэффициента K относительно значения по умолчанию
        /// </summary>
        public static readonly double CoefficientRangePercentMm = 10.0;
    }
}
