/*
 * The kind of event a constant parameter's chart point was made for. No caller names a kind yet.
 */
namespace GraphicsUtility.App.Models.Chart.ChartData;

public enum ConstantChartDataItemType
{
}
