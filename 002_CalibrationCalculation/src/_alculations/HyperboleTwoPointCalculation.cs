using System;
using System.Collections.Generic;
using CalibrationCalculation.Interfaces;
using CalibrationCalculation.Models;

namespace CalibrationCalculation.Сalculations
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
				// A single point is paired with the origin, which is inserted at the front of the
				// caller's own list.
				points.Insert(0, new CheckPoint { X = 0, Y = 0 });
			}

			var calibrationSetting = new CalibrationSetting();

			// K and B fit the curve y = K*x/(B - x) through the first two points; B is solved back
			// from the first point.
			calibrationSetting.K = points[0].Y*points[1].Y*(points[1].X - points[0].X)/
			                       (points[0].X*points[1].Y - points[1].X*points[0].Y);

			calibrationSetting.B = points[0].X*(calibrationSetting.K/points[0].Y + 1);

			return calibrationSetting;
		}
	}
}
