/*
 * Checks calibration-coefficient calculation through two factories: the Calibration.Calculation
 * one, whose result is an array of polynomial coefficients with the highest power first, and the
 * CalibrationCalculation one, whose result carries K and B. Each test builds check points from a
 * flat array of alternating X and Y values.
 */
using System.Collections.Generic;
using System.Linq;
using CalibrationCalculation;
using CalibrationCalculation.Models;
using FluentAssertions;
using Xunit;
using CalcFactory = Calibration.Calculation.Factories.AlgorithmFactory;
using CalcType = Calibration.Calculation.TypeAlgorithm;
using CalcPoint = Calibration.Calculation.Models.CheckPoint;

namespace Calibration.Tests
{
    public class CalculationTests
    {
        /// <summary>
        /// Element 2i is X and 2i+1 is Y, so {1, 3, 3, 7} gives (1,3) and (3,7); an odd trailing
        /// value is dropped because Length / 2 rounds down.
        /// </summary>
        private static List<CheckPoint> Points(params double[] xy) =>
            Enumerable.Range(0, xy.Length / 2).Select(i => new CheckPoint { X = xy[2 * i], Y = xy[2 * i + 1] }).ToList();

        // 023: (1,3),(3,7) is y = 2x + 1; (0,1),(1,2),(2,5) is y = x^2 + 0x + 1 (highest power first).
        [Theory]
        [InlineData(CalcType.Polynomial1, new[] { 1.0, 3, 3, 7 }, new[] { 2.0, 1 })]
        [InlineData(CalcType.Polynomial2, new[] { 0.0, 1, 1, 2, 2, 5 }, new[] { 1.0, 0, 1 })]
        public void Calculation023_FactoryAlgorithm_GivesCoefficients(CalcType type, double[] xy, double[] expected)
        {
            // Same pairing as Points, but into the CalcPoint type that this factory's Calculate
            // takes.
            var points = Enumerable.Range(0, xy.Length / 2).Select(i => new CalcPoint { X = xy[2 * i], Y = xy[2 * i + 1] });

            // Equal with a predicate also requires the same count and order, so a result of the
            // wrong degree fails even if its leading values match.
            CalcFactory.GetInstance(type).Calculate(points).CalibrationCoeffsArray
                .Should().Equal(expected, (a, e) => System.Math.Abs(a - e) < 1e-9);
        }

        // 002: linear y = K*x + B, offset ∆ = B, hyperbole y = K*x/(B - x) (K=2, B=10 through (5,2),(8,8)).
        [Theory]
        [InlineData(TypeAlgorithm.CustomAlgorithm, new[] { 1.0, 3, 3, 7 }, 2, 1)]
        [InlineData(TypeAlgorithm.LinearAlgorithm, new[] { 10.0, 10.5 }, 1, 0.5)]
        [InlineData(TypeAlgorithm.Polynom, new[] { 2.0, 1, 4, 2 }, 0.5, 0)]
        [InlineData(TypeAlgorithm.HyperboleTwoPoint, new[] { 5.0, 2, 8, 8 }, 2, 10)]
        public void Calculation002_Algorithm_GivesKAndB(TypeAlgorithm type, double[] xy, double k, double b)
        {
            // Traced rows: linear (10,10.5) keeps K = 1 and gives B = 10.5 - 10 = 0.5; the
            // hyperbole passes (5,2) as 2·5/(10-5) = 2 and (8,8) as 2·8/(10-8) = 8.
            var setting = new CalibrationCalculation.Factories.AlgorithmFactory().GetInstance(type).Calculation(Points(xy));

            setting.K.Should().BeApproximately(k, 1e-9);
            setting.B.Should().BeApproximately(b, 1e-9);
        }

        /// <summary>
        /// A single point (5,2) given to the two-point hyperbole algorithm must raise
        /// ArgumentException.
        /// </summary>
        [Fact]
        public void Calculation002_HyperboleOnePoint_IsRefused()
        {
            // Every such curve passes through the origin, so one point leaves K and B undetermined.
            var calculation = () => new CalibrationCalculation.Factories.AlgorithmFactory().GetInstance(TypeAlgorithm.HyperboleTwoPoint).Calculation(Points(5, 2));

            // The lambda only runs inside Throw; calling it directly would let the exception fail
            // the test.
            calculation.Should().Throw<System.ArgumentException>();
        }
    }
}
