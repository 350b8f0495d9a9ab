/*
 * Holds either a pause or a point; ArchiveParameterData always sets only one of them.
 */
namespace GraphicsUtility.App.Models.Chart.ChartData.Archive;

//Для обернутия паузы и точки, входящих в одну набор данных, в одну структуру
public class ArchiveChartDataWrapper
{
    public ArchiveChartDataPause Pause { get; init; }
    public ArchiveChartDataItem Data { get; init; }
}
