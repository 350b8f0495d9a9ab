/*
 * Toolbar combobox item whose Items map keys to displayed values and whose Selected holds the
 * chosen key. Selected is virtual so that the DevExpress POCO proxy calls OnSelectedChanged when
 * it changes, which raises SelectedChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.ToolbarGridViewModels
{
    [POCOViewModel]
    public class ToolComboboxViewModel : ToolItemViewModel
    {
        public IDictionary<object, object> Items { get; set; }
        public virtual object Selected { get; set; }

        /// <summary>
        /// Called by the POCO proxy after Selected changes. It raises SelectedChanged with empty
        /// EventArgs.
        /// </summary>
        protected void OnSelectedChanged()
        {
            SelectedChanged?.Invoke(this, new EventArgs());
        }

        public event EventHandler SelectedChanged;

        public ToolComboboxViewModel(IDictionary<object, object> items)
        {
            Items = items;
            // With null or empty items, Selected stays null. Otherwise it starts as the first key
            // in the dictionary's enumeration order, set before any handler can subscribe.
            if (Items != null && Items.Any())
            {
                Selected = Items.FirstOrDefault().Key;
            }
        }

        public ToolComboboxViewModel() : this(null)
        {
        }
        
    }
}
