/*
 * Holds one chart point: its date, the raw value as received, and a linear scale K and B that can
 * be changed later without losing the raw value.
 */
using System;

namespace GraphicsUtility.App.Models.Chart.ChartData;

public class ChartDataItem
{
    private double _coeffK;
    private double _coeffB;

    public ChartDataItem(DateTime date, double value, double coeffK, double coeffB, bool isStatic = false)
    {
        Date = date;
        IsStatic = isStatic;
        _coeffK = coeffK;
        _coeffB = coeffB;
        _origValue = value;
    }

    public DateTime Date { get; private set; }

    /// <summary>
    /// A point that is not a polled value (a constant line's point).
    /// </summary>
    public bool IsStatic { get; }

    public double GetOrigValue()
    {
        return _origValue;
    }

    public double GetValue()
    {
        // The scaled value is raw times K plus B, e.g. raw 10, K 2 and B 1 give 21.
        var value = (_origValue * _coeffK) + _coeffB;
        return value;
    }       

    public void SetDate(DateTime d)
    {
        Date = d;
    }

    public void SetK(double newK)
    {
        _coeffK = newK;
    }

    public void SetB(double newB)
    {
        _coeffB = newB;
    }

    private double _origValue { get; }
    public double GetK() => _coeffK;
    public double GetB() => _coeffB;
}
