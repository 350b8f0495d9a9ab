using System;
using System.Collections.Generic;
using CalibrationCalculation.Interfaces;
using CalibrationCalculation.Models;

namespace CalibrationCalculation.Calculations
{
	/// <summary>
	/// Двухточечный алгоритм, гиперболический
	/// </summary>
	public class HyperboleTwoPointCalculation : ICalibrationCalculation
	{
		public CalibrationSetting Calculation(IList<CheckPoint> points)
		{
			if (points == null)
			{
				throw new ArgumentNullException("points");
			}
			if (points.Count < 2)
			{
				// The curve always passes through the origin, so fewer than two points cannot
				// determine both K and B.
				throw new ArgumentException("At least two check points are required.", "points");
			}

			var calibrationSetting = new CalibrationSetting();

			// K and B fit the curve y = K*x/(B - x) through the first two points; B is solved back
			// from the first point.
			calibrationSetting.K = points[0].Y*points[1].Y*(points[1].X - points[0].X)/
			                       (points[0].X*points[1].Y - points[1].X*points[0].Y);

			calibrationSetting.B = points[0].X*(calibrationSetting.K/points[0].Y + 1);
			// Identical points or a zero Y give infinity or NaN instead of throwing, so they are caught here.
			if (double.IsInfinity(calibrationSetting.K) || double.IsInfinity(calibrationSetting.B) ||
			    double.IsNaN(calibrationSetting.K) || double.IsNaN(calibrationSetting.B))
			{
				throw new DivideByZeroException();
			}

			return calibrationSetting;
		}
	}
}
