using DevExpress.Mvvm.DataAnnotations;

namespace CommonFileConfigurationCommunication.ViewModels
{
    /// <summary>
    /// Address of the device to find; the highest address follows the address length in bits.
    /// </summary>
    [POCOViewModel]
    public class FindViewModel
    {
        public virtual int DeviceAddress { get; set; }

        public virtual int MaxAddress { get; protected set; } = 255;

        /// <summary>
        /// 8 bits give 0..255, 11 bits 0..2047.
        /// </summary>
        public void SetAdressLength(int length)
        {
            MaxAddress = (1 << length) - 1;
        }
    }
}
