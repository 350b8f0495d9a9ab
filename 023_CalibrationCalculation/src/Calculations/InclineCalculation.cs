/*
 * Computes a single proportional factor from the first check point so that y = k·x, and throws if
 * the division is infinite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calibration.Calculation.Interfaces;
using Calibration.Calculation.Models;

namespace Calibration.Calculation.Calculations
{
    public class InclineCalculation : ICalibrationCalculation
    {
        public CalibrationSetting Calculate(IEnumerable<CheckPoint> points)
        {
            var listPoints = points.ToList();

            var setting = new CalibrationSetting();

            // For the point (2, 6) this gives 3.
            var result = listPoints[0].Y / listPoints[0].X;

            if (double.IsInfinity(result))
            {
                throw new DivideByZeroException();
            }

            setting.Add(result);

            return setting;
        }
    }
}
