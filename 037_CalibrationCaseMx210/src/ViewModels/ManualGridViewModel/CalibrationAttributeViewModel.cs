using DevExpress.Mvvm.DataAnnotations;
using System.Runtime.CompilerServices;

namespace CalibrationCaseMx210.ViewModels.ManualGridViewModel
{
    /// <summary>
    /// Класс, описывающий атрибуты калибруемого параметра (Номер устройства, канала и адрес параметра)
    /// </summary>
    [POCOViewModel]
    public class CalibrationAttributeViewModel
    {
        /// <summary>
        /// Text is built once here from CalibrationAttributeTxt, with {0} the device, {1} the
        /// channel and {2} the parameter number. The numbers are read-only, so only a direct set of
        /// Text can make it disagree with them.
        /// </summary>
        public CalibrationAttributeViewModel(int device, int channel, int param)
        {
            DeviceNumber = device;
            ChannelNumber = channel;
            ParameterNumber = param;
            Text = string.Format(Properties.Resources.CalibrationAttributeTxt, DeviceNumber, ChannelNumber, ParameterNumber);
        }
        /// <summary>
        /// Номер устройства
        /// </summary>
        public int DeviceNumber { get; }
        
        /// <summary>
        /// Номер канала
        /// </summary>
        public int ChannelNumber { get; }

        /// <summary>
        /// Номер параметра
        /// </summary>
        public int ParameterNumber { get; }

        public string Text { get; set; }
    }
}
