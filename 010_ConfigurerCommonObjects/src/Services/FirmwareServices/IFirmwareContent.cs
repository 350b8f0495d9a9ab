namespace Configurer.CommonObjects.Services.FirmwareServices
{
    /// <summary>
    /// A firmware entry with a title and a checked flag.
    /// </summary>
    public interface IFirmwareContent
    {
        string Title { get; }
        bool IsChecked { get; }
    }
}
