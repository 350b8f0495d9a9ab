/*
 * Carries the raw program and storage-container bytes read from a device, together with the
 * container ids.
 */
using System.Collections.Generic;

namespace CommonMxCommunication.DeviceStructs
{
    public class MxRawDevice
    {
        public IEnumerable<byte> StorageContainer { get; }
        public IEnumerable<byte> DeviceProgram { get; }
        public IEnumerable<int> ContainersIds { get; }

        /// <summary>
        /// The arrays are stored by reference, not copied.
        /// </summary>
        public MxRawDevice(byte[] deviceProgram, byte[] storageContainer, IEnumerable<int> containersIds)
        {
            DeviceProgram = deviceProgram;
            StorageContainer = storageContainer;
            ContainersIds = containersIds;
        }
    }
}
