using System.Collections.Generic;
using CalibrationCalculation.Models;

namespace CalibrationCalculation.Interfaces
{
	/// <summary>
	/// Расчёт калибровочных коэффициентов по контрольным точкам
	/// </summary>
	public interface ICalibrationCalculation
	{
		CalibrationSetting Calculation(IList<CheckPoint> points);
	}
}
