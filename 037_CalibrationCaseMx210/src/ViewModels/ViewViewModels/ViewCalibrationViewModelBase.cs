/*
 * Base for the read-only parameter tables. It holds the table plus the header and visibility that
 * the view binds to; the latter two are virtual so the POCO proxy notifies changes.
 */
using System.Data;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.ViewViewModels
{
    [POCOViewModel]
    public abstract class ViewCalibrationViewModelBase
    {
        protected ViewCalibrationViewModelBase()
        {

        }


        public DataTable CalibrationParamaters { get; protected set; }

        public virtual string HeaderTable { get; set; }

        public virtual bool IsVisible { get; set; }
    }
}
