/*
 * Turns an imported archive into chart series per parameter and retimes them for display.
 * BuildChartDataManagerAsync first walks every record once, building data items and
 * connection-lost pauses in a per-parameter manager. It then calls RefreshChart, which stamps
 * every item with either archive time or manual time and broadcasts the earliest chart date. Later
 * changes to StartTime or SelectedFrequency refresh the chart only after that first build, and
 * only in manual mode. RecalcHeight drives the settings panel through SettingsHeight and
 * ShowSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.MessageBusContracts;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.Models.Chart;
using GraphicsUtility.App.Models.Chart.ChartData.Archive;
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.ArchiveProtocol.Models;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using ReactiveUI.Validation.Extensions;

namespace GraphicsUtility.App.ViewModels
{
    public partial class ArchiveDeviceViewModel : DeviceViewModel
    {
        private const double DefaultSettingsHeight = 135;

        [Reactive]
        private double _settingsHeight;

        [Reactive]
        private bool _showSettings;

        [Reactive]
        private bool _useArchiveTime;

        [Reactive]
        private string _startTime;

        [Reactive]
        private FrequencyItem _selectedFrequency;
        
        private ArchiveChartDataManager _chartDataManager;
        /// <summary>
        /// Set at the end of InitializeDataManager. Until then, property changes do not refresh the
        /// chart and RecalcHeight keeps the settings panel open.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Today's date plus the first record's ComputerTime. RefreshChart sends it as MinDate in
        /// archive-time mode.
        /// </summary>
        private DateTime _minArchiveStartDate;

        public override bool IsStatic => true;

        public ReactiveCommand<Unit, Unit> ChangeDisplayModeCommand { get; }

        /// <summary>
        /// Asks the owner of the device, through the message bus, to add a constant line to it.
        /// </summary>
        public ReactiveCommand<Unit, Unit> AddConstantParameterCommand { get; }

        public bool CanUseArchiveTime { get; }

        public ArchiveDeviceViewModel(Guid id, string deviceName, string connectionAddress, string userDeviceName, ArchiveDeviceViewModelOptions options, string fileNameAddr)
            : base(id, deviceName, connectionAddress, userDeviceName, fileNameAddr)
        {
            IsExpanded = true;

            CanUseArchiveTime = options.CanUseArchiveTime;
            _startTime = options.StartTime;
            _selectedFrequency = options.Frequency;
            _useArchiveTime = options.UseArchiveTime;

            ChangeDisplayModeCommand = ReactiveCommand.Create(RefreshChart);
            AddConstantParameterCommand = ReactiveCommand.Create(
                () => MessageBus.SendMessage(new DeviceEventArgs(DeviceId), DeviceEventArgsContracts.AddConstantParameter));

            // WhenAnyValue also fires once on subscription. _initialized is still false then, so
            // nothing is refreshed before any data exists.
            this.WhenAnyValue(x => x.StartTime, x => x.SelectedFrequency)
                .Subscribe(_ =>
                {
                    if (!UseArchiveTime && _initialized)
                    {
                        RefreshChart();
                    }
                });

            // StartTime counts as valid whenever archive time is on, so a malformed manual string
            // does not flag an error in archive mode.
            IObservable<bool> startTimeValueTrigger = this.WhenAnyValue(
                x => x.UseArchiveTime,
                x => x.StartTime,
                (useArchiveTime, startTime) => useArchiveTime || TimeMaskRegex().IsMatch(startTime));
            this.ValidationRule(x => x.StartTime, startTimeValueTrigger, ArchiveDeviceImport.StartTimeValidationTooltip);
        }

        public async Task<IReadOnlyDictionary<Guid, ArchiveParameterData>> BuildChartDataManagerAsync(IReadOnlyCollection<ArchiveDeviceValue> storage)
        {
            // Order matters: RefreshChart reads _chartDataManager, which InitializeDataManager
            // creates.
            await InitializeDataManager(storage);

            RefreshChart();

            return _chartDataManager.ParametersData;
        }
        
        /// <summary>
        /// Accepts HH:MM:SS with hours 00-23, then ':' or '.' and one or two digits. For example
        /// 12:30:05.5 matches, while 24:00:00.0 and 12:30:05 do not.
        /// </summary>
        [GeneratedRegex("^([01][0-9]|2[0-3]):([0-5][0-9]):([0-5][0-9])(:|\\.)\\d{1,2}?$")]
        private static partial Regex TimeMaskRegex();

        protected override async void RecalcHeight()
        {
            // Before the first build the panel always opens. Expanding sets the height before
            // showing the content. Collapsing zeroes the height and hides the content only after a
            // 100 ms delay.
            if (IsExpanded || !_initialized)
            {
                SettingsHeight = DefaultSettingsHeight;
                await Task.Delay(10);
                ShowSettings = true;
            }
            else
            {
                SettingsHeight = 0;
                await Task.Delay(100);
                ShowSettings = false;
            }

            base.RecalcHeight();
        }

        private async Task InitializeDataManager(IReadOnlyCollection<ArchiveDeviceValue> storage)
        {
            // storage must be non-empty, because First throws otherwise. The dictionary's capacity
            // is the first record's value count.
            var firstValue = storage.First();
            
            _chartDataManager = new ArchiveChartDataManager(firstValue.ParametersValues.Count);
            
            var date = DateTime.Today;

            var archiveParameterViewModels = parameters.Cast<ArchiveDeviceParameterViewModel>()
                .ToList();

            if (UseArchiveTime)
            {
                // The sampling rate is inferred from the gap between the first two ComputerTime
                // values, so archive mode needs at least two records that have times.
                var firstTwoValues = storage.Take(2).ToArray();

                double difference = firstTwoValues[1].ComputerTime!.Value.TotalMilliseconds -
                                  firstTwoValues[0].ComputerTime!.Value.TotalMilliseconds;
                // Only an exact match counts: a 1000 ms gap selects the item whose
                // IntervalInMilisecs is 1000. With no match, the current selection is kept.
                var frequencyItem = ParameterConstants.FrequencyItems.FirstOrDefault(x => x.IntervalInMilisecs == difference);
                if (frequencyItem is not null)
                {
                    SelectedFrequency = frequencyItem;
                }
            }
            
            var probIntervalMs = TimeSpan.FromMilliseconds(SelectedFrequency.IntervalInMilisecs);
            int index = 0;

            if (CanUseArchiveTime)
            {
                _minArchiveStartDate = date.Add(storage.First().ComputerTime!.Value);
            }

            ArchiveDeviceValue? previousValue = null;
            
            foreach (var storedValue in storage)
            {
                var deviceValue = storedValue;

                // Equal consecutive timestamps are separated by adding CollidingTimeDistinction to
                // the later record. previousValue holds the previous record after its own shift.
                if (UseArchiveTime && previousValue?.ComputerTime is { } previousTime && previousTime == deviceValue.ComputerTime)
                {
                    deviceValue = deviceValue with
                    {
                        ComputerTime = deviceValue.ComputerTime!.Value.Add(ParameterConstants.CollidingTimeDistinction),
                    };
                }

                // When archive time is available, the point sits at today plus its ComputerTime.
                // Otherwise it sits at the record index times the sampling span after midnight.
                DateTime date1 = CanUseArchiveTime
                    ? date.Add(deviceValue.ComputerTime!.Value)
                    : date.Add(probIntervalMs * index);
                
                foreach (var viewModel in archiveParameterViewModels)
                {
                    var parameterId = viewModel.ParameterId;
                    // Looks up the same parameter as a base view model to read its CoeffK and
                    // CoeffB.
                    var parameter = parameters.First(x => x.ParameterId == parameterId);

                    var value = deviceValue.ParametersValues.ElementAt(viewModel.Index);

                    var chartData = _chartDataManager.GetOrCreate(parameterId);

                    bool hasValue = value.HasValue;
                    bool isErrored = chartData.IsErrored;
                    bool hasValueWithoutErrors = !hasValue && !isErrored;
                    bool shouldProcessForRegularData = hasValue || hasValueWithoutErrors;

                    // A missing reading before any data for this parameter is dropped. The first
                    // missing reading after data opens a pause at this timestamp, carrying the
                    // last data. Further missing readings add nothing while chartData reports
                    // IsErrored.
                    if (!hasValue)
                    {
                        var lastData = chartData.Items.LastOrDefault()?.Data;
                        if (lastData is null)
                        {
                            continue;
                        }

                        if (!chartData.IsErrored)
                        {
                            var pause = new ArchiveChartDataPause(
                                viewModel.ParameterId,
                                date1,
                                lastData,
                                Notifications.DeviceConnectionLost,
                                Notifications.DeviceConnectionLost)
                            {
                                Index = index,
                            };
                            
                            chartData.AddPause(pause);
                            continue;
                        }
                    }
                    else
                    {
                        // The first reading after a gap closes the open pause at this timestamp,
                        // then falls through to be added as a regular item.
                        if (hasValue && chartData.IsErrored)
                        {
                            chartData.CompletePause(date1, index);
                        }
                    }

                    // This is true here only when a value exists, because every no-value case
                    // without an error has already continued above.
                    if (shouldProcessForRegularData)
                    {
                        // The item carries the record index and the parameter's K and B
                        // coefficients, converted from decimal to double.
                        var item = new ArchiveChartDataItem(date1, value!.Value, (double)parameter.CoeffK, (double)parameter.CoeffB)
                        {
                            Index = index,
                        };
                        
                        chartData.AddChartDataItem(item);
                    }
                }

                ++index;
                previousValue = deviceValue;
            }

            _initialized = true;
        }

        private void RefreshChart()
        {
            DateTime minDate;
            var today = DateTime.Today;

            // Both modes rewrite every data item and pause in place. Archive mode uses the start
            // date captured during the build.
            if (UseArchiveTime)
            {
                minDate = _minArchiveStartDate;

                foreach (var parameter in _chartDataManager.ParametersData.Values)
                {
                    foreach (var dataWrapper in parameter.Items)
                    {
                        dataWrapper.Data?.UseArchiveTime();
                        dataWrapper.Pause?.UseArchiveTime();
                    }
                }
            }
            else
            {
                // An invalid StartTime leaves the chart as it was and sends no update.
                if (!TimeMaskRegex().IsMatch(StartTime))
                {
                    return;
                }

                // For example, StartTime 08:00:00.5 with a 1000 ms interval gives dateStart of
                // today at 08:00:00.5 and a one-second step. A colon before the fraction, which the
                // check also takes (08:00:00:5), is read as the dot.
                var startTime = TimeSpan.Parse(StartTime.Remove(8, 1).Insert(8, "."));

                var dateStart = today.Add(startTime);
                minDate = dateStart;
                
                var probInterval = TimeSpan.FromMilliseconds(SelectedFrequency.IntervalInMilisecs);
                foreach (var parameter in _chartDataManager.ParametersData.Values)
                {
                    foreach (var dataWrapper in parameter.Items)
                    {
                        dataWrapper.Data?.UseManualTime(dateStart, probInterval);
                        dataWrapper.Pause?.UseManualTime(dateStart, probInterval);
                    }
                }
            }

            // MinDate is the archive start in archive mode and today plus StartTime otherwise.
            MessageBus.SendMessage(new ArchiveDeviceUpdatedArgs { MinDate = minDate });
        }

        /// <summary>
        /// Holds one ArchiveParameterData per parameter id. GetOrCreate adds each entry on first
        /// request, so the first record creates an entry for every parameter, even one with no
        /// value.
        /// </summary>
        private class ArchiveChartDataManager
        {
            private readonly Dictionary<Guid, ArchiveParameterData> _parametersDictionary;

            public ArchiveChartDataManager(int capacity)
            {
                _parametersDictionary = new Dictionary<Guid, ArchiveParameterData>(capacity);
            }

            /// <summary>
            /// A read-only view over the live dictionary, also returned to callers of
            /// BuildChartDataManagerAsync.
            /// </summary>
            public IReadOnlyDictionary<Guid, ArchiveParameterData> ParametersData => _parametersDictionary.AsReadOnly();

            public ArchiveParameterData GetOrCreate(Guid parameterId)
            {
                if (_parametersDictionary.TryGetValue(parameterId, out var value))
                {
                    return value;
                }
                
                value = new ArchiveParameterData();
                _parametersDictionary.Add(parameterId, value);

                return value;
            }
        }
    }
}
