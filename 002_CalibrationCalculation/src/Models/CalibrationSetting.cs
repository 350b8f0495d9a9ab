namespace CalibrationCalculation.Models
{
	/// <summary>
	/// Калибровочные коэффициенты. A new instance holds the default coefficients K=1, B=0.
	/// </summary>
	public class CalibrationSetting
	{
		public double K { get; set; } = 1;
		public double B { get; set; }
	}
}
