/*
 * An ordered history of an archive parameter's points and pauses, one per wrapper entry. IsErrored
 * is true between adding a pause and completing it.
 */
namespace GraphicsUtility.App.Models.Chart.ChartData.Archive;

/// <summary>
/// Данные для отображения архивного параметра.
/// </summary>
public class ArchiveParameterData
{
    private readonly List<ArchiveChartDataWrapper> _items = [];
    /// <summary>
    /// A read-only view over the live list, so later additions show through it.
    /// </summary>
    public IReadOnlyCollection<ArchiveChartDataWrapper> Items => _items.AsReadOnly();

    public bool IsErrored { get; private set; }
    
    /// <summary>
    /// Добавляет в историю обычную точку.
    /// </summary>
    /// <param name="chartDataItem">Данные об измерении.</param>
    public void AddChartDataItem(ArchiveChartDataItem chartDataItem) 
        => _items.Add(new ArchiveChartDataWrapper() { Data = chartDataItem });

    /// <summary>
    /// Добавляет в историю начало паузы.
    /// </summary>
    /// <param name="pause">Информация о паузе.</param>
    public void AddPause(ArchiveChartDataPause pause)
    {
        _items.Add(new ArchiveChartDataWrapper() { Pause = pause });
        IsErrored = true;
    }

    /// <summary>
    /// Устанавливает конечное время для последней паузы в истории.
    /// </summary>
    /// <param name="requestDate">Дата и время окончания паузы.</param>
    public void CompletePause(DateTime requestDate, int currentIndex)
    {
        // Needs the last entry to be a pause: Last() throws on an empty history, and a point entry
        // has a null Pause.
        _items.Last().Pause.CompletePause(requestDate, currentIndex);
        IsErrored = false;
    }
}
