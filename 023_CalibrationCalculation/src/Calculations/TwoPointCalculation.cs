/*
 * Fits the straight line y = a·x + b through the first two check points and returns slope then
 * intercept.
 */
using System.Collections.Generic;
using System.Linq;
using Calibration.Calculation.Interfaces;
using Calibration.Calculation.Models;

namespace Calibration.Calculation.Calculations
{
    public class TwoPointCalculation : ICalibrationCalculation
    {
        public CalibrationSetting Calculate(IEnumerable<CheckPoint> points)
        {
            var listPoints = points.ToList();

            // For (1, 3) and (3, 7): a = (7 − 3) / (3 − 1) = 2.
            var a = (listPoints[1].Y - listPoints[0].Y) / (listPoints[1].X - listPoints[0].X);
            // The intercept comes from the first point: 3 − 2·1 = 1 in the example above.
            var b = listPoints[0].Y - a * listPoints[0].X;

            var setting = new CalibrationSetting();
            
            // Equal X values make the slope infinite or undefined, which is reported as division by zero.
            if (double.IsInfinity(a) || double.IsNaN(a))
            {
                throw new System.DivideByZeroException();
            }

            setting.Add(a);
            setting.Add(b);

            return setting;
        }
    }
}
