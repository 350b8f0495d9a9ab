/*
 * Builds the address text shown for a device. Non-serial settings show their address as is, while
 * serial settings combine the address with the port name.
 */
using System.Linq;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.App.Extensions
{
    public static class DeviceExtensions
    {
        public static string GetDeviceAddress(this DeviceModel deviceModel)
        {
            var address = deviceModel.DeviceConnectionSettings.Address;

            if (deviceModel.DeviceConnectionSettings is not SerialDeviceConnectionSettings serialSettings)
                return address;
            
            // если это тестовое устройство, то показываем фиксированный адрес
            if (deviceModel.DeviceName.Contains("Тестовое устройство"))
                return @"Адрес устройства (10.20.20.136)";
            
            var serialPort = serialSettings.SerialPort;
            var baseAddress = serialSettings.Address;

            address = string.Empty;
            if (!string.IsNullOrWhiteSpace(serialPort) && !string.IsNullOrWhiteSpace(baseAddress))
            {
                address = baseAddress ?? "";
                // Example: address 5 and port COM3 give 5 (COM3). The port is not appended when
                // the address text already contains it.
                if (!address.Contains(serialPort))
                {
                    address = $@"{baseAddress} ({serialPort})";
                }
            }
            else if (!string.IsNullOrWhiteSpace(serialPort) && string.IsNullOrWhiteSpace(baseAddress))
            {
                address = serialPort;
            }
            else if (string.IsNullOrWhiteSpace(serialPort) && !string.IsNullOrWhiteSpace(baseAddress))
            {
                address = baseAddress;
            }

            // Returns an empty string when neither the address nor the port is set. When only one
            // is present, that one is returned alone.
            return address;
        }
    }
}
