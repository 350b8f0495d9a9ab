using System.Collections.Generic;
using System.Linq;
using CalibrationCalculation.Interfaces;
using CalibrationCalculation.Models;

namespace CalibrationCalculation.Calculations
{
	/// <summary>
	/// Runs a Calibration.Calculation algorithm and reads its coefficient list as K and B: a single
	/// coefficient is the offset B (K stays 1); otherwise the last two are K (slope) and B (free term).
	/// </summary>
	public class CalculationAdapter : ICalibrationCalculation
	{
		private readonly Calibration.Calculation.Interfaces.ICalibrationCalculation _calculation;

		public CalculationAdapter(Calibration.Calculation.Interfaces.ICalibrationCalculation calculation)
		{
			_calculation = calculation;
		}

		public CalibrationSetting Calculation(IList<CheckPoint> points)
		{
			var coeffs = _calculation.Calculate(points.Select(p => new Calibration.Calculation.Models.CheckPoint { X = p.X, Y = p.Y }))
				.CalibrationCoeffsArray;
			return coeffs.Count == 1
				? new CalibrationSetting { B = coeffs[0] }
				: new CalibrationSetting { K = coeffs[coeffs.Count - 2], B = coeffs[coeffs.Count - 1] };
		}
	}
}
