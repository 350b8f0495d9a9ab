/*
 * An archive pause whose start and end can switch between archive timestamps and times derived
 * from its start and end record indexes. Changing its time also moves its starting point.
 */
namespace GraphicsUtility.App.Models.Chart.ChartData.Archive;

public class ArchiveChartDataPause : ParameterChartDataPause
{
    private int _pausesLength;

    public ArchiveChartDataPause(Guid parameterId, DateTime date, ChartDataItem startPauseItem, string text, string description) 
        : base(date, startPauseItem, text, description, parameterId)
    {
        DefaultDateStart = date;
    }
    
    public required int Index { get; init; }
    private DateTime DefaultDateStart { get; }
    private DateTime DefaultDateEnd { get; set; }
    
    public void CompletePause(DateTime dateTime, int currentIndex)
    {
        DefaultDateEnd = dateTime;
        _pausesLength = currentIndex - Index;
    }
    
    /// <summary>
    /// Index 5 completed at index 8, with a 2 s frequency and a start of 10:00:00, gives 10:00:10
    /// to 10:00:16. Before CompletePause, the end equals the start.
    /// </summary>
    public void UseManualTime(DateTime startTimeDateTime, TimeSpan frequency)
    {
        var newDateStart = startTimeDateTime.Add(frequency * Index);
        StartDate = newDateStart;
        EndDate = newDateStart.Add(frequency * _pausesLength);
        StartPauseItem.SetDate(StartDate);
    }

    public void UseArchiveTime()
    {
        StartDate = DefaultDateStart;
        EndDate = DefaultDateEnd;
        StartPauseItem.SetDate(StartDate);
    }
}
