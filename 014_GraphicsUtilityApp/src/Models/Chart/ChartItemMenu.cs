/*
 * The context menu of a series: "pin" stores a pin at the point the menu was opened on. Pinning
 * is offered while fewer than PinControlConstants.MaxPinCount pins exist. The menu counts as
 * pinning from its opening until it closes, so the chart does not move under the stored point.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using GraphicsUtility.App.Constants;

namespace GraphicsUtility.App.Models.Chart;

public class ChartItemMenu
{
    private readonly Action<PinChartPointCommandParameter> _pin;
    private readonly ContextMenu _menu;
    private readonly MenuItem _pinItem;
    private PinChartPointCommandParameter? _parameter;
    private bool _isPinning;

    public ChartItemMenu(Action<PinChartPointCommandParameter> pin, EventHandler showing, EventHandler closed)
    {
        _pin = pin;
        _pinItem = new MenuItem { Header = Localization.Controls.Pin, FontSize = 12 };
        _pinItem.Click += (_, _) =>
        {
            if (_parameter != null)
                _pin(_parameter);
        };
        _menu = new ContextMenu { Items = { _pinItem } };
        _menu.Opened += (s, e) =>
        {
            _isPinning = true;
            showing(s, e);
        };
        _menu.Closed += (s, e) =>
        {
            _isPinning = false;
            closed(s, e);
        };
    }

    public bool IsPinning() => _isPinning;

    public void Show(Canvas canvas, Guid parameterId, Point basePointToPin, Guid seriesId)
    {
        _parameter = new PinChartPointCommandParameter(basePointToPin, parameterId, seriesId);
        _menu.Open(canvas);
    }

    public void UpdatePinsCount(int pinsCount)
    {
        _pinItem.IsEnabled = pinsCount < PinControlConstants.MaxPinCount;
    }
}
