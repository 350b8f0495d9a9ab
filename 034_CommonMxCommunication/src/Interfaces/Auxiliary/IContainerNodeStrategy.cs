/*
 * Reads the container's nodes at an offset, using the header, property table and descriptors
 * already read from it.
 */
using System.Collections.Generic;
using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.Interfaces.Auxiliary
{
    public interface IContainerNodeStrategy
    {
        int Lenght { get; }

        List<Node> ReadContainerNode(byte[] storageContainer, int offset, StorageContainerHeader header,
            List<NodeProperty> properties, List<NodeDescriptor> descriptors);
    }
}
