/*
 * Pulls device details from a configurer message: the DeviceMessage section, that section's
 * CommunicationProtocol, and the ConnectionType inside its DeviceConnection section. Missing or
 * null fields yield null instead of throwing.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.Connection;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Common;

public static class DeviceExtensions
{
    public static DeviceProtocolDto? GetDeviceType(this JObject deviceJObj)
    {
        return deviceJObj.GetJObjectField("CommunicationProtocol", (DeviceProtocolDto?)null);
    }

    public static ConnectionTypeDto? GetDeviceConnectionType(this JObject deviceJObj)
    {
        // The null-conditional call returns null when DeviceConnection is absent or not an object,
        // so the field lookup runs only on an existing object token.
        return (deviceJObj.GetDeviceConnection() as JObject)?.GetJObjectField("ConnectionType", (ConnectionTypeDto?)null);
    }

    public static JToken? GetDeviceConnection(this JObject deviceJObj)
    {
        return deviceJObj["DeviceConnection"];
    }

    public static JObject? GetDeviceMessage(this JObject configurerMessage)
   => configurerMessage["DeviceMessage"]?.ToObject<JObject>();
}
