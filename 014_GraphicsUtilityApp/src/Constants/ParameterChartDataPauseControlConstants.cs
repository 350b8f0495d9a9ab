/*
 * Name, line thickness and brushes for the pause area drawn over parameter chart data; the
 * background brush is a light grey at half alpha.
 */
using static GraphicsUtility.App.Extensions.BrushExtensions;

namespace GraphicsUtility.App.Constants;

public static class ParameterChartDataPauseControlConstants
{
    public const string ParameterChartDataPauseAreaName = "parameterChartDataPauseRect";

    public const double ParameterChartDataPauseLineThickness = 4;
    public static readonly Avalonia.Media.IBrush ParameterChartDataPauseLineBrush = ParseBrush("rgb(211,211,211)");
    public static readonly Avalonia.Media.IBrush ParameterChartDataPauseBackgroundBrush = ParseBrush("rgba(220,220,220, .5)");
}
