/*
 * Reads the fixed 68-byte container header at offset into a StorageContainerHeader through
 * ArraysHelpers.ByteArrayToStructure. Lenght reports those 68 bytes so a caller can step past the
 * header.
 */
using System.Linq;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Interfaces.Auxiliary;

namespace CommonMxCommunication.Strategies.Auxiliary
{
    public class ContainerHeaderVersion1 : IContainerHeaderStrategy
    {
        private const int _headerLenght = 68;
        public int Lenght { get { return _headerLenght; } }

        public StorageContainerHeader ReadContainerHeader(byte[] storageContainer, int offset)
        {
            return ArraysHelpers.ByteArrayToStructure<StorageContainerHeader>(storageContainer.Skip(offset).Take(_headerLenght).ToArray());
        }
    }
}
