/*
 * Default and selectable colors, line styles and frequency items for parameters, plus the element
 * types that may appear on a chart.
 */
using System.Collections.Generic;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.App.Constants;

public static class ParameterConstants
{
    public const double ParameterSubPanelHeight = 70;

    /// <summary>
    /// This default color is also a member of DefaultParameterColors.
    /// </summary>
    public const string DefaultColor = "#000000";
    
    /// <summary>
    /// Every color in this set also appears in ParameterColors, so a default color can always be
    /// found in the full palette.
    /// </summary>
    public static readonly HashSet<string> DefaultParameterColors = new()
    {
        "#000000",
        "#400040",
        "#8080c0",
        "#ff00ff",
        "#ff0000",
        "#ff8040",
        "#804040",
        "#800000",
        "#0080ff"
    };
    
    /// <summary>
    /// A List keeps the palette in the order written, which a HashSet would not guarantee.
    /// </summary>
    public static readonly IEnumerable<string> ParameterColors = new List<string>()
    {
        "#ff8080",
        "#ffff80",
        "#80ff80",
        "#00ff80",
        "#80ffff",
        "#0080ff",
        "#ff80c0",
        "#ff80ff",
        "#ff0000",
        "#ffff00",
        "#80ff00",
        "#00ff40",
        "#00ffff",
        "#0080c0",
        "#8080c0",
        "#ff00ff",
        "#804040",
        "#ff8040",
        "#00ff00",
        "#008080",
        "#004080",
        "#8080ff",
        "#800040",
        "#ff0080",
        "#800000",
        "#ff8000",
        "#008000",
        "#008040",
        "#0000ff",
        "#0000a0",
        "#800080",
        "#8001fe",
        "#400000",
        "#804000",
        "#004000",
        "#004040",
        "#000080",
        "#000040",
        "#400040",
        "#400080",
        "#000000",
        "#808000",
        "#808040",
        "#808080",
        "#408080",
        "#c0c0c0",
        "#400040",
        "#ffffff"
    };

    /// <summary>
    /// Must stay above LineDefinitions, since static fields initialize in textual order and the
    /// list stores this same instance as its last item.
    /// </summary>
    public static readonly SelectLineViewModel DefaultLine = new SelectLineViewModel()
    {
        Number = 5,
        StrokeThickness = 2.5D
    };
    
    /// <summary>
    /// Numbers 5, 1 and 4 are exactly the definitions without a StrokeDashArray, which are the
    /// solid styles.
    /// </summary>
    public static readonly HashSet<int> DefaultLineNumbers = new()
    {
        5,
        1,
        4
    };
    
    /// <summary>
    /// Numbers 2 and 3 are dashed: {2,2} alternates 2 on and 2 off, and {2,2,1,2} repeats 2 on, 2
    /// off, 1 on, 2 off.
    /// </summary>
    public static readonly IEnumerable<SelectLineViewModel> LineDefinitions = new List<SelectLineViewModel>()
    {
        new SelectLineViewModel()
        {
            Number = 1,
            StrokeThickness = 1.4D
        },
        new SelectLineViewModel()
        {
            Number = 2,
            StrokeDashArray = new Avalonia.Collections.AvaloniaList<double>() {2D, 2D},
            StrokeThickness = 1D
        },
        new SelectLineViewModel()
        {
            Number = 3,
            StrokeDashArray = new Avalonia.Collections.AvaloniaList<double>() {2D, 2D, 1D, 2D},
            StrokeThickness = 1.8D
        },
        new SelectLineViewModel()
        {
            Number = 4,
            StrokeThickness = 1D
        },
        DefaultLine
    };

    /// <summary>
    /// Also stored as the first entry of FrequencyItems, so it must stay declared above that list
    /// for the same textual initialization order.
    /// </summary>
    public static readonly FrequencyItem DefaultFrequencyItem = new (100, 1500000);

    /// <summary>
    /// Added to a record's time when it equals the previous record's, so that two points never
    /// share a date (archive times are logged to the millisecond).
    /// </summary>
    public static readonly TimeSpan CollidingTimeDistinction = TimeSpan.FromMilliseconds(1);
    
    public static readonly IEnumerable<FrequencyItem> FrequencyItems = new List<FrequencyItem>()
    {
        DefaultFrequencyItem,
        new (500, 7200000),
        new (1000, 14400000),
        new (2000, 28800000),
        new (4000, 43200000),
        new (8000, 86400000),
    };
    
    /// <summary>
    /// A HashSet gives constant-time membership checks against these element types: the numeric
    /// kinds, whose values the display resolvers turn into numbers.
    /// </summary>
    public static readonly HashSet<ElementType> VisibleInChartTypes = new ()
    {
        ElementType.Float,
        ElementType.FixPoint,
        ElementType.Unsigned,
        ElementType.Signed,
        ElementType.Enum,
        ElementType.Bool
    };
}
