/*
 * Event data delivering all parameter read results gathered from one device in one batch.
 */
using GraphicsUtility.Models.Events;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Models.Device.EventArgs;

public class DeviceParametersReceivedEventArgs(Guid deviceId, List<GetParameterValueResult> parametersData) : EventArgsBase
{
    public Guid DeviceId { get; } = deviceId;
    public List<GetParameterValueResult> ParametersData { get; } = parametersData;
}
