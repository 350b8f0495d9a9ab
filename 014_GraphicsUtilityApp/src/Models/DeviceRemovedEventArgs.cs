/*
 * Event data for a removed device: the device id goes to the base class, and the set of its
 * parameter ids passed in is kept as given.
 */
using GraphicsUtility.Models.Device;

namespace GraphicsUtility.App.Models
{
    public class DeviceRemovedEventArgs(Guid deviceId, HashSet<Guid> deviceParameterIds) : DeviceEventArgs(deviceId)
    {
        /// <summary>
        /// Идентификаторы параметров удаленного устройства
        /// </summary>
        public HashSet<Guid> DeviceParameterIds { get; } = deviceParameterIds;
    }
}
