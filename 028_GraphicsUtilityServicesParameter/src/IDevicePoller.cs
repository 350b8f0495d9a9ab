/*
 * Polls the parameters of the added devices and reports each value and each change of a device's
 * connection state through the handlers given to Start.
 */
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Services;

public interface IDevicePoller
{
    void Start(
        EventHandler<ParameterValueReceivedEventArgs> onParameterValueReceived,
        EventHandler<DeviceStateEventArgs> onDevicesLostConnection,
        EventHandler<DeviceStateEventArgs> onDevicesBecomeOnline);
    Task<bool> Pause();
    Task<bool> Stop();
    void SetFrequency(int? miliseconds);
    void Add(DeviceModel deviceModel, ParameterModel parameterModel);
    void RemoveParameter(Guid parameterId);
    void RemoveDevice(Guid deviceId);
    void UpdateDevice(DeviceModel deviceModel);
    ParameterModel? GetParameter(Guid parameterId);
    bool IsStarted();
    void SetDeviceOnline(Guid deviceId);
    void SetDeviceOffline(Guid deviceId);
    HashSet<Guid> GetDeviceParameterIds(Guid deviceId);
    void ManuallySetDeviceOfflline(Guid deviceId);
    void ManuallySetDeviceOnline(Guid deviceId);
}
