/*
 * Reads the string collection of a storage container from its bytes at an offset.
 */
using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.Interfaces.Auxiliary
{
    public interface IContainerStringStrategy
    {
        StructContainerStringCollection ReadContainerStrings(byte[] storageContainer, int offset);
    }
}
