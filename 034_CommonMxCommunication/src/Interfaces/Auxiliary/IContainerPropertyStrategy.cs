/*
 * Reads a storage container's property table, which nodes' property references index into, from an
 * offset.
 */
using System.Collections.Generic;
using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.Interfaces.Auxiliary
{
    public interface IContainerPropertyStrategy
    {
        int Lenght { get; }

        List<NodeProperty> ReadContainerProperty(byte[] storageContainer, int offset);
    }
}
