/*
 * Maps values to vertical pixel rows and keeps the tick marks of the visible window. A value's
 * height above _minValue is scaled by _stepInPixels per _stepInValues, and its row is the chart
 * height minus that height, so _minValue sits on row _chartHeigth. ResetAxis fills the visible
 * list for the whole window. Move shifts the window, creates marks from the outermost visible mark
 * to the new edge, and filters the visible list to the window. Created marks are cached by the
 * hash code of their decimal value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models.Chart.Axis.TickMark;
using GraphicsUtility.App.Models.Chart.ChartData;

namespace GraphicsUtility.App.Models.Chart.Axis;

public class YAxisModel : IAxisModel
{
    private double _chartHeigth;
    private readonly double _stepInPixels;
    private readonly double _stepInValues;
    /// <summary>
    /// Equal decimals such as 1.0 and 1.00 have the same hash code and so share one entry.
    /// </summary>
    private readonly Dictionary<int, YTickMark> _marksDict;
    /// <summary>
    /// CreateTickMarks appends to this list and the refresh methods filter it, so its order
    /// follows creation, not value.
    /// </summary>
    private List<YTickMark> _visibleMarks;
    private readonly YAxisVisibleArea _visibleArea;
    private readonly double _minValue;
    private readonly double _maxValue;
    /// <summary>
    /// Value interval for labelled Medium marks.
    /// </summary>
    private readonly double _marksAfter;

    public YAxisModel(
        double stepInValues,
        double stepInPixels,
        double startValue,
        double maxValue,
        double chartHeight,
        double marksAfter)
    {
        _stepInValues = stepInValues;
        _minValue = startValue;
        _stepInPixels = stepInPixels;
        _chartHeigth = chartHeight;
        _marksAfter = marksAfter;
        _maxValue = maxValue;
        _marksDict = new Dictionary<int, YTickMark>();
        _visibleMarks = new List<YTickMark>();

        _visibleArea = new YAxisVisibleArea(0, _chartHeigth);
    }

    /// <summary>
    /// Afterwards the visible list is exactly the marks walked. Example: height 400, 20 pixels per
    /// 0.5, _minValue 0 and shift 0 walk rows 0 to 400 downward and give 21 marks, from 10 down to
    /// 0.
    /// </summary>
    public void ResetAxis(double initialPositionInPixels)
    {
        _visibleArea.Move(initialPositionInPixels);

        var fromPositionInPixels = _visibleArea.Start;
        var toPositionInPixels = _visibleArea.End;
        var tickMarks = CreateTickMarks(fromPositionInPixels, toPositionInPixels);
        _visibleMarks = tickMarks;
    }

    public AxisVisibleArea GetVisibleArea()
    {
        return _visibleArea;
    }

    /// <summary>
    /// Converts a window row to a value without snapping to the grid. The row becomes a height
    /// above the _minValue row, allowing for the shift, which is then scaled and rounded to 7
    /// decimals. Example: height 400, shift 0, 20 pixels per 0.5 and row 100 give height 300, which
    /// is 7.5 above _minValue.
    /// </summary>
    public double GetApproximatelyValueByPositionInPixels(double positionInPixels)
    {
        var absPosition = GetAbsolutePositionInChart(positionInPixels);
        var currentPosition = _stepInValues * (absPosition / _stepInPixels);
        var result = Math.Round(_minValue + currentPosition, 7);

        return result;
    }

    private double GetAbsolutePositionInChart(double positionInPixels)
    {
        var absPosition = _chartHeigth - positionInPixels - _visibleArea.GetShift();
        return absPosition;
    }

    /// <summary>
    /// Snaps an absolute row to the grid value of the nearest grid row at or below it, counting
    /// whole steps from row _chartHeigth. Rows above that row give values above _minValue, and rows
    /// below give values below it. Example: height 400 and 20 pixels per 0.5 make row 150 lie 12.5
    /// steps up, which snaps to 12, giving _minValue + 6.
    /// </summary>
    private double GetValueByPositionInPixels(double positionInPixels)
    {
        var coordZeroValue = _chartHeigth;

        if (coordZeroValue.Equals(positionInPixels))
            return _minValue;

        if (positionInPixels < coordZeroValue)
        {
            var index = (ulong) Math.Floor(Math.Round((coordZeroValue - positionInPixels) / _stepInPixels, 6));
            var value = _minValue + index * _stepInValues;
            return value;
        }
        else
        {
            var index = (ulong) Math.Ceiling(Math.Round((positionInPixels - coordZeroValue) / _stepInPixels, 6));
            var value = _minValue - index * _stepInValues;
            return value;
        }
    }

    /// <summary>
    /// Zero prints as 0, and steps above one print the value in invariant form. Finer steps print
    /// with as many decimals as the absolute GetZerosCount of the step, in the current UI culture's
    /// N format with group separators. Non-breaking spaces are then removed.
    /// </summary>
    private static string FormatYTickMarkLabel(decimal value, decimal stepInValues)
    {
        const string formatStr = "N{0}";
        const string defaultFractionalPart = "0";

        if (value.Equals(decimal.Zero))
            return defaultFractionalPart;

        if (stepInValues > decimal.One)
            return value.ToString(CultureInfo.InvariantCulture);
        
        var zerosCount = Math.Abs(stepInValues.GetZerosCount());
        var result = value.ToString(string.Format(formatStr, zerosCount), CultureInfo.CurrentUICulture);
        result = result.Replace('\u00A0'.ToString(), "");
        
        return result;
    }

    /// <summary>
    /// Walks between two rows in steps after snapping both ends to grid values. Each mark comes
    /// from the cache or is created, is returned, and is added to _visibleMarks unless a mark of
    /// equal value is already there. Up means from a larger row to a smaller one, with values
    /// rising. The walk also stops at the window's current start or end.
    /// </summary>
    private List<YTickMark> CreateTickMarks(double fromPositionInPixels, double toPositionInPixels)
    {
        bool condition;
        YAxisMoveDirection moveDirection;

        if (fromPositionInPixels > toPositionInPixels)
        {
            moveDirection = YAxisMoveDirection.Up;
            condition = fromPositionInPixels >= toPositionInPixels;
        }
        else if (fromPositionInPixels < toPositionInPixels)
        {
            moveDirection = YAxisMoveDirection.Down;
            condition = fromPositionInPixels <= toPositionInPixels;
        }
        else
        {
            moveDirection = YAxisMoveDirection.Up;
            condition = true;
        }

        var currentValue = (decimal) GetValueByPositionInPixels(fromPositionInPixels);
        var toValue = (decimal) GetValueByPositionInPixels(toPositionInPixels);
        var currentValueInPixels = (decimal) GetValueInPixels((double) currentValue);
        // The row is recomputed from the snapped value, so the first mark lies on the grid.
        var currentPositionInPixels = (decimal)_chartHeigth - currentValueInPixels;

        var tickMarks = new List<YTickMark>();

        while (condition)
        {
            if (!_marksDict.TryGetValue(currentValue.GetHashCode(), out var tickMark))
            {
                var marksAreEqual = currentValue.IsDivisible((decimal)_marksAfter);
                
                var name = string.Empty;
                if (marksAreEqual)
                {
                    name = FormatYTickMarkLabel(currentValue, (decimal) _stepInValues);
                }

                var textValue = currentValue.ToString(CultureInfo.InvariantCulture);
                var markSize = TickMarkSize.Small;

                // Zero, _minValue and _maxValue take Big before Medium is considered.
                if (currentValue == decimal.Zero || currentValue.Equals((decimal) _minValue) ||
                    currentValue.Equals((decimal) _maxValue))
                {
                    markSize = TickMarkSize.Big;
                }
                else if (marksAreEqual)
                {
                    markSize = TickMarkSize.Medium;
                }

                tickMark = new YTickMark(0,
                    (double) currentPositionInPixels,
                    markSize,
                    textValue,
                    name,
                    (double) currentValue,
                    (double) currentValueInPixels);

                _marksDict[currentValue.GetHashCode()] = tickMark;
            }

            if (moveDirection == YAxisMoveDirection.Up)
            {
                // Rounding to two decimals each step keeps row positions from drifting.
                currentPositionInPixels = Math.Round(currentPositionInPixels - (decimal) _stepInPixels, 2);
                currentValue += (decimal) _stepInValues;
                currentValueInPixels += (decimal) _stepInPixels;

                condition = currentValue <= toValue && currentPositionInPixels >= (decimal) _visibleArea.Start;
            }
            else
            {
                currentPositionInPixels = Math.Round(currentPositionInPixels + (decimal) _stepInPixels, 2);
                currentValue -= (decimal) _stepInValues;
                currentValueInPixels -= (decimal) _stepInPixels;
                condition = currentValue >= toValue && currentPositionInPixels <= (decimal) _visibleArea.End;
            }

            tickMarks.Add(tickMark);

            // The duplicate test compares values and scans the whole list each time.
            if (_visibleMarks.Any(x => x.GetValue().Equals(tickMark.GetValue())))
                continue;

            _visibleMarks.Add(tickMark);
        }

        return tickMarks;
    }
    
    /// <summary>
    /// The shift is absolute. A smaller shift moves the window up and fills marks above; a larger
    /// one moves it down and fills marks below.
    /// </summary>
    public void Move(double newShift)
    {
        var oldShift = _visibleArea.GetShift();
        _visibleArea.Move(newShift);
        if (newShift < oldShift)
        {
            MoveUp(newShift, oldShift);
        }
        else if (newShift > oldShift)
        {
            MoveDown(newShift, oldShift);
        }
    }

    /// <summary>
    /// Starts one step above the row of the highest-valued visible mark and walks up to the window
    /// start, then filters out marks that left the window. Nothing happens if that row is already
    /// above the window start. New marks reach the visible list through CreateTickMarks itself.
    /// </summary>
    private void MoveUp(double newShift, double oldShift)
    {
        var maxValue = _visibleMarks.MaxBy(x => x.GetValue())?.GetBasePoint().Y ?? 0;
        var fromPosInPixels = maxValue - _stepInPixels;

        if (fromPosInPixels < _visibleArea.Start)
        {
            RefreshAscendingVisibleMarks();
            return;
        }

        var toPositionInPixels = _visibleArea.Start;
        CreateTickMarks(fromPosInPixels, toPositionInPixels);
        RefreshAscendingVisibleMarks();
    }

    /// <summary>
    /// Starts at the row of the lowest-valued visible mark, which CreateTickMarks finds already
    /// listed. It walks down to the window end and then filters.
    /// </summary>
    private void MoveDown(double newShift, double oldShift)
    {
        var minValue = _visibleMarks.MinBy(x => x.GetValue())?.GetBasePoint().Y ?? 0;
        var fromPosInPixels = minValue;
        
        if (fromPosInPixels > _visibleArea.End)
            return;

        var toPositionInPixels = _visibleArea.End;

        if (toPositionInPixels > _visibleArea.End)
            return;

        CreateTickMarks(fromPosInPixels, toPositionInPixels);
        RefreshDescendingVisibleMarks();
    }

    /// <summary>
    /// Keeps only marks whose row lies within the inclusive window bounds, and writes the remaining
    /// count to the console.
    /// </summary>
    private void RefreshDescendingVisibleMarks()
    {
        _visibleMarks = _visibleMarks
            .Where(x => _visibleArea.IsInVisibleArea(x.GetBasePoint().Y))
            .ToList();

        Console.WriteLine($"visible marks count = {_visibleMarks.Count}");
    }

    /// <summary>
    /// Same filter as the descending case, applied after a move up.
    /// </summary>
    private void RefreshAscendingVisibleMarks()
    {
        _visibleMarks = _visibleMarks
            .Where(x => _visibleArea.IsInVisibleArea(x.GetBasePoint().Y))
            .ToList();

        Console.WriteLine($"visible marks count = {_visibleMarks.Count}");
    }

    /// <summary>
    /// Builds a new list each call, so changing it does not alter the visible set.
    /// </summary>
    public List<ITickMark> GetVisibleMarks() => _visibleMarks.Select(x => x as ITickMark).ToList();

    /// <summary>
    /// Absolute row of the data value; the window shift is not subtracted.
    /// </summary>
    public double GetChartDataItemCoord(ChartDataItem dataItem)
    {
        var positionInPixels = _chartHeigth - GetValueInPixels(dataItem);
        return positionInPixels;
    }

    private double GetValueInPixels(ChartDataItem dataItem)
    {
        var value = dataItem.GetValue();
        var valueInPixels = GetValueInPixels(value);

        return valueInPixels;
    }

    public double GetChartValueCoord(double val)
    {
        var positionInPixels = _chartHeigth - GetValueInPixels(val);

        return positionInPixels;
    }

    /// <summary>
    /// Height above the _minValue row. Example: 20 pixels per 0.5 and _minValue 0 put 3 at 120
    /// pixels, which is row 280 on a 400-pixel chart.
    /// </summary>
    public double GetValueInPixels(double value)
    {
        var val = (value - _minValue) / (_stepInValues / _stepInPixels);

        return val;
    }

    public bool IsValueInVisibleArea(double val)
    {
        var positionInPixels = _chartHeigth - GetValueInPixels(val);
        return _visibleArea.IsInVisibleArea(positionInPixels);
    }

    /// <summary>
    /// Uses the value's row as the shift, which puts the value at the window start, and returns
    /// that row.
    /// </summary>
    public double MoveToValue(double val)
    {
        var positionInPixels = _chartHeigth - GetValueInPixels(val);
        Move(positionInPixels);
        return positionInPixels;
    }
}
