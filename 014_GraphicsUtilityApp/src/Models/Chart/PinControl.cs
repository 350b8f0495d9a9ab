/*
 * Draws a pin on the chart canvas: a small dot on the series, a dashed line rising
 * PinControlConstants.PinLineLength pixels from it, a ring in the series colour at its top and a
 * label with the value and either the date or the duration. In duration mode the pin moves left
 * by the width of the gaps before it. The ring and the label carry a context menu that deletes
 * the pin through the given command. Every element's name holds the pin id.
 */
using System;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Media;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Models.Chart;

/// <summary>
/// Keeps the last brush, pin model, base point and gaps offset, and rebuilds every element's
/// position and label text from them in Redraw. The constructor creates the four elements, then
/// hands its arguments to Update, so Update is the one path that stores state before drawing.
/// SwitchToDuration and SwitchToTime only flip the mode flag and redraw from the stored state, so
/// they need no new data from the caller. Attach and Remove find elements by name on the canvas
/// rather than by reference.
/// </summary>
public class PinControl
{
    private readonly Ellipse _smallEllipse;
    private readonly Ellipse _bigEllipse;
    private readonly Line _line;
    private readonly Border _label;
    private readonly TextBlock _labelText;
    private PinModel _pinModel;
    private Point _basePoint;
    /// <summary>
    /// Used only in duration mode; in time mode the pin stays at its base point.
    /// </summary>
    private double _pausesOffset;
    /// <summary>
    /// Starts false, so a new pin shows the date until SwitchToDuration is called.
    /// </summary>
    private bool _showDuration;

    public PinControl(Point basePoint, IBrush brush, PinModel pinModel, ICommand deleteCommand, double pausesOffset)
    {
        _pinModel = pinModel;
        PinId = pinModel.PinId;

        _smallEllipse = new Ellipse
        {
            Name = $"{PinControlConstants.PinSmallEllipseName}-{PinId}",
            Width = PinControlConstants.PinSmallEllipseDiam,
            Height = PinControlConstants.PinSmallEllipseDiam,
            Fill = PinControlConstants.PinSmallEllipseColor,
            ZIndex = PinControlConstants.PinZIndex
        };
        _line = new Line
        {
            Name = $"{PinControlConstants.PinLineName}-{PinId}",
            StrokeThickness = PinControlConstants.PinLineThickness,
            StrokeDashArray = PinControlConstants.PinLineDashArray,
            ZIndex = PinControlConstants.PinZIndex
        };
        _bigEllipse = new Ellipse
        {
            Name = $"{PinControlConstants.PinBigEllipseName}-{PinId}",
            Width = PinControlConstants.PinBigEllipseDiam,
            Height = PinControlConstants.PinBigEllipseDiam,
            StrokeThickness = 2,
            Fill = PinControlConstants.PinTextBackground,
            ZIndex = PinControlConstants.PinZIndex
        };
        _labelText = new TextBlock
        {
            FontSize = PinControlConstants.PinTextFontSize,
            Foreground = PinControlConstants.PinTextColor
        };
        _label = new Border
        {
            Name = $"{PinControlConstants.PinLabelName}-{PinId}",
            Background = PinControlConstants.PinTextBackground,
            BorderThickness = PinControlConstants.PinTextBorderThickness,
            Padding = new Thickness(2, 0),
            Child = _labelText,
            ZIndex = PinControlConstants.PinZIndex
        };

        // The pin id is the command parameter, so the delete command learns which pin to remove
        // without holding this control.
        var deleteItem = new MenuItem
        {
            Header = Localization.Controls.Delete,
            FontSize = 12,
            Command = deleteCommand,
            CommandParameter = PinId
        };
        // One menu object is shared by the ring and the label, so right-clicking either offers the
        // same delete item.
        var menu = new ContextMenu { Items = { deleteItem } };
        _label.ContextMenu = menu;
        _bigEllipse.ContextMenu = menu;

        // Runs last because Redraw writes to every element created above.
        Update(brush, pinModel, basePoint, pausesOffset);
    }

    public Guid PinId { get; }

    /// <summary>
    /// True for any element whose name holds one of the four pin name parts, so a caller can sort
    /// pin elements out of the canvas children.
    /// </summary>
    public static bool IsPinControl(Control control) =>
        control.ContainsName(PinControlConstants.PinLineName) ||
        control.ContainsName(PinControlConstants.PinSmallEllipseName) ||
        control.ContainsName(PinControlConstants.PinBigEllipseName) ||
        control.ContainsName(PinControlConstants.PinLabelName);

    public void Attach(Canvas canvas)
    {
        // Removing by name first means attaching the same pin twice leaves one set of elements,
        // not two.
        Remove(canvas);
        canvas.Children.Add(_line);
        canvas.Children.Add(_smallEllipse);
        canvas.Children.Add(_bigEllipse);
        canvas.Children.Add(_label);
    }

    public void Remove(Canvas canvas)
    {
        canvas.RemoveByName(_line.Name!);
        canvas.RemoveByName(_smallEllipse.Name!);
        canvas.RemoveByName(_bigEllipse.Name!);
        canvas.RemoveByName(_label.Name!);
    }

    /// <summary>
    /// Brushes are applied here rather than in Redraw, since a mode switch changes only positions
    /// and text.
    /// </summary>
    public void Update(IBrush brush, PinModel pinModel, Point basePoint, double pausesOffset)
    {
        _pinModel = pinModel;
        _basePoint = basePoint;
        _pausesOffset = pausesOffset;
        _line.Stroke = brush;
        _bigEllipse.Stroke = brush;
        _label.BorderBrush = brush;
        Redraw();
    }

    public void SwitchToDuration()
    {
        _showDuration = true;
        Redraw();
    }

    public void SwitchToTime()
    {
        _showDuration = false;
        Redraw();
    }

    private void Redraw()
    {
        // Example: with a base X of 200 and 35 pixels of gaps before the pin, duration mode draws
        // it at 165.
        var x = _showDuration ? _basePoint.X - _pausesOffset : _basePoint.X;
        var y = _basePoint.Y;
        // Canvas Y grows downward, so subtracting the line length puts the ring above the dot on
        // the series.
        var topY = y - PinControlConstants.PinLineLength;

        _line.StartPoint = new Point(x, y);
        _line.EndPoint = new Point(x, topY);
        // Subtracting half the diameter centres each ellipse on its point instead of placing its
        // corner there.
        Place(_smallEllipse, x - PinControlConstants.PinSmallEllipseDiam / 2d, y - PinControlConstants.PinSmallEllipseDiam / 2d);
        Place(_bigEllipse, x - PinControlConstants.PinBigEllipseDiam / 2d, topY - PinControlConstants.PinBigEllipseDiam / 2d);

        var timeText = _showDuration ? _pinModel.GetDurationText() : _pinModel.GetDateText();
        _labelText.Text = $"{_pinModel.GetValueText()}{Environment.NewLine}{timeText}";
        // The label starts 2 pixels right of the ring's right edge and one ring diameter above the
        // line's top, so its two lines of text sit beside and above the ring.
        Place(_label, x + PinControlConstants.PinBigEllipseDiam / 2d + 2, topY - PinControlConstants.PinBigEllipseDiam);
    }

    private static void Place(Control control, double left, double top)
    {
        Canvas.SetLeft(control, left);
        Canvas.SetTop(control, top);
    }
}
