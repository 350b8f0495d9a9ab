using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.Interfaces
{
    /// <summary>
    /// Splits a decrypted device program into its containers.
    /// </summary>
    public interface IDeviceProgramReaderStrategy
    {
        MxRawDevice GetMxRawDevice(byte[] workingProgram);

        int ReadStorageContainerVersion(byte[] storageContainer);
    }
}
