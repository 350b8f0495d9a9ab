/*
 * Base of the connection resolvers, bound to one connection type at construction: CanResolve
 * compares the ConnectionType of the message's DeviceConnection section with it, and GetConnection
 * deserializes that section into the type's DTO.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Messages.ParameterMessage.Connection;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Services.Exceptions;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Services.Connections.MessageResolvers;

public abstract class DeviceConnectionMessageResolverBase : IDeviceConnectionMessageResolver
{
    protected DeviceConnectionMessageResolverBase(ConnectionTypeDto connectionType)
    {
        ConnectionType = connectionType;
    }

    private ConnectionTypeDto ConnectionType { get; }

    public bool CanResolve(JObject deviceMessageJObj)
    {
        return deviceMessageJObj.GetDeviceConnectionType() == ConnectionType;
    }

    public abstract DeviceConnectionSettingsBase ResolveDeviceConnectionMessage(JObject deviceMessageJObj);

    protected T GetConnection<T>(JObject deviceMessageJObj) where T : DeviceConnectionDto
    {
        return deviceMessageJObj.GetDeviceConnection()?.ToObject<T>() ?? throw new DeviceParseException(deviceMessageJObj);
    }
}
