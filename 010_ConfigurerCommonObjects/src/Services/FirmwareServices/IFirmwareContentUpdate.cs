using System.Collections.ObjectModel;

namespace Configurer.CommonObjects.Services.FirmwareServices
{
    /// <summary>
    /// Observable firmware entries, of which one can be selected.
    /// </summary>
    public interface IFirmwareContentUpdate
    {
        ObservableCollection<IFirmwareContent> Firmwares { get; }
        IFirmwareContent SelectedFirmware { get; set; }
    }
}
