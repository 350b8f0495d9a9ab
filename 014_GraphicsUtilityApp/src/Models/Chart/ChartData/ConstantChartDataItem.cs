/*
 * A chart point for a constant parameter's value, carrying the kind of event it came from along
 * with the base point data.
 */
namespace GraphicsUtility.App.Models.Chart.ChartData;

/// <summary>
/// Точка для отображения на графике значения константного параметра
/// </summary>
/// <param name="date">Дата и время, когда было получено значение</param>
/// <param name="value">Значение</param>
/// <param name="coeffK">Коэффициент K, используемый для бинарной интерполяции</param>
/// <param name="coeffB">Коэффициент B, используемый для бинарной интерполяции</param>
/// <param name="type">Тип обрабатываемого события</param>
public class ConstantChartDataItem(
    DateTime date,
    double value,
    double coeffK,
    double coeffB,
    ConstantChartDataItemType type)
    : ChartDataItem(date, value, coeffK, coeffB, true)
{
    /// <summary>
    /// Set at construction; the base is always built with its last flag set to true.
    /// </summary>
    public ConstantChartDataItemType Type { get; } = type;
}
