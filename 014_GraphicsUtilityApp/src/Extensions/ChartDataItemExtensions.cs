/*
 * Thins a chart series in place by dropping the inner points of runs that lie on one straight
 * line, so only each run's end points remain to draw it. Normalize slides a window over the list,
 * anchoring on two points and testing each next point with IsLine. The dates of collinear points
 * are gathered per run and removed all together at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GraphicsUtility.App.Models.Chart.ChartData;

namespace GraphicsUtility.App.Extensions;

public static class ChartDataItemExtensions
{
    public static void Normalize(this List<ChartDataItem> items)
    {
        if (items.FirstOrDefault() is not {} first)
            return;

        // если значений мало, то нет смысла делать нормализацию
        const int minCount = 3;
        if(items.Count < minCount)
            return;

        // Items are removed by Date, so every item that shares a collected date is removed, not
        // just one.
        var datesToDelete = new HashSet<DateTime>();

        var tempItems = new List<ChartDataItem>();
        var tempDatesToDelete = new HashSet<DateTime>();
        for (var i = 0; i < items.Count; i++)
        {
            tempItems.Add(items[i]);
            if(tempItems.Count < 3)
                continue;

            var areLine = IsLine(tempItems);
            var isLastItem = i == items.Count - 1;

            bool tempNeedCollect;
            if (areLine)
            {
                tempDatesToDelete.Add(tempItems[0].Date);
                tempDatesToDelete.Add(tempItems[1].Date);
                tempDatesToDelete.Add(tempItems[2].Date);
                // Drops the newest point but keeps the two anchors, so each next point is tested
                // against the same line.
                tempItems.RemoveAt(2);

                tempNeedCollect = isLastItem;
            }
            else
            {
                tempNeedCollect = true;
                // Keeps only the point that broke the line, and it becomes the anchor of the next
                // run.
                tempItems.RemoveAt(0);
                tempItems.RemoveAt(0);
            }

            if (!tempNeedCollect)
                continue;
            
            // в первом и последнем элементы данных оставляем.
            // эти данные используются для определения линии графика
            if (tempDatesToDelete.Count > 2)
            {
                // Example: times 0,1,2,3 with values 0,1,2,5 collect dates {0,1,2} before point 3
                // breaks the line. Dropping the first and last leaves only date 1 to delete.
                tempDatesToDelete.Remove(tempDatesToDelete.First());
                tempDatesToDelete.Remove(tempDatesToDelete.Last());
            }

            datesToDelete.UnionWith(tempDatesToDelete);
            tempDatesToDelete.Clear();
        }

        items.RemoveAll(x => datesToDelete.Contains(x.Date));
    }

    private static bool IsLine(List<ChartDataItem> items)
    {
        if(items.Count <3)
            return true;

        var areLine = IsLine(items[0], items[1], items[2]);
        return areLine;
    }

    private static bool IsLine(ChartDataItem chartDataItem1, ChartDataItem chartDataItem2,
        ChartDataItem chartDataItem3)
    {
        // если все данные равны друг другу, то считаем что они находятся на одной линии
        if (chartDataItem3.GetOrigValue().Equals(chartDataItem2.GetOrigValue()) && chartDataItem3.GetOrigValue().Equals(chartDataItem1.GetOrigValue()))
            return true;

        var diffDate3_1 = chartDataItem3.Date - chartDataItem1.Date;
        var diffDate2_1 = chartDataItem2.Date - chartDataItem1.Date;
        var diffValue3_1 = chartDataItem3.GetOrigValue() - chartDataItem1.GetOrigValue();
        var diffValue2_1 = chartDataItem2.GetOrigValue() - chartDataItem1.GetOrigValue();

        // Dividing two TimeSpans gives a ratio. The third point counts as on the line only when
        // the time ratio exactly equals the value ratio.
        var areLine = (diffDate3_1 / diffDate2_1).Equals(diffValue3_1 / diffValue2_1);
        return areLine;
    }
}
