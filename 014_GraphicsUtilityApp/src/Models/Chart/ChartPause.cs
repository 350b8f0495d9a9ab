/*
 * A chart-wide gap (pause) from FromDate until ToDate; it is active, and still growing, until
 * SetEndDate closes it.
 */
using System;

namespace GraphicsUtility.App.Models.Chart;

public class ChartPause
{
    public ChartPause(DateTime fromDate)
    {
        Id = Guid.NewGuid();
        FromDate = fromDate;
    }

    public Guid Id { get; }

    public DateTime FromDate { get; }

    public DateTime? ToDate { get; private set; }

    public bool IsActive => ToDate == null;

    public void SetEndDate(DateTime date)
    {
        ToDate = date;
    }

    /// <summary>
    /// An open gap lasts until now.
    /// </summary>
    public TimeSpan GetDuration() => (ToDate ?? DateTime.Now) - FromDate;
}
