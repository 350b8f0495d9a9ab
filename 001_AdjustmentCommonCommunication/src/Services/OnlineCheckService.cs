using System.Collections.Generic;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;

namespace Adjustment.CommonCommunication.Services
{
    /// <summary>
    /// Служба проверки связи: the parameters read to tell whether the device answers (its name,
    /// version and factory id).
    /// </summary>
    public class OnlineCheckService : IDeviceService
    {
        public OnlineCheckService(IEnumerable<Parameter> onlineCheckParameters)
        {
            OnlineCheckParameters = onlineCheckParameters;
        }

        public IEnumerable<Parameter> OnlineCheckParameters { get; }
    }
}
