/*
 * Groups a device with its parameter list; the list is stored by reference, and SetDevice swaps
 * the device while keeping the list.
 */
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Models.Device;

public class DeviceParametersModel
{
    public DeviceParametersModel(DeviceModel device, List<ParameterModel> parameters)
    {
        this.Device = device;
        this.Parameters = parameters;
    }

    public DeviceModel Device { get; private set; }
    public List<ParameterModel> Parameters { get; }

    public void SetDevice(DeviceModel deviceModel)
    {
        Device = deviceModel;
    }
}
