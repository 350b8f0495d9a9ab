/*
 * Collects the points of one run of a parameter, from its start date until SetEndDate closes it.
 * Every added point goes into Items unchanged and also into NormalizedItems, which is passed
 * through Normalize after each addition, so the two lists and their counts can differ. MaxDate
 * holds the date of the last added point, or the end date once the series is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Models.Chart.ChartData;

/// <summary>
/// Класс определяющий серию из точек перед добавлением паузы или очисткой всего графика
/// </summary>
public class ChartDataSeries
{
    public ChartDataSeries(DateTime startDate, Guid parameterId)
    {
        Id = Guid.NewGuid();
        StartDate = startDate;
        IsActive = true;
        ParameterId = parameterId;

        MaxDate = startDate;
    }

    public DateTime MaxDate { get; private set; }

    private List<ChartDataItem> Items { get; } = new();

    private List<ChartDataItem> NormalizedItems { get; } = new();

    public Guid Id { get; }

    public Guid ParameterId { get; }

    public bool IsActive { get; private set; }

    public DateTime StartDate { get; }

    public DateTime? EndDate { get; private set; }
    public List<ChartDataItem> GetItems() => Items;

    public List<ChartDataItem> GetNormalizedItems() => NormalizedItems;

    public int ItemsCount { get; private set; }

    public int NormalizedItemsCount { get; private set; }

    /// <summary>
    /// Завершает текущую серию точек передав в нее дату конца
    /// </summary>
    /// <param name="date">Дата конца серии</param>
    public void SetEndDate(DateTime date)
    {
        EndDate = date;
        IsActive = false;
        MaxDate = date;
    }

    /// <summary>
    /// Возвращает последнюю точку графика из серии точек
    /// </summary>
    /// <returns></returns>
    public ChartDataItem? GetLastItem()
    {
        return Items.MaxBy(x => x.Date);
    }

    /// <summary>
    /// Добавляет точку в серию
    /// </summary>
    /// <param name="chartDataItem">Точка</param>
    public void AddItem(ChartDataItem chartDataItem)
    {
        // MaxDate takes this point's date even if it is earlier than points already held;
        // GetLastItem, by contrast, picks by the highest date.
        MaxDate = chartDataItem.Date;
        Items.Add(chartDataItem);
        ItemsCount++;
        // The same item instance goes into both lists before Normalize runs on the second one.
        NormalizedItems.Add(chartDataItem);
        NormalizedItems.Normalize();
        NormalizedItemsCount = NormalizedItems.Count;
    }
}
