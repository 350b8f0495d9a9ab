/*
 * Multi-value converter that highlights the open line's row. It reads the first and last bound
 * values as line ids and returns a light blue brush when they are equal, otherwise white.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GraphicsUtility.App.TemplatedControls.LinePicker.Converters;
public class LineBackgroundConverter : IMultiValueConverter
{
    public object Convert(
        IList<object?> values,
        Type targetType,
        object? parameter,
        System.Globalization.CultureInfo culture)
    {
        var lightBlue = "#c1e0ff";
        var white = "#ffffff";
        // With a single bound value, the first and last are the same item, so the row is always
        // highlighted.
        var openedLineId = GetLineId(values.FirstOrDefault());
        var currentLineId = GetLineId(values.LastOrDefault());
        var color = white;
        if (currentLineId == openedLineId)
        {
            color = lightBlue;
        }

        return new SolidColorBrush(Color.Parse(color));
    }

    /// <summary>
    /// Anything that isn't a boxed int, including null, counts as id 0. So two missing values also
    /// match and give the highlight.
    /// </summary>
    private int GetLineId(object? lineIdAsObj)
    {
        int lineId = default(int);
        if (lineIdAsObj != null && lineIdAsObj is int)
        {
            lineId = (int)lineIdAsObj;
        }
        else
        {
            return 0;
        }

        return lineId;
    }
}
