/*
 * Holds calculated coefficients in the order they are added; callers read them through a read-only
 * view of the same list.
 */
using System.Collections.Generic;

namespace Calibration.Calculation.Models
{
    public class CalibrationSetting
    {
        private readonly List<double> _array;

        /// <summary>
        /// Returns the underlying list itself, so values added later also appear here.
        /// </summary>
        public IReadOnlyList<double> CalibrationCoeffsArray
        {
            get
            {
                return _array;
            }
        }

        public CalibrationSetting()
        {
            _array = new List<double>();
        }

        public void Add(double value)
        {
            _array.Add(value);
        }
    }
}
