/*
 * Keeps the view state of a live value-over-time chart. That state is the per-parameter data keyed
 * by Guid, a shared list of chart-wide gaps, the observed value extremes and the current X and Y
 * zoom objects that own the axes. New items come in through AddChartDataItem, which updates the
 * value and date extremes; AdjustAfterInsert2 then pads the value range by ten percent, and
 * AdjustYZoom picks a Y zoom that fits it. Rendering code asks for visible lines, error pauses and
 * gaps, mapped to pixels through the current axes. In duration mode, those positions are shifted
 * left by the total length of earlier gaps. SetBounds or Reset must run before any zoom, pan or
 * pixel query, because the two zoom fields are only assigned there or in later zoom calls.
 */
using ReactiveUI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.Models.Chart;
using GraphicsUtility.App.Models.Chart.Axis;
using GraphicsUtility.App.Models.Chart.ChartData;
using GraphicsUtility.App.Models.Chart.ZoomAreas;
using GraphicsUtility.App.Services;

namespace GraphicsUtility.App.ViewModels
{
    /// <summary>
    /// Each zoom object carries its own axis, so replacing a zoom also replaces the axis. After
    /// every such replacement, ResetAxis is called with an offset from
    /// CalculateInitialXPositionInPixels or CalculateInitialYPositionInPixels, and those read the
    /// newly assigned zoom.
    /// </summary>
    public class ChartViewModel : ViewModelBase
    {
        /// <summary>
        /// Chart size in pixels from the last SetBounds call; _height is needed to flip Y, because
        /// pixel rows grow downward while values grow upward.
        /// </summary>
        private double _width;
        private double _height;
        /// <summary>
        /// When true, X positions subtract the summed length of earlier gaps, so that paused time
        /// drops out of the horizontal axis.
        /// </summary>
        private bool _showChartDuration;
        /// <summary>
        /// Earliest date of the data. Horizontal zooms clamp their offset so the left edge does not
        /// move before it.
        /// </summary>
        private DateTime _minDate;
        /// <summary>
        /// Latest item date of the active parameters. It stays null until the first active item
        /// arrives, and several methods use that null as the "no data yet" case.
        /// </summary>
        private DateTime? _maxDate;

        /// <summary>
        /// The services hand out zoom steps by id; comparing ids before and after a request shows
        /// whether the zoom actually changed.
        /// </summary>
        private readonly YZoomService _yZoomService;
        private readonly XZoomService _xZoomService;

        private XZoom _currentXZoom;
        private YZoom _currentYZoom;

        /// <summary>
        /// Invoked directly on every ChartItemPointerOver assignment, so the handler given to the
        /// constructor must not be null.
        /// </summary>
        private event EventHandler<ChartItemEventArgs> OnChartItemPointerOverChanged;

        /// <summary>
        /// Holds one entry per registered parameter; AddChartItem creates the entries and
        /// DeleteChartItems removes them.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ParameterChartData> _chartData =
            new ConcurrentDictionary<Guid, ParameterChartData>();

        /// <summary>
        /// Chart-wide pauses. The entry with IsActive set is the pause in progress: AddPause
        /// appends it, and the next incoming item closes it through AddSeries.
        /// </summary>
        private readonly List<ChartPause> _chartGaps = new List<ChartPause>();

        //max and min values from data
        private double? _chartMinValue = null;
        private double? _chartMaxValue = null;
        /// <summary>
        /// Padded value range that the Y zoom should fit. The -10..10 defaults match the base range
        /// used by SetBounds and Reset for an empty chart.
        /// </summary>
        private double _zoomMinValue = -10;
        private double _zoomMaxValue = 10;
        /// <summary>
        /// AdjustYZoom runs only when _autoAdjustChart is set. Insert-driven refits also need
        /// _autoMoveChartToActiveValues. _isPinning blocks AdjustYZoom entirely.
        /// </summary>
        private bool _autoAdjustChart = true;
        private bool _autoMoveChartToActiveValues = true;
        private bool _isPinning = false;

        /// <summary>
        /// Only the services are created here. The zoom objects stay unassigned until SetBounds or
        /// Reset.
        /// </summary>
        public ChartViewModel(EventHandler<ChartItemEventArgs> onChartItemPointerOverChanged, DateTime minDate)
        {
            OnChartItemPointerOverChanged += onChartItemPointerOverChanged;
            _yZoomService = new YZoomService();
            _xZoomService = new XZoomService();
            _minDate = minDate;
        }

        private Guid? _chartItemPointerOver;
        /// <summary>
        /// The setter raises the handler even when the value did not change, so every hover report
        /// reaches the listener.
        /// </summary>
        private Guid? ChartItemPointerOver
        {
            get => _chartItemPointerOver;
            set
            {
                this.RaiseAndSetIfChanged(ref _chartItemPointerOver, value);
                OnChartItemPointerOverChanged(
                    this,
                    new ChartItemEventArgs(_chartItemPointerOver));
            }
        }

        /// <summary>
        /// True only when both axes sit at their maximum zoom step.
        /// </summary>
        public bool IsMaxZoom() => _currentXZoom.IsMaxZoom() && _currentYZoom.IsMaxZoom();

        public void SetAutoAdjustChart(bool value)
        {
            _autoAdjustChart = value;
        }

        public void SetIsPinning(bool value)
        {
            _isPinning = value;
        }

        public void SetAutoMoveChartToActiveValues(bool value)
        {
            _autoMoveChartToActiveValues = value;
        }

        public bool IsAutoAdjustEnabled()
        {
            return _autoAdjustChart;
        }

        public bool IsAutoMoveToActiveValuesEnabled()
        {
            return _autoMoveChartToActiveValues;
        }

        public void SetChartItemIdUnderCursor(Guid? id)
        {
            ChartItemPointerOver = id;
        }

        /// <summary>
        /// Besides storing the date, this scrolls the X axis so the new minimum is at the start.
        /// MoveToDate does nothing while no X zoom exists.
        /// </summary>
        public void SetMinDate(DateTime minDate)
        {
            _minDate = minDate;
            MoveToDate(_minDate, MoveBehavior.MoveToStart);
        }

        /// <summary>
        /// The default branch covers ZoomArea.XY and any other value, zooming X first and then Y.
        /// </summary>
        public void Zoom(ZoomDirection zoomDirection, double pointerXPosInChart, double pointerYPosInChart, ZoomArea zoomArea = Models.Chart.ZoomAreas.ZoomArea.XY)
        {
            switch (zoomArea)
            {
                default:
                    ZoomX(pointerXPosInChart, zoomDirection);
                    ZoomY(pointerYPosInChart, zoomDirection);
                    break;
                case Models.Chart.ZoomAreas.ZoomArea.Y:
                    ZoomY(pointerYPosInChart, zoomDirection);
                    break;
                case Models.Chart.ZoomAreas.ZoomArea.X:
                    ZoomX(pointerXPosInChart, zoomDirection);
                    break;
            }
        }

        /// <summary>
        /// A selection with zero width or zero height would give an empty range, so it is ignored.
        /// Each axis then zooms on its own, and either one may refuse when it is already at maximum
        /// zoom.
        /// </summary>
        public void ZoomArea(double fromX, double toX, double fromY, double toY)
        {
            if(fromX.Equals(toX) || fromY.Equals(toY))
            {
                return;
            }

            ZoomXArea(fromX, toX);
            ZoomYArea(fromY, toY);
        }

        /// <summary>
        /// Both pixel rows are turned into values through the current axis before the zoom is
        /// replaced. The new axis is then offset so that fromValue sits at row 0, the top edge.
        /// </summary>
        private void ZoomYArea(double fromY, double toY)
        {
            if (_currentYZoom.IsMaxZoom())
            {
                return;
            }

            var toValue = GetValueByPixels(toY);
            var fromValue = GetValueByPixels(fromY);
            //Max и Min - потому что значения будут перевернуты относительно пикселей из-за того что по пикселям ось Y от 0 до height, а на графике снизу вверх
            var minValue = toValue;
            var maxValue = fromValue;

            _currentYZoom = _yZoomService.CalculateZoomForArea(minValue, maxValue);
            var pointerYValueByPosition = CalculateInitialYPositionInPixels(0, fromValue);
            _currentYZoom.ResetAxis(pointerYValueByPosition);
        }

        /// <summary>
        /// The pixel positions are turned into nanosecond offsets through the old axis before the
        /// zoom changes. The new zoom fits that span, and its axis is offset so the selection's
        /// left date is at the left edge. That offset is clamped so it does not start before
        /// _minDate.
        /// </summary>
        private void ZoomXArea(double fromX, double toX)
        {
            var dateByPos = GetDateByPixels(fromX);
            
            if (_currentXZoom.IsMaxZoom())
            {
                return;
            }

            var fromDateNanosecs = _currentXZoom.GetAxis().GetNanosecsByValueInPixels(fromX);
            var toDateNanosecs = _currentXZoom.GetAxis().GetNanosecsByValueInPixels(toX);

            _currentXZoom = _xZoomService.CalculateZoomForArea(fromDateNanosecs, toDateNanosecs);

            var dateByPointerPos = CalculateInitialXPositionInPixels(0, dateByPos);
            _currentXZoom.ResetAxis(dateByPointerPos);
        }

        private XAxisModel GetXAxis() => _currentXZoom.GetAxis();
        private YAxisModel GetYAxis() => _currentYZoom.GetYAxis();

        /// <summary>
        /// The value under the pointer is read from the old axis first. It is then clamped to the
        /// data extremes, or to the default range when there is no data, so zooming outside the
        /// plotted values anchors at the nearest extreme. Example: data max 50 and pointer value 80
        /// gives an anchor of 50.
        /// </summary>
        private void ZoomY(double pointerYPosInChart, ZoomDirection direction)
        {
            //получаем новый масштаб в завимости от направления. Для того чтобы понять шаг
            var oldZoomId = _currentYZoom.ZoomId;

            //определить значение по позиции указателя на графике
            var itemValue = GetValueByPixels(pointerYPosInChart);
            var maxValue = _chartMaxValue ?? _zoomMaxValue;
            var minValue = _chartMinValue ?? _zoomMinValue;

            if (itemValue > maxValue)
            {
                itemValue = maxValue;
            }
            else if (itemValue < minValue)
            {
                itemValue = minValue;
            }


            // If the service returns the same zoom id, the axis is left as it was and no reset
            // happens.
            _currentYZoom = _yZoomService.GetNextZoom(direction, oldZoomId);
            if (oldZoomId.Equals(_currentYZoom.ZoomId))
            {
                return;
            }
            var pointerYValueByPosition = CalculateInitialYPositionInPixels(pointerYPosInChart, itemValue);
            _currentYZoom.ResetAxis(pointerYValueByPosition); 
        }

        /// <summary>
        /// The upper clamp is _maxDate, or, with no data yet, _minDate plus the next zoom's
        /// MaxValue read as nanoseconds. Unlike ZoomY, _currentXZoom is replaced before the id
        /// comparison, so the offset is always computed against the new zoom.
        /// </summary>
        private void ZoomX(double pointerXPosInChart, ZoomDirection direction)
        {
            //получаем новый масштаб в завимости от направления. Для того чтобы понять шаг
            var oldZoomId = _currentXZoom.ZoomId;
            var nextXZoom = _xZoomService.GetNextZoom(direction, oldZoomId);

            var dateTimeByPointerPos = GetXAxis().GetDateByPixels(pointerXPosInChart);

            //чтобы не уходило за пределы графика
            var maxDate = _maxDate ?? _minDate.AddNanosecs(nextXZoom.MaxValue);

            if (dateTimeByPointerPos > maxDate)
            {
                dateTimeByPointerPos = maxDate;
            }
            else if (dateTimeByPointerPos < _minDate)
            {
                dateTimeByPointerPos = _minDate;
            }

            _currentXZoom = nextXZoom;
            var dateByPointerPos = CalculateInitialXPositionInPixels(pointerXPosInChart, dateTimeByPointerPos);

            if (oldZoomId.Equals(_currentXZoom.ZoomId))
            {
                return;
            }

            _currentXZoom.ResetAxis(dateByPointerPos);
        }

        /// <summary>
        /// The date's pixel on the current axis, minus the pointer's x position, is the axis offset
        /// that keeps the date under the pointer. That offset is raised to at least the pixel of
        /// _minDate. Example: date at 1200 px and pointer at 300 gives 900; if _minDate is at 1000
        /// px, the result is 1000.
        /// </summary>
        private double CalculateInitialXPositionInPixels(double pointerXPosInChart, DateTime dateByPointerPos)
        {
            var initialPositionPixels = GetXAxis().GetValueInPixels(dateByPointerPos);
            var positionCorrectedByPointer = initialPositionPixels - pointerXPosInChart;
            var minXPos = GetMinXPosition();
            //чтобы график не уходил левее минимального значения
            if (positionCorrectedByPointer < minXPos)
            {
                positionCorrectedByPointer = minXPos;
            }

            return positionCorrectedByPointer;
        }

        /// <summary>
        /// Flattens the error pauses of all active parameters, then keeps those that pass the
        /// ParameterChartDataPause overload of IsVisible.
        /// </summary>
        public List<ParameterChartDataPause> GetVisibleParameterChartDataPauses()
        {
            var pauses = GetActiveChartData()
                .Select(x => x.GetPauses())
                .SelectMany(p => p)
                .ToList();

            var result = new List<ParameterChartDataPause>();

            foreach (var element in pauses)
            {
                if (IsVisible(element))
                {
                    result.Add(element);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds one segment per neighbouring pair of normalized items, so n items give n−1
        /// segments, and zero or one item gives none. In duration mode both ends are shifted by the
        /// same pausesTotalDuration, which is the gap total before the series start.
        /// </summary>
        private List<ChartLineModel> GetVisibleLines(IEnumerable<ChartDataItem> normalizedItems, TimeSpan pausesTotalDuration)
        {
            var xAxisVisibleArea = GetXVisibleArea();
            var yAxisVisibleArea = GetYVisibleArea();

            var normalized = normalizedItems.ToArray();
            var result = new List<ChartLineModel>();
            for (int i = 0; i < normalized.Length - 1; i++)
            {
                var startDate = normalized[i].Date;
                var startPointX = GetXValueInPixels(startDate);
                if (IsShowingChartDuration())
                {
                    startPointX = GetXValueInPixels(startDate - pausesTotalDuration);
                }
                var startPointY = GetYAxis().GetChartValueCoord(normalized[i].GetValue());

                var endDate = normalized[i + 1].Date;
                var endPointX = GetXValueInPixels(endDate);
                if (IsShowingChartDuration())
                {
                    endPointX = GetXValueInPixels(endDate - pausesTotalDuration);
                }
                var endPointY = GetYAxis().GetChartValueCoord(normalized[i + 1].GetValue());

                var startPoint = new PointModel(startPointX, startPointY);
                var endPoint = new PointModel(endPointX, endPointY);
                var itemLine =
                    new ChartLineModel(
                        startPoint,
                        endPoint,
                        i,
                        i + 1);
                result.Add(itemLine);
            }
            
            var visible = new List<ChartLineModel>();
            // A segment is kept if it crosses the visible area or if either endpoint lies inside
            // it. When both endpoints are inside, it is added twice.
            foreach (var line in result)
            {
                var isLineCrossingVisibleArea = VisibleAreaExtnesions.CrossVisibleAreasAndLine(
                    line.Start, line.End, xAxisVisibleArea, yAxisVisibleArea);
                
                if (isLineCrossingVisibleArea)
                {
                    visible.Add(line);
                    continue;
                }
                
                bool result1 = VisibleAreaExtnesions.CrossPointAndVisibleAreas(line.Start, xAxisVisibleArea, yAxisVisibleArea);
                if (result1)
                {
                    visible.Add(line);
                }

                bool result2 = VisibleAreaExtnesions.CrossPointAndVisibleAreas(line.End, xAxisVisibleArea, yAxisVisibleArea);
                if (result2)
                {
                    visible.Add(line);
                }
            }


            // Removes duplicates by their four coordinates, keeping the first. This also merges
            // separate segments with identical coordinates, which then keep only the first pair of
            // indices.
            visible = visible
                .GroupBy(l => new { StartX = l.Start.X, StartY = l.Start.Y, EndX = l.End.X, EndY = l.End.Y })
                .Select(x => x.First())
                .ToList();
            
            return visible;
        }

        /// <summary>
        /// X visibility means the start or end lies in the area, or the pause covers the whole
        /// area. That result is ORed with Y visibility of the start or end value, so a pause whose
        /// value is on screen counts as visible whatever its dates. In duration mode one shift, the
        /// gap total before this pause's start, applies to both of its ends.
        /// </summary>
        private bool IsVisible(ParameterChartDataPause parameterChartDataPause)
        {
            //область видимости x
            var xAxisVisibleArea = GetXVisibleArea();
            var pausesTotalDurationBeforePause = TimeSpan.Zero;
            if (IsShowingChartDuration())
            {
                pausesTotalDurationBeforePause = GetPausesTotalDurationBeforeChartDataPause(
                    parameterChartDataPause.Id, parameterChartDataPause.ParameterId);
            }

            var dateTime = parameterChartDataPause.GetStartPauseItem().Date - pausesTotalDurationBeforePause;
            var xPos = GetXValueInPixels(dateTime);

            //вхождение начала паузы в видимую область
            var isStartInVisibleArea = xAxisVisibleArea.IsInVisibleArea(xPos);

            var isEndInVisibleArea = false;
            var endDate = parameterChartDataPause.GetEndDate();

            // A pause without an end date can only become visible through its start date or
            // through its Y values.
            if (endDate.HasValue)
            {
                var date = endDate.Value;
                if (_showChartDuration)
                {
                    date -= pausesTotalDurationBeforePause;
                }
                var fromXPos = GetXValueInPixels(date);
                //вхождение конца паузы в видимую область
                isEndInVisibleArea = xAxisVisibleArea.IsInVisibleArea(fromXPos);
            }

            var isStartOrEndVisible = isStartInVisibleArea || isEndInVisibleArea;

            var between = false;

            if (endDate.HasValue)
            {
                var date = endDate.Value;
                if (_showChartDuration)
                {
                    date -= pausesTotalDurationBeforePause;
                }
                var toXPos = GetXValueInPixels(date);

                //находится ли вся видимая зона между точками началом и концом паузы
                between = xPos < xAxisVisibleArea.Start && toXPos > xAxisVisibleArea.End;
            }

            //область видимости y
            var yAxisVisibleArea = GetYVisibleArea();

            var isParameterChartDataPauseStartInVisibleArea = yAxisVisibleArea.IsInVisibleArea(GetYValueInPixels(parameterChartDataPause.GetStartPauseItem()));

            var isParameterChartDataPauseEndInVisibleArea = false;

            if (parameterChartDataPause.GetEndPauseItem() != null)
            {
                isParameterChartDataPauseEndInVisibleArea = yAxisVisibleArea.IsInVisibleArea(GetYValueInPixels(parameterChartDataPause.GetEndPauseItem()));
            }

            var isYAxisStartOrEndVisible = isParameterChartDataPauseStartInVisibleArea || isParameterChartDataPauseEndInVisibleArea;

            //результат
            var result = isStartOrEndVisible || between || isYAxisStartOrEndVisible;

            return result;
        }

        public double GetYValueInPixels(ChartDataItem chartDataItem)
        {
            return GetYValueInPixels(chartDataItem.GetValue());
        }

        /// <summary>
        /// Maps a raw value to a pixel row through the current Y axis.
        /// </summary>
        private double GetYValueInPixels(double value)
        {
            var xAxis = GetYAxis();

            var yPos = xAxis.GetValueInPixels(value);

            return yPos;
        }

        /// <summary>
        /// If the axis returns an area of another type, an empty (0,0) area is used, so the
        /// visibility tests on it fail.
        /// </summary>
        private XAxisVisibleArea GetXVisibleArea() => GetXAxis().GetVisibleArea() as XAxisVisibleArea ?? new XAxisVisibleArea(0,0);

        private YAxisVisibleArea GetYVisibleArea() => GetYAxis().GetVisibleArea() as YAxisVisibleArea ?? new YAxisVisibleArea(0,0);


        /// <summary>
        /// Sums the gaps that start strictly before this gap. An unknown id falls back to _minDate,
        /// so only gaps starting before the data's first date are counted.
        /// </summary>
        public TimeSpan GetPausesTotalDurationBeforePause(Guid pauseId)
        {
            var pauseStartDate = GetPauseStartDate(pauseId);
            var pausesBeforeDate = GetPausesBeforeDate(pauseStartDate);
            var pausesTotalDuration = pausesBeforeDate.GetChartPausesTotalDuration();
            return pausesTotalDuration;
        }

        /// <summary>
        /// Uses X only: the gap is visible when its start or end pixel lies in the area. A gap that
        /// spans the whole visible area with both ends outside it is reported as not visible.
        /// </summary>
        private bool IsVisible(ChartPause chartGap)
        {
            TimeSpan pausesBeforeChartGapTotalDuration = TimeSpan.Zero;
            
            if (IsShowingChartDuration())
            {
                pausesBeforeChartGapTotalDuration = GetPausesTotalDurationBeforePause(chartGap.Id);
            }

            //область видимости x
            var xAxisVisibleArea = GetXVisibleArea();

            //вхождение начала паузы в видимую область
            var xPos = GetXAxis().GetValueInPixels(chartGap.FromDate - pausesBeforeChartGapTotalDuration);
            var isStartInVisibleArea = xAxisVisibleArea.IsInVisibleArea(xPos);

            if (isStartInVisibleArea)
            {
                return true;
            }

            //если пауза не закончена, то точки конца нет
            if (!chartGap.ToDate.HasValue)
            {
                return isStartInVisibleArea;
            }

            //вхождение конца паузы в видимую область
            var toXPos = GetXAxis().GetValueInPixels(chartGap.ToDate.Value - pausesBeforeChartGapTotalDuration);
            var isEndInVisibleArea = xAxisVisibleArea.IsInVisibleArea(toXPos);

            return isEndInVisibleArea;
        }

        /// <summary>
        /// Returns the live list, so callers that change it change this object's gap state
        /// directly.
        /// </summary>
        public List<ChartPause> GetGaps() => _chartGaps;

        /// <summary>
        /// The gap that overlaps the start, or the end, of a parameter's data pause, or null.
        /// </summary>
        public ChartPause? GetChartPauseIntersectInStart(ParameterChartDataPause chartDataPause) =>
            _chartGaps.FirstOrDefault(chartDataPause.IsIntersectedInStart);

        public ChartPause? GetChartPauseIntersectInEnd(ParameterChartDataPause chartDataPause) =>
            _chartGaps.FirstOrDefault(chartDataPause.IsIntersectedInEnd);

        public List<ChartPause> GetVisibleGaps()
        {
            var visibleGaps = new List<ChartPause>();

            foreach (var gap in _chartGaps)
            {
                var isVisible = IsVisible(gap);
                if (isVisible)
                {
                    visibleGaps.Add(gap);
                }
            }

            return visibleGaps;
        }

        /// <summary>
        /// Uses the wall-clock date with no gap shift, whatever the display mode.
        /// </summary>
        public PointModel ProcessPoint(ChartDataItem chartDataItem)
        {
            var xPos = GetXAxis().GetValueInPixels(chartDataItem.Date);
            var yPos = GetYAxis().GetChartDataItemCoord(chartDataItem);

            return new PointModel(xPos, yPos);
        }

        public double GetXValueInPixels(DateTime dateTime)
        {
            return GetXAxis().GetValueInPixels(dateTime);
        }

        public double GetXValueInPixels(TimeSpan timeSpan)
        {
            return GetXAxis().GetValueInPixels(timeSpan);
        }

        /// <summary>
        /// The whole series is shifted by one amount: the total of gaps that begin before the
        /// series' first date.
        /// </summary>
        public IEnumerable<ChartLineModel> GetChartSeriesLines(ChartDataSeries chartDataSeries)
        {
            var items = chartDataSeries.GetNormalizedItems();
            var pausesBeforeChartSeriesTotalDuration = GetPausesTotalDurationBeforeSeries(chartDataSeries.Id, chartDataSeries.ParameterId);
            var visibleLines = GetVisibleLines(items, pausesBeforeChartSeriesTotalDuration);
            return visibleLines;
        }

        /// <summary>
        /// Strict less-than, so a gap starting exactly at dateTime is not counted; gaps that are
        /// still open are included.
        /// </summary>
        private List<ChartPause> GetPausesBeforeDate(DateTime dateTime)
        {

            var pausesBeforeDate = _chartGaps
                .Where(p => p.FromDate < dateTime)
                .Select(p => p)
                .ToList();

            return pausesBeforeDate;
        }

        public TimeSpan GetPausesTotalDurationBeforeSeries(Guid seriesId, Guid parameterId)
        {
            var seriesStartDate = GetSeriesStartDate(seriesId, parameterId);

            var pausesBeforeDate = GetPausesBeforeDate(seriesStartDate);

            var totalDuration = pausesBeforeDate.GetChartPausesTotalDuration();
            return totalDuration;
        }

        /// <summary>
        /// Falls back to _minDate when the parameter or the series is unknown, because the
        /// null-conditional call yields null.
        /// </summary>
        private DateTime GetSeriesStartDate(Guid seriesId, Guid parameterId)
        {
            var chartData = GetParameterChartData(parameterId);

            var minDateTime = chartData?.GetSeriesStartDate(seriesId);

            //если дата минимума не определена, возвращаем минимум графика
            return minDateTime ?? _minDate;
        }

        /// <summary>
        /// Picks, across the series of all active parameters, the one with the latest MaxDate.
        /// Returns null when there are no active parameters or no series.
        /// </summary>
        private ChartDataSeries? GetTrackedSeries()
        {
            var chartDataParameters = GetActiveChartData();
            
            var trackedSeries = chartDataParameters
                .SelectMany(x => x.GetSeries())
                .MaxBy(s => s.MaxDate);
            
            return trackedSeries;
        }

        /// <summary>
        /// Scrolls so the axis starts at GetInitialDateToSet, which brings the newest data into
        /// view.
        /// </summary>
        public void MoveToMaxDate()
        {
            var d = GetInitialDateToSet();

            _currentXZoom.GetAxis().MoveTo(d, MoveBehavior.MoveToStart);
        }

        /// <summary>
        /// Turns both auto flags back on, then fits Y to the padded range. For X, it either
        /// switches to the base zoom, placing dateToSet at the left edge, or, when already at the
        /// base zoom, only scrolls.
        /// </summary>
        public void AdjustScale()
        {
            SetAutoAdjustChart(true);
            SetAutoMoveChartToActiveValues(true);

            AdjustYZoom();

            //adjust dates
            var dateToSet = GetInitialDateToSet();
            var newXZoom = _xZoomService.GetBaseZoom();
            if (_currentXZoom.ZoomId != newXZoom.ZoomId)
            {
                _currentXZoom = newXZoom;

                var pointerXValueByPosition = CalculateInitialXPositionInPixels(0, dateToSet);
                newXZoom.ResetAxis(pointerXValueByPosition);
            }
            else
            {
                MoveToMaxDate();
            }
        }

        /// <summary>
        /// Counts the value in zoom steps, converts that to pixels and subtracts the result from
        /// the flipped pointer row. Example: height 400, pointer 0, 20 px per step of 1 and value 5
        /// gives 400 − 100 = 300.
        /// </summary>
        private double CalculateInitialYPositionInPixels(double pointerYPositionInChart, double valueByPointerPosition)
        {
            var initialPositionPixels = _height - pointerYPositionInChart;
            var valueStepCount = valueByPointerPosition / _currentYZoom.StepInValues;
            var valueCorrected = initialPositionPixels - (_currentYZoom.StepInPixels * valueStepCount);

            return valueCorrected;
        }

        private XZoom GetBaseXZoom() => _xZoomService.GetBaseZoom();
        private YZoom GetBaseYZoom() => _yZoomService.GetBaseYZoom();

        /// <summary>
        /// Each zoom must be assigned before its Calculate…Position call, because those calls read
        /// the step sizes of the current zoom. Y is offset so that 10, the top of the default
        /// -10..10 range, sits at the top row, and X starts at minDate.
        /// </summary>
        public void Reset(DateTime minDate)
        {
            ClearChartDataItems();
            _chartGaps.Clear();
            ResetValueRange();
            _maxDate = null;
            _minDate = minDate;

            _currentYZoom = GetBaseYZoom();
            var pointerYValueByPosition = CalculateInitialYPositionInPixels(0, 10);
            _currentYZoom.ResetAxis(pointerYValueByPosition);

            _currentXZoom = GetBaseXZoom();
            var pointerXValueByPosition = CalculateInitialXPositionInPixels(0, minDate);
            _currentXZoom.ResetAxis(pointerXValueByPosition);
        }

        /// <summary>
        /// In duration mode the series' latest date is shifted by the same gap total
        /// GetVisibleLines applies to that series, so the result lines up with its drawn end.
        /// </summary>
        private DateTime? GetTrackedItemMaxDate()
        {
            var trackedSeries = GetTrackedSeries();
            if (trackedSeries is null)
            {
                return null;
            }
            
            var maxDate = trackedSeries.MaxDate;
            if (!IsShowingChartDuration())
            {
                return maxDate;
            }
            
            var beforeAllPausesTotalDuration = GetPausesTotalDurationBeforeSeries(trackedSeries.Id, trackedSeries.ParameterId);
            maxDate -= beforeAllPausesTotalDuration;

            return maxDate;
        }

        /// <summary>
        /// With no data this returns _minDate. Otherwise it asks the current axis which start date
        /// brings the newest point into view, then clamps that result against _minDate with Max.
        /// The tracked series' date is preferred over _maxDate.
        /// </summary>
        private DateTime GetInitialDateToSet()
        {
            var dateToSet = _minDate;
            if (_maxDate.HasValue)
            {
                var trackedItemDate = GetTrackedItemMaxDate();
                var maxDateValue = trackedItemDate ?? _maxDate.Value;

                var coordDate = GetXAxis().GetCoordBeginDateRelatevelyDate(maxDateValue);

                dateToSet = coordDate.Max(_minDate);
            }

            return dateToSet;
        }

        public DateTime GetCoordBeginDateRelatevelyDate(DateTime dateToSet)
        {
            var xAxis = GetXAxis();

            var coordMinDateTime = xAxis.GetCoordBeginDateRelatevelyDate(dateToSet);

            return coordMinDateTime;
        }

        /// <summary>
        /// Returns false when there is neither a tracked series nor a _maxDate.
        /// </summary>
        public bool IsMaxDateInVisibleArea()
        {
            DateTime? localMax = GetTrackedItemMaxDate() ?? _maxDate;

            if (localMax != null && IsDateInVisibleArea(localMax.Value))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always re-enables both auto flags. Both size fields are updated before any zoom is
        /// rebuilt, because CalculateInitialYPositionInPixels reads _height.
        /// </summary>
        public void SetBounds(double width, double height)
        {
            SetAutoAdjustChart(true);
            SetAutoMoveChartToActiveValues(true);
            var widthIsChanged = !width.Equals(_width);
            var heightIsChanged = !height.Equals(_height);

            _width = width;
            _height = height;

            var chartDataParameters = GetActiveChartData();

            if (heightIsChanged)
            {
                // The base Y zoom is sized to fit the default -10..10 range into the new height,
                // with 10 at the top row. The data-driven refit below only runs when some active
                // parameter has items.
                var valueLength = (double)MathExtensions.GetLengthBetweenValues(-10, 10);
                _currentYZoom = _yZoomService.CalculateBaseZoom(height, valueLength);
                var pointerYValueByPosition = CalculateInitialYPositionInPixels(0, 10);
                _currentYZoom.ResetAxis(pointerYValueByPosition);

                if (chartDataParameters.Count > 0)
                {
                    //хочу чтобы максимальное максимума и минимальное минимума были также на краях
                    var zoomMinValue = _chartMinValue ?? _zoomMinValue;
                    var zoomMaxValue = _chartMaxValue ?? _zoomMaxValue;

                    // Pads each extreme by ten percent; for negative extremes the Increase and
                    // Decrease helpers are swapped.
                    if (_chartMinValue.HasValue)
                    {
                        zoomMinValue = _chartMinValue.Value.DecreaseOnPercent(10);
                        if (_chartMinValue.Value < 0)
                        {
                            zoomMinValue = _chartMinValue.Value.IncreaseOnPercent(10);
                        }
                    }

                    if (_chartMaxValue.HasValue)
                    {
                        zoomMaxValue = _chartMaxValue.Value.IncreaseOnPercent(10);
                        if (_chartMaxValue.Value < 0)
                        {
                            zoomMaxValue = _chartMaxValue.Value.DecreaseOnPercent(10);
                        }
                    }

                    _zoomMaxValue = zoomMaxValue;
                    _zoomMinValue = zoomMinValue;

                    //попробовать подогнать размер по значениям
                    AdjustYZoom();
                }
            }

            // dateToSet is computed through the old X axis before the base zoom replaces it. On
            // the first call there is no old axis, and GetInitialDateToSet skips the axis only
            // because _maxDate is still null.
            if (widthIsChanged || heightIsChanged)
            {
                var dateToSet = GetInitialDateToSet();

                _currentXZoom = _xZoomService.CalculateBaseZoom(width, height, _minDate);
                var pointerXValueByPosition = CalculateInitialXPositionInPixels(0, dateToSet);
                _currentXZoom.ResetAxis(pointerXValueByPosition);
            }
        }

        public double GetMinXPosition()
        {
            var minDate = _minDate;

            var xAxis = GetXAxis();

            var minDateXPos = xAxis.GetValueInPixels(minDate);

            return minDateXPos;
        }

        public DateTime GetMinDate() => _minDate;

        /// <summary>
        /// Pans by a pixel delta with no clamping here. Zoom changes later re-clamp the X offset
        /// against _minDate.
        /// </summary>
        public void SetDx(double dx)
        {
            var xAxis = GetXAxis();
            xAxis.Move(dx);
        }

        public void SetDy(double dy)
        {
            var yAxis = GetYAxis();
            yAxis.Move(dy);
        }

        public double GetDx() => GetXAxis().GetVisibleArea().GetShift();
        public double GetDy() => GetYAxis().GetVisibleArea().GetShift();

        public double GetWidth() => _width;
        public double GetHeight() => _height;

        /// <summary>
        /// singleItem is taken before the insert, so it is true for the very first item of the
        /// chart, including when no parameters exist. While a gap is open, every parameter starts a
        /// new series at this date and the gap closes there; that has to happen before the item is
        /// stored so it lands in the new series.
        /// </summary>
        public void AddChartDataItem(Guid paramId, ChartDataItem chartDataItem)
        {
            var singleItem = _chartData.Values.All(x => x.ItemsCount == 0);
            //если сейчас на паузе, то создаем новый интервал
            if (IsPaused())
            {
                AddSeries(chartDataItem.Date);
            }
            
            AddChartDataItem(chartDataItem, paramId);

            var value = chartDataItem.GetValue();

            var chartData = GetChartData(paramId);
            // Items of unknown or disabled parameters are stored, or dropped when unknown, without
            // moving the extremes, the dates or the view.
            if (chartData is null || !chartData.IsActive)
            {
                return;
            }
            //добавление данных в график

            // если минимальное значение того что пришло меньше уже имеющегося или он ранее не был установлен
            if (_chartMinValue is null || value < _chartMinValue)
            {
                _chartMinValue = value;
            }

            if (_chartMaxValue is null || value > _chartMaxValue)
            {
                _chartMaxValue = value;
            }

            // The lifted comparison with a null _maxDate is false, so the null test is what
            // catches the first item.
            if (chartDataItem.Date > _maxDate || _maxDate == null)
            {
                _maxDate = chartDataItem.Date;
            }

            // The first item ever resets the minimum to its own date even if that date is later
            // than the current _minDate.
            if (chartDataItem.Date < _minDate || singleItem)
            {
                SetMinDate(chartDataItem.Date);
            }

            AdjustAfterInsert2();
        }

        /// <summary>
        /// Recomputes the padded range from the extremes with exact double comparison. Y refits
        /// only when a bound actually changed and both auto flags are on, so a stream of in-range
        /// values leaves the view where the user put it.
        /// </summary>
        private void AdjustAfterInsert2()
        {
            var wasAdjusted = false;
                //отступ от максимального и минимального значения - 10 процентов
                if (_chartMaxValue != null)
                {
                    var zoomMaxValue = _chartMaxValue.Value.IncreaseOnPercent(10);
                    if (_chartMaxValue.Value < 0)
                    {
                        zoomMaxValue = _chartMaxValue.Value.DecreaseOnPercent(10);
                    }

                    if (!zoomMaxValue.Equals(_zoomMaxValue))
                    {
                        _zoomMaxValue = zoomMaxValue;
                        wasAdjusted = true;
                    }
                }

                if (_chartMinValue != null)
                {
                    var zoomMinValue = _chartMinValue.Value.DecreaseOnPercent(10);
                    if (_chartMinValue.Value < 0)
                    {
                        zoomMinValue = _chartMinValue.Value.IncreaseOnPercent(10);
                    }

                    if (!zoomMinValue.Equals(_zoomMinValue))
                    {
                        _zoomMinValue = zoomMinValue;
                        wasAdjusted = true;
                    }
                }

                if (!wasAdjusted)
                {
                    return;
                }

                if(IsAutoAdjustEnabled() && IsAutoMoveToActiveValuesEnabled())
                    AdjustYZoom();
        }

        /// <summary>
        /// Dates come from active parameters, or from any parameter with items when none is active.
        /// With no data at all, they fall back to the span the X axis shows now: its start date
        /// plus MaxValue nanoseconds.
        /// </summary>
        private void AdjustDatesAfterUpdate()
        {
            var xStartDate = _currentXZoom.GetAxis().GetStartDate();
            var xMaxDate = xStartDate.AddNanosecs(_currentXZoom.MaxValue);

            var chartDataParameters = GetActiveChartData();
            if (chartDataParameters.Count == 0)
            {
                chartDataParameters = _chartData
                    .Where(x => x.Value.ItemsCount > 0)
                    .Select(x => x.Value)
                    .ToList();
            }

            _maxDate = chartDataParameters
                .MaxBy(d => d.GetMaxDate())
                ?.GetMaxDate() ?? xMaxDate;
             _minDate = chartDataParameters
                    .MinBy(d => d.GetMinDate())
                    ?.GetMinDate() ?? xStartDate;
        }

        /// <summary>
        /// Always writes both extremes; with no active data they become the 10 and -10 defaults,
        /// which are then padded. Unlike the insert path, this always calls AdjustYZoom, which
        /// still honours its own flags.
        /// </summary>
        private void AdjustAfterUpdate()
        {
            //load zoom values from data values
            var maxValue = GetChartMaxValue();
            var minValue = GetChartMinValue();

            _chartMinValue = minValue;
            _chartMaxValue = maxValue;

            _zoomMaxValue = _chartMaxValue.Value.IncreaseOnPercent(10);
            if (_chartMaxValue.Value < 0)
            {
                _zoomMaxValue = _chartMaxValue.Value.DecreaseOnPercent(10);
            }
            _zoomMinValue = _chartMinValue.Value.DecreaseOnPercent(10);
            if (_chartMinValue.Value < 0)
            {
                _zoomMinValue = _chartMinValue.Value.IncreaseOnPercent(10);
            }

            AdjustYZoom();
        }

        /// <summary>
        /// A parameter whose GetMax is null counts as 0, which can raise or lower the overall
        /// maximum.
        /// </summary>
        private double GetChartMaxValue()
        {
            var chartDataParameters = GetActiveChartData();

            if (chartDataParameters.Count == 0)
            {
                return 10;
            }

            var maxValue = chartDataParameters.Select(d => d.GetMax().GetValueOrDefault()).Max();

            return maxValue;
        }

        /// <summary>
        /// If another zoom step fits the padded range better, that step replaces the current one
        /// with _zoomMaxValue at the top row. Otherwise the existing axis only scrolls to
        /// _zoomMaxValue.
        /// </summary>
        private void AdjustYZoom()
        {
            if (!IsAutoAdjustEnabled())
            {
                return;
            }
            
            if (_isPinning)
            {
                return;
            }
            
            var matchingZoom = _yZoomService.GetMatchingZoom(_zoomMinValue, _zoomMaxValue);

            if (!_currentYZoom.ZoomId.Equals(matchingZoom.ZoomId))
            {
                
                _currentYZoom = matchingZoom;
                
                var pointerYValueByPosition = CalculateInitialYPositionInPixels(0, _zoomMaxValue);
                _currentYZoom.ResetAxis(pointerYValueByPosition);
                
                return;
            }
            //move to max value
            _currentYZoom.GetYAxis().MoveToValue(_zoomMaxValue);
        }

        /// <summary>
        /// Closes the per-parameter error pause, not a chart-wide gap; an unknown id is ignored.
        /// </summary>
        public void CompletePause(Guid parameterId, DateTime pauseEndDate)
        {
            var chartData = GetChartData(parameterId);
            chartData?.CompletePause(pauseEndDate);
        }

        /// <summary>
        /// False when nothing is active. Otherwise true only if every active parameter has an
        /// active pause.
        /// </summary>
        public bool AllItemsErrored()
        {
            var chartData = GetActiveChartData();
            if (chartData.Count == 0)
            {
                return false;
            }
            return chartData.All(x => x.IsActivePause());
        }

        /// <summary>
        /// Parameters must be registered through AddChartItem first; items for unknown ids are
        /// discarded.
        /// </summary>
        private void AddChartDataItem(ChartDataItem chartDataItem, Guid parameterId)
        {
            if (!_chartData.TryGetValue(parameterId, out var parameterChartData))
            {
                return;
            }

            parameterChartData.AddItem(chartDataItem);
        }

        /// <summary>
        /// The active flag is carried over unchanged. Only a change in CoeffK or CoeffB, compared
        /// exactly, triggers a value refit; name, colour and line number changes do not.
        /// </summary>
        public void UpdateChartItem(UpdateChartItemModel updateModel)
        {
            var parameterId = updateModel.ParameterId;

            var parameterChartData = GetChartData(parameterId);

            if (parameterChartData == null)
                return;

            var isCoefUpdated = !updateModel.CoeffB.Equals(parameterChartData.CoeffB) ||
                                !updateModel.CoeffK.Equals(parameterChartData.CoeffK);

            parameterChartData.UpdateData(updateModel.ParameterName, updateModel.Color, updateModel.LineNumber,
                parameterChartData.IsActive, updateModel.CoeffK, updateModel.CoeffB);

            if (!isCoefUpdated)
            {
                return;
            }

            AdjustAfterUpdate();
        }

        private bool IsPaused()
        {
            var pausesCount = _chartGaps.Any(x => x.IsActive);

            return pausesCount;
        }

        /// <summary>
        /// Every registered parameter, inactive ones included, starts a new series at date. The
        /// open gap then ends at that same date, so the gap end equals the new series start.
        /// </summary>
        private void AddSeries(DateTime date)
        {
            foreach (var chartData in _chartData.Values)
            {
                chartData.AddSeries(date);
            }

            CompletePause(date);
        }

        /// <summary>
        /// Closes only the first active gap; does nothing when none is open.
        /// </summary>
        public void CompletePause(DateTime date)
        {
            var pause = _chartGaps.FirstOrDefault(x => x.IsActive);
            pause?.SetEndDate(date);
        }

        /// <summary>
        /// A duplicate id leaves the existing data and settings untouched. New parameters start
        /// active.
        /// </summary>
        public void AddChartItem(UpdateChartItemModel updateModel)
        {
            if (GetChartData(updateModel.ParameterId) is not null)
            {
                //if already exist
                return;
            }
            
            var chartData = new ParameterChartData(updateModel.ParameterId, updateModel.ParameterName, updateModel.Color, updateModel.LineNumber, true,
                updateModel.CoeffK,
                updateModel.CoeffB);

            _chartData[updateModel.ParameterId] = chartData;
        }

        private ParameterChartData? GetChartData(Guid parameterId)
            => _chartData.GetValueOrDefault(parameterId);

        /// <summary>
        /// A parameter whose GetMin is null counts as 0, so with all other minima positive the
        /// overall minimum becomes 0.
        /// </summary>
        private double GetChartMinValue()
        {
            var chartDataParameters = GetActiveChartData();

            if (chartDataParameters.Count == 0)
            {
                return -10;
            }

            var minValue = chartDataParameters.Select(d => d.GetMin().GetValueOrDefault()).Min();

            return minValue;
        }

        /// <summary>
        /// If active parameters with items remain, Y is refitted to them. Otherwise the base Y zoom
        /// is installed without ResetAxis and scrolled to 10. The date bounds are recomputed in
        /// both cases.
        /// </summary>
        public void DisableChartItem(Guid id)
        {
            var chartDataItem = GetChartData(id);

            chartDataItem?.SetIsActive(false);

            var allActiveItemsCount = GetActiveChartData().Select(x => x.ItemsCount).Sum();

            if (allActiveItemsCount > 0)
            {
                AdjustAfterUpdate();
            }
            else
            {
                //reset chart Y space
                ResetValueRange();
                var newYZoom = _yZoomService.GetBaseYZoom();
                _currentYZoom = newYZoom;
                MoveToValue(10);
            }
            
            AdjustDatesAfterUpdate();
        }

        /// <summary>
        /// Forgets the stored value extremes and goes back to the default -10..10 range.
        /// </summary>
        private void ResetValueRange()
        {
            _chartMinValue = null;
            _chartMaxValue = null;
            _zoomMaxValue = 10;
            _zoomMinValue = -10;
        }

        /// <summary>
        /// Runs both refits even when the id is unknown.
        /// </summary>
        public void EnableChartItem(Guid id)
        {
            var item = GetChartData(id);
            item?.SetIsActive(true);
            AdjustAfterUpdate(); 
            AdjustDatesAfterUpdate();
        }

        /// <summary>
        /// Pins are cleared before the entry leaves the dictionary.
        /// </summary>
        private void DeleteChartItem(Guid id)
        {
            var item = GetChartData(id);
            item?.ClearPins();
            _chartData.Remove(id, out var model);
        }

        /// <summary>
        /// After the whole batch is removed, the same refit as in DisableChartItem runs once.
        /// </summary>
        public void DeleteChartItems(HashSet<Guid> ids)
        {
            foreach (var id in ids)
            {
                DeleteChartItem(id);
            }

            var allActiveItemsCount = GetActiveChartData().Select(x => x.ItemsCount).Sum();

            if (allActiveItemsCount > 0)
            {
                AdjustAfterUpdate();
            }
            else
            {
                //reset chart Y space
                ResetValueRange();
                var newYZoom = _yZoomService.GetBaseYZoom();
                _currentYZoom = newYZoom;
                MoveToValue(10);
            }

            AdjustDatesAfterUpdate();
        }

        /// <summary>
        /// Does nothing until an X zoom exists; the default behaviour is MoveToMiddle.
        /// </summary>
        public void MoveToDate(DateTime d, MoveBehavior moveBehavior = MoveBehavior.MoveToMiddle)
        {
            if (_currentXZoom == null)
                return;
            var xAxis = GetXAxis();
            xAxis.MoveTo(d, moveBehavior);
        }

        private void MoveToValue(double value)
        {
            var yAxis = GetYAxis();
            yAxis.MoveToValue(value);
        }

        /// <summary>
        /// Builds a new list on each call, with the X axis first.
        /// </summary>
        public IEnumerable<IAxisModel> GetAxises() => new List<IAxisModel>
        {
            GetXAxis(), GetYAxis()
        };

        /// <summary>
        /// The mode switches only flip the flag; positions change on the next visibility or line
        /// query.
        /// </summary>
        public void ShowTime()
        {
            _showChartDuration = false;
        }

        public void ShowChartDuration()
        {
            _showChartDuration = true;
        }

        /// <summary>
        /// Parameters stay registered; only items, pins and gaps go. Extremes and zooms are left
        /// alone, while Reset clears those as well.
        /// </summary>
        public void ClearChartDataItems()
        {
            foreach (var chartData in _chartData.Values)
            {
                chartData.ClearItems();
                chartData.ClearPins();
            }
            _chartGaps.Clear();
        }

        /// <summary>
        /// Deletes from the first parameter whose pins contain the id; an unknown id does nothing.
        /// </summary>
        public void DeletePin(Guid pinId)
        {
            var parameterChartData = _chartData.Values.FirstOrDefault(
                x => x.Pins.Any(p => p.PinId == pinId));
            
            parameterChartData?.DeletePin(pinId);
        }

        public int GetPinsCount() => _chartData.Values.Sum(x => x.PinsCount);

        public void ClearGaps()
        {
            _chartGaps.Clear();
        }

        public bool IsShowingChartDuration() => _showChartDuration;

        /// <summary>
        /// Y positions map back to values only approximately, according to the axis method used.
        /// </summary>
        public double GetValueByPixels(double pix)
        {
            return GetYAxis()
                .GetApproximatelyValueByPositionInPixels(pix);
        }
        
        public DateTime GetDateByPixels(double pix)
        {
            return GetXAxis()
                .GetDateByPixels(pix);
        }

        private bool IsDateInVisibleArea(DateTime date) => GetXAxis().IsDateInVisibleArea(date);

        /// <summary>
        ///     Возвращает активные графики
        ///     (графика активен, когда он отображается на графике, при этом конечно же должен быть получен хотя бы 1 элемент)
        /// </summary>
        /// <returns>Возвращает активные графики</returns>
        public List<ParameterChartData> GetActiveChartData()
        {
            // The result is a new list on each call, so callers may change it without touching
            // _chartData.
            var hasItems = _chartData.Select(x => x.Value).Select(x => x).ToList();
            var activeCharts = hasItems
                .Where(x => x.IsActive && x.ItemsCount > 0)
                .Select(x => x)
                .ToList();

            return activeCharts;
        }

        /// <summary>
        /// The reference parameter is chosen before any series is closed. Every parameter's active
        /// series then ends at fromDate. The gap starts at the latest item date of that reference
        /// parameter, or at fromDate when there is none, so the gap begins where the plotted line
        /// stops.
        /// </summary>
        public void AddPause(DateTime fromDate)
        {
            var activeSeries = GetActiveChartData().FirstOrDefault(x => !x.IsPaused());
            foreach (var chartData in _chartData.Values)
            {
                var chartDataSeries = chartData.GetActiveSeries();
                chartDataSeries?.SetEndDate(fromDate);
            }
            var seriesDate = activeSeries?.GetSeries().SelectMany(x => x.GetItems()).Select(x => x).MaxBy(x => x.Date)?.Date ?? fromDate;
            var pause = new ChartPause(seriesDate);
            _chartGaps.Add(pause);
        }

        public ParameterChartData GetParameterChartData(Guid parameterId)
        {
            _chartData.TryGetValue(parameterId, out var chartData);
            return chartData;
        }

        /// <summary>
        /// The error pause and the series end share one date: the active series' last item date, or
        /// fromDate if there is none. An unknown parameter makes every step a no-op.
        /// </summary>
        public void AddParameterError(Guid parameterId, DateTime fromDate, string errorText, string errorDescription)
        {
            //get active series end date if > 0 use as start date else from
            var parameterChartData = GetParameterChartData(parameterId);
            var chartDataSeries = parameterChartData?.GetActiveSeries();
            var lastItem = chartDataSeries?.GetLastItem();
            var startPause = lastItem?.Date ?? fromDate;
            chartDataSeries?.SetEndDate(startPause);
            parameterChartData?.AddPause(startPause, errorText, errorDescription);
        }

        /// <summary>
        /// Wall-clock span from _minDate; pauses are not subtracted.
        /// </summary>
        public TimeSpan GetDuration(DateTime fromDate)
        {
            var duration = fromDate - _minDate;

            return duration;
        }

        /// <summary>
        /// Measures from the parameter's earliest series start to the pin date and subtracts only
        /// gaps lying wholly inside that span. Open gaps fail the lifted ToDate comparison and are
        /// left out. Example: start 10:00, pin 10:30, one gap 10:05–10:10 gives 25 minutes. Returns
        /// zero when the parameter has no series.
        /// </summary>
        public TimeSpan GetPinDuration(DateTime pinDate, ParameterChartData parameterChartData)
        {
            //get first series of parameter
            var chartDataSeries = parameterChartData.GetSeries();
            var chartData = chartDataSeries.MinBy(s => s.StartDate);

            if (chartData == null)
            {
                return TimeSpan.Zero;
            }
            
            var fromDate = chartData.StartDate;

            var toDate = pinDate;

            //timespan of pauses
            var chartPauses = _chartGaps
                .Where(p => p.FromDate >= fromDate && p.ToDate <= toDate)
                .Select(p => p)
                .ToList();

            var gapsDuration = chartPauses.GetChartPausesTotalDuration();
            var resultDuration = pinDate - fromDate - gapsDuration;
            return resultDuration;
        }

        /// <summary>
        /// An unknown pause id falls back to _minDate.
        /// </summary>
        private DateTime GetPauseStartDate(Guid pauseId)
        {
            var pause = _chartGaps.FirstOrDefault(p => p.Id == pauseId);

            return pause?.FromDate ?? _minDate;
        }

        /// <summary>
        /// Returns zero for an unknown parameter or pause id.
        /// </summary>
        public TimeSpan GetPausesTotalDurationBeforeChartDataPause(Guid parameterChartDataPauseId, Guid parameterId)
        {
            var chartData = GetParameterChartData(parameterId);

            if (chartData == null)
            {
                return TimeSpan.Zero;
            }

            var chartDataPause = chartData.GetPauses().FirstOrDefault(p => p.Id == parameterChartDataPauseId);

            if (chartDataPause == null)
            {
                return TimeSpan.Zero;
            }

            //временной интервал в паузе, которой отвечают Start и End
            var pauseStartDate = chartDataPause.GetStartDate();

            //выбор всех пауз которые по времени раньше Start
            var pausesBeforeDate = GetPausesBeforeDate(pauseStartDate);

            //получение суммы продолжительности всего временного интервала паузы
            var pausesTotalDuration = pausesBeforeDate.GetChartPausesTotalDuration();

            return pausesTotalDuration;
        }

        /// <summary>
        /// Like the plain variant, but skips gaps that contain this pause or overlap its start or
        /// end, so only gaps lying wholly apart from it are summed.
        /// </summary>
        public TimeSpan GetNotIntersectedPausesTotalDurationBeforeChartDataPause(ParameterChartDataPause chartDataPause)
        {
            var pauseStartDate = chartDataPause.GetStartDate();

            //выбор всех пауз которые по времени раньше Start
            var pausesBeforeDate = _chartGaps
                .Where(p => p.FromDate < pauseStartDate &&
                            !chartDataPause.IsContainedInChartPause(p) &&
                            !chartDataPause.IsIntersectedInStart(p) &&
                            !chartDataPause.IsIntersectedInEnd(p))
                .Select(p => p)
                .ToList();

            //получение суммы продолжительности всего временного интервала паузы
            var pausesTotalDuration = pausesBeforeDate.GetChartPausesTotalDuration();

            return pausesTotalDuration;
        }

        /// <summary>
        /// Counts every gap that starts before the pin, even one ending after it; GetPinDuration,
        /// in contrast, counts only gaps that have ended by the pin date.
        /// </summary>
        public TimeSpan GetPausesTotalDurationBeforePin(PinModel pinModel)
        {
            //берем время пина
            var pinDate = pinModel.ChartDataItem.Date;

            //выборка всех интервалов начало которых меньше времени маркера
            var pausesBeforeDate = GetPausesBeforeDate(pinDate);

            //получение суммы продолжительности всех пауз
            var pausesTotalDuration = pausesBeforeDate.GetChartPausesTotalDuration();

            return pausesTotalDuration;
        }
    }
}
