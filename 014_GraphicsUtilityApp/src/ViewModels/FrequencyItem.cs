/*
 * Describes one polling choice: the interval between requests and the total run time, both in
 * milliseconds, plus two labels for the interval. For example, 500 gives a name of 500 with the
 * millisecond unit and a description of 0.5 with the second unit.
 */
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Localization;
using System;
using System.Reactive;

namespace GraphicsUtility.App.ViewModels;

public class FrequencyItem
{
    public FrequencyItem(int intervalInMilisecs, int durationInMilisecs)
    {
        IntervalInMilisecs = intervalInMilisecs;
        DurationInMilisecs = durationInMilisecs;
        
        Name = $"{intervalInMilisecs} {MainMenu.MillisecondShortTitle}";
        Description = $"{TimeSpan.FromMilliseconds(intervalInMilisecs).TotalSeconds} {MainMenu.SecondShortTitle}";
    }

    public int IntervalInMilisecs { get; }
    public int DurationInMilisecs { get; }
    public string Name { get; }
    public string Description { get; }
}
