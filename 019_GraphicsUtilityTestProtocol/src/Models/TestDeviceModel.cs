/*
 * Marks a device as a test device, so the test value resolver accepts it.
 */
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.TestProtocol.Models
{
    public class TestDeviceModel : DeviceModel
    {
        public TestDeviceModel(Guid id, string deviceName, string userDeviceName) : base(id, deviceName, userDeviceName) { }
    }
}
