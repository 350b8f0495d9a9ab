namespace CommonMxCommunication.Services
{
    /// <summary>
    /// Status column of the rows of the device's status and archive files.
    /// </summary>
    public enum FileStatus
    {
        Bad = 0,
        Ok = 1
    }
}
