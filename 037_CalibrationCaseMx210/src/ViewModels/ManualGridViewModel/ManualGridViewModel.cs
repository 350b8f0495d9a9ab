/*
 * Grid view model that adds nothing to GridViewModelBase; its parameterless constructor has an
 * empty body.
 */
using CalibrationCaseCommon.ViewModels.GridViewModel;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Grid;

namespace CalibrationCaseMx210.ViewModels.ManualGridViewModel
{
    [POCOViewModel]
    public class ManualGridViewModel : GridViewModelBase
    {
        public ManualGridViewModel()
        {

        }
   }
}
