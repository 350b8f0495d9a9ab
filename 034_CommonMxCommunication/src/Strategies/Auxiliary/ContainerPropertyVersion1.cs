/*
 * Reads a storage container's property table: an Int16 size at offset followed by 4-byte entries.
 * Each entry is mapped to a NodeProperty by ArraysHelpers.ByteArrayToStructure. Lenght is set to
 * size + 2 as a side effect for the caller. The method can be called only through
 * IContainerPropertyStrategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Interfaces.Auxiliary;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ContainerPropertyVersion1 : IContainerPropertyStrategy
    {
        public int Lenght { get; private set; }

        List<NodeProperty> IContainerPropertyStrategy.ReadContainerProperty(byte[] storageContainer, int offset)
        {
            var subArray = storageContainer.Skip(offset).ToArray();
            var size = BitConverter.ToInt16(subArray.Take(2).ToArray(), 0);
            Lenght = size + 2;
            subArray = subArray.Take(Lenght).ToArray();
            var propertyList = new List<NodeProperty>();
            // i counts from the start of the size prefix, so entries sit at 2, 6, 10 and so on.
            // Size 8 gives two entries, from bytes 2 to 5 and 6 to 9.
            for (var i = 2; i < size; i += 4)
            {
                propertyList.Add(ArraysHelpers.ByteArrayToStructure<NodeProperty>(subArray.Skip(i).Take(4).ToArray()));
            }

            return propertyList;
        }
    }
}
