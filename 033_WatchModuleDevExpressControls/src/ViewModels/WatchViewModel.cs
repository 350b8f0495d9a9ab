/*
 * Holds the rows of a watch grid and keeps a map from each watchable's short name to every row
 * that shares it, so rows with clashing names can switch to their full names. Add, AddRange,
 * Remove, Clear and the delete commands update both the list and the map together. They raise
 * change notifications for the two visibility properties only when the list moves between empty
 * and non-empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using WatchCommonAccessLibrary;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using WatchModule.DevExpressControls.Views;

namespace WatchModule.DevExpressControls.ViewModels
{
	/// <summary>
	/// DevExpress POCO view models are instantiated through ViewModelSource, which generates the
	/// subclass that makes RaisePropertyChanged and the virtual properties notify.
	/// </summary>
	[POCOViewModel]
	public class WatchViewModel
	{
        public virtual ObservableCollection<WatchableViewModel> Watchables { get; set; }
            = new ObservableCollection<WatchableViewModel>();

        /// <summary>
        /// Keyed by Watchable.Name. Once a key holds two or more rows, each row in that group has
        /// IsSetTooFullName set.
        /// </summary>
        private Dictionary<string, IList<WatchableViewModel>> _nameToGroup = new Dictionary<string, IList<WatchableViewModel>>(); 


        public WatchViewModel()
        {
            DeleteSelectedRowsKbCommand = new DelegateCommand<KeyEventArgs>(
                args =>
                {
                    // Any key other than Delete is ignored.
                    if (args.Key!=Key.Delete)
                        return;

                    DeleteSelectedRows();
                    
                });
            DeleteSelectedRowsCommand = new DelegateCommand(DeleteSelectedRows);
            DeleteAllRowsCommand = new DelegateCommand(Clear);
        }

        private void DeleteSelectedRows()
        {
            // The selection is copied first, because removing rows from Watchables can change
            // SelectedItems while it is being enumerated. SelectedItems has to have been assigned
            // beforehand.
            var toRemove = new List<object>(SelectedItems);
            foreach (WatchableViewModel watchableViewModel in toRemove)
            {
                Watchables.Remove(watchableViewModel);
                // An emptied group is dropped from the map, so the next row added under that name
                // starts a fresh group.
                if (_nameToGroup.ContainsKey(watchableViewModel.Watchable.Name))
                {
                    _nameToGroup[watchableViewModel.Watchable.Name].Remove(watchableViewModel);
                    if (!_nameToGroup[watchableViewModel.Watchable.Name].Any())
                    {
                        _nameToGroup.Remove(watchableViewModel.Watchable.Name);
                    }
                }
            }

            // While rows remain, visibility has not changed and no notification is needed.
            if (Watchables.Any())
                return;

            _nameToGroup.Clear();
            this.RaisePropertyChanged(vm => vm.WatchGridVisibility);
            this.RaisePropertyChanged(vm => vm.WatchHelpTextVisibility);
        }

        /// <summary>
        /// Computed from Watchables on every read. A collection change does not notify it, so every
        /// mutating method raises it explicitly.
        /// </summary>
        public virtual Visibility WatchGridVisibility
        {
            get
            {
                return Watchables.Any()? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public virtual Visibility WatchHelpTextVisibility
        {
            get
            {
                return !Watchables.Any() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Holds the grid's current selection, which DeleteSelectedRows reads.
        /// </summary>
        public ObservableCollectionCore<object> SelectedItems { get; set; }

        #region DeleteCommands

        public ICommand DeleteAllRowsCommand { get; }

        public ICommand DeleteSelectedRowsKbCommand { get; }

        public ICommand DeleteSelectedRowsCommand { get; }

        #endregion

        /// <summary>
        /// Does the same map maintenance as DeleteSelectedRows for a single row. A row that is not
        /// in the list still leaves the list unchanged.
        /// </summary>
        internal void Remove(WatchableViewModel watchableToRemove)
        {
            Watchables.Remove(watchableToRemove);
            if (_nameToGroup.ContainsKey(watchableToRemove.Watchable.Name))
            {
                _nameToGroup[watchableToRemove.Watchable.Name].Remove(watchableToRemove);
                if (!_nameToGroup[watchableToRemove.Watchable.Name].Any())
                {
                    _nameToGroup.Remove(watchableToRemove.Watchable.Name);
                }
            }

            if (Watchables.Any())
                return;

            _nameToGroup.Clear();
            this.RaisePropertyChanged(vm => vm.WatchGridVisibility);
            this.RaisePropertyChanged(vm => vm.WatchHelpTextVisibility);
        }

        /// <summary>
        /// Always raises both visibility notifications, even when the list was already empty.
        /// </summary>
        internal void Clear()
        {
            Watchables.Clear();
            _nameToGroup.Clear();
            this.RaisePropertyChanged(vm => vm.WatchGridVisibility);
            this.RaisePropertyChanged(vm => vm.WatchHelpTextVisibility);
        }

        internal void Add(WatchableViewModel watchableViewModel)
        {
            // This is captured before the add, so notifications fire only on the move from empty
            // to non-empty. Adding to an empty list raises them, while adding a fourth row to
            // three does not.
            bool shouldSwitchVisibility = !Watchables.Any();

            Watchables.Add(watchableViewModel);

            if (_nameToGroup.ContainsKey(watchableViewModel.Watchable.Name))
            {
                _nameToGroup[watchableViewModel.Watchable.Name].Add(watchableViewModel);
                // Every row in the group is switched, including the earlier ones. If two
                // watchables named "Speed" are added, the first keeps its short name until the
                // second arrives, and then both show FullName.
                foreach (WatchableViewModel watchable in _nameToGroup[watchableViewModel.Watchable.Name])
                {
                    watchable.IsSetTooFullName = true;
                }
            }
            else
                _nameToGroup.Add(watchableViewModel.Watchable.Name,
                    new List<WatchableViewModel>() {watchableViewModel});

            if (!shouldSwitchVisibility)
                return;

            this.RaisePropertyChanged(vm => vm.WatchGridVisibility);
            this.RaisePropertyChanged(vm => vm.WatchHelpTextVisibility);
        }

        /// <summary>
        /// Applies Add's logic per item but raises visibility notifications at most once. The input
        /// is enumerated lazily while Watchables is being added to.
        /// </summary>
        internal void AddRange(IEnumerable<WatchableViewModel> watchables)
        {
            // With an empty list and an empty input this still raises both notifications, though
            // nothing changes.
            bool shouldSwitchVisibility = !Watchables.Any();

            foreach (WatchableViewModel watchableViewModel in watchables)
            {
                Watchables.Add(watchableViewModel);
                if (_nameToGroup.ContainsKey(watchableViewModel.Watchable.Name))
                {
                    _nameToGroup[watchableViewModel.Watchable.Name].Add(watchableViewModel);
                    foreach (WatchableViewModel watchable in _nameToGroup[watchableViewModel.Watchable.Name])
                    {
                        watchable.IsSetTooFullName = true;
                    }
                }
                else
                    _nameToGroup.Add(watchableViewModel.Watchable.Name,
                        new List<WatchableViewModel>() {watchableViewModel});
            }

            if (!shouldSwitchVisibility)
                return;

            this.RaisePropertyChanged(vm => vm.WatchGridVisibility);
            this.RaisePropertyChanged(vm => vm.WatchHelpTextVisibility);
        }
    }
}
