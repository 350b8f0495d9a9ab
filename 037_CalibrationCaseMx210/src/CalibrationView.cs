/*
 * Shows the device's stored calibration parameters in a ViewMainView. The constructor binds a
 * map-based view model when a ConfigurationMap is given and a manual list view model otherwise.
 * LoadCalibrationParameters asks that view model to read from the device.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using CalibrationCaseCommon.Logging;
using CalibrationCaseMx210.ViewModels;
using CalibrationCaseMx210.Views;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using Calibration.DeviceMap;
using CalibrationCaseCommon.Interface;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseMx210
{
    internal class CalibrationView : ICalibrationView, ICalibrationPlg
    {
        public ContentControl View { get; }
        public INotifyPropertyChanged ViewModel { get; }
        public Task LoadCalibrationParameters()
        {
            // Both view models chosen in the constructor implement IViewCalibrationParameter, so
            // the cast holds for either branch.
            return ((IViewCalibrationParameter)ViewModel).LoadCalibrationParameter();
        }
        protected ICaseLogger Logger { get; }
        public CalibrationView(object parentVm, Device dev, ConfigurationMap map, ICalibrationParameterUtility calibrationUtility)
        {
            Logger = new CaseLogger();
            if (map == null)
                ViewModel = ViewModelSource.Create(() => new ManualViewMainViewModel(dev, Logger, calibrationUtility)) as INotifyPropertyChanged;
            else
                ViewModel = ViewModelSource.Create(() => new ViewMainViewModel(dev, map, Logger, calibrationUtility)) as INotifyPropertyChanged;

            View = new ViewMainView
            {
                DataContext = ViewModel
            };

        }
    }
}
