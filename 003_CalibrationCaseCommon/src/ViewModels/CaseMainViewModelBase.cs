/*
 * Abstract view model base that stores the case logger passed to its constructor, for use by
 * derived view models.
 */
using CalibrationCaseCommon.Interface;
using CalibrationUtilityTool.CommonResources.ViewModel;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseCommon.ViewModels
{
    [POCOViewModel]
    public abstract class CaseMainViewModelBase:MainViewModelBase
    {
        protected ICaseLogger Logger { get; set; }

        protected CaseMainViewModelBase(ICaseLogger logger)
        {
            Logger = logger;
        }
    }
}
