/*
 * Base of the protocol device resolvers, bound to one protocol at construction: CanResolve compares
 * the message's CommunicationProtocol with it, and GetDeviceMessage deserializes the message into
 * the protocol's DeviceDto.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Services.Exceptions;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Device;

public abstract class DeviceMessageResolverBase : IDeviceMessageResolver
{
    protected DeviceMessageResolverBase(DeviceProtocolDto deviceType)
    {
        DeviceType = deviceType;
    }

    private DeviceProtocolDto DeviceType { get; }

    public bool CanResolve(JObject deviceMessageJObj)
    {
        return deviceMessageJObj.GetDeviceType() == DeviceType;
    }

    public abstract DeviceModel ResolveDevice(JObject deviceMessageJObj);

    protected T GetDeviceMessage<T>(JObject deviceMessageJObj) where T : DeviceDto
    {
        return deviceMessageJObj.ToObject<T>() ?? throw new DeviceParseException(deviceMessageJObj);
    }
}
