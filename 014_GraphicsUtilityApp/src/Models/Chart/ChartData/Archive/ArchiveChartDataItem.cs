/*
 * An archive chart point that can switch between its archive timestamp and a time computed from
 * its record index.
 */
namespace GraphicsUtility.App.Models.Chart.ChartData.Archive;

public class ArchiveChartDataItem : ChartDataItem
{
    public ArchiveChartDataItem(DateTime date, double value, double coeffK, double coeffB)
        : base(date, value, coeffK, coeffB)
    {
        DefaultDate = date;
    }
    
    public required int Index { get; init; }
    private DateTime DefaultDate { get; }
    
    public void UseManualTime(DateTime startTimeDateTime, TimeSpan frequency)
    {
        // The time is start plus frequency times Index: a start of 12:00:00, a frequency of 10 s
        // and Index 3 give 12:00:30.
        var newDate = startTimeDateTime.Add(frequency * Index);
        SetDate(newDate);
    }

    public void UseArchiveTime()
    {
        SetDate(DefaultDate);
    }
}
