using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.Interfaces
{
    /// <summary>
    /// Reads the node tree and the string table of a storage container.
    /// </summary>
    internal interface IStorageContainerReaderStrategy
    {
        StorageContainerContent ReadStorageContainerTree(byte[] storageContainer);
    }
}
