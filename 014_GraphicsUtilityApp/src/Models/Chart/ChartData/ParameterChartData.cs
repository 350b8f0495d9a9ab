/*
 * Holds everything drawn for one parameter: runs of points, pauses, pins, the linear scale K and
 * B, and the running value and date ranges. Points arrive through AddItem, which appends to the
 * single active series (creating one if there is none), ends any open pause at that point and
 * widens the ranges. AddSeries closes the active series before opening the next, so at most one
 * series is active at a time. Changing K or B through UpdateData rescales every stored point and
 * pin and recomputes the value range. ClearItems resets series, pauses and ranges but keeps pins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GraphicsUtility.App.Extensions;

namespace GraphicsUtility.App.Models.Chart.ChartData;

/// <summary>
/// Определяет графические данные по параметру
/// </summary>
public class ParameterChartData
{
    private double? _maxValue;
    private double? _minValue;
    private DateTime? _minDate;
    private DateTime? _maxDate;

    public double? GetMax() => _maxValue;

    public double? GetMin() => _minValue;

    public double CoeffK { get; private set; }
    public double CoeffB { get; private set; }
    public bool IsActive { get; private set; }
    public Guid ParameterId { get; }
    public string Color { get; private set; }
    public int LineNumber { get; private set; }
    public string ParameterName { get; private set; }

    public int PinsCount { get; private set; }

    private List<ChartDataSeries> Series { get; set; } = new();

    public List<PinModel> Pins { get; private set; } = new();

    private List<ParameterChartDataPause> Pauses { get; set; } = new();

    public ParameterChartData(Guid paramId, string paramName, string color, int lineNumber, bool isActive,
        double coeffK, double coeffB)
    {
        ParameterId = paramId;
        ParameterName = paramName;
        Color = color;
        LineNumber = lineNumber;
        IsActive = isActive;
        CoeffK = coeffK;
        CoeffB = coeffB;
    }

    public List<ParameterChartDataPause> GetPauses()
    {
        return Pauses;
    }

    /// <summary>
    /// Проверяет есть ли сейчас активная пауза
    /// </summary>
    /// <returns></returns>
    public bool IsPaused() => Pauses.Any(x => x.IsActive());

    /// <summary>
    /// Добавляет на график паузу
    /// </summary>
    /// <param name="fromDate">Дата начала</param>
    /// <param name="text">Текст паузы</param>
    /// <param name="description">Описание паузы</param>
    public void AddPause(DateTime fromDate, string text, string description)
    {
        // The open pause is read before the new one is added, because afterwards GetActivePause
        // would return the new pause instead.
        var activePause = GetActivePause();
        // EndDate is null for the active series, and a null compared with <= is false, so only
        // series already closed at or before fromDate qualify.
        var lastSeries = Series.LastOrDefault(x => x.EndDate <= fromDate);

        // The pause is anchored to the latest normalized point of that series; with no such series
        // or no points, the pause is not added at all.
        var item = lastSeries?.GetNormalizedItems().MaxBy(x => x.Date);
        if (item == null)
        {
            return;
        }

        var pause = new ParameterChartDataPause(fromDate, item, text, description, ParameterId);
        Pauses.Add(pause);

        // The previous open pause ends at the anchor point's date, so at most one pause stays
        // open.
        activePause?.Complete(item.Date, item);
    }

    /// <summary>
    /// Возвращает активную паузу
    /// </summary>
    /// <returns></returns>
    private ParameterChartDataPause? GetActivePause() => GetPauses().LastOrDefault(p => p.IsActive());

    /// <summary>
    /// Есть ли у параметра активная пауза
    /// </summary>
    /// <returns></returns>
    public bool IsActivePause() => GetActivePause() != null;

    /// <summary>
    /// Обновляет основную информацию параметра
    /// </summary>
    /// <param name="paramName"></param>
    /// <param name="color"></param>
    /// <param name="lineNumber"></param>
    /// <param name="isActive"></param>
    /// <param name="coeffK"></param>
    /// <param name="coeffB"></param>
    public void UpdateData(string paramName, string color, int lineNumber, bool isActive,
        double coeffK, double coeffB)
    {
        ParameterName = paramName;
        Color = color;
        LineNumber = lineNumber;
        IsActive = isActive;

        // The comparison is exact: any change in K or B, however small, rescales all points, while
        // changes to name, color, line or visibility alone never do.
        var needUpdateItems = !coeffK.Equals(CoeffK) || !coeffB.Equals(CoeffB);
        if (!needUpdateItems)
        {
            return;
        }

        CoeffK = coeffK;
        CoeffB = coeffB;
        UpdateChartItemCoeffs(coeffK, coeffB);
    }

    /// <summary>
    /// Обновляет коэффициенты точек на графике
    /// </summary>
    /// <param name="coeffK"></param>
    /// <param name="coeffB"></param>
    private void UpdateChartItemCoeffs(double coeffK, double coeffB)
    {
        // Raw items and normalized items are rescaled in separate passes; an item held in both
        // lists simply gets the same K and B twice.
        var items = GetItems().ToList();

        foreach (var chartDataItem in items)
        {
            chartDataItem.SetK(coeffK);
            chartDataItem.SetB(coeffB);
        }

        var normalized = GetNormalizedItems().ToList();
        var first = normalized.FirstOrDefault();
        // With no normalized items the method stops here, leaving pins and the stored range as
        // they were.
        if (first == null)
        {
            return;
        }

        // The first item is rescaled before it seeds the range, so the maximum and minimum start
        // from a value on the new scale.
        first.SetK(coeffK);
        first.SetB(coeffB);
        var maxValue = first.GetValue();
        var minValue = first.GetValue();

        foreach (var chartDataItem in normalized)
        {
            chartDataItem.SetK(coeffK);
            chartDataItem.SetB(coeffB);
            var valMax = chartDataItem.GetValue();


            if (valMax > maxValue)
            {
                maxValue = valMax;
            }

            if (valMax < minValue)
            {
                minValue = valMax;
            }
        }

        foreach (var pinModel in Pins)
        {
            pinModel.ChartDataItem.SetK(coeffK);
            pinModel.ChartDataItem.SetB(coeffB);
        }

        // The range comes from normalized items only, e.g. scaled values 3, 9 and 5 give a max of
        // 9 and a min of 3.
        _maxValue = maxValue;
        _minValue = minValue;
    }

    /// <summary>
    /// Устанавливает активоно ли отображение параметра
    /// </summary>
    /// <param name="isActive">Признак отображения графика по параметру</param>
    public void SetIsActive(bool isActive)
    {
        IsActive = isActive;
        if (!isActive)
        {
            // Hiding a parameter drops its pins; showing it again does not bring them back.
            ClearPins();
        }
    }

    /// <summary>
    /// Возвращает все точки
    /// </summary>
    /// <returns>Точка</returns>
    private IEnumerable<ChartDataItem> GetItems() => GetSeries().Select(s => s.GetItems()).SelectMany(x => x);

    /// <summary>
    /// Возвращает все нормализованные точки
    /// </summary>
    /// <returns></returns>
    private List<ChartDataItem> GetNormalizedItems() => GetSeries().Select(s => s.GetNormalizedItems()).SelectMany(x => x).ToList();

    /// <summary>
    /// Возвращает последнюю дату графика
    /// </summary>
    /// <returns>Последняя дата</returns>
    public DateTime? GetMaxDate() => _maxDate;

    /// <summary>
    /// Возвращает первую дату графика
    /// </summary>
    /// <returns>Первая дата</returns>
    public DateTime? GetMinDate() => _minDate;

    /// <summary>
    /// Возвращает все серии
    /// </summary>
    /// <returns>Серии</returns>
    public List<ChartDataSeries> GetSeries() => Series;

    /// <summary>
    /// Завершает активную паузу с датой
    /// </summary>
    /// <param name="endDate">Дата окончания</param>
    public void CompletePause(DateTime endDate)
    {
        var pause = GetActivePause();
        // Ends the open pause at the given date and reuses its start point as the end point, since
        // no new point is supplied.
        pause?.Complete(endDate, pause.GetStartPauseItem());
    }

    /// <summary>
    /// Used by AddItem: the arriving point ends the open pause, giving both the end date and the
    /// end item.
    /// </summary>
    private void CompletePause(ChartDataItem item)
    {
        var pause = GetActivePause();
        pause?.Complete(item.Date, item);
    }

    /// <summary>
    /// Добавляет точку на график
    /// </summary>
    /// <param name="item">Точка</param>
    public void AddItem(ChartDataItem item)
    {
        //если есть действующая серия то берем ее, иначе создаем новую
        var currentSeries = GetActiveSeries() ?? AddSeries(item.Date);

        currentSeries.AddItem(item);
        CompletePause(item);
        // Counts every AddItem call; it is reset only by ClearItems, not by series changes.
        ItemsCount++;

        // A comparison with a null bound is false, so the null check is what sets the first
        // point's value; e.g. a first value of 5 sets both bounds to 5, and a later 7 raises only
        // the maximum.
        if (item.GetValue() > _maxValue || _maxValue == null)
        {
            _maxValue = item.GetValue();
        }

        if (item.GetValue() < _minValue || _minValue == null)
        {
            _minValue = item.GetValue();
        }

        if (_maxDate == null || item.Date > _maxDate)
        {
            _maxDate = item.Date;
        }

        if (_minDate == null || item.Date < _minDate)
        {
            _minDate = item.Date;
        }
    }

    public int ItemsCount { get; private set; }

    /// <summary>
    /// Добавляет новую серию точек в список серий
    /// </summary>
    /// <param name="startDate">Дата начала серии</param>
    /// <returns></returns>
    public ChartDataSeries AddSeries(DateTime startDate)
    {
        //если есть действующая серия то выставляем ей дату конца
        var currentSeries = GetActiveSeries();
        // Closing the previous series at the new start date leaves the new one as the only series
        // GetActiveSeries can return.
        currentSeries?.SetEndDate(startDate);
        
        var series = new ChartDataSeries(startDate, ParameterId);
        Series.Add(series);

        return series;
    }

    /// <summary>
    /// Возвращает активую серию (последнюю), на которую надо добавлять точки
    /// </summary>
    /// <returns></returns>
    public ChartDataSeries? GetActiveSeries() => GetSeries().ToList().FirstOrDefault(s => s.IsActive);

    /// <summary>
    /// Добавляет пин на график
    /// </summary>
    /// <param name="pinModel">Модель пина</param>
    public void AddPin(PinModel pinModel)
    {
        Pins.Add(pinModel);
        PinsCount++;
    }

    /// <summary>
    /// Удаляет пин (по Ид пина)
    /// </summary>
    /// <param name="pinId"></param>
    public void DeletePin(Guid pinId)
    {
        var forDeletePins = Pins
            .Where(p => p.PinId == pinId)
            .Select(p => p)
            .ToList();

        // Every pin with that Id is removed and counted down; an unknown Id changes nothing.
        foreach (var p in forDeletePins)
        {
            Pins.Remove(p);
            PinsCount--;
        }
    }

    /// <summary>
    /// Очищает список всех точек на графике
    /// </summary>
    public void ClearItems()
    {
        // Series gets a new list while Pauses is cleared in place; pins and the line settings stay
        // untouched.
        Series = new List<ChartDataSeries>();
        ItemsCount = 0;
        _minDate = null;
        _maxDate = null;
        Pauses.Clear();

        _maxValue = null;
        _minValue = null;
    }

    /// <summary>
    /// Очищает список всех пинов
    /// </summary>
    public void ClearPins()
    {
        Pins = new List<PinModel>();
        PinsCount = 0;
    }

    /// <summary>
    /// Возвращает дату начала серии по ее Ид (при отсутствии серии возвращается первая дата из всей коллекции)
    /// </summary>
    /// <param name="seriesId">Ид серии</param>
    /// <returns>Дата</returns>
    public DateTime GetSeriesStartDate(Guid seriesId)
    {
        var series = GetSeries().FirstOrDefault(s => s.Id == seriesId);
        // An unknown Id falls back to the earliest point date, or to the current time when no
        // point has been added.
        var date = series == null ? _minDate ?? DateTime.Now : series.StartDate;

        return date;
    }

    public double GetOrigValue(double val)
    {
        // Inverts the K times value plus B scale: with K 2 and B 1, a scaled 21 gives back 10; the
        // identity scale returns the value untouched.
        if (CoeffK == 1 && CoeffB == 0)
        {
            return val;
        }

        var result = val - CoeffB;
        // With K 0 the division is skipped and only B is removed.
        if (CoeffK != 0)
        {
            result /= CoeffK;
        }

        return result;
    }
}
