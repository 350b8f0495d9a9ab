/*
 * Single contract every calculation implements: turn check points into a coefficient list.
 */
using System.Collections.Generic;
using Calibration.Calculation.Models;

namespace Calibration.Calculation.Interfaces
{
    public interface ICalibrationCalculation
    {
        CalibrationSetting Calculate(IEnumerable<CheckPoint> points);
    }
}
