namespace Calibration.DeviceMap.Models
{
    /// <summary>
    /// Калибровочный коэффициент: Number is its index in the device, Type its kind (a resource key).
    /// </summary>
    public class Parameter
    {
        public int Number { get; set; }

        public string Type { get; set; }
    }
}
