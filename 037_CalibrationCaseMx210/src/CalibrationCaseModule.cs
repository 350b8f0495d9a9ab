/*
 * Exported through MEF as an ICalibrationCaseModule with type name metadata, so the host can find
 * the plugin and use it as a factory for calibration cases, parameter views and the device's
 * parameter utility.
 */
using System.ComponentModel.Composition;
using CalibrationCaseMx210.Common;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using CalibrationUtilityTool.CommonObject.DeviceMap;
using Calibration.Configuration;
using Calibration.DeviceMap;

namespace CalibrationCaseMx210
{
    [ExportMetadata("TypeName", "CalibrationCaseMx210")]
    [Export(typeof(ICalibrationCaseModule))]
    public class CalibrationCaseModule : ICalibrationCaseModule
    {
        public string Title => CalibrationCaseMx210.Properties.Resources.CalibrationCaseName;


        public ICalibrationCase CreateCase(object parent, Device dev, ConfigurationCase config, ICalibrationParameterUtility calibrationUtil)
        {
            return new CalibrationCase(parent, dev, config, calibrationUtil);
        }

        /// <summary>
        /// A map of any type other than ConfigurationMap becomes null here, which makes
        /// CalibrationView fall back to the manual view model.
        /// </summary>
        public ICalibrationView CreateView(object parent, Device dev, IConfigurationMap map, ICalibrationParameterUtility calibrationUtil)
            => new CalibrationView(parent, dev, map as ConfigurationMap, calibrationUtil);
        public ICalibrationParameterUtility CreateCalibrationUtility(Device dev) => new Mx210CalibrationParameterUtility(dev);

    }
}
