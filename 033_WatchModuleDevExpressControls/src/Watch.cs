/*
 * Implements one watch. It owns the view model and a lazily created view, adds and removes
 * watchables while rejecting duplicate Ids, and runs a background loop. Between StartWatch and
 * PauseWatch, that loop repeatedly groups the rows by communication, writes edited values, then
 * reads every readable watchable.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm.POCO;
using WatchCommonAccessLibrary;
using WatchModule.DevExpressControls.ViewModels;
using WatchModule.DevExpressControls.Views;

namespace WatchModule.DevExpressControls
{
	internal class Watch : IWatch
	{
        /// <summary>
        /// Created through ViewModelSource so that the POCO proxy's property notifications work.
        /// </summary>
        private readonly WatchViewModel _watchViewModel = ViewModelSource<WatchViewModel>.Create();
        private WatchView _watchView;

        private Task _watchCycle;
        private CancellationTokenSource _cancellationTokenSource;

        public System.Windows.Controls.ContentControl WatchView
        {
            get
            {
                // Built on first access and reused after that, with the shared view model as its
                // DataContext.
                return _watchView ?? (_watchView = new WatchView
                {
                    DataContext = _watchViewModel
                });
            }
        }

        public System.Collections.Generic.IEnumerable<IWatchable> CurrentWatchables
        {
            get
            {
                // This is a live projection, re-evaluated each time it is enumerated.
                return _watchViewModel.Watchables.Select(vm => vm.Watchable);
            }
        }

        /// <summary>
        ///     Add a new Watchable
        /// </summary>
        public void AddWatchable(IWatchable watchable)
        {
            // Watchables are identified by Id, so adding the same Id again does nothing.
            if (_watchViewModel.Watchables.Any(watch => watch.Watchable.Id == watchable.Id))
                return;

            _watchViewModel.Add(new WatchableViewModel(watchable));
        }

        /// <summary>
        ///     Add multiple Watchables at a time, will ignore already added watchables
        /// </summary>
        public void AddRangeWatchables(System.Collections.Generic.IEnumerable<IWatchable> watchables)
        {
            // The filter runs lazily as AddRange enumerates it, so each candidate is checked
            // against rows added earlier in the same call. Two inputs with the same Id add only
            // the first.
            _watchViewModel.AddRange(watchables
                .Where(watchable => _watchViewModel.Watchables.All(watch => watch.Watchable.Id != watchable.Id))
                .Select(iwatch => new WatchableViewModel(iwatch)));
        }

        /// <summary>
        /// Remove a Watchable by specified id
        /// </summary>
        /// <param name="id">Guid</param>
        public void RemoveWatchable(Guid id)
        {
            // Ids that are not present are ignored.
            var watchableViewModel = _watchViewModel.Watchables.FirstOrDefault(watch => watch.Watchable.Id == id);

            if (watchableViewModel != null)
                _watchViewModel.Remove(watchableViewModel);
        }

        /// <summary>
        /// Remove multiple Watchables at a time, will skip Guids that are not in use
        /// </summary>
        public void RemoveRangeWatchables(System.Collections.Generic.IEnumerable<Guid> ids)
        {
            foreach (Guid guid in ids)
            {
                RemoveWatchable(guid);
            }
        }

        /// <summary>
        /// Remove all watchables
        /// </summary>
        public void Clear()
        {
            _watchViewModel.Clear();
        }

        /// <summary>
        /// Start the internal while loop to start reading and writing IWatchables to and from the model
        /// </summary>
        public void StartWatch()
        {
            // Each start gets a fresh token source, so a watch paused earlier can be started
            // again.
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;
            // LongRunning asks the scheduler for a dedicated thread, since this loop runs until it
            // is cancelled.
            _watchCycle = new Task(() => Action(token), token, TaskCreationOptions.LongRunning);
            _watchCycle.Start();
        }

        /// <summary>
        /// Watch Loop
        /// </summary>
        private void Action(CancellationToken token)
        {
            // Cancellation is checked only between passes, so a pass that has begun finishes
            // first.
            while (!token.IsCancellationRequested)
            {
                // Rows are grouped from a copy of Watchables, so each communication gets one Write
                // and one Read per pass.
                var enumerableEnumerations = (from watch in new System.Collections.Generic.List<WatchableViewModel>(_watchViewModel.Watchables)
                    group watch by watch.Watchable.Communication
                    into grouping
                    select
                        new
                        {
                            Communication = grouping.Key,
                            Watchables = grouping
                        });

                foreach (var communicationGroup in enumerableEnumerations)
                {
                    try
                    {
                        // Pending edits are written before the read so that the read returns the
                        // new values.
                        var swappedWatchables = communicationGroup.Watchables.Where(watch=>watch.IsScheduledToWrite).ToList();

                        if (swappedWatchables.Any())
                        {
                            communicationGroup.Communication.Write(swappedWatchables.Select(watc=>watc.Watchable));
                            // The flag is cleared only after Write returns. If Write throws, the
                            // rows stay flagged and are written again on the next pass.
                            swappedWatchables.ForEach(watch=>watch.IsScheduledToWrite=false);
                        }

                        communicationGroup.Communication.Read(communicationGroup.Watchables.Where(watc=>watc.Watchable.CanRead).Select(watc=>watc.Watchable));

                        // The flags are already cleared, so raising Value makes the grid show the
                        // value that was just read.
                        swappedWatchables.ForEach(watch=>watch.OnPropertyChanged("Value"));
                    }
                    catch (Exception e)
                    {
                        // Errors are logged and the loop moves on to the next communication group.
                        Console.WriteLine(e);
                    }
                }
            }
        }

        /// <summary>
        /// Pause the cycle without losing the watchables
        /// </summary>
        public void PauseWatch()
        {
            // Stops the loop after its current pass and keeps the rows. StartWatch must have run
            // first, or this throws.
            _cancellationTokenSource.Cancel();
        }
    }
}
