/*
 * Holds the values offered for one setting and the selected one. Each set of SelectedValue raises
 * PropertyChanged, so a bound view follows the selection.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace CommonFileConfigurationCommunication.ViewModels
{
    /// <summary>
    /// One serial-line setting: the values offered and the one selected (null until chosen).
    /// </summary>
    public class SettingSelector<T> : INotifyPropertyChanged where T : struct
    {
        private T? _selectedValue;

        public SettingSelector(IReadOnlyList<T> values, T? selectedValue)
        {
            Values = values;
            // The constructor writes the field directly, so the initial selection raises no
            // PropertyChanged.
            _selectedValue = selectedValue;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IReadOnlyList<T> Values { get; }

        public T? SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                // The event fires on every set, even when the value is unchanged; setting null
                // clears the selection.
                _selectedValue = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedValue)));
            }
        }
    }
}
