/*
 * One calibration grid row: label cells for direction and parameter, a sensor selection cell and
 * the check point value cells, with IsVisible read by the grid's custom row filter.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid
{
    [POCOViewModel]
    public class CGridRowViewModel
    {
        public virtual bool IsVisible { get; set; }

        public virtual bool ShowInUi { get; set; }

        public virtual CGridLabelCellViewModel Direction { get; set; }

        public virtual CGridLabelCellViewModel Parameter { get; set; }

        public virtual CGridSensorCellViewModel SensorType { get; set; }

        public virtual IList<CGridValueColumnViewModel> CheckPoints { get; set; }
 
        public bool IsValid
        {
            get
            {
                // Hidden rows count as valid, so only visible rows need a sensor selected.
                if (!IsVisible)
                    return true;

                return SensorType.IsValid;
            }
        }
    }
}
