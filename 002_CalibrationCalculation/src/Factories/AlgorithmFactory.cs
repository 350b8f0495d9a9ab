/*
 * Maps each calibration algorithm kind to an ICalibrationCalculation. Every kind except the
 * hyperbolic one wraps a library algorithm in CalculationAdapter, which reads its coefficient list
 * as K and B. The hyperbolic kind uses its own class, which returns K and B directly. Each call
 * creates a new instance.
 */
using System;
using CalibrationCalculation.Interfaces;
using CalibrationCalculation.Calculations;
using Calibration.Calculation.Calculations;

namespace CalibrationCalculation.Factories
{
	/// <summary>
	/// Фабрика алгоритмов: линейные (y = K*x + B) по двум точкам, смещение (∆ = B) по одной точке,
	/// полином и гипербола
	/// </summary>
	public class AlgorithmFactory : IAlgorithmFactory
	{
		public ICalibrationCalculation GetInstance(TypeAlgorithm type)
		{
			switch (type)
			{
				case TypeAlgorithm.TwoPoint:
				case TypeAlgorithm.CustomAlgorithm:
				case TypeAlgorithm.Rtd:
				case TypeAlgorithm.OutMan:
				case TypeAlgorithm.DefaultSimple:
					return new CalculationAdapter(new TwoPointCalculation());
				case TypeAlgorithm.DeltaTwoPoint:
				case TypeAlgorithm.LinearAlgorithm:
				case TypeAlgorithm.TempJune:
				case TypeAlgorithm.Linear:
					return new CalculationAdapter(new DeltaTwoPointCalculation());
				case TypeAlgorithm.Polynom:
					return new CalculationAdapter(new PolynomialCalculation());
				case TypeAlgorithm.HyperboleTwoPoint:
					return new CalibrationCalculation.Calculations.HyperboleTwoPointCalculation();
				default:
					// Any value outside the listed cases, such as an integer cast to the enum,
					// throws here instead of falling back to a default.
					throw new ArgumentOutOfRangeException(nameof(type), type, null);
			}
		}
	}
}
