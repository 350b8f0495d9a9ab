using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using ConfigParameter = Calibration.Configuration.TreeNodes.Parameter;

namespace Adjustment.CommonCommunication.Factories
{
    internal partial class ParameterFactory
    {
        /// <summary>
        /// Parameters whose communication is not Modbus: this library has no other transport (the
        /// Jalmenex protocol is not implemented), so such a parameter has no communication.
        /// </summary>
        private static IParametersCommunication CreateCommunication(ConfigParameter parameter, ElementType type)
        {
            return null;
        }
    }
}
