/*
 * Draws a live parameter chart onto one canvas and turns pointer input into panning, zooming, a
 * cursor readout and pins. Three styled properties drive it. A new RenderTimeStamp may move the
 * view to the newest data and then calls Rerender. HighlightChartItemId turns highlighting on or
 * off for a parameter's series. ShowDuration switches the view model between clock time and
 * duration. Rerender first removes the transient canvas children (tick marks and grid lines). It
 * then redraws them and reconciles series, pins, gaps and data pauses against Guid-keyed
 * dictionaries, so those controls are updated in place rather than rebuilt. All geometry and
 * offsets come from the ChartViewModel that GetDataContext returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Media;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.Models.Chart;
using GraphicsUtility.App.Models.Chart.Axis;
using GraphicsUtility.App.Models.Chart.Axis.TickMark;
using GraphicsUtility.App.Models.Chart.ChartData;
using GraphicsUtility.App.Models.Chart.ChartGapsControls;
using GraphicsUtility.App.Models.Chart.ZoomAreas;
using GraphicsUtility.App.ViewModels;
using ReactiveUI;

namespace GraphicsUtility.App.Views;

#pragma warning disable CS0658
public partial class ChartControl : UserControl
{
    /// <summary>
    /// A change to this value is the redraw trigger: OnPropertyChanged routes it to
    /// OnRenderTimeStampChanged, which ends in Rerender with the new date.
    /// </summary>
    public static readonly StyledProperty<DateTime> RenderTimeStampProperty =
        AvaloniaProperty.Register<ChartControl, DateTime>(nameof(RenderTimeStamp));
    
    /// <summary>
    /// Nullable on purpose: only a change from null to an id, or from an id to null, is acted on in
    /// OnHighlightedChartItemChanged.
    /// </summary>
    public static readonly StyledProperty<Guid?> HighlightChartItemIdProperty =
        AvaloniaProperty.Register<ChartControl, Guid?>("HighlightChartItem");
    
    /// <summary>
    /// True puts the view model into duration mode, which changes the X tick labels, the cursor
    /// label, pin labels and the pause geometry.
    /// </summary>
    public static readonly StyledProperty<bool> ShowDurationProperty =
        AvaloniaProperty.Register<ChartControl, bool>(nameof(ShowDuration));

    /// <summary>
    /// Свойство DataContext, которое анализирует RenderTimeStampProperty. У нее периодически изменяется значение
    /// и таким образом мы инициируем перерысовку графика.
    /// Однако, мы не можем просто анализировать изменения DataContext, так как ChartViewModel - ReactiveObject,
    /// и не инициирует PropertyChanged, когда ChartViewModel.CalculateMinMaxValue() изменяет коллекцию.
    /// </summary>
    public DateTime RenderTimeStamp
    {
        get => GetValue(RenderTimeStampProperty);
        set => SetValue(RenderTimeStampProperty, value);
    }

    /// <summary>
    /// Свойство идентификатор графического элемента для подствеки цветом.
    /// </summary>
    public Guid? HighlightChartItemId
    {
        get => GetValue(HighlightChartItemIdProperty);
        set => SetValue(HighlightChartItemIdProperty, value);
    }
    
    /// <summary>
    /// Разница/отсутствие разница между отображением времени или длительности.
    /// </summary>
    public bool ShowDuration
    {
        get => GetValue(ShowDurationProperty);
        set => SetValue(ShowDurationProperty, value);
    }

    /// <summary>
    /// When auto-move is on and at least one item is not errored, the view jumps to the max date.
    /// When every item is errored, the view is centred on the render date instead, but only if the
    /// begin coordinate recomputed for that date lies after the chart's minimum date. The redraw at
    /// the end runs whether or not auto-move is on.
    /// </summary>
    private void OnRenderTimeStampChanged(AvaloniaPropertyChangedEventArgs change)
    {
        var isPropChanged = change.IsPropertyChanged();
        if (!isPropChanged)
        {
            return;
        }

        // Falls back to the current time when the new value is not a DateTime.
        var date = DateTime.Now;
        if (change.NewValue is DateTime newDate)
        {
            date = newDate;
        }

        var vm = GetDataContext();
        if (vm.IsAutoMoveToActiveValuesEnabled())
        {
            var allItemsErrored = vm.AllItemsErrored();
            if (!allItemsErrored)
            {
                // While the pin menu is open, moving the view would change the pixel-to-date
                // mapping that PinChartPoint later uses on the menu's stored base point, so the
                // move is skipped.
                if (!_chartItemMenu.IsPinning())
                {
                    vm.MoveToMaxDate();
                }
            }
            else
            {
                var beginDateAfterRecalculation = vm.GetCoordBeginDateRelatevelyDate(date);
                if (beginDateAfterRecalculation > vm.GetMinDate())
                {
                    vm.MoveToDate(date, MoveBehavior.MoveToMiddle);
                }
            }
        }

        Rerender(date);
    }

    /// <summary>
    /// Only the null-to-id and id-to-null transitions do anything. A direct change from one id to
    /// another leaves both flags false, so neither the highlight nor the hide branch runs.
    /// </summary>
    private void OnHighlightedChartItemChanged(AvaloniaPropertyChangedEventArgs change)
    {
        var isPropChanged = change.IsPropertyChanged();
        if (!isPropChanged)
        {
            return;
        }

        var vm = GetDataContext();

        var isNotNew = change.NewValue != null && change.OldValue == null;
        var isNotOld = change.NewValue == null && change.OldValue != null;
        // OldValue comes first. When highlighting is cleared, it holds the item to unhighlight.
        // When highlighting starts, it is null, so NewValue is used. Guid.Empty is used only if
        // both are null.
        var newOrOldHighlightChartItemIdVal = (Guid?)change.OldValue ?? (Guid?)change.NewValue ?? Guid.Empty;
        var paramData = vm.GetParameterChartData(newOrOldHighlightChartItemIdVal);

        // An id with no matching parameter data in the view model ends the handler without
        // touching any control.
        if (paramData == null)
        {
            return;
        }

        if (isNotOld)
        {
            HideChartItemHighlight(paramData);
        }
        else if (isNotNew)
        {
            HighlightChartItem(newOrOldHighlightChartItemIdVal);
        }
    }

    /// <summary>
    /// Whether the max date is visible is read before the switch, because switching modes changes
    /// the axis mapping. If the user was watching the newest values, the view is re-anchored to the
    /// max date after the switch. Otherwise it stays where it was.
    /// </summary>
    private void OnShowingDurationChanged(AvaloniaPropertyChangedEventArgs change)
    {
        var isChanged = change.IsPropertyChanged();
        if (!isChanged)
        {
            return;
        }

        var vm = GetDataContext();
        var maxDateInVisibleArea = vm.IsMaxDateInVisibleArea();
        if (change.NewValue is bool boolVal && boolVal)
        {
            vm.ShowChartDuration();
        }
        else
        {
            vm.ShowTime();
        }

        if (maxDateInVisibleArea)
        {
            vm.MoveToMaxDate();
        }
    }

    /// <summary>
    /// Each styled property is handled before the base call, and each handler returns early unless
    /// IsPropertyChanged confirms a change.
    /// </summary>
    protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
    {
        if (change.Property == RenderTimeStampProperty)
        {
            OnRenderTimeStampChanged(change);
        }
        else if (change.Property == HighlightChartItemIdProperty)
        {
            OnHighlightedChartItemChanged(change);
        }
        else if (change.Property == ShowDurationProperty)
        {
            OnShowingDurationChanged(change);
        }

        base.OnPropertyChanged(change);
    }

    /// <summary>
    /// Series controls are keyed by series id, not parameter id, so one parameter can map to
    /// several ChartItemControls; they are found by a linear scan of the dictionary values.
    /// </summary>
    private List<ChartItemControl> GetChartItemsByParamId(Guid parameterId) =>
        _existsChartItems.Where(x => x.Value.ParameterId == parameterId)
            .Select(x=>x.Value)
            .ToList();
    
    private void HighlightChartItem(Guid paramterId)
    {
        var chartItems = GetChartItemsByParamId(paramterId);

        foreach (var chartItem in chartItems)
        {
            chartItem.Highlight();
        }
    }

    private void HideChartItemHighlight(ParameterChartData parameterChartData)
    {
        var chartItems = GetChartItemsByParamId(parameterChartData.ParameterId);

        foreach (var chartItem in chartItems)
        {
            chartItem.HideHighlight();
        }
    }

    /// <summary>
    /// Looks up the canvas by its XAML name. If the lookup fails, a new detached Canvas is
    /// returned, and whatever is drawn on it never appears.
    /// </summary>
    private Canvas GetDrawingContext() => this.FindControl<Canvas>("ChartCanvas") ?? new Canvas();

    /// <summary>
    /// Created with zero size in the constructor and replaced with the real plot size on every size
    /// change.
    /// </summary>
    private YZoomArea _yZoomArea;

    private XZoomArea _xZoomArea;

    /// <summary>
    /// Attached once in the constructor. It shows the date and value text at the pointer position
    /// while the pointer is inside the plot and no pan is running.
    /// </summary>
    private readonly ChartCursorTracker _tracker = new ChartCursorTracker();

    private readonly SelectionArea _selectionArea = new SelectionArea();

    /// <summary>
    /// Pin controls keyed by PinId. DrawChartData compares them with the pins of the active
    /// parameters and removes any that are no longer in the model.
    /// </summary>
    private readonly Dictionary<Guid, PinControl> _existsPins = new Dictionary<Guid, PinControl>();

    /// <summary>
    /// Keyed by ChartDataSeries id. ProcessChartSeriesItem adds, updates or removes entries, and
    /// DrawChartData removes those whose series are no longer active.
    /// </summary>
    private readonly Dictionary<Guid, ChartItemControl> _existsChartItems = new Dictionary<Guid, ChartItemControl>();

    /// <summary>
    /// Gap controls keyed by ChartPause id, reconciled against GetVisibleGaps in DrawChartPauses.
    /// </summary>
    private readonly Dictionary<Guid, ChartPauseControl> _existsPauses = new Dictionary<Guid, ChartPauseControl>();

    /// <summary>
    /// Per-parameter data pause controls keyed by pause id, reconciled against
    /// GetVisibleParameterChartDataPauses.
    /// </summary>
    private readonly Dictionary<Guid, ParameterChartDataPauseControl> _existsChartDataPauses =
        new Dictionary<Guid, ParameterChartDataPauseControl>();

    private readonly ChartItemMenu _chartItemMenu;

    /// <summary>
    /// One command shared by every PinControl. Invoking it with a pin id runs DeletePin.
    /// </summary>
    private readonly ReactiveCommand<Guid, Unit> deletePinCommand;

    /// <summary>
    /// The date of the last Rerender. Pan, zoom and resize redraw with this stored date, so they
    /// never advance the chart to a newer timestamp.
    /// </summary>
    private DateTime _currentRenderDate = DateTime.Now;
    
    /// <summary>
    /// Pointer-pan state: Start on press, Process on move (producing DX and DY), End on release,
    /// and Reset to keep it in step with the view model's offsets.
    /// </summary>
    private readonly DrugModel _drug = new DrugModel();

    /// <summary>
    /// The zoom areas get real sizes only on the first SizeChanged. The tracker and the commands
    /// are ready from construction.
    /// </summary>
    public ChartControl()
    {
        InitializeComponent();

        var drawingContext = GetDrawingContext();
        _tracker.Attach(drawingContext);
        _xZoomArea = new XZoomArea(0, 0);
        _yZoomArea = new YZoomArea(0, 0);
        deletePinCommand = ReactiveCommand.Create<Guid>(DeletePin);
        _chartItemMenu = new ChartItemMenu(PinChartPoint, OnChartItemMenuShowing, OnChartItemMenuClosed);
    }

    /// <summary>
    /// The view model's pinning flag is true exactly while the pin menu is shown.
    /// </summary>
    private void OnChartItemMenuShowing(object? sender, EventArgs eventArgs)
    {
        var vmodel = GetDataContext();
        vmodel.SetIsPinning(true);
    }

    private void OnChartItemMenuClosed(object? sender, EventArgs eventArgs)
    {
        var vmodel = GetDataContext();
        vmodel.SetIsPinning(false);
    }

    /// <summary>
    /// The pin is removed from the model first. The canvas control and its dictionary entry are
    /// removed afterwards, and TryGetValue lets a pin with no control pass through. The menu's
    /// count is then refreshed from the model.
    /// </summary>
    private void DeletePin(Guid pinId)
    {
        var vmodel = GetDataContext();
        var drawingContext = GetDrawingContext();
        vmodel.DeletePin(pinId);
        _existsPins.TryGetValue(pinId, out var pin);
        pin?.Remove(drawingContext);
        _existsPins.Remove(pinId);
        var pinsCount = vmodel.GetPinsCount();
        _chartItemMenu.UpdatePinsCount(pinsCount);
    }

    /// <summary>
    /// Removes every canvas child that matches none of the keep rules below. Tick marks, grid lines
    /// and other unnamed children are rebuilt on each pass, while persistent controls are
    /// reconciled through their own dictionaries. A new kind of persistent control has to be added
    /// to this filter; otherwise every rerender deletes it from the canvas while its dictionary
    /// entry stays.
    /// </summary>
    private void Clear()
    {
        var drawingContext = GetDrawingContext();
        var forcedClearing = drawingContext.Children.Where(control =>
            !control.IsTrackerControl() && !control.HasName("XZoomArea") &&
            !control.HasName("YZoomArea") &&
            !SelectionArea.IsSelectionControl(control) &&
            !PinControl.IsPinControl(control) &&
            !ChartItemControl.IsChartItem(control) &&
            !control.HasName("xAxisLine") &&
            !control.HasName("yAxisLine") &&
            !control.HasName("yAxisOverlapBlock") &&
            !control.HasName("xAxisOverlapBlock") &&
            !ChartPauseControl.IsChartPauseControl(control) &&
            !ParameterChartDataPauseControl.IsParameterChartDataPauseControl(control) &&
            !control.ContainsName("TestEllipse"));
        drawingContext.Children.RemoveAll(forcedClearing);
    }

    /// <summary>
    /// Order matters: Clear drops the old tick marks before DrawAxises adds new ones, and series
    /// are drawn before pauses. During a pan, _drug is left alone so the drag keeps its accumulated
    /// offset. Otherwise it is reset to the view model's Dx and Dy, so the next drag starts from
    /// offsets that a zoom or auto-move may have changed.
    /// </summary>
    private void Rerender(DateTime renderDate)
    {
        _currentRenderDate = renderDate;
        Clear();
        DrawAxises(_currentRenderDate);
        DrawChartData(_currentRenderDate);
        DrawChartPauses(_currentRenderDate);
        DrawChartDataPauses(_currentRenderDate);
        if (_drug.IsDrug)
        {
            return;
        }
        _drug.Reset(GetDx(), GetDy());
    }

    /// <summary>
    /// Converts the menu's base point from canvas pixels back to chart units by subtracting the
    /// left and upper paddings. In duration mode, the total pause time before the series is added
    /// back to get the real timestamp. For example, if the pixel maps to 10:05 and 3 minutes of
    /// pauses come before the series, the pin is stored at 10:08.
    /// </summary>
    private void PinChartPoint(PinChartPointCommandParameter data)
    {
        var vmodel = GetDataContext();
        var paramChartData = vmodel.GetParameterChartData(data.ParameterId);
        if (paramChartData == null)
        {
            return;
        }

        var pointDate = vmodel.GetDateByPixels(data.BasePointToPin.X - Consts.ChartAxisLeftPadding);

        if (vmodel.IsShowingChartDuration())
        {
            var durationPausesTotal = 
                vmodel.GetPausesTotalDurationBeforeSeries(data.SeriesId, data.ParameterId);
            pointDate += durationPausesTotal;
        }
        // The duration is computed before the date is clamped to the minimum date, and a negative
        // duration is raised to zero.
        var duration = vmodel.GetPinDuration(pointDate, paramChartData);
        var pointValue = vmodel.GetValueByPixels(data.BasePointToPin.Y - Consts.ChartAxisUpperPadding);
        // The displayed value is turned back into the raw value with GetOrigValue. The stored item
        // also carries the parameter's CoeffK and CoeffB.
        var origPointValue = paramChartData.GetOrigValue(pointValue);

        if (duration < TimeSpan.Zero)
        {
            duration = TimeSpan.Zero;
        }

        if (pointDate < vmodel.GetMinDate())
        {
            pointDate = vmodel.GetMinDate();
        }
        
        var chartItem = new ChartDataItem(pointDate, origPointValue,
            paramChartData.CoeffK, paramChartData.CoeffB);
        
        var pinModel = new PinModel(duration, chartItem);
        // The pin is added to the model before it is drawn. DrawPin registers it in _existsPins,
        // so the next DrawChartData sees it as existing and updates it instead of adding it a
        // second time.
        paramChartData.AddPin(pinModel);

        var brush = Extensions.BrushExtensions.ParseBrush(paramChartData.Color);
        DrawPin(pinModel, brush);

        var pinsCount = vmodel.GetPinsCount();
        _chartItemMenu.UpdatePinsCount(pinsCount);
    }

    /// <summary>
    /// A model pin that already has a control is updated; one that doesn't is drawn. Removing stale
    /// pins is left to DrawChartData.
    /// </summary>
    private void ProcessPins(ParameterChartData parameterChartData)
    {
        var chartItemBrush = Extensions.BrushExtensions.ParseBrush(parameterChartData.Color);

        var pins = parameterChartData.Pins;
        foreach (var pinModel in pins)
        {
            _existsPins.TryGetValue(pinModel.PinId, out var existPin);
            if (existPin != null)
            {
                UpdatePin(existPin, pinModel, chartItemBrush);
            }
            else
            {
                DrawPin(pinModel, chartItemBrush);
            }
        }
    }

    /// <summary>
    /// The base point is recomputed from the pin's data item with the current Dx and Dy. The pixel
    /// width of the pauses before the pin is passed along for duration mode. The label mode is set
    /// explicitly on every pass, so toggling ShowDuration updates existing pins.
    /// </summary>
    private void UpdatePin(PinControl existPin, PinModel pinModel, IBrush chartItemBrush)
    {
        var vmodel = GetDataContext();
        var pausesTotalDurationBeforePin = vmodel.GetPausesTotalDurationBeforePin(pinModel);
        var xValueInPixels = vmodel.GetXValueInPixels(pausesTotalDurationBeforePin);
        var basePoint = vmodel.ProcessPoint(pinModel.ChartDataItem).ToAvaloniaPoint(GetDx(), GetDy());
        existPin.Update(chartItemBrush, pinModel, basePoint, xValueInPixels);
        if (vmodel.IsShowingChartDuration())
        {
            existPin.SwitchToDuration();
        }
        else
        {
            existPin.SwitchToTime();
        }
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so a pin id must not already be in _existsPins
    /// when this runs. ProcessPins checks that before calling, and PinChartPoint passes a newly
    /// created model.
    /// </summary>
    private PinControl DrawPin(PinModel pinModel, IBrush chartItemBrush)
    {
        var vmodel = GetDataContext();
        var drawingContext = GetDrawingContext();
        
        var pausesTotalDurationBeforePin = vmodel.GetPausesTotalDurationBeforePin(pinModel);
        var xValueInPixels = vmodel.GetXValueInPixels(pausesTotalDurationBeforePin);
        var basePoint = vmodel.ProcessPoint(pinModel.ChartDataItem).ToAvaloniaPoint(GetDx(), GetDy());
        var newPin = new PinControl(basePoint, chartItemBrush, pinModel, deletePinCommand, xValueInPixels);
        newPin.Attach(drawingContext);

        _existsPins.Add(newPin.PinId, newPin);
        // In time mode nothing is switched, so a new pin keeps PinControl's initial display.
        if (vmodel.IsShowingChartDuration())
        {
            newPin.SwitchToDuration();
        }

        return newPin;
    }

    /// <summary>
    /// Controls for data pauses that left the visible set are removed first. Every visible pause is
    /// then drawn or updated.
    /// </summary>
    private void DrawChartDataPauses(DateTime renderDate)
    {
        if (renderDate < _currentRenderDate)
        {
            return;
        }
        
        var vmodel = GetDataContext();
        var visibleChartDataPause = vmodel.GetVisibleParameterChartDataPauses();
        var chartDataPausesIds =
            visibleChartDataPause.Select(p => p.Id).ToHashSet();
        ClearPauses(chartDataPausesIds);
        foreach (var pause in visibleChartDataPause)
        {
            DrawPause(pause);
        }
    }

    /// <summary>
    /// Entries are removed while the lazy Where still enumerates the dictionary. On .NET 8,
    /// Dictionary.Remove does not invalidate an active enumerator, so the loop completes.
    /// </summary>
    private void ClearPauses(HashSet<Guid> existPauseIds)
    {
        var deletedPauses = _existsChartDataPauses.Where(p => !existPauseIds.Contains(p.Key))
            .Select(p => p.Value);

        var drawingContext = GetDrawingContext();
        foreach (var deletedPause in deletedPauses)
        {
            deletedPause.Remove(drawingContext);
            _existsChartDataPauses.Remove(deletedPause.Id);
        }
    }

    /// <summary>
    /// In time mode the start is the pause's own start date. In duration mode, a gap that overlaps
    /// the start, or a gap that contains the pause, moves the start to that gap's FromDate. The
    /// total of the earlier non-intersecting gaps is then subtracted. For example, a pause starting
    /// at 10:10 inside the gap 10:05–10:20, with 4 minutes of earlier gaps, starts at 10:01.
    /// </summary>
    private double GetChartDataPauseStartXCoord(ParameterChartDataPause chartDataPauseModel)
    {
        var vmodel = GetDataContext();
        var fromDate = chartDataPauseModel.GetStartDate();
        if (vmodel.IsShowingChartDuration())
        {
            var overlappedPause = vmodel.GetChartPauseIntersectInStart(chartDataPauseModel);
            var pauses = vmodel.GetGaps();
            var containedPause = chartDataPauseModel.GetChartPauseContainedIn(pauses);
            if (overlappedPause != null)
            {
                fromDate = overlappedPause.FromDate;
            }
            else
            {
                if (containedPause != null)
                {
                    fromDate = containedPause.FromDate;
                }
            }

            var durationPausesBeforeChartDataPause =
                vmodel.GetNotIntersectedPausesTotalDurationBeforeChartDataPause(chartDataPauseModel);
            fromDate -= durationPausesBeforeChartDataPause;
        }

        var xStartInPixels = GetXValueInPixels(fromDate);
        return xStartInPixels;
    }
    
    /// <summary>
    /// An open pause ends at its start date. In duration mode the end first snaps to an overlapping
    /// or containing gap's FromDate. The earlier gaps are subtracted, then any gap overlapping the
    /// start, then the gaps intersecting the pause. For example, an end at 10:30 with 2 minutes of
    /// earlier gaps and 5 minutes of intersecting gaps maps to 10:23.
    /// </summary>
    private double GetChartPauseEndXCoord(ParameterChartDataPause chartDataPauseModel)
    {
        var toDate = chartDataPauseModel.GetEndDate()??chartDataPauseModel.GetStartDate();
        var vmodel = GetDataContext();
        if (vmodel.IsShowingChartDuration())
        {
            var pauses = vmodel.GetGaps();
            var overlappedPause = vmodel.GetChartPauseIntersectInEnd(chartDataPauseModel);
            var containedPause = chartDataPauseModel.GetChartPauseContainedIn(pauses);
            if (overlappedPause != null)
            {
                toDate = overlappedPause.FromDate;
            }
            else
            {
                if (containedPause != null)
                {
                    toDate = containedPause.FromDate;
                }
            }
            
            var durationPausesBeforeChartDataPause =
                vmodel.GetNotIntersectedPausesTotalDurationBeforeChartDataPause(chartDataPauseModel);
            toDate -= durationPausesBeforeChartDataPause;
            
            var exceededPause =
                vmodel.GetChartPauseIntersectInStart(chartDataPauseModel);
            if (exceededPause != null)
            {
                toDate -= exceededPause.GetDuration();
            }

            var intersectionPausesDuration =
                chartDataPauseModel.GetChartPauseIntersectionDuration(pauses);
            toDate -= intersectionPausesDuration;
        }

        var xEndInPixels = GetXValueInPixels(toDate);
        return xEndInPixels;
    }

    /// <summary>
    /// Canvas Y grows downward, so the Y pixel is the plot height minus the value's pixel height,
    /// plus the upper padding, minus Dy. With height 400, value pixel 100, padding 20 and Dy 0, the
    /// point is at 320. An open pause keeps a flat line at its start value.
    /// </summary>
    private void DrawPause(ParameterChartDataPause pauseModel)
    {
        var vmodel = GetDataContext();
        var drawingContext = GetDrawingContext();
        _existsChartDataPauses.TryGetValue(pauseModel.Id, out var existPause);
        var xStartInPixels = GetChartDataPauseStartXCoord(pauseModel);
        var xEndInPixels = GetChartPauseEndXCoord(pauseModel);
        var yStartInPixels = GetHeight() - vmodel.GetYValueInPixels(pauseModel.GetStartPauseItem())
                             + Consts.ChartAxisUpperPadding - GetDy();
        var yEndInPixels = yStartInPixels;
        var endPauseItem = pauseModel.GetEndPauseItem();
        if (endPauseItem != null)
        {
            yEndInPixels = GetHeight() - vmodel.GetYValueInPixels(endPauseItem)
                           + Consts.ChartAxisUpperPadding - GetDy();
        }
        
        // In duration mode, an end that touches a gap sits on that gap's FromDate, so that end
        // marker is turned off.
        var drawEnd = true;
        if (vmodel.IsShowingChartDuration())
        {
            var overlappedPauseInEnd = vmodel.GetChartPauseIntersectInEnd(pauseModel);
            drawEnd = overlappedPauseInEnd == null;
        }
        var drawStart = true;
        if (vmodel.IsShowingChartDuration())
        {
            var overlappedPauseInStart = vmodel.GetChartPauseIntersectInStart(pauseModel);
            drawStart = overlappedPauseInStart == null;
        }
        if (existPause == null)
        {
            existPause =
                new ParameterChartDataPauseControl(pauseModel, xStartInPixels, yStartInPixels,
                    xEndInPixels, yEndInPixels, drawEnd, drawStart);
            // The control is attached only if TryAdd stored it, which keeps the canvas and the
            // dictionary in step.
            var added = _existsChartDataPauses.TryAdd(pauseModel.Id, existPause);
            if (added)
            {
                existPause.Attach(drawingContext);
            }
            return;
        }

        existPause.Update(xStartInPixels, yStartInPixels, xEndInPixels,
            yEndInPixels, pauseModel, drawEnd, drawStart);
        existPause.Show();
    }

    /// <summary>
    /// Visible gaps are drawn first and their ids collected. Stale ids are then snapshotted with
    /// ToHashSet before their entries are removed.
    /// </summary>
    private void DrawChartPauses(DateTime renderDate)
    {
        if (renderDate < _currentRenderDate)
        {
            return;
        }

        var vmodel = GetDataContext();
        var list = vmodel.GetVisibleGaps();
        var visibleGapIds = new HashSet<Guid>();
        foreach (var chartPause in list)
        {
            DrawChartPause(chartPause);
            visibleGapIds.Add(chartPause.Id);
        }
        var deletedPausesIds = _existsPauses.Keys.Where(k => !visibleGapIds.Contains(k)).ToHashSet();
        var drawingContext = GetDrawingContext();
        foreach (var deletedPauseId in deletedPausesIds)
        {
            _existsPauses.TryGetValue(deletedPauseId, out var existPause);
            existPause?.Remove(drawingContext);
            _existsPauses.Remove(deletedPauseId);
        }
    }

    private double GetWidth() => GetDataContext().GetWidth();

    private double GetHeight() => GetDataContext().GetHeight();

    /// <summary>
    /// A gap with no ToDate is drawn with zero width at its FromDate. The pixel width of the
    /// earlier gaps is passed as an offset, and the control uses it along with the duration-mode
    /// flag.
    /// </summary>
    private void DrawChartPause(ChartPause chartPause)
    {
        var drawingContext = GetDrawingContext();
        var xStartInPixels = GetXValueInPixels(chartPause.FromDate);
        var xEndInPixels = xStartInPixels;
        if (chartPause.ToDate.HasValue)
        {
            xEndInPixels = GetXValueInPixels(chartPause.ToDate.Value);
        }
        _existsPauses.TryGetValue(chartPause.Id, out var existPause);
        var vmodel = GetDataContext();
        var pausesTotalDurationBeforePause = vmodel.GetPausesTotalDurationBeforePause(chartPause.Id);
        var pauseOffset = vmodel.GetXValueInPixels(pausesTotalDurationBeforePause);
        var showingChartDuration = vmodel.IsShowingChartDuration();
        if (existPause == null)
        {
            existPause = new ChartPauseControl(chartPause, GetHeight(), xStartInPixels, xEndInPixels,
                pauseOffset, showingChartDuration);
            var added = _existsPauses.TryAdd(chartPause.Id, existPause);
            if (added)
            {
                existPause.Attach(drawingContext);
            }
            return;
        }

        existPause.Update(xStartInPixels, xEndInPixels, chartPause,
            GetHeight(), showingChartDuration, pauseOffset);
    }

    /// <summary>
    /// Reconciles series controls and pins with the active chart data. With no active data, every
    /// series control is marked for removal. Pins of parameters that are not active are removed as
    /// well, because only active parameters contribute pin ids.
    /// </summary>
    private void DrawChartData(DateTime renderDate)
    {
        if (renderDate < _currentRenderDate)
        {
            return;
        }

        var drawingContext = GetDrawingContext();
        var vmodel = GetDataContext();
        var parameterChartDatas = vmodel.GetActiveChartData();
        var deletedItemIds = new HashSet<Guid>();
        if (parameterChartDatas.Count <= 0)
        {
            deletedItemIds = _existsChartItems.Keys.ToHashSet();
        }

        var existPinIds =
            parameterChartDatas.Select(x => x.Pins.Select(p => p.PinId))
                .SelectMany(x => x)
                .ToHashSet();
        var deletedPinIds = _existsPins.Keys
            .Where(k => !existPinIds.Contains(k))
            .ToHashSet();
        var visibleChartItemIds = new HashSet<Guid>();
        foreach (var parameterChartData in parameterChartDatas)
        {
            var series = parameterChartData.GetSeries().ToList();
            foreach (var chartSeries in series)
            {
                ProcessChartSeriesItem(chartSeries, parameterChartData);
            }
            // The collection expression builds a new set each iteration, holding the union of all
            // series ids seen so far.
            visibleChartItemIds = [..visibleChartItemIds, ..series.Select(x => x.Id).ToHashSet()];
            ProcessPins(parameterChartData);
        }
        var existedChartItemIds = _existsChartItems.Keys.ToHashSet();
        var deletedItemIdsDiff = existedChartItemIds.Except(visibleChartItemIds);
        // Combines the all-items case used when nothing is active with the series that disappeared
        // from the active parameters.
        deletedItemIds = [..deletedItemIds, ..deletedItemIdsDiff.ToHashSet()];
        
        foreach (var id in deletedItemIds)
        {
            _existsChartItems.TryGetValue(id, out var existChartItem);
            existChartItem?.Remove(drawingContext);
            _existsChartItems.Remove(id);
        }

        foreach (var id in deletedPinIds)
        {
            _existsPins.TryGetValue(id, out var existPin);
            existPin?.Remove(drawingContext);
            _existsPins.Remove(id);
        }
    }

    /// <summary>
    /// Gets the series' line segments in plot units and shifts them by Dx and Dy into canvas
    /// points. A series with no segments has its control removed. A new control gets the pointer
    /// callbacks. An existing one is updated in place, and the highlight is applied again when its
    /// parameter is the highlighted one.
    /// </summary>
    private void ProcessChartSeriesItem(ChartDataSeries chartDataSeries, ParameterChartData parameterChartData)
    {
        var vmodel = GetDataContext();
        var drawingContext = GetDrawingContext();
        var lines = vmodel.GetChartSeriesLines(chartDataSeries).ToList();
        _existsChartItems.TryGetValue(chartDataSeries.Id, out var existChartItem);
        if (lines.Count == 0)
        {
            existChartItem?.Remove(drawingContext);
            _existsChartItems.Remove(chartDataSeries.Id);
            return;
        }
        var lineControls = lines
            .Select(x => new ChartLineControl(x.Start.ToAvaloniaPoint(GetDx(), GetDy()),
                x.End.ToAvaloniaPoint(GetDx(), GetDy())
                , x.StartPointNumber, x.EndPointNumber))
            .ToList();
        if (existChartItem == null)
        {
            existChartItem = new ChartItemControl(lineControls, parameterChartData, chartDataSeries.Id,
                OnParameterChartItemPointerEnter, OnParameterChartItemPointerExit, OnParameterChartItemPointerPressed);
            existChartItem.Attach(drawingContext);
            _existsChartItems.Add(chartDataSeries.Id, existChartItem);
        }
        else
        {
            existChartItem.Update(lineControls, parameterChartData, drawingContext);
            if (HighlightChartItemId == parameterChartData.ParameterId)
            {
                existChartItem.Highlight();
            }
        }
    }

    /// <summary>
    /// Обработчик нажатия клавиши мыши. Отрисвывает/закрывает меню.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void OnParameterChartItemPointerPressed(object? sender, ChartItemPointerPressedEventArgs eventArgs)
    {
        // Any press other than the right button does nothing here.
        if (!eventArgs.IsRightMouseBtn)
        {
            return;
        }
        // Projects the click onto the clicked line so that the pin's base point lies exactly on
        // the series.
        var basePointToPin = GetBasePointToPin(eventArgs.Position, eventArgs.Line);
        var drawingContext = GetDrawingContext();
        var vmodel = GetDataContext();
        var pinsCount = vmodel.GetPinsCount();
        _chartItemMenu.UpdatePinsCount(pinsCount);
        _chartItemMenu.Show(drawingContext, eventArgs.ParameterId, basePointToPin, eventArgs.SeriesId);
    }

    /// <summary>
    /// Вычисляет координату Х на линии графика, находящаяся ближе к точке
    /// на которой был нажат правый клик мыши.
    /// </summary>
    private static Point GetBasePointToPin(Point position, Line line)
    {
        // Projects the position onto the infinite line through p1 and p2, in decimal. t is a cross
        // product divided by the squared segment length. For p1=(0,0), p2=(10,0) and position
        // (3,4): t=(0·3−10·4)/100=−0.4, x=3, y=4+(−0.4)·10=0, giving (3,0). The endpoints must
        // differ, because a zero squared length makes the decimal division throw.
        var p1 = line.StartPoint;
        var p2 = line.EndPoint;
        ///https://www.algotester.com/ru/Distance?problem=nearest_point

        var t = (decimal)((p2.Y - p1.Y) * (position.X - p1.X) - (p2.X - p1.X) * (position.Y - p1.Y)) /
            (decimal)(Math.Pow(p2.Y - p1.Y, 2) + Math.Pow(p2.X - p1.X, 2));
        var x = (decimal)position.X - t * (decimal)(p2.Y - p1.Y);
        var y = (decimal)position.Y + t *
            (decimal)(p2.X - p1.X);
        var basePointToPin = new Point((double)x, (double)y);
        return basePointToPin;
    }

    /// <summary>
    /// Clears the parameter under the cursor in the view model when the pointer leaves a series.
    /// </summary>
    private void OnParameterChartItemPointerExit(object? sender, ParameterEventArgs parameterEventArgs)
    {
        var vmodel = GetDataContext();
        vmodel.SetChartItemIdUnderCursor(null);
    }

    private void OnParameterChartItemPointerEnter(object? sender, ParameterEventArgs parameterEventArgs)
    {
        var vmodel = GetDataContext();
        vmodel.SetChartItemIdUnderCursor(parameterEventArgs.ParameterId);
    }

    private double GetDx() => GetDataContext().GetDx();

    private double GetDy() => GetDataContext().GetDy();

    /// <summary>
    /// Each axis model is drawn by its runtime type. Tick marks and grid lines are added fresh on
    /// every pass and removed again by the next Clear.
    /// </summary>
    private void DrawAxises(DateTime renderDate)
    {
        if (renderDate < _currentRenderDate)
        {
            return;
        }
        
        var vmodel = GetDataContext();
        foreach (var axisModel in vmodel.GetAxises())
        {
            switch (axisModel)
            {
                case XAxisModel xAxisModel:
                    DrawXAxisTickMarks(xAxisModel);
                    break;
                case YAxisModel yAxisModel:
                    DrawYAxisTickMarks(yAxisModel);
                    break;
            }
        }
    }

    /// <summary>
    /// Marks are sorted by descending value, so they run from top to bottom. Only a control that
    /// actually got a TextBlock becomes the previous one for the next mark.
    /// </summary>
    private void DrawYAxisTickMarks(YAxisModel axisModel)
    {
        var tickMarks = axisModel.GetVisibleMarks()
            .OrderByDescending(x => x.GetValue())
            .Cast<YTickMark>().ToList();

        YTickMarkControl? prevTickMarkControl = null;
        foreach (var tickMark in tickMarks)
        {
            var tickMarkControl = DrawYTickMark(tickMark, prevTickMarkControl);
            if (tickMarkControl.TextBlock != null)
            {
                prevTickMarkControl = tickMarkControl;
            }
        }
    }

    /// <summary>
    /// The existing line and overlap block are removed by name before new ones are added, so
    /// repeated resizes don't stack copies. The white block is as wide as the left padding and
    /// covers the full height, including both vertical paddings.
    /// </summary>
    private void DrawYAxisLine()
    {
        var yAxisLine = new Line()
        {
            Stroke = AxisConstatns.AxisBrush,
            StartPoint = new Point(Consts.ChartAxisLeftPadding, Consts.ChartAxisUpperPadding),
            EndPoint = new Point(Consts.ChartAxisLeftPadding, Consts.ChartAxisUpperPadding + GetHeight()),
            Name = "yAxisLine",
            StrokeThickness = Consts.ChartAxisPointSize,
            ZIndex = ZIndexConstants.YAxisLineZIndex
        };
        var drawingContext = GetDrawingContext();
        drawingContext.RemoveByName("yAxisLine");
        drawingContext.Children.Add(yAxisLine);

        var yAxisOverlapBlock = new Border()
        {
            ZIndex = ZIndexConstants.YAxisOverlapBlockZIndex,
            Background = Brushes.White,
            Width = Consts.ChartAxisLeftPadding,
            Height = GetHeight() + Consts.ChartAxisUpperPadding + Consts.ChartAxisBottomPadding,
            Name = "yAxisOverlapBlock",
        };
        drawingContext.RemoveByName("yAxisOverlapBlock");
        drawingContext.Children.Add(yAxisOverlapBlock);
    }

    /// <summary>
    /// The X overlap block covers the bottom padding strip across the full width including both
    /// side paddings. It is moved down to the X axis line with a TranslateTransform.
    /// </summary>
    private void DrawXAxisLine()
    {
        var xAxisLine = new Line()
        {
            Stroke = AxisConstatns.AxisBrush,
            StartPoint = new Point(Consts.ChartAxisLeftPadding, GetHeight() + Consts.ChartAxisUpperPadding),
            EndPoint = new Point(Consts.ChartAxisLeftPadding + GetWidth(), GetHeight() + Consts.ChartAxisUpperPadding),
            Name = "xAxisLine",
            StrokeThickness = Consts.ChartAxisPointSize,
            ZIndex = ZIndexConstants.XAxisLineZIndex
        };
        var drawingContext = GetDrawingContext();
        drawingContext.RemoveByName("xAxisLine");
        drawingContext.Children.Add(xAxisLine);

        var xAxisOverlapBlock = new Border()
        {
            ZIndex = ZIndexConstants.XAxisOverlapBlockZIndex,
            Background = Brushes.White,
            Width = Consts.ChartAxisLeftPadding + Consts.ChartAxisRightPadding + GetWidth(),
            Height = Consts.ChartAxisBottomPadding,
            Name = "xAxisOverlapBlock",
            RenderTransform = new TranslateTransform(0, GetHeight() + Consts.ChartAxisUpperPadding)
        };
        drawingContext.RemoveByName("xAxisOverlapBlock");
        drawingContext.Children.Add(xAxisOverlapBlock);
    }

    /// <summary>
    /// Marks are drawn in the order the model returns them, and the last one is flagged. As with
    /// the Y axis, only labelled controls become the previous one.
    /// </summary>
    private void DrawXAxisTickMarks(XAxisModel axisModel)
    {
        var tickMarks = axisModel.GetVisibleMarks().Cast<XTickMark>().ToList();
        XTickMarkControl? prevTickMarkControl = null;
        for (var i = 0; i < tickMarks.Count; i++)
        {
            var isLast = i == tickMarks.Count - 1;
            var tickMarkControl = DrawXTickMark(tickMarks[i], prevTickMarkControl, isLast);
            if (tickMarkControl.TextBlock != null)
            {
                prevTickMarkControl = tickMarkControl;
            }
        }
    }

    /// <summary>
    /// Y tick marks are shifted only by Dy; horizontal panning does not move them.
    /// </summary>
    private YTickMarkControl DrawYTickMark(YTickMark tickMark, YTickMarkControl? prevTickMark)
    {
        var drawingContext = GetDrawingContext();
        var basePointAvaloniaPoint = tickMark.GetBasePoint().ToAvaloniaPoint(0, GetDy());
        var yTickMarkControl = new YTickMarkControl(basePointAvaloniaPoint,
            tickMark.GetText(), tickMark.GetSize(),
            tickMark.GetValue().ToString(CultureInfo.InvariantCulture),
            prevTickMark);
        yTickMarkControl.Attach(drawingContext);
        DrawYGridLine(tickMark);

        return yTickMarkControl;
    }

    private XTickMarkControl DrawXTickMark(XTickMark tickMark,
        XTickMarkControl? prevTickMark, bool isLast)
    {
        var drawingContext = GetDrawingContext();
        var vmodel = GetDataContext();

        // X tick marks are shifted only by Dx. In duration mode, the model's label is replaced by
        // the duration computed from the tick's date.
        var basePointAvaloniaPoint = tickMark.GetBasePoint().ToAvaloniaPoint(GetDx(), 0);
        var tickMarkText = tickMark.GetText();
        if (vmodel.IsShowingChartDuration())
        {
            tickMarkText = GetDurationString(tickMark.GetDate());
        }

        var xTickMarkControl = new XTickMarkControl(basePointAvaloniaPoint, tickMarkText,
            tickMark.GetSize(), tickMark.GetValue().ToString(CultureInfo.InvariantCulture),
            prevTickMark, isLast);

        xTickMarkControl.Attach(drawingContext);
        DrawXGridLine(tickMark);

        return xTickMarkControl;
    }

    /// <summary>
    /// A horizontal line across the full plot width at the tick's Y, shifted by Dy.
    /// </summary>
    private void DrawYGridLine(YTickMark yTickMark)
    {
        var drawingContext = GetDrawingContext();
        var yGridLinePen = GetGridLinePenByTickMark(yTickMark);
        var basePointY = yTickMark.GetBasePoint().Y;
        var fromPointModel = new PointModel(0, basePointY);
        var fromPoint = fromPointModel.ToAvaloniaPoint(0, GetDy());

        var toPointX = GetWidth();
        var toPointModel = new PointModel(toPointX, basePointY);
        var toPoint = toPointModel.ToAvaloniaPoint(0, GetDy());

        var yGridLine = new Line
        {
            Stroke = yGridLinePen.Brush,
            StartPoint = fromPoint,
            EndPoint = toPoint,
            StrokeThickness = yGridLinePen.Thickness,
            ZIndex = ZIndexConstants.GridLineZIndex
        };
        drawingContext.Children.Add(yGridLine);
    }

    /// <summary>
    /// A vertical line from the top of the plot to its height at the tick's X, shifted by Dx.
    /// </summary>
    private void DrawXGridLine(XTickMark xTickMark)
    {
        var drawingContext = GetDrawingContext();
        var xGridLinePen = GetGridLinePenByTickMark(xTickMark);

        var basePointX = xTickMark.GetBasePoint().X;
        var fromPointModel = new PointModel(basePointX, 0);
        var fromPoint = fromPointModel.ToAvaloniaPoint(GetDx(), 0);

        var toPointY = 0 + GetHeight();
        var toPointModel = new PointModel(basePointX, toPointY);
        var toPoint = toPointModel.ToAvaloniaPoint(GetDx(), 0);

        var yGridLine = new Line
        {
            Stroke = xGridLinePen.Brush,
            StartPoint = fromPoint,
            EndPoint = toPoint,
            StrokeThickness = xGridLinePen.Thickness,
            ZIndex = ZIndexConstants.GridLineZIndex
        };
        drawingContext.Children.Add(yGridLine);
    }

    /// <summary>
    /// Each tick size gets its own pen, and any other size falls back to the small pen.
    /// </summary>
    private static Pen GetGridLinePenByTickMark(ITickMark tickMark) =>
        tickMark.GetSize() switch
        {
            TickMarkSize.Small => GridLineConstants.SmallGriLinePen,
            TickMarkSize.Medium => GridLineConstants.MediumGriLinePen,
            TickMarkSize.Big => GridLineConstants.BoldGriLinePen,
            _ => GridLineConstants.SmallGriLinePen
        };

    private string GetDurationString(DateTime fromDate)
    {
        var chartViewModel = GetDataContext();
        var duration = chartViewModel.GetDuration(fromDate);
        var durationStr = duration.ToDurationMilisecsString();
        return durationStr;
    }

    #region Обработка event'ов мыши

    /// <summary>
    /// When DataContext is not a ChartViewModel, a new view model is built on every call, so
    /// nothing set on it is kept between calls.
    /// </summary>
    private ChartViewModel GetDataContext() => DataContext as ChartViewModel ?? new ChartViewModel((_, _) => { }, DateTime.Now);

    /// <summary>
    /// The pan position is window-relative, while selection uses canvas-relative coordinates. Any
    /// left press turns off auto-adjust and auto-move, so live data stops moving the view. Ctrl
    /// starts a rectangle selection unless the chart is at max zoom; otherwise a pan starts.
    /// </summary>
    private void InputElement_OnPointerPressed(object? sender, PointerPressedEventArgs e)
    {
        var properties = e.GetCurrentPoint(null);
        var isRightKeyPressed = properties.Properties.IsRightButtonPressed;
        if (isRightKeyPressed)
        {
            return;
        }
        var position = e.GetPosition(null);
        var vmodel = GetDataContext();
        vmodel.SetAutoAdjustChart(false);
        vmodel.SetAutoMoveChartToActiveValues(false);
        if (e.IsWithCtrl() && !vmodel.IsMaxZoom())
        {
            var position2 = new Point(GetCursorXPosition(e), GetCursorYPosition(e));
            _selectionArea.StartSelection(position2);
            return;
        }
        
        _drug.Start(position);
    }

    /// <summary>
    /// An active selection follows the pointer, and letting go of Ctrl mid-drag cancels it. Without
    /// a pan, the tracker is shown only inside the plot rectangle; with a left padding of 50 and a
    /// width of 400, X must be between 50 and 450.
    /// </summary>
    private void InputElement_OnPointerMoved(object? sender, PointerEventArgs e)
    {
        var needRerender = false;
        var vmodel = GetDataContext();
        var position = e.GetPosition(null);
        if (_selectionArea.IsActive() && !vmodel.IsMaxZoom())
        {
            if (!e.IsWithCtrl())
            {
                _selectionArea.CancelSelection();
                return;
            }
            var position2 = new Point(GetCursorXPosition(e), GetCursorYPosition(e));
            _selectionArea.ProcessSelection(position2);
        }

        if (!_drug.IsDrug)
        {
            var cursorXPosition = GetCursorXPosition(e);
            var cursorYPosition = GetCursorYPosition(e);
            var insideXdiapason = cursorXPosition >= Consts.ChartAxisLeftPadding &&
                                  cursorXPosition <= Consts.ChartAxisLeftPadding + GetWidth();
            var insideYdiapason = cursorYPosition >= Consts.ChartAxisUpperPadding &&
                                  cursorYPosition <= Consts.ChartAxisUpperPadding + GetHeight();
            if (!insideXdiapason || !insideYdiapason)
            {
                _tracker.Hide();
                return;
            }
            
            _tracker.SetPoint(cursorXPosition, cursorYPosition);
            var date = vmodel.GetDateByPixels(cursorXPosition - Consts.ChartAxisLeftPadding);
            var value = vmodel.GetValueByPixels(cursorYPosition - Consts.ChartAxisUpperPadding);
            var dateStr = date.ToMilisecsString();
            // The duration label is used only when the duration at the pointer is zero or more, so
            // points before the chart start keep their clock time.
            if ((vmodel.GetDuration(date).CompareTo(TimeSpan.Zero) > -1)
                && vmodel.IsShowingChartDuration())
            {
                var durationStr = GetDurationString(date);
                dateStr = durationStr ?? "";
            }
            _tracker.SetText(dateStr, ((decimal)value).ToString(CultureInfo.InvariantCulture));
            _tracker.Show();
            return;
        }
        // Pan: a DX below the view model's minimum X position is clamped to it. _drug is reset
        // there too, so further leftward dragging starts from the limit. For example, with a
        // minimum of −100 and a DX of −130, Dx becomes −100.
        Cursor = CursorConstants.HandCursor;
        _drug.Process(position);
        var minXPosition = vmodel.GetMinXPosition();
        if (_drug.DX != 0)
        {
            if (_drug.DX < minXPosition)
            {
                vmodel.SetDx(minXPosition);
                _drug.ResetX(minXPosition);
            }
            else
            {
                vmodel.SetDx(_drug.DX);
            }
            needRerender = true;
        }
        if (_drug.DY != 0)
        {
            vmodel.SetDy(_drug.DY);
            needRerender = true;
        }

        if (!needRerender)
        {
            return;
        }
        // Redraws with the stored render date, so panning never advances the time window on its
        // own.
        Rerender(_currentRenderDate);
    }

    /// <summary>
    /// With an active selection and Ctrl held, the selection rectangle's bounds, less the paddings,
    /// go to ZoomArea and the chart is redrawn. Otherwise the pan ends, any selection is cancelled
    /// and the default cursor comes back.
    /// </summary>
    private void InputElement_OnPointerReleased(object? sender, PointerReleasedEventArgs e)
    {
        var vmodel = GetDataContext();
        if (_selectionArea.IsActive() && e.IsWithCtrl())
        {
            var position = new Point(GetCursorXPosition(e) - Consts.ChartAxisLeftPadding,
                GetCursorYPosition(e));
            _selectionArea.StopSelection(position);
            vmodel.ZoomArea(_selectionArea.GetMinX() - Consts.ChartAxisLeftPadding,
                _selectionArea.GetMaxX() - Consts.ChartAxisLeftPadding, 
                _selectionArea.GetMinY() - Consts.ChartAxisUpperPadding,
                _selectionArea.GetMaxY() - Consts.ChartAxisUpperPadding);
            Rerender(_currentRenderDate);
        }
        else
        {
            _drug.End();
            _selectionArea.CancelSelection();
            Cursor = Cursor.Default;
        }
    }

    /// <summary>
    /// A zero-size layout pass is ignored. The plot bounds are the control size minus the four
    /// paddings. Rerender runs before the zoom areas and axis lines are built, because those take
    /// the new plot size; they survive later Clear calls through its keep list. Setting Opacity to
    /// 1 starts the one-second fade-in declared on the canvas.
    /// </summary>
    private void Control_OnSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        var bounds = Bounds.Size;
        if (bounds.Width == 0 || bounds.Height == 0)
        {
            return;
        }
        var vmodel = GetDataContext();
        _drug.Reset(0m, 0m);
        vmodel.SetBounds(bounds.Width - Consts.ChartAxisLeftPadding - Consts.ChartAxisRightPadding,
            bounds.Height - Consts.ChartAxisUpperPadding - Consts.ChartAxisBottomPadding);
        _tracker.SetBounds(bounds.Width, bounds.Height);
        _tracker.Hide();
        Rerender(_currentRenderDate);
        var drawingContext = GetDrawingContext();
        drawingContext.Opacity = 1;
        _xZoomArea = new XZoomArea(GetWidth(), GetHeight());
        _xZoomArea.Attach(drawingContext);
        _yZoomArea = new YZoomArea(GetWidth(), GetHeight());
        _yZoomArea.Attach(drawingContext);
        _selectionArea.Attach(drawingContext);
        DrawXAxisLine();
        DrawYAxisLine();
    }

    /// <summary>
    /// A positive vertical delta zooms in and a negative one zooms out. A zero vertical delta, such
    /// as a purely horizontal scroll, is ignored. The zoom is centred on the cursor in plot
    /// coordinates. Afterwards _drug takes the new Dx and a Y offset of 0, and automatic moves are
    /// switched off as for a press.
    /// </summary>
    protected override void OnPointerWheelChanged(PointerWheelEventArgs e)
    {
        base.OnPointerWheelChanged(e);
        var zoomDirection = e.Delta.Y switch
        {
            > 0 => ZoomDirection.In,
            < 0 => ZoomDirection.Out,
            _ => (ZoomDirection?)null
        };
        if (zoomDirection == null)
        {
            return;
        }
        
        var vmodel = GetDataContext();
        var ySelectionLoc = GetCursorYPosition(e) - Consts.ChartAxisUpperPadding;
        var xSelectionLoc = GetCursorXPosition(e) - Consts.ChartAxisLeftPadding;
        vmodel.Zoom(zoomDirection.Value, xSelectionLoc, ySelectionLoc, GetZoomArea());
        _drug.Reset(GetDataContext().GetDx(), 0);
        vmodel.SetAutoAdjustChart(false);
        vmodel.SetAutoMoveChartToActiveValues(false);
        Rerender(_currentRenderDate);
    }

    /// <summary>
    /// The X zoom strip wins when the pointer is over both. Over neither, both axes zoom.
    /// </summary>
    private ZoomArea GetZoomArea()
    {
        if (_xZoomArea.IsPointerOver)
        {
            return ZoomArea.X;
        }

        return _yZoomArea.IsPointerOver ? ZoomArea.Y : ZoomArea.XY;
    }

    /// <summary>
    /// The window-relative pointer position minus the Bounds origin of the canvas's parent gives
    /// the canvas-relative position.
    /// </summary>
    private double GetCursorXPosition(PointerEventArgs e)
    {
        var point = e.GetPosition(null);
        var chartControlBounds = GetChartControlBounds(e.Source);
        var posXInCanvas = point.X - chartControlBounds.Left;
        return posXInCanvas;
    }

    private double GetCursorYPosition(PointerEventArgs e)
    {
        var point = e.GetPosition(null);
        var chartControlBounds = GetChartControlBounds(e.Source);
        var posYInCanvas = point.Y - chartControlBounds.Top;
        return posYInCanvas;
    }

    /// <summary>
    /// Falls back to an empty Rect at the origin when the canvas has no Control parent, so the
    /// window position is used unchanged.
    /// </summary>
    private Rect GetChartControlBounds(object? source)
    {
        var drawingContext = GetDrawingContext();
        var parent = drawingContext.Parent as Control;
        return parent?.Bounds ?? new Rect();
    }

    /// <summary>
    /// Leaving the control hides the readout and drops any selection in progress.
    /// </summary>
    private void InputElement_OnPointerExited(object? sender, PointerEventArgs e)
    {
        _tracker.Hide();
        _selectionArea.CancelSelection();
    }

    #endregion

    #region Pingable

    /// <summary>
    /// Converts the view model's pixel value into a canvas X by removing the pan offset and adding
    /// the left padding. For example, a value of 300 with Dx 120 and padding 50 gives 230.
    /// </summary>
    private double GetXValueInPixels(DateTime dateTime)
    {
        var vmodel = GetDataContext();
        var origValueInPixels = vmodel.GetXValueInPixels(dateTime) - GetDx() + Consts.ChartAxisLeftPadding;
        return origValueInPixels;
    }

    #endregion
}
#pragma warning restore CS0658
