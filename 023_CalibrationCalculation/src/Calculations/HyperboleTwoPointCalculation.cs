/*
 * Fits the curve y = a·x / (b − x) through the first two check points and returns a then b. Zero
 * or undefined results are turned into an exception rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calibration.Calculation.Interfaces;
using Calibration.Calculation.Models;

namespace Calibration.Calculation.Calculations
{
    public class HyperboleTwoPointCalculation : ICalibrationCalculation
    {
        public CalibrationSetting Calculate(IEnumerable<CheckPoint> points)
        {
            var listPoints = points.ToList();

            var setting = new CalibrationSetting();

            // Solves both points' equations for a; for example (1, 1) and (2, 4) give 4·1 / (4 −
            // 2) = 2, and then b = 1·(2/1 + 1) = 3.
            var a = (listPoints[0].Y * listPoints[1].Y * (listPoints[1].X - listPoints[0].X)) / ((listPoints[0].X * listPoints[1].Y) - (listPoints[1].X * listPoints[0].Y));
            // Rearranges the first point's equation y0 = a·x0 / (b − x0), so it needs a to be
            // computed first.
            var b = (listPoints[0].X * ((a / listPoints[0].Y) + 1));

            // Double division yields infinity or NaN instead of throwing, so zero denominators are caught
            // here.
            if (double.IsInfinity(a) || double.IsInfinity(b) || double.IsNaN(a) || double.IsNaN(b))
            {
                throw new DivideByZeroException();
            }

            setting.Add(a);
            setting.Add(b);

            return setting;
        }
    }
}
