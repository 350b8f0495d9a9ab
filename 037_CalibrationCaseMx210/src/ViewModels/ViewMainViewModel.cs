/*
 * Read-only view model for parameters when a configuration map is available. One read of the
 * device's parameter bundle feeds two tables built against the map, one for inputs and one for
 * outputs, each with its own header.
 */
using System.Threading.Tasks;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.ViewModels.ViewViewModels;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using Calibration.Configuration.TreeNodes;
using Calibration.DeviceMap;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseMx210.ViewModels
{
    [POCOViewModel]
    public class ViewMainViewModel : CaseMainViewModelBase, IViewCalibrationParameter
    {
        private readonly ConfigurationMap _map;
        private readonly ICalibrationParameterUtility _calibrationUtility;


     
        public ViewMainViewModel(Device dev, ConfigurationMap map, ICaseLogger logger, ICalibrationParameterUtility calibrationUtility) : base(logger)
        {
            _map = map;
            _calibrationUtility = calibrationUtility;
        }


        /// <summary>
        /// Virtual so the DevExpress POCO proxy raises change notifications when a table is
        /// replaced after loading.
        /// </summary>
        public virtual ViewCalibrationViewModel InputTable { get; set; }

        public virtual ViewCalibrationViewModel OutputTable { get; set; }

        public async Task LoadCalibrationParameter()
        {
            // The same container feeds both tables, so inputs and outputs always reflect a single
            // reading.
            var calibration = await _calibrationUtility.ReadAllCalibrationParameterAsBundle() as CalibrationParameterContainer;

            // The TypeDirectionIO argument selects which side of the map each table shows.
            InputTable = ViewModelSource.Create(() => new ViewCalibrationViewModel(_map, calibration, TypeDirectionIO.Input));
            InputTable.HeaderTable = CalibrationCaseMx210.Properties.Resources.InputTxt + @":";

            OutputTable = ViewModelSource.Create(() => new ViewCalibrationViewModel(_map, calibration, TypeDirectionIO.Output));
            OutputTable.HeaderTable = CalibrationCaseMx210.Properties.Resources.OutputTxt + @":";
        }
    }
}
