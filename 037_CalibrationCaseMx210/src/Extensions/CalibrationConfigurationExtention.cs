using Calibration.Configuration;
using CalibrationCaseCommon.Extensions;

namespace CalibrationCaseMx210.Extensions
{
    /// <summary>
    /// Класс, содержащий методы-расширители для типа ConfigurationCalibrationParameter
    /// </summary>
    public static class CalibrationConfigurationExtention
    {
        /// <summary>
        /// Метод для получения единицы измерения параметра настройки
        /// </summary>
        /// <param name="model">Параметр настройки</param>
        public static string GetUnit(this ConfigurationCalibrationParameter model)
        {
            // Unit is first looked up as a resource; when that gives null or empty text, the raw
            // Unit string is returned unchanged.
            var unit = model.Unit.GetResource();
            if (!string.IsNullOrEmpty(unit))
            {
                return unit;
            }
            return model.Unit;
        }
    }
}
