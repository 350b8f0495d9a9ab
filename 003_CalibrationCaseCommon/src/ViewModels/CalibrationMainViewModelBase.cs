/*
 * Abstract base for a calibration plugin's main view model. It builds the case journal and a
 * toolbar of calibration grids from the configuration, puts a scheme button first, and tracks the
 * current grid as the toolbar selection changes. OnLoaded hands the notification, message box and
 * dispatcher services to the grid builder factory's UI interaction, logs the plugin load, and runs
 * the first calibration item's command so a grid is selected at start. PollingStart runs a
 * background loop that polls the current grid row until PollingStop cancels it. Grid switches and
 * start/stop apply or restore the current row's preset.
 */
using Calibration.Configuration;
using Calibration.Configuration.TreeNodes;
using CalibrationCaseCommon.Factories;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.Properties;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.LoggingViewModels;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationUtilityTool.Config;
using CalibrationUtilityTool.Config.Logging;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;

namespace CalibrationCaseCommon.ViewModels
{
    [POCOViewModel]
    public abstract class CalibrationMainViewModelBase : CaseMainViewModelBase, ICalibrationMainViewModel
    {
        protected ConfigurationCase Config { get; set; }
        public CaseLoggingViewModel CaseLogging { get; }
        public ToolbarGridViewModel GridToolBar { get; }

        /// <summary>
        /// PollingStart sets this field together with _cancellationTokenSource, and PollingStop
        /// clears both together. Both are null while no polling loop has been started.
        /// </summary>
        private Task _task;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// The service is resolved by the key "SchemeDialogService" each time the property is read.
        /// </summary>
        public IDialogService DialogService => ServiceContainer.GetService<IDialogService>("SchemeDialogService");

        public string PluginName { get; protected set; }

        private readonly IGridBuilderFactory _fGridBuilder;

        protected CalibrationMainViewModelBase(ConfigurationCase config, ICaseLogger logger, IGridBuilderFactory fGridBuilder) : base(logger)
        {
            Config = config;
            CaseLogging = ViewModelSource.Create(() => new CaseLoggingViewModel(Logger));
            CaseLogging.IsCheckInstruction = true;
            _fGridBuilder = fGridBuilder;
            GridToolBar = ViewModelSource.Create(() => new ToolbarGridViewModel(config, fGridBuilder));
            GridToolBar.SelectChanged += GridToolsSelectChanged;
            var button = ViewModelSource.Create(() => new ToolButtonViewModel());
            // The command can run only while the current grid has a scheme image. ShowScheme
            // checks this again when it runs.
            button.Command = new DelegateCommand(ShowScheme, () => ImageScheme != null);
            button.Tooltip = $"{Resources.Scheme_Txt} \n{Resources.Scheme_Tooltip}";
            button.Title = Resources.Scheme_Txt;
            // Index 0 puts the button before all the configuration-built items. The button is not
            // a ToolCalibrationCheckedViewModel, so Items, and therefore the first-item selection
            // in OnLoaded, skip it.
            GridToolBar.BandItems.Insert(0, button);
        }

        protected override void OnLoaded()
        {
            _fGridBuilder.UiInteraction.InitServuceUi(NotificationService, MessageBoxService, DispatcherService);
            Logger.PushMessage(string.Format(Resources.LogPluginLoadMessage, PluginName), TypeCaseLog.Log,
                TypeCaseLogMessage.Trace);
            var firstOrDefault = GridToolBar.Items.FirstOrDefault();
            if (firstOrDefault != null) firstOrDefault.Command.Execute(null);
        }

        /// <summary>
        /// Handles the toolbar's SelectChanged, where the sender is the newly checked item. It
        /// switches CalibrationGrid and pushes the instruction message for that item. Senders of
        /// any other type are ignored.
        /// </summary>
        private void GridToolsSelectChanged(object sender, EventArgs e)
        {
            if (sender is ToolCalibrationCheckedViewModel toolGrid)
            {
                JalmenexLogging.LogTraceMessage(GetType(), nameof(GridToolsSelectChanged), $"{toolGrid.CalibrationCase},{toolGrid.Direction},{toolGrid.CalibrationParameter}",
                    Resources.LogCalibrationCharacteristicChanged);
                CalibrationGrid = toolGrid.CalibrationGrid;
                var message = InstructionGridSelectedMessage(toolGrid.CalibrationParameter)+". "+CalibrationGrid.BeginCalibrationInstructionText;
                Logger.PushMessage(message, TypeCaseLog.Instruction, TypeCaseLogMessage.Trace);
            }
        }

        private GridViewModel.GridViewModel _calibrationGrid;
        public GridViewModel.GridViewModel CalibrationGrid
        {
            get => _calibrationGrid;
            // The old grid's row gets its preset restored and the old grid's current row is
            // cleared before the swap. Then the new grid's current row gets its preset applied.
            // Assigning the same grid does nothing, so the preset is not applied twice.
            set
            {
                if (_calibrationGrid == value) return;
                (_calibrationGrid?.CurrentRow as GridRowViewModel)?.RestorePreset();
                if (_calibrationGrid != null) _calibrationGrid.CurrentRow = null;
                _calibrationGrid = value;
                (_calibrationGrid?.CurrentRow as GridRowViewModel)?.SetPreset();
                this.RaisePropertyChanged(e => e.CalibrationGrid);
            }
        }

        public ImageSource ImageScheme => CalibrationGrid?.Scheme;

        private void ShowScheme()
        {
            if (ImageScheme == null) return;
            var pacCalibrations = new List<UICommand>();
            DialogService.ShowDialog(pacCalibrations, Resources.Scheme_Caption, this);
        }

        /// <summary>
        /// Each pass reads the current row again, so a grid switch takes effect on the next pass.
        /// Unsuspended rows are polled and awaited before the one-second delay. For example, a 300
        /// ms poll makes passes start about 1.3 s apart. Cancellation ends the loop with
        /// OperationCanceledException.
        /// </summary>
        private async Task TaskBody(CancellationToken cancellationToken)
        {
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var row = CalibrationGrid?.CurrentRow as GridRowViewModel;
                if (row != null && row.IsSuspend==false)
                    await row.Polling(cancellationToken);
                await Task.Delay(1000, cancellationToken);
            }
        }
        
        public virtual void Dispose()
        {
            PollingStop();
        }

        /// <summary>
        /// Returns an already completed task at once and does not wait for the loop, which runs on
        /// the thread pool with a new token source.
        /// </summary>
        public Task PollingStart()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            _task = Task.Run(()=>TaskBody(_cancellationTokenSource.Token), _cancellationTokenSource.Token);
            (CalibrationGrid?.CurrentRow as GridRowViewModel)?.SetPreset();
            return Task.FromResult(true);
        }

        /// <summary>
        /// The preset is restored before cancelling, and the loop gets up to 1500 ms to end.
        /// Cancellation exceptions from Wait are dropped and any others are logged. Task.Dispose
        /// throws on an unfinished task, so only a completed task is disposed. Both fields are then
        /// nulled, so a second call only restores the preset.
        /// </summary>
        public void PollingStop()
        {
            (CalibrationGrid?.CurrentRow as GridRowViewModel)?.RestorePreset();
            _cancellationTokenSource?.Cancel();
            if (_task != null)
            {
                try
                {
                    _task?.Wait(1500);
                }
                catch (AggregateException ex)
                {
                    foreach (var inner in ex.Flatten().InnerExceptions.Where(i => !(i is OperationCanceledException)))
                        Logger.PushMessage(inner.ToString(), TypeCaseLog.Log, TypeCaseLogMessage.Trace);
                }
                finally
                {
                    if (_task?.IsCompleted == true) _task.Dispose();
                    _cancellationTokenSource?.Dispose();
                    _task = null;
                    _cancellationTokenSource = null;
                }
            }
        }
        /// <summary>
        /// Closing is allowed by default. Derived view models can override this to refuse.
        /// </summary>
        public virtual bool CheckPossibleToClose()
        {
            return true;
        }
        /// <summary>
        /// The returned text is joined with ". " to the grid's BeginCalibrationInstructionText. For
        /// example, "Select X" becomes "Select X. &lt;begin text&gt;".
        /// </summary>
        protected abstract string InstructionGridSelectedMessage(string parameter);
    }
}
