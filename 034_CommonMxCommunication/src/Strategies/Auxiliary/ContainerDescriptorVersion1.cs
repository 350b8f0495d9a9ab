/*
 * Reads the descriptor area of a storage container. The area is an Int16 size at offset, followed
 * by entries that are each a length byte and then that many bytes; each entry is wrapped in a
 * NodeDescriptor. Lenght is set to size + 2 so a caller can step past the area.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Interfaces.Auxiliary;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ContainerDescriptorVersion1 : IContainerDescriptorStrategy
    {
        public int Lenght { get; private set; }

        public List<NodeDescriptor> ReadContainerDescriptor(byte[] storageContainer, int offset)
        {
            var size = BitConverter.ToInt16(storageContainer.Skip(offset).Take(2).ToArray(), 0);
            Lenght = size + 2;
            var descriptorsSubstring = storageContainer.Skip(offset + 2).Take(size).ToArray();
            var nodeList = new List<NodeDescriptor>();
            var i = 0;
            while (i < descriptorsSubstring.Length)
            {
                // With size 5 and bytes [2, a, b, 1, c], the descriptors are [a, b] and [c], and
                // Lenght is 7.
                var lenght = descriptorsSubstring[i];
                nodeList.Add(new NodeDescriptor(descriptorsSubstring.Skip(i + 1).Take(lenght).ToArray()));
                i += lenght + 1;
            }

            return nodeList;
        }
    }
}
