/*
 * Builds the choice of calibration strategy for one I/O direction. The constructor gathers the
 * strategy ids that map devices of that direction offer, labels them from resources and preselects
 * the strategy already stored in the case configuration. Validation through IDataErrorInfo checks
 * only that a strategy id is selected, and a hidden direction, one with no devices, is always
 * valid.
 */
using DevExpress.Mvvm.DataAnnotations;
using Calibration.Configuration;
using Calibration.DeviceMap;
using Calibration.Configuration.TreeNodes;
using CalibrationUtilityTool.CommonTools;
using System.Collections.ObjectModel;
using DevExpress.Mvvm.Native;
using System.ComponentModel;
using CalibrationCaseToolMx210.Properties;
using System;
using System.Linq;

namespace CalibrationCaseToolMx210.ViewModels.Additional
{
    [POCOViewModel]
    public class DirectionCaseViewModel : IDataErrorInfo
    {
        public virtual bool Editing { get; set; }


        public DirectionCaseViewModel(ConfigurationCase config, ConfigurationMap map, TypeDirectionIO direction)
        {
            // Device directions are compared as strings against direction.ToString(). Distinct
            // keeps one entry per id, so two devices listing the same id yield a single strategy.
            this.Strategies =
                new ObservableCollection<СalibrationStrategyViewModel>(map.Devices.Where(e => e.Direction == direction.ToString())
                .SelectMany(e => e.Strategies).Distinct().Select(s => new СalibrationStrategyViewModel { Id = s }));

            this.Strategies.ForEach(s => s.Name = ResourceHelper.GetResourceLookup(typeof(Resources), s.Id));

            IsVisible = map.Devices.Any(e => e.Direction == direction.ToString());
            // The preselection comes from the first CatalogDevice node whose device has this
            // direction. If no node matches, or its type is not among Strategies, SelectedId stays
            // null and validation reports an error.
            var strategy = config.Nodes.OfType<CatalogDevice>().FirstOrDefault(e => e.CalibrationDevice.Direction == direction)?.CalibrationDevice.CalibrationType;
            this.SelectedId = Strategies.FirstOrDefault(e => e.Id == strategy)?.Id;

            ValidatedProperties = new string[] { nameof(SelectedId) };
        }
        public bool IsVisible { get; }

        public ObservableCollection<СalibrationStrategyViewModel> Strategies { get; set; }

        public string SelectedId { get; set; }

        public СalibrationStrategyViewModel SelectedStrategy => Strategies.FirstOrDefault(e => e.Id == SelectedId);

        #region Валидация. IDataErrorInfo
        protected string[] ValidatedProperties;

        public string this[string columnName] => GetValidationError(columnName);
        public string Error => string.Empty;
        /// <summary>
        /// A direction without devices skips validation, so it never blocks the whole form.
        /// </summary>
        public virtual bool IsValid => !IsVisible ? true : ValidatedProperties.All(property => GetValidationError(property) == null);

        string GetValidationError(string propertyName)
        {
            // Names outside ValidatedProperties return null, meaning no error. So does any call
            // made before the constructor sets the array.
            if ((ValidatedProperties == null) || (Array.IndexOf(ValidatedProperties, propertyName) < 0))
                return null;

            string error = null;
            if (propertyName == nameof(SelectedId) && string.IsNullOrEmpty(SelectedId))
                 error = "Ошибка";
            return error;
        }


        #endregion


    }
}
