/*
 * Runs a countdown that ticks every 100 ms on the UI dispatcher and shows the time left of the
 * selected frequency's duration. Elapsed time grows by a fixed 100 ms per tick rather than by
 * wall-clock time. When it reaches the duration, the completion handler fires, the remaining time
 * is set to zero and the elapsed time is clamped. Start, Pause and Stop control the timer; Start
 * also resets a finished run and adds up the time spent paused. GetLastRequestDate uses those
 * totals. Changing the frequency recomputes the remaining time against what has already elapsed.
 */
using Avalonia.Threading;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.Models;
using ReactiveUI;
using System;
using System.Reactive;

namespace GraphicsUtility.App.ViewModels;

public class MainWindowTimerViewModel : ViewModelBase
{
    private readonly DispatcherTimer _timer = new();
    private int _ellapsedMillisecs;
    private int _remainingMillisecs;
    private FrequencyItem _frequency;

    // null unless the timer is paused, then the moment the pause started
    private DateTime? _pauseStartDate = default;

    private DateTime _firstRequestDate = DateTime.Now;
    private TimeSpan _pauseTotalDuration = TimeSpan.Zero;

    /// <summary>
    /// Adds the duration minus the total paused time to the first request date; for example, a
    /// 60000 ms duration with 10 s paused gives the first date plus 50 s.
    /// </summary>
    public DateTime GetLastRequestDate()
    {
        TimeSpan timerDurationTimeSpan = TimeSpan.FromMilliseconds(_frequency.DurationInMilisecs);
        TimeSpan relativeDurationTimeSpan = (timerDurationTimeSpan - _pauseTotalDuration);
        DateTime lastRequestDate = _firstRequestDate.Add(relativeDurationTimeSpan);

        return lastRequestDate;
    }

    public void SetFirstRequestDate(DateTime firstRequestDate)
    {
        _firstRequestDate = firstRequestDate;
    }

    private string _remainingTimeStr;

    public MainWindowTimerViewModel(
        FrequencyItem defaultFrequency,
        EventHandler<MainWindowTimerTimeCompletedEventArgs> onTimeIsUp,
        EventHandler<MainWindowTimerTickEventArgs> onTick)
    {
        _ellapsedMillisecs = 0;
        this.RemainingTimeStr = string.Empty;
        this._remainingTimeStr = string.Empty;
        // The handler must be stored before OnFrequencyUpdated runs, because that method raises it
        // when the duration is not longer than the elapsed time, such as a zero duration.
        this._onTimeCompleted = onTimeIsUp;
        this.OnFrequencyUpdated(defaultFrequency);
        this._frequency = defaultFrequency;
        this._timer.Interval = TimeSpan.FromMilliseconds(100);
        this._timer.Tick += (_, _) =>
        {
            int timerDuration = this._frequency.DurationInMilisecs;
            this._ellapsedMillisecs += 100;

            // For a 1000 ms duration, the tenth tick brings elapsed to 1000 and takes this branch;
            // earlier ticks show 900, 800 and so on down to 100.
            if (this._ellapsedMillisecs >= timerDuration)
            {
                this.CompleteDate = DateTime.Now;

                this._onTimeCompleted.Invoke(this, new MainWindowTimerTimeCompletedEventArgs());

                this._remainingMillisecs = 0;

                this._ellapsedMillisecs = timerDuration;
            }
            else
            {
                this._remainingMillisecs = timerDuration - this._ellapsedMillisecs;
            }

            TimeSpan ellapsedTimespan = TimeSpan.FromMilliseconds(this._remainingMillisecs);
            this.RemainingTimeStr = ellapsedTimespan.ToDurationSecondsString();

            onTick(this, new MainWindowTimerTickEventArgs());
        };
    }

    public void SetFrequency(FrequencyItem newFrequency)
    {
        _frequency = newFrequency;
        OnFrequencyUpdated(newFrequency);
    }

    /// <summary>
    /// Also true before any tick if the duration was zero, since OnFrequencyUpdated then set
    /// remaining to 0.
    /// </summary>
    public bool IsCompleted()
    {
        return _remainingMillisecs == 0;
    }

    public DateTime? CompleteDate { get; private set; }

    public void Start()
    {
        DateTime currentDate = DateTime.Now;

        bool isCompleted = IsCompleted();
        
        // A finished run starts over from zero with a new first request date; a paused or stopped
        // run keeps its elapsed time.
        if (isCompleted)
        {
            _ellapsedMillisecs = 0;
            _firstRequestDate = currentDate;
            _pauseTotalDuration = TimeSpan.Zero;
            _pauseStartDate = default;
        }

        CompleteDate = default;

        _timer.Start();

        DateTime currentTime = currentDate;

        // When resuming, the time since Pause is added to the running pause total before the pause
        // marker is cleared.
        if (_pauseStartDate.HasValue)
        {
            TimeSpan pauseDuration = currentTime - _pauseStartDate.Value;
            _pauseTotalDuration = _pauseTotalDuration + pauseDuration;
        }

        _pauseStartDate = default;
    }

    public void Pause()
    {
        _pauseStartDate = DateTime.Now;
        _timer.Stop();
    }

    public bool IsPaused() => _pauseStartDate.HasValue;

    public DateTime? GetPauseStartDate() => _pauseStartDate;

    /// <summary>
    /// Resets elapsed time and recomputes the remaining time, so the display shows the full
    /// duration again; the pause marker and totals are left as they are.
    /// </summary>
    public void Stop()
    {
        this._timer.Stop();
        
        this._ellapsedMillisecs = 0;
        this.OnFrequencyUpdated(this._frequency);
    }

    private event EventHandler<MainWindowTimerTimeCompletedEventArgs> _onTimeCompleted;

    public string RemainingTimeStr
    {
        get => _remainingTimeStr;
        private set
        {
            this.RaiseAndSetIfChanged(ref _remainingTimeStr, value);
        }
    }

    /// <summary>
    /// For example, with 4000 ms elapsed a 10000 ms duration leaves 6000 ms, while a 3000 ms
    /// duration raises completion and sets the remaining time to zero.
    /// </summary>
    private void OnFrequencyUpdated(FrequencyItem selectedFrequency)
    {
        TimeSpan selectedFrequencyTimeSpan = TimeSpan.FromMilliseconds(selectedFrequency.DurationInMilisecs);

        if (selectedFrequencyTimeSpan <= TimeSpan.FromMilliseconds(_ellapsedMillisecs))
        {
            this._onTimeCompleted.Invoke(this, new MainWindowTimerTimeCompletedEventArgs());
            
            this._remainingMillisecs = 0;
        }
        else
        {
            _remainingMillisecs = selectedFrequency.DurationInMilisecs - _ellapsedMillisecs;
        }

        TimeSpan remainingTimeSpan = TimeSpan.FromMilliseconds(this._remainingMillisecs);
        RemainingTimeStr = remainingTimeSpan.ToDurationSecondsString();
    }
}
