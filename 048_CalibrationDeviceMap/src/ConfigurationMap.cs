using System.Collections.Generic;
using Calibration.DeviceMap.Models;
using CalibrationUtilityTool.CommonObject.DeviceMap;

namespace Calibration.DeviceMap
{
    /// <summary>
    /// Карта устройств прибора: модули ввода/вывода с их каналами, группами калибруемых
    /// параметров, методиками и числом контрольных точек
    /// </summary>
    public class ConfigurationMap : IConfigurationMap
    {
        public List<Device> Devices { get; set; } = new List<Device>();
    }
}
