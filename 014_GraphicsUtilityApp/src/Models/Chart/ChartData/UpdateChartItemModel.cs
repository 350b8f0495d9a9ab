/*
 * Carries, unchanged after construction, the values that ParameterChartData.UpdateData takes for a
 * parameter: its name, color, line number, and K and B scale, but not the visibility flag.
 */
using System;

namespace GraphicsUtility.App.Models.Chart.ChartData;

/// <summary>
/// Данные для обновления параметра на графике
/// </summary>
public class UpdateChartItemModel
{
    public UpdateChartItemModel(string name, Guid paramterId, string color, int lineNumber,
        double coeffK, double coeffB)
    {
        CoeffK = coeffK;
        CoeffB = coeffB;
        ParameterId = paramterId;
        Color = color;
        LineNumber = lineNumber;
        ParameterName = name;
    }

    public double CoeffK { get; }

    public double CoeffB { get; }

    public Guid ParameterId { get; }

    public string Color { get; }

    public int LineNumber { get; }

    public string ParameterName { get; }
}
