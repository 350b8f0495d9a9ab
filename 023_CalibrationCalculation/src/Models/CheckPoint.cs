/*
 * One calibration point pairing a measured X with a reference Y.
 */
namespace Calibration.Calculation.Models
{
    public class CheckPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
