/*
 * Wraps an IWatchable for one grid row. It forwards the watchable's property changes and holds a
 * value the user typed until the watch loop has written it. Watch clears IsScheduledToWrite after
 * writing and then raises Value, so the row goes back to showing the watchable's own value.
 */
using System;
using System.ComponentModel;
using WatchCommonAccessLibrary;

namespace WatchModule.DevExpressControls.ViewModels
{
    public class WatchableViewModel : INotifyPropertyChanged
    {
        #region Fields

        private readonly IWatchable _watchable;
        private IValue _userValue;
        private bool _isSetTooFullName;

        #endregion

        #region Public Properties

        public string Name
        {
            get
            {
                // WatchViewModel sets IsSetTooFullName when another row shares the same short
                // name.
                return IsSetTooFullName ? _watchable.FullName : _watchable.Name;
            }
        }

        public string Source
        {
            get
            {
                return _watchable.Source;
            }
        }

        public IValue Value
        {
            get
            {
                // While a write is pending, the user's value is shown, so an edit does not flicker
                // back to the old model value before the loop writes it.
                return IsScheduledToWrite ? _userValue : _watchable.Value;
            }
            set
            {
                // The value goes into both the watchable and the local copy, and the flag marks
                // this row for the next Write in the watch loop.
                _userValue = value;
                _watchable.Value = value;
                IsScheduledToWrite = true;
            }
        }

        /// <summary>
        /// Set by the Value setter and cleared by Watch after its communication has written the
        /// row.
        /// </summary>
        public bool IsScheduledToWrite { get; set; }

        public bool IsOperational { get; set; }

        public bool IsEnabled
        {
            get
            {
                return _watchable.CanWrite;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _watchable.ErrorMessage;
            }
        }

        public IWatchable Watchable
        {
            get
            {
                return _watchable;
            }
        }

        public bool IsSetTooFullName
        {
            get
            {
                return _isSetTooFullName;
            }
            set
            {
                // Setting the same value again raises nothing. Name is raised as well because it
                // depends on this flag.
                if (_isSetTooFullName == value)
                {
                    return;
                }
                _isSetTooFullName = value;
                OnPropertyChanged("IsSetTooFullName");
                OnPropertyChanged("Name");
            }
        }

        #endregion Public Properties

        #region Constructors

        public WatchableViewModel(IWatchable watchable)
        {
            _watchable = watchable;
            IsOperational = true;
            // Every change on the watchable is re-raised under the same property name, so bindings
            // such as Value or ErrorMessage on this row refresh.
            watchable.PropertyChanged += (sender, args) => OnPropertyChanged(args.PropertyName);
        }

        #endregion Constructors

        #region Logic

        #region Overrides of Object

        public override string ToString()
        {
            return Name;
        }

        #endregion

        #endregion Logic

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is public so that Watch can raise "Value" from its loop after a write.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
