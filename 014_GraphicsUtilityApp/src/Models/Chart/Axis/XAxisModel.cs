/*
 * Maps time to horizontal pixels and keeps the tick marks of the visible window. Positions are
 * nanoseconds after _minDate, with _stepInPixels pixels for every _stepInValues nanoseconds. The
 * window is an XAxisVisibleArea whose start equals its shift. ResetAxis builds the first visible
 * list. Move then shifts the window, creates any missing marks between the outermost visible mark
 * and the new edge into _marksDict, and rebuilds the linked list of visible marks by stepping
 * through that cache from both ends. Marks are never removed from the cache, so revisiting a
 * position reuses the same mark objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models.Chart.Axis.TickMark;
using GraphicsUtility.App.Models.Chart.ChartData;

namespace GraphicsUtility.App.Models.Chart.Axis;

public class XAxisModel : IAxisModel
{
    /// <summary>
    /// Every mark created so far, keyed by its offset in nanoseconds from _minDate. The refresh
    /// methods find neighbours by adding or subtracting _stepInValues and looking up the exact
    /// double, so keys must be reached by that same stepping.
    /// </summary>
    private readonly Dictionary<double, XTickMark> _marksDict;
    /// <summary>
    /// Together with _stepInValues this sets the scale: _stepInPixels pixels stand for
    /// _stepInValues nanoseconds in every conversion here.
    /// </summary>
    private readonly double _stepInPixels;
    private readonly double _stepInValues;
    private readonly XAxisVisibleArea _axisVisibleArea;
    /// <summary>
    /// Marks currently drawn, from left to right. ResetAxis replaces the whole list; the refresh
    /// methods extend and trim it at either end.
    /// </summary>
    private LinkedList<ITickMark> _visibleMarks = new();
    private DateTime _minDate;
    /// <summary>
    /// Every X mark is placed at this Y, the chart height.
    /// </summary>
    private double _markYCoord;
    /// <summary>
    /// A mark whose nanosecond value is a multiple of this becomes Medium and gets a label.
    /// </summary>
    private readonly double _marksAfterNanosecs;
    private readonly double _chartWidth;

    public XAxisModel(double stepInValues, double stepInPixels, DateTime startDate, double chartWidth,
        double chartHeight, double marksAfterNanosecs)
    {
        _stepInValues = stepInValues;
        _minDate = startDate;
        _stepInPixels = stepInPixels;
        _marksAfterNanosecs = marksAfterNanosecs;
        _chartWidth = chartWidth;
        _axisVisibleArea = new XAxisVisibleArea(0, _chartWidth);
        _markYCoord = chartHeight;
        _marksDict = new Dictionary<double, XTickMark>();
    }

    public DateTime GetStartDate() => _minDate;
    /// <summary>
    /// Changing the start date moves the origin of every conversion. Cached marks are discarded,
    /// so later marks are built from the new date.
    /// </summary>
    public void SetStartDate(DateTime dateTime)
    {
        _minDate = dateTime;
        _marksDict.Clear();
    }

    /// <summary>
    /// Moves the window to the given shift and replaces the visible list with the marks from its
    /// start to its end. With zero width it returns early and the previous visible list stays.
    /// </summary>
    public void ResetAxis(double initialAxisPositionInPixels)
    {
        if (_chartWidth == 0)
            return;

        _axisVisibleArea.Move(initialAxisPositionInPixels);
        var toPositionInPixels = _axisVisibleArea.End;
        var fromPositionInPixels = _axisVisibleArea.Start;
        var tickMarks = CreateTickMarks(fromPositionInPixels, toPositionInPixels);
        _visibleMarks = new LinkedList<ITickMark>(tickMarks);
    }

    /// <summary>
    /// After a move to the left, creates the marks from the first visible mark back to the new
    /// window start, so that RefreshDescendingMarks can find them in the cache. With no visible
    /// marks it starts from pixel 0.
    /// </summary>
    private void MoveLeft(double newShift, double oldShift)
    {
        var from = _visibleMarks.First?.Value.GetValueInPixels() ?? 0;
        var to = _axisVisibleArea.Start;
        CreateTickMarks(from, to);
    }

    /// <summary>
    /// After a move to the right, creates the marks from the last visible mark up to the new window
    /// end, so that RefreshAscendingMarks finds them cached.
    /// </summary>
    private void MoveRight(double newShift, double oldShift)
    {
        var from = _visibleMarks.Last?.Value.GetValueInPixels() ?? 0;
        var to = _axisVisibleArea.End;
        CreateTickMarks(from, to);
    }

    /// <summary>
    /// Converts pixels to nanoseconds by counting whole steps up to the absolute position. The
    /// result is therefore rounded up onto the step grid, and the cost grows with the position.
    /// Example: with 10 pixels per 1000 ns, 25 pixels takes three steps and gives 3000 ns, and -25
    /// gives -3000 ns. The count starts from _minDate's offset to itself, which is 0.
    /// </summary>
    private double GetValueInNanosecs(double positionInPixels)
    {
        var isNegative = false;

        switch (positionInPixels)
        {
            case < 0:
                isNegative = true;
                break;
            case 0:
                return 0;
        }

        var value = GetValueInNanosecs(_minDate);
        double currentPos = 0;
        var absPosition = Math.Abs(positionInPixels);
        
        while (currentPos < absPosition)
        {
            currentPos += _stepInPixels;
            value += _stepInValues;
        }

        if (isNegative)
            value = -value;
        
        return value;
    }

    /// <summary>
    /// Walks from one pixel position to another in steps and returns the marks in walk order,
    /// taking each from the cache or creating and caching it. The larger end decides the direction,
    /// and equal ends give an empty list. Both ends are first snapped to the grid. The walk stops
    /// once either the nanosecond value or the rounded pixel position passes the target.
    /// </summary>
    private List<XTickMark> CreateTickMarks(double fromPositionInPixels, double toPositionInPixels)
    {
        XAxisMoveDirection moveDirection;
        bool condition;

        if (fromPositionInPixels > toPositionInPixels)
        {
            moveDirection = XAxisMoveDirection.Left;
            // Always true at this point, so the starting mark is always produced.
            condition = fromPositionInPixels >= toPositionInPixels;
        }
        else if (fromPositionInPixels < toPositionInPixels)
        {
            moveDirection = XAxisMoveDirection.Right;
            condition = fromPositionInPixels <= toPositionInPixels;
        }
        else
        {
            return new List<XTickMark>();
        }

        var currentPositionInNanosecs = GetValueInNanosecs(fromPositionInPixels);
        var toPositionInNanosecs = GetValueInNanosecs(toPositionInPixels);
        // The pixel position is recomputed from the snapped nanosecond value, so the first mark
        // lies exactly on the grid.
        var currentPosition = (double) GetValueInPixels(currentPositionInNanosecs);
        var currentDate = _minDate.AddNanosecs(currentPositionInNanosecs);
        var tickMarks = new List<XTickMark>();
        
        while (condition)
        {
            if (!_marksDict.TryGetValue(currentPositionInNanosecs, out var mark))
            {
                mark = GetTickMarkModel(currentPositionInNanosecs, currentPosition, currentDate);
                _marksDict[currentPositionInNanosecs] = mark;
            }

            if (moveDirection == XAxisMoveDirection.Right)
            {
                currentPosition += _stepInPixels;
                currentPositionInNanosecs += _stepInValues;
                currentDate = currentDate.AddNanosecs(_stepInValues);
                // Both bounds must hold. Example: with 10 pixels per 1000 ns, walking from 0 to 25
                // snaps the target to 3000 ns. This yields marks at 0, 10 and 20, because the
                // pixel bound rejects 30 even though 3000 ns passes. Rounding to two decimals
                // keeps drift from repeated additions from changing the last mark.
                condition = currentPositionInNanosecs <= toPositionInNanosecs &&
                            Math.Round(currentPosition, 2) <= Math.Round(toPositionInPixels, 2);
            }
            else
            {
                // Going left, the position itself is rounded at each step; going right, it is
                // rounded only in the comparison.
                currentPosition = Math.Round(currentPosition-_stepInPixels, 2) ;
                currentPositionInNanosecs -= _stepInValues;
                currentDate = currentDate.AddNanosecs(-_stepInValues);
                condition = currentPositionInNanosecs >= toPositionInNanosecs && Math.Round(currentPosition, 2) >=Math.Round(toPositionInPixels, 2);
            }

            tickMarks.Add(mark);
        }

        return tickMarks;
    }

    /// <summary>
    /// Marks whose value is a multiple of _marksAfterNanosecs are Medium with a millisecond label;
    /// the others are Small with an empty label. When IsMidnight holds, the mark is Big, and it is
    /// labelled with the full date and time only if it is also a multiple. Example: with 1000 ns
    /// steps and _marksAfterNanosecs 5000, every fifth mark from the start date is Medium.
    /// </summary>
    private XTickMark GetTickMarkModel(double currentValueInNanosecs, double currentPosition, DateTime currentDate)
    {
        var marksAreEqual = MathExtensions.IsDivisible(currentValueInNanosecs, _marksAfterNanosecs);

        var text = currentDate.ToDateWithTimeString();
        var name = string.Empty;

        if (marksAreEqual)
            name = currentDate.ToMilisecsString();

        var markSize = marksAreEqual ? TickMarkSize.Medium : TickMarkSize.Small;

        if (currentDate.IsMidnight())
        {
            markSize = TickMarkSize.Big;

            if (marksAreEqual)
            {
                name = currentDate.ToDateWithTimeString();
            }
        }

        var xTickMark = new XTickMark(currentPosition, _markYCoord, markSize, text, name, currentValueInNanosecs, currentDate);
        
        return xTickMark;
    }

    /// <summary>
    /// Aligns the right end of the visible list with the window end. It follows cached neighbours
    /// one step higher and appends them while the current mark lies left of the end, stopping at
    /// the first value not in the cache. It then drops trailing marks beyond the end. With an empty
    /// list it starts from the first cached mark at or left of the end, in dictionary order, and
    /// does not append that starting mark itself.
    /// </summary>
    private void RefreshAscendingMarks()
    {
        var lastMark = _visibleMarks.Last;
        ITickMark mark;

        if (lastMark != null)
        {
            mark = lastMark.Value;
        }
        else
        {
            var result = _marksDict.FirstOrDefault(m => m.Value.GetValueInPixels() <= _axisVisibleArea.End).Value; 
            
            if(result is null)
                return;
            
            mark = result;
        }

        var current = mark.GetValueInPixels();
        
        // Extension happens only when at least one full step of room is left between the last mark
        // and the window end.
        if (current < _axisVisibleArea.End && _axisVisibleArea.End - current >= _stepInPixels)
        {
            var currentTickMark = mark as XTickMark;

            while (currentTickMark != null && currentTickMark.GetValueInPixels() < _axisVisibleArea.End)
            {
                var currentValue = currentTickMark.GetValue() + _stepInValues;

                if (!_marksDict.TryGetValue(currentValue, out currentTickMark))
                {
                    break;
                }
                
                _visibleMarks.AddLast(currentTickMark);
            }
        }

        // The test uses the mark that is last after appending, and trimming runs while the last
        // mark lies beyond the end.
        lastMark = _visibleMarks.Last;
        current = lastMark?.Value.GetValueInPixels() ?? 0;
        while (current > _axisVisibleArea.End && lastMark is not null)
        {
            _visibleMarks.RemoveLast();
          
            lastMark = _visibleMarks.Last;
            current = lastMark?.Value.GetValueInPixels() ?? 0;
        }
    }

    /// <summary>
    /// Mirrors the ascending refresh at the left end. From the first visible mark it follows cached
    /// neighbours one step lower and prepends them while they are inside the window. It stops at a
    /// value missing from the cache or at a neighbour outside the window, then removes leading
    /// marks that lie outside.
    /// </summary>
    private void RefreshDescendingMarks()
    {
        var firstMark = _visibleMarks.First;
        ITickMark mark;

        if (firstMark != null)
        {
            mark = firstMark.Value;
        }
        else
        {
            var result = _marksDict.Values.Where(m => _axisVisibleArea.IsInVisibleArea(m)).OrderByDescending(m => m.GetValue()).FirstOrDefault();
            
            if(result is null)
                return;
            
            mark = result;
        }
        
        var current = mark.GetValueInPixels();
        var currentTickMark = mark as XTickMark;

        if (firstMark == null && currentTickMark != null)
            _visibleMarks.AddFirst(currentTickMark);

        while(currentTickMark != null && _axisVisibleArea.IsInVisibleArea(currentTickMark))
        {
            var currentValue = currentTickMark.GetValue() - _stepInValues;
                
            if (!_marksDict.TryGetValue(currentValue, out currentTickMark))
            {
                break;
            }
                
            if (!_axisVisibleArea.IsInVisibleArea(currentTickMark))
                continue;
             
            
            _visibleMarks.AddFirst(currentTickMark);
        }
        
        // The first test uses the mark that was first before prepending. After each removal it
        // tests the new first mark.
        while (!_axisVisibleArea.IsInVisibleArea(current) && firstMark is not null)
        {
            _visibleMarks.RemoveFirst();    
            firstMark = _visibleMarks.First;
            current = firstMark?.Value.GetValueInPixels() ?? 0;
        }
    }

    /// <summary>
    /// The right end is settled before the left end is extended and trimmed.
    /// </summary>
    private void RefreshVisibleMarks()
    {
        RefreshAscendingMarks();
        RefreshDescendingMarks();
    }

    /// <summary>
    /// The nanosecond offset converted to pixels becomes the shift itself, so the given time lands
    /// at the window start.
    /// </summary>
    public void MoveToNanosecs(double nanosecs)
    {
        var newPosition = (double) GetValueInPixels(nanosecs);
        Move(newPosition);
    }

    /// <summary>
    /// The shift is absolute: the window start becomes the initial start plus newShift. The
    /// direction of the change decides which end is filled, and an unchanged shift does nothing.
    /// </summary>
    public void Move(double newShift)
    {
        var oldShift = _axisVisibleArea.GetShift();
        _axisVisibleArea.Move(newShift);

        if (newShift > oldShift)
        {
            MoveRight(newShift, oldShift);
            RefreshVisibleMarks();
        }
        else if (newShift < oldShift)
        {
            MoveLeft(newShift, oldShift);
            RefreshVisibleMarks();
        }
    }

    /// <summary>
    /// Divides by nanoseconds per pixel. Example: 1000 ns per 10 pixels is 100 ns per pixel, so
    /// 2500 ns is 25 pixels. A zero _stepInValues makes the quotient infinite or NaN, and the
    /// decimal cast then throws OverflowException.
    /// </summary>
    private decimal GetValueInPixels(double valueInNanosecs)
    {
        var valueInPixels = valueInNanosecs / (_stepInValues / _stepInPixels);

        return (decimal) valueInPixels;
    }

    public LinkedList<ITickMark> GetVisibleMarks() => _visibleMarks;

    /// <summary>
    /// MoveToMiddle subtracts half the chart width so the date lands in the centre of the window;
    /// otherwise the date lands at the window start.
    /// </summary>
    public void MoveTo(DateTime date, MoveBehavior moveBehavior = MoveBehavior.MoveToMiddle)
    {
        var dateInPixels = GetValueInPixels(date);
        if (moveBehavior == MoveBehavior.MoveToMiddle)
            Move(dateInPixels - GetMiddleOfChartCoord());
        else Move(dateInPixels);
    }
    
    private double GetMiddleOfChartCoord() => _chartWidth / 2;

    /// <summary>
    /// Compares the date's absolute pixel position with the window bounds, which are absolute as
    /// well (initial start plus shift).
    /// </summary>
    public bool IsDateInVisibleArea(DateTime date)
    {
        var dateInPixels = GetValueInPixels(date);

        var result = _axisVisibleArea.IsInVisibleArea(dateInPixels);

        return result;
    }

    public double GetValueInPixels(DateTime date)
    {
        var value = GetValueInPixelsByBaseDate(date);

        return value;
    }

    /// <summary>
    /// Absolute pixel position measured from _minDate, independent of the current shift.
    /// </summary>
    private double GetValueInPixelsByBaseDate(DateTime date)
    {
        var timeSpanInNanosecs = GetValueInNanosecs(date);
        var result = (double) GetValueInPixels(timeSpanInNanosecs);

        return result;
    }

    /// <summary>
    /// The argument is relative to the window. The result is nanoseconds from _minDate and is not
    /// snapped to the step grid.
    /// </summary>
    public double GetNanosecsByValueInPixels(double valueInPixels)
    {
        var date = GetDateByPixels(valueInPixels);
        return GetValueInNanosecs(date);
    }

    /// <summary>
    /// The time span is an offset from _minDate.
    /// </summary>
    public double GetValueInPixels(TimeSpan timeSpan)
    {
        var date = _minDate.Add(timeSpan);
        var result = GetValueInPixels(date);

        return result;
    }

    private double GetValueInNanosecs(DateTime date)
    {
        var value = (date - _minDate).TotalNanoseconds;
        return value;
    }

    public AxisVisibleArea GetVisibleArea()
    {
        return _axisVisibleArea;
    }

    /// <summary>
    /// Treats the argument as a position inside the window and adds the shift before converting, so
    /// 0 is the window's left edge. Example: 100 ns per pixel, shift 200 and position 50 give 25000
    /// ns after _minDate.
    /// </summary>
    public DateTime GetDateByPixels(double pixelsCount)
    {
        var nanoseconds = _stepInValues * (pixelsCount + _axisVisibleArea.GetShift()) / _stepInPixels;
        
        return _minDate.AddNanosecs(nanoseconds);
    }

    /// <summary>
    /// Gives the date at the window's left edge if the given date were centred. Example: width 800,
    /// a date at absolute pixel 1000 and shift 300 give 1000-400-300 = 300. GetDateByPixels adds
    /// the shift back, so the result is the date at absolute pixel 600.
    /// </summary>
    public DateTime GetCoordBeginDateRelatevelyDate(DateTime dateTime)
    {
        var beginDateTimeInPixels = GetValueInPixels(dateTime);
        var beginDateTimeRelativeMiddle = beginDateTimeInPixels - GetMiddleOfChartCoord() - _axisVisibleArea.GetShift();
        var date = GetDateByPixels(beginDateTimeRelativeMiddle);
        
        return date;
    }
}
