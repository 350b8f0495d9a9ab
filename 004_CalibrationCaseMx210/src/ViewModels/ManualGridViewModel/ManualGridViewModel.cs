/*
 * Declares ManualGridViewModel as a DevExpress POCO view model that adds no members to
 * GridViewModelBase. All of its state and behavior comes from the base class. The parameterless
 * constructor only lets it be created without arguments.
 */
using CalibrationCaseCommon;
using CalibrationCaseCommon.Extensions;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.Utils;
using CalibrationCaseCommon.Utils.Invokation;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.Utils;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.Properties;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonResources.Utils.Invoke;
using CalibrationUtilityTool.CommonResources.ViewModel;
using CalibrationUtilityTool.CommonTools;
using CalibrationUtilityTool.Config.Logging;
using DevExpress.Mvvm.DataAnnotations;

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
