/*
 * Sensor selection cell for a grid row. The user picks an item by Id, and the matching item's unit
 * is pushed into every check point mask of the parent row. IDataErrorInfo reports an error while
 * nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;

namespace CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid
{
    [POCOViewModelAttribute]
    public class CGridSensorCellViewModel : IDataErrorInfo, ISupportParentViewModel
    {
        /// <summary>
        /// Names of the properties that the indexer and IsValid check.
        /// </summary>
        protected string[] ValidatedProperties;

        public CGridSensorCellViewModel()
        {
            ValidatedProperties = new[] {"SelectedId"};
        }

        public virtual int? SelectedId { get; set; }

        /// <summary>
        /// Called by the POCO generator after SelectedId changes; if the parent is not a row view
        /// model, the masks are left unchanged. Clearing the selection gives an empty unit, so the
        /// masks end with no unit text.
        /// </summary>
        protected void OnSelectedIdChanged()
        {
            var unit = SelectedItem?.Unit ?? string.Empty;

            if (!(ParentViewModel is CGridRowViewModel model))
                return;

            model.CheckPoints.ForEach(cp => cp.UpdateMask(unit));
        }
      
        public virtual List<SensorParameterViewModel> Items { get; set; }

        /// <summary>
        /// Null when SelectedId is null or matches no item.
        /// </summary>
        public SensorParameterViewModel SelectedItem => Items.FirstOrDefault(e => e.Id == SelectedId);

        #region IDataErrorInfo

        public string this[string columnName] => GetValidationError(columnName);

        public string Error => string.Empty;

        public virtual bool IsValid => ValidatedProperties.All(property => GetValidationError(property) == null);

        private string GetValidationError(string propertyName)
        {
            // Properties not in the list are never reported as invalid.
            if (ValidatedProperties == null || Array.IndexOf(ValidatedProperties, propertyName) < 0)
            {
                return null;
            }

            string result = null;

            if (propertyName.Equals("SelectedId"))
            {
                if (!SelectedId.HasValue)
                    result = "Ошибка";
            }

            return result;
        }
        #endregion
        #region ISupportParentViewModel

        public object ParentViewModel { get; set; }
        #endregion
    }
}
