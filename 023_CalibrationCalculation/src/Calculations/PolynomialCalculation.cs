/*
 * Fits a polynomial through every check point by Cramer's rule, so n points give n coefficients,
 * highest power first. The main matrix and each column-replaced matrix come from the same builder.
 */
using System.Collections.Generic;
using System.Linq;
using Calibration.Calculation.Interfaces;
using Calibration.Calculation.Models;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;

namespace Calibration.Calculation.Calculations
{
    public class PolynomialCalculation : ICalibrationCalculation
    {
        public CalibrationSetting Calculate(IEnumerable<CheckPoint> points)
        {
            var pointList = points.ToList();

            var setting = new CalibrationSetting();

            // Main matrix row r holds X_r raised to powers n−1 down to 0.
            var mainMatrix = CreateMatrix(pointList);
            var mainDeterminant = mainMatrix.Determinant();

            // One column-replaced matrix per point index; for (1, 2) and (2, 3) the dets are −1,
            // −1 and −1, giving coefficients 1 and 1, i.e. y = x + 1.
            foreach (var matrix in
                pointList.Select(
                    (t, i) =>
                    CreateMatrix(pointList, true, i)).ToList())
            {
                setting.Add(matrix.Determinant() / mainDeterminant);
            }

            return setting;
        }

        private Matrix<double> CreateMatrix(IEnumerable<CheckPoint> points, bool isSubMatrix = false, int subMatrixColumnIndex = 0)
        {
            var pointList = points.ToList();

            var tmp = new double[pointList.Count, pointList.Count];

            var index = 0;
            foreach (var checkPoint in pointList)
            {
                for (var i = 0; i < pointList.Count; i++)
                {
                    // Cramer's rule replaces column i with the Y values while the other columns
                    // keep the powers of X.
                    if (isSubMatrix && subMatrixColumnIndex == i)
                    {
                        tmp[index, i] = checkPoint.Y;
                        continue;
                    }

                    tmp[index, i] = System.Math.Pow(checkPoint.X, pointList.Count - i - 1);
                }
                index++;
            }
            return DenseMatrix.OfArray(tmp);
        }
    }
}
