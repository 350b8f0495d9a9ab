/*
 * Picks a default line style and colour for a new parameter by choosing the least used one across
 * the parameters of all devices. It also decides chart visibility from the parameter's element
 * type. Parameters are flattened lazily, so each candidate line or colour recounts every
 * parameter.
 */
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Models.Chart.ChartData;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.App.Extensions;

public static class ParameterExtensions
{
    public static int GetLeastUsedLine(this IEnumerable<DeviceViewModel> devices)
    {
        var parameters = devices.Select(d => d.parameters).SelectMany(p => p);
        return parameters.GetLeastUsedLine();
    }

    private static int GetLeastUsedLine(this IEnumerable<ParameterViewModel> parameters)
    {
        // Default line numbers come first and then all lines in ascending number order. MinBy
        // keeps the first item among equal counts, so ties go to a default line with the lowest
        // number.
        var usedLines = ParameterConstants.LineDefinitions
            .OrderByDescending(l => ParameterConstants.DefaultLineNumbers.Contains(l.Number))
            .ThenBy(l => l.Number)
            .Select(l => l)
            .ToList();
        return usedLines
                   .Select(x => x.Number)
                   .Select(lineId => new
                   {
                       lineId,
                       Count = parameters
                           .Count(p => p.SelectedLine == lineId),
                   })
                   .MinBy(l => l.Count)
                   ?
                   .lineId
               ??
               ParameterConstants.DefaultLine.Number;
    }

    public static string GetLeastUsedColor(this IEnumerable<DeviceViewModel> devices)
    {
        var parameters = devices.Select(d => d.parameters).SelectMany(p => p);
        return parameters.GetLeastUsedColor();
    }

    private static string GetLeastUsedColor(this IEnumerable<ParameterViewModel> parameters)
    {
        // Default colours are placed first. Reversing the defaults does not change whether
        // Contains finds a colour, so the rest of the order is the plain string order of the
        // colour codes. Ties on count go to the first colour in this order.
        var defColors = ParameterConstants.ParameterColors
            .OrderByDescending(c => ParameterConstants.DefaultParameterColors.AsEnumerable().Reverse().Contains(c))
            .ThenBy(x => x);
        return defColors
                   .Select(color => color)
                   .Select(color => new
                   {
                       color,
                       Count = parameters
                           .Count(p => p.SelectedColor.Equals(color)),
                   })
                   .MinBy(l => l.Count)
                   ?
                   .color
               ??
               "#000000";
    }

    public static bool IsVisibleInChart(this ParameterModel paramModel) => IsVisibleInChartElementType(paramModel.ElementType);

    public static bool IsVisibleInChart(this ParameterViewModel paramModel) => IsVisibleInChartElementType(paramModel.ParameterType);

    /// <summary>
    /// The model and the view model keep their type in different properties but share this one set
    /// of visible types.
    /// </summary>
    private static bool IsVisibleInChartElementType(ElementType elementType)
        => ParameterConstants.VisibleInChartTypes.Contains(elementType);
}
