/*
 * Read-only view model for parameters when there is no configuration map. LoadCalibrationParameter
 * reads the whole parameter bundle from the device and shows it as one table with a header.
 */
using System;
using System.Threading.Tasks;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.ViewModels.ViewViewModels;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseMx210.ViewModels
{
    [POCOViewModel]
    public class ManualViewMainViewModel : CaseMainViewModelBase, IViewCalibrationParameter
    {
        private readonly ICalibrationParameterUtility _calibrationUtility;


     
        public ManualViewMainViewModel(Device dev, ICaseLogger logger, ICalibrationParameterUtility calibrationUtility) : base(logger)
        {
            _calibrationUtility = calibrationUtility;
        }


        public virtual ManualViewCalibrationViewModel ParameterTable { get; set; }


        /// <summary>
        /// Each call reads the device again and replaces the previous table.
        /// </summary>
        public async Task LoadCalibrationParameter()
        {
            var calibration = await _calibrationUtility.ReadAllCalibrationParameterAsBundle() as CalibrationParameterContainer;

            // ParameterTable is virtual on a POCO view model, so replacing it notifies the view.
            // The header is set once the table exists.
            ParameterTable = ViewModelSource.Create(() => new ManualViewCalibrationViewModel(calibration));
            ParameterTable.HeaderTable = CalibrationCaseMx210.Properties.Resources.ParameterTxt + @":";
        }
    }
}
