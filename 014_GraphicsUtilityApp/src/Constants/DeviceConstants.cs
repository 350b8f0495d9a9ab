/*
 * Interval between device status checks, fixed at five seconds.
 */
using System;

namespace GraphicsUtility.App.Constants;

public static class DeviceConstants
{
    public static readonly TimeSpan DeviceStatusCheckFrequency = TimeSpan.FromSeconds(5);
}
