namespace CalibrationCalculation
{
	/// <summary>
	/// Алгоритм расчёта калибровочных коэффициентов K и B
	/// </summary>
	public enum TypeAlgorithm
	{
		TwoPoint,
		DeltaTwoPoint,
		HyperboleTwoPoint,
		LinearAlgorithm,
		CustomAlgorithm,
		TempJune,
		Rtd,
		Linear,
		Polynom,
		OutMan,
		DefaultSimple
	}
}
