/*
 * A selectable calibration parameter of a device; each change of Checked is broadcast through the
 * default messenger with this instance as the message, so listeners can react.
 */
using Calibration.DeviceMap.Models;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseToolMx210.ViewModels.Additional
{
    [POCOViewModelAttribute]
    public class СalibrationParameterViewModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int NumberDevice { get; set; }

        public virtual bool Checked { get; set; }

        protected void OnCheckedChanged()
        {
            Messenger.Default.Send(this);
        }
    }
}
