namespace FenleLix.ViewModels.UpdateFirmwareViewModels
{
    /// <summary>
    /// A step of the firmware update wizard, shown as the wizard's FirmwareUpdateContentControl.
    /// </summary>
    public abstract class BaseFirmwareUpdateViewModel
    {
        /// <summary>
        /// Whether the wizard's window may be closed while this step is shown.
        /// </summary>
        public virtual bool AllowClose { get; set; }

        /// <summary>
        /// The wizard this step belongs to; steps move the wizard on and reach its services
        /// through it.
        /// </summary>
        public FirmwareUpdaterViewModel ParentViewModel { get; set; }
    }
}
