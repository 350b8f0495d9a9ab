/*
 * Reads the list of node descriptors from a storage container's bytes, starting at a given offset.
 */
using System.Collections.Generic;
using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.Interfaces.Auxiliary
{
    public interface IContainerDescriptorStrategy
    {
        int Lenght { get; }

        List<NodeDescriptor> ReadContainerDescriptor(byte[] storageContainer, int offset);
    }
}
