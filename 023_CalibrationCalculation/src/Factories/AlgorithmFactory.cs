/*
 * Maps each algorithm kind to a new calculation object on every call. Polynomial1 and Polynomial2
 * both get the same polynomial calculator, so the polynomial's degree depends only on how many
 * check points the caller passes.
 */
using Calibration.Calculation.Interfaces;
using Calibration.Calculation.Calculations;

namespace Calibration.Calculation.Factories
{
    public static class AlgorithmFactory
    {
        public static ICalibrationCalculation GetInstance(TypeAlgorithm type)
        {
            switch (type)
            {
                case TypeAlgorithm.Incline:
                    return new InclineCalculation();
                case TypeAlgorithm.DeltaTwoPoint:
                    return new DeltaTwoPointCalculation();
                case TypeAlgorithm.Polynomial1:
                    return new PolynomialCalculation();
                case TypeAlgorithm.Polynomial2:
                    return new PolynomialCalculation();
                case TypeAlgorithm.HyperboleTwoPoint:
                    return new HyperboleTwoPointCalculation();
                default:
                    // Reached for any numeric value cast to the enum that matches no named member.
                    throw new System.ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
