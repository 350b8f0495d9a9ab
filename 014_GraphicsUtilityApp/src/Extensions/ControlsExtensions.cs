/*
 * Finds and removes canvas children by their Name. A null or blank name never matches.
 */
using System.Linq;
using Avalonia.Controls;

namespace GraphicsUtility.App.Extensions;

public static class ControlsExtensions
{
    public static bool IsTrackerControl(this Control shape)
    {
        // Names that start with trackerLine match with any suffix, while the two text names must
        // match exactly.
        var isTracker = shape.Name is not null
                        && (shape.Name.StartsWith(@"trackerLine")
                            || shape.HasName(@"trackerXText")
                            || shape.HasName(@"trackerYText"));
        return isTracker;
    }
        
    public static bool HasName(this Control shape, string name)
    {
        // The comparison is ordinal and case-sensitive.
        return !string.IsNullOrWhiteSpace(shape.Name) && shape.Name.Equals(name);
    }
        
    public static bool ContainsName(this Control shape, string name)
    {
        return !string.IsNullOrWhiteSpace(shape.Name) && shape.Name.Contains(name);
    }
        
    public static bool HasChildren(this Canvas canvas, string name) =>
        canvas.Children.Any(x => x.HasName(name));
        
    public static bool RemoveByName(this Canvas canvas, string name)
    {
        if (string.IsNullOrWhiteSpace(name))
            return false;

        // ReSharper disable CoVariantArrayConversion
        var toDelete = canvas.Children.Where(x => x.HasName(name))
            .Select(x => x).ToList();
        // ReSharper enable CoVariantArrayConversion
        if (toDelete.Count == 0)
            return false;

        // The matches are copied to a list first, because removing items while enumerating
        // Children would change the collection being read. The result reports whether anything was
        // removed.
        canvas.Children.RemoveAll(toDelete);
        return true;
    }
}
