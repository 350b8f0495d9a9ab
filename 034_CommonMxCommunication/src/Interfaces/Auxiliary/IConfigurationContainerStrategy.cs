namespace CommonMxCommunication.Interfaces.Auxiliary
{
    /// <summary>
    /// Locates the configuration inside the storage container.
    /// </summary>
    public interface IConfigurationContainerStrategy
    {
        byte[] ReadConfiguration(byte[] storageContainer);

        int HeaderPosition(byte[] storageContainer);
    }
}
