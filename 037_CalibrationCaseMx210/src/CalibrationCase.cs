/*
 * Wraps one calibration session for the device. The constructor picks a view model by whether a
 * configuration is given and binds it to a MainView, and later calls are forwarded to that view
 * model. BeginCalibration and EndCalibration start and stop its polling and keep InProgress in
 * step. Saving and restoring the whole parameter block go straight to the parameter utility, not
 * through the view model.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.ViewModels;
using CalibrationCaseMx210.Views;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using Calibration.Configuration;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseMx210
{
    internal class CalibrationCase : ICalibrationCase, ICalibrationPlg, IDisposable
    {
        private readonly ICalibrationParameterUtility _calibrationUtility;

        public ContentControl View { get; }


        public INotifyPropertyChanged ViewModel { get; }

        protected ICaseLogger Logger { get; }


        public CalibrationCase(object parentVm, Device dev, ConfigurationCase config, ICalibrationParameterUtility calibrationUtility)
        { 
            Logger = new CaseLogger();


            _calibrationUtility = calibrationUtility;
            // With no configuration case the manual view model is used, which reads parameters
            // through the utility. With one, MainViewModel builds its grids from the device and
            // configuration. ViewModelSource.Create returns a DevExpress proxy that raises change
            // notifications, hence the cast.
            if (config == null)
                ViewModel = ViewModelSource.Create(() => new ManualMainViewModel(calibrationUtility, Logger)) as INotifyPropertyChanged;
            else
                ViewModel = ViewModelSource.Create(() => new MainViewModel(dev, config, Logger)) as INotifyPropertyChanged;

            View = new MainView
            {
                DataContext = ViewModel
            };
        }


        /// <summary>
        /// Also clears InProgress, so a disposed case is not reported as running.
        /// </summary>
        public void Dispose()
        {
            (ViewModel as ICalibrationMainViewModel)?.Dispose();
            InProgress = false;
        }

        /// <summary>
        /// A view model that does not implement ICalibrationMainViewModel never blocks closing.
        /// </summary>
        public bool CheckPossibleToClose() => (ViewModel as ICalibrationMainViewModel)?.CheckPossibleToClose() ?? true;


        public Task RestoreAllCalibrationParameters(byte[] data) => _calibrationUtility.WriteAllCalibrationParameter(data);


        public Task<byte[]> SaveAllCalibrationParameters() => _calibrationUtility.ReadAllCalibrationParameter();


        public bool InProgress { get; private set; }
        public async Task BeginCalibration()
        {
            await (ViewModel as ICalibrationMainViewModel)?.PollingStart();
            // Set only after polling has started, so a start that throws leaves InProgress false.
            InProgress = true;
        }

        public void EndCalibration()
        {
            (ViewModel as ICalibrationMainViewModel)?.PollingStop();
            InProgress = false;
        }





    }
}
