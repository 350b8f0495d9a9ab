/*
 * Probes the registered devices in the background and reports when one goes offline or comes
 * back online.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.App.Services;

public interface IDeviceStatusService
{
    void Start(EventHandler<DeviceStateEventArgs> onDeviceOnline, EventHandler<DeviceStateEventArgs> onDeviceIsOffline);

    Task<bool> Stop();

    bool IsStarted();

    void Add(DeviceModel deviceModel, ParameterModel parameterModel);

    void RemoveParameter(Guid parameterId);

    void RemoveDevices(HashSet<Guid> deviceIds);

    void UpdateDevice(DeviceModel deviceModel);

    void SetDeviceOnline(Guid deviceId);

    void SetDeviceOffline(Guid deviceId);

    void ManuallySetDeviceOfflline(Guid deviceId);

    void ManuallySetDeviceOnline(Guid deviceId);
}
