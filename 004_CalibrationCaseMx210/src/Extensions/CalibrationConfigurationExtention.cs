/*
 * Returns a parameter's display unit: the resource text looked up from its Unit string, or Unit
 * itself when that lookup comes back null or empty.
 */
using Calibration.Configuration;
using CalibrationCaseCommon.Extensions;

namespace CalibrationCaseMx210.Extensions
{
    public static class CalibrationConfigurationExtention
    {
        public static string GetUnit(this ConfigurationCalibrationParameter model)
        {
            var res = model.Unit.GetResource();
            return string.IsNullOrEmpty(res) ? model.Unit : res;
        }
    }
}
