namespace CalibrationCalculation.Models
{
	/// <summary>
	/// Контрольная точка: X - значение прибора, Y - эталонное значение
	/// </summary>
	public class CheckPoint
	{
		public double X { get; set; }
		public double Y { get; set; }
	}
}
