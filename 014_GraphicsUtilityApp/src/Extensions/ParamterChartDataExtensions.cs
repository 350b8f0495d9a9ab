/*
 * Converts a parameter's chart line number into drawing settings by looking up the shared line
 * definitions. It returns the dash pattern, the drawn thickness and a wider thickness for the hit
 * area.
 */
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Models.Chart.ChartData;
using GraphicsUtility.App.ViewModels;

namespace GraphicsUtility.App.Extensions;

public static class ParamterChartDataExtensions
{
    /// <summary>
    /// An unknown line number falls back to the default line, so every lookup yields a definition.
    /// </summary>
    private static SelectLineViewModel GetLineDefinition(this ParameterChartData parameterChartData)
        => ParameterConstants
               .LineDefinitions
               .FirstOrDefault(d => d.Number == parameterChartData.LineNumber)
           ?? ParameterConstants.DefaultLine;
    
    public static Avalonia.Collections.AvaloniaList<double> GetDashStyle(this ParameterChartData parameterChartData)
    {
        var lineDef = parameterChartData.GetLineDefinition();
        return new Avalonia.Collections.AvaloniaList<double>(lineDef.StrokeDashArray);
    }

    public static double GetChartLineThickness(this ParameterChartData parameterChartData)
    {
        var lineDef = parameterChartData.GetLineDefinition();
        const int k = 2;
        // The drawn line is twice the defined stroke, so a stroke of 1.5 is drawn at 3.
        double thickness = k * lineDef.StrokeThickness;

        return thickness;
    }
    
    public static double GetHitAreaThickenes(this ParameterChartData parameterChartData)
    {
        // The hit area is four times the drawn thickness, so a drawn line of 3 gives an area 12
        // wide.
        return parameterChartData.GetChartLineThickness() * 4;
    }
}
