/*
 * Message-bus keys for device events. Each string equals its field name, and DeleteDevice takes
 * its text from nameof, so a rename keeps the two matched.
 */
namespace  GraphicsUtility.App.MessageBusContracts;

public static class DeviceEventArgsContracts
{
    public static readonly string DeviceDeselected = "DeviceDeselected";
    public static readonly string DeviceSelected = "DeviceSelected";
    public static readonly string DeviceBecomeOnlineRequestedManually = "DeviceBecomeOnlineRequestedManually";
    public static readonly string DeviceLostConnectionRequestedManually = "DeviceLostConnectionRequestedManually";
    public static readonly string DeleteDevice = nameof(DeleteDevice);
    public static readonly string AddConstantParameter = "AddConstantParameter";
}
