/*
 * Manual calibration main view model, used when there is no configuration; it builds one grid from
 * parameters read from the device. The grid needs both the parameter list, fetched in
 * PollingStart, and the UI services object, made in OnLoaded once the view's services exist.
 * Whichever of the two runs last builds the grid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalibrationCaseCommon.Builders;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseMx210.Builders;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.ViewModels.ManualGridViewModel;
using CalibrationCaseMx210.ViewModels.MultyCalibrationViewModels;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels
{
    [POCOViewModel]
    public class ManualMainViewModel : CaseMainViewModelBase, ICalibrationMainViewModel
    {
        private GridBuilder _gridBuilder;
        private readonly ICaseLogger _logger;
        private readonly ICalibrationParameterUtility _deviceUtility;
        private List<CalibrationParameter> _calParams;
        private ICalibrationCaseUi _calibrationCaseUi;

        public virtual ManualGridViewModel.ManualGridViewModel CalibrationGrid { get; set; }
        public ManualMainViewModel(ICalibrationParameterUtility utility, ICaseLogger logger) : base(logger)
        {
            _deviceUtility = utility;
            _logger = logger;
        }

        protected override void OnLoaded()
        {
            _calibrationCaseUi = new CalibrationCaseUi(NotificationService, MessageBoxService, _logger, DispatcherService);
            CreateGrid();
        }

        /// <summary>
        /// If PollingStart finishes before the view loads, this first call does nothing and
        /// OnLoaded builds the grid. Each later call with both present builds a new grid.
        /// </summary>
        private void CreateGrid()
        {
            if (_calParams != null && _calibrationCaseUi != null)
            {
                _gridBuilder = new ManualGridBuilder(_deviceUtility, _calibrationCaseUi, _calParams);
                _gridBuilder.Build();
                CalibrationGrid = _gridBuilder.Grid as ManualGridViewModel.ManualGridViewModel;
            }
        }

        public string PluginName => CalibrationCaseMx210.Properties.Resources.CalibrationCaseName;

        public void Dispose()
        {
            
        }

        public async Task PollingStart()
        {
            // A bundle that is not a CalibrationParameterContainer leaves _calParams null, so no
            // grid is built.
            _calParams = (await _deviceUtility.ReadAllCalibrationParameterAsBundle() as CalibrationParameterContainer)?.Parameters;
            CreateGrid();

        }

        public void PollingStop()
        {
          
        }

        /// <summary>
        /// Closing is never blocked in manual calibration.
        /// </summary>
        public bool CheckPossibleToClose()
        {
           return true;
        }
    }
}
