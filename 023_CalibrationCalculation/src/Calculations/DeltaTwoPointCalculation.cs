/*
 * Computes one additive offset from the first check point only and returns it as the sole
 * coefficient; later points are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using Calibration.Calculation.Interfaces;
using Calibration.Calculation.Models;

namespace Calibration.Calculation.Calculations
{
    public class DeltaTwoPointCalculation : ICalibrationCalculation
    {
        public CalibrationSetting Calculate(IEnumerable<CheckPoint> points)
        {
            var listPoints = points.ToList();

            var setting = new CalibrationSetting();

            // Offset is Y minus X, so adding it to X reproduces Y; for example the point (5, 7)
            // gives 2.
            var delta = listPoints[0].Y - listPoints[0].X;

            setting.Add(delta);

            return setting;
        }
    }
}
