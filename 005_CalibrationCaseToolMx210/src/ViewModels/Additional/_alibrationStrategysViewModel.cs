/*
 * Plain pair of an Id and a display name for one calibration strategy.
 */
using Calibration.DeviceMap.Models;

namespace CalibrationCaseToolMx210.ViewModels.Additional
{
    // Стратегии калибровки
    public class СalibrationStrategyViewModel
	{
        public string Id { get; set; }

        public string Name { get; set; }
	}
}
