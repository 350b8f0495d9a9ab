/*
 * Draws one pause as a translucent, bordered rectangle on a chart canvas and keeps it in step with
 * its ParameterChartDataPause. The constructor builds the Border once. Update then sizes it,
 * places it and sets its tooltip whenever the chart recomputes coordinates. Attach, Remove, Show
 * and Hide manage the rectangle on the canvas. The element name ties canvas lookups to the pause
 * Id. Pointer events change the opacity and edge width, and IsPointerOver lets Update keep the
 * hover look.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;
using System;
using GraphicsUtility.App.Models.Chart.ChartData;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Models.Chart.ChartGapsControls;

public class ParameterChartDataPauseControl
{
    private double _startXPosition;
    private double _endXPosition;
    private double _startYPosition;
    private double _endYPosition;

    private readonly Border _pauseRect;

    private const double _defaultOpacity = 0.7;
    private Thickness _currentBorderThickness;

    public Guid ParameterId { get; }

    public Guid Id { get; }

    private bool IsPointerOver { get; set; }

    public ParameterChartDataPauseControl(ParameterChartDataPause pauseModel, 
        double startXPosition, double startYPosition, double endXPosition, double endYPosition,
        bool showEndEdge, bool showStartEdge)
    {
        ParameterId = pauseModel.ParameterId;
        Id = pauseModel.Id;

        // GetArea runs while _currentBorderThickness still holds its default value; the real edges
        // are applied by the Update call at the end of the constructor.
        _pauseRect = GetArea();

        _currentBorderThickness = GetBorderThickness(showEndEdge, showStartEdge);

        Update(startXPosition, startYPosition, endXPosition, endYPosition, pauseModel, showEndEdge, showStartEdge);
    }

    private Border GetArea()
    {
        // Height starts at 0, so the first Update animates it up through the height transition;
        // width and height transitions both last 500 ms, and ZIndex 4 orders the rectangle against
        // other canvas children.
        var rect = new Border
        {
            Background = ParameterChartDataPauseControlConstants.ParameterChartDataPauseBackgroundBrush,
            BorderThickness = _currentBorderThickness,
            Name = GetName(),
            BorderBrush = ParameterChartDataPauseControlConstants.ParameterChartDataPauseLineBrush,
            Opacity = _defaultOpacity,
            ZIndex = 4,
            Height = 0,
            Transitions = new Transitions
            {
                TransitionConstants.GetDefaultStrokeThicknessTransition(),
                TransitionConstants.GetDefaultOpacityTransition(),
                new DoubleTransition
                {
                    Property = Layoutable.WidthProperty,
                    Duration = TimeSpan.FromMilliseconds(500)
                },
                new DoubleTransition
                {
                    Property = Layoutable.HeightProperty,
                    Duration = TimeSpan.FromMilliseconds(500),
                    Easing = new ExponentialEaseIn()
                },
            },
            Cursor = CursorConstants.CrossCursor
        };

        rect.PointerEntered += (_, _) =>
        {
            rect.Opacity = 1;
            IsPointerOver = true;
            rect.BorderThickness = GetPointerOverThickness();
        };
        rect.PointerExited += (_, _) =>
        {
            rect.Opacity = _defaultOpacity;
            rect.BorderThickness = _currentBorderThickness;
            IsPointerOver = false;
        };

        return rect;
    }

    private Thickness GetPointerOverThickness()
    {
        // Each shown edge grows from 4 to 6; hidden edges stay 0 because 0 times 1.5 is 0.
        var over = new Thickness(_currentBorderThickness.Left * 1.5, 0, _currentBorderThickness.Right * 1.5, 0);
        return over;
    }

    public void Update(double startXPosition, double startYPosition, double endXPosition, double endYPosition,
        ParameterChartDataPause pauseModel, bool showEndEdge, bool showStartEdge)
    {
        _currentBorderThickness = GetBorderThickness(showEndEdge, showStartEdge);
        var overThickness = _currentBorderThickness;
        // Keeps the hover look when the chart redraws while the pointer is still over the
        // rectangle; otherwise the edges would shrink until the next pointer event.
        if (IsPointerOver)
        {
            overThickness = GetPointerOverThickness();
        }

        _startYPosition = startYPosition;
        _startXPosition = startXPosition;
        _endXPosition = endXPosition;
        _endYPosition = endYPosition;

        var width = endXPosition - _startXPosition;
        // Width is clamped to 4, so a pause whose start and end X are nearly equal, e.g. 50 and
        // 52, is still drawn 4 pixels wide.
        width = Math.Max(4, width);
        var maxYPosition = Math.Max(startYPosition, endYPosition);
        var minYPosition = Math.Min(startYPosition, endYPosition);
        // The rectangle spans both Y positions plus 30 on each side: for Y values 160 and 100 it
        // runs from 70 to 190, a height of 120.
        var yStartPauseRectPos = minYPosition - 30;
        var yEndPauseRectPos = maxYPosition + 30;       
        var height = yEndPauseRectPos - yStartPauseRectPos;

        _pauseRect.Width = width;
        _pauseRect.Height = height;

        // Position is applied through a render transform, so each Update replaces the previous
        // offset as a whole.
        _pauseRect.RenderTransform = new TranslateTransform(_startXPosition, yStartPauseRectPos);

        _pauseRect.BorderThickness = overThickness;

        var toolTip = pauseModel.GetPauseText();
        ToolTip.SetTip(_pauseRect, toolTip);
    }

    private string GetName()
    {
        var result = $"{"parameterChartDataPauseRect"}-{Id}";
        return result;
    }

    public void Remove(Canvas drawingContext)
    {
        // Lookup goes by the Id-based name, so it also finds a rectangle added by another control
        // built for the same pause Id.
        drawingContext.RemoveByName(GetName());
    }

    public void Hide()
    {
        _pauseRect.IsVisible = false;
    }

    public void Show()
    {
        _pauseRect.IsVisible = true;
    }

    public void Attach(Canvas drawingContext)
    {
        // Removing first keeps at most one rectangle per pause on the canvas when Attach is called
        // repeatedly.
        Remove(drawingContext);
        drawingContext.Children.Add(_pauseRect);
    }

    public static bool IsParameterChartDataPauseControl(Control control)
    {
        // Matches on the fixed prefix that GetName puts in front of the Id.
        var result =
            control.ContainsName("parameterChartDataPauseRect");
        return result;
    }

    /// <summary>
    /// Each shown edge is 4 wide on its own side: the end edge on the right and the start edge on
    /// the left; top and bottom are always 0.
    /// </summary>
    private static Thickness GetBorderThickness(bool showEndEdge, bool showStartEdge)
    {
        double rightBorder = 0;
        double leftBorder = 0;

        if(showEndEdge)
        {
            rightBorder = 4;
        }

        if(showStartEdge)
        {
            leftBorder = 4;
        }

        var borders = new Thickness(leftBorder, 0, rightBorder, 0);
        return borders;
    }
}
