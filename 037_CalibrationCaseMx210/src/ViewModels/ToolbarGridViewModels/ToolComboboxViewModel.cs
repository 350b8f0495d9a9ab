/*
 * A toolbar combobox item that holds key/value pairs and the selected key. It selects the first
 * key when given a non-empty dictionary and raises SelectedChanged whenever Selected changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.ToolbarGridViewModels
{
    /// <summary>
    ///     ViewModel панели инструментов с комбобоксом
    /// </summary>
    [POCOViewModel]
    public class ToolComboboxViewModel : ToolItemViewModel
    { 
        public ToolComboboxViewModel(IDictionary<object, object> items)
        {
            Items = items;
            // For a null or empty dictionary, Selected stays null.
            if (Items != null && Items.Any())
                Selected = Items.FirstOrDefault().Key;
        }

        public ToolComboboxViewModel()
            : this(null) { }

        public IDictionary<object, object> Items { get; set; }
        public virtual object Selected { get; set; }

        #region Events
        
        /// <summary>
        /// By the DevExpress POCO convention, the generated proxy calls this method after the
        /// virtual Selected property changes.
        /// </summary>
        protected void OnSelectedChanged()
        {
            SelectedChanged?.Invoke(this, new EventArgs());
        }

        public event EventHandler SelectedChanged;

        #endregion
    }
}
