namespace CalibrationCalculation.Interfaces
{
	/// <summary>
	/// Фабрика алгоритмов расчёта
	/// </summary>
	public interface IAlgorithmFactory
	{
		ICalibrationCalculation GetInstance(TypeAlgorithm type);
	}
}
