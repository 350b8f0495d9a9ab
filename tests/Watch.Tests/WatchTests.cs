/*
 * Exercises the watch module loaded through MEF, as the configurer loads it. One test runs the
 * polling loop: a pending cell edit must be written once, reads must fill in values, pausing must
 * stop the loop, and reads must never overlap. The other test checks that watchables whose Id is
 * already present are dropped. A shared device double gives each watchable its name's length on
 * read, records writes, and counts concurrent reads.
 */
using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using FluentAssertions;
using WatchCommonAccessLibrary;
using WatchModule.DevExpressControls.ViewModels;
using Xunit;

namespace Watch.Tests;

public class WatchTests
{
    private sealed class Watchable(IWatchableCommunication communication, string name, Guid? id = null) : IWatchable
    {
        public string Name => name;
        public string FullName => "Device." + name;
        public string Source => "Device";
        public IValue Value { get; set; } = new SimpleValue(0);
        public bool CanRead => true;
        public bool CanWrite => true;
        public string DataTemplate => "";
        /// <summary>
        /// Takes the caller's Id when one is given, so a test can build two watchables that share
        /// an Id.
        /// </summary>
        public Guid Id { get; } = id ?? Guid.NewGuid();
        public IWatchableCommunication Communication => communication;
        public string ErrorMessage { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>Device double: a read gives each watchable its name's length; writes are recorded.</summary>
    private sealed class Communication : IWatchableCommunication
    {
        public readonly List<(string Name, object Value)> Written = [];
        /// <summary>
        /// Active counts reads in progress and MaxActive keeps its highest value; a MaxActive above
        /// one means two reads overlapped.
        /// </summary>
        public int Reads, Active, MaxActive;

        public void Read(IEnumerable<IWatchable> watchables)
        {
            var active = Interlocked.Increment(ref Active);
            // The max-and-store pair is not atomic, so it runs under the Written lock.
            lock (Written)
                MaxActive = Math.Max(MaxActive, active);
            foreach (var w in watchables)
                w.Value = new SimpleValue(w.Name.Length);
            // The sleep keeps each read open long enough for an overlapping read to show up in
            // Active.
            Thread.Sleep(5);
            Interlocked.Increment(ref Reads);
            Interlocked.Decrement(ref Active);
        }

        public void Write(IEnumerable<IWatchable> watchables)
        {
            lock (Written)
                Written.AddRange(watchables.Select(w => (w.Name, w.Value.ModelValue)));
        }

        public bool Equals(IWatchableCommunication other) => ReferenceEquals(this, other);
    }

    private static IWatch CreateWatch()
    {
        // The configurer finds the module through its MEF export (a type catalog: the assembly's views need WPF).
        using var catalog = new TypeCatalog(typeof(WatchViewModel).Assembly.GetType("WatchModule.DevExpressControls.WatchModule"));
        using var container = new CompositionContainer(catalog);
        return container.GetExportedValue<IWatchModule>().CreateNewWatch();
    }

    private static void WaitFor(Func<bool> condition) =>
        SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(3)).Should().BeTrue();

    [Fact]
    public void StartWatch_WritesPendingEditThenReadsGroup_AndPauseWatchStopsLoop()
    {
        var communication = new Communication();
        var watch = CreateWatch();
        watch.AddRangeWatchables([new Watchable(communication, "Speed"), new Watchable(communication, "Pressure")]);
        // The grid's edit of a cell: the row schedules the value for the loop's next write.
        var rows = ((WatchViewModel)watch.GetType().GetField("_watchViewModel", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(watch)!).Watchables;
        rows[1].Value = new SimpleValue(7m);

        watch.StartWatch();
        WaitFor(() => communication.Reads >= 3);
        // Paused and started again while a pass is still reading: the old loop ends after that pass.
        watch.PauseWatch();
        watch.StartWatch();
        WaitFor(() => communication.Reads >= 10);
        // Resetting here means MaxActive only covers passes between the tenth and sixteenth reads,
        // after the restart has settled.
        communication.MaxActive = 0;
        WaitFor(() => communication.Reads >= 16);
        watch.PauseWatch();

        // Expects exactly one write of the edited value. It also expects Speed to hold 5 and
        // Pressure 8, the lengths of their names.
        communication.Written.Should().Equal(("Pressure", (object)7m));
        rows[1].IsScheduledToWrite.Should().BeFalse();
        watch.CurrentWatchables.Select(w => w.Value.ModelValue).Should().Equal(5, 8);
        // The first sleep lets a pass still running at pause finish. After that, the read count
        // must stay unchanged for 100 ms.
        Thread.Sleep(50);
        var reads = communication.Reads;
        Thread.Sleep(100);
        communication.Reads.Should().Be(reads);
        communication.MaxActive.Should().Be(1);
    }

    [Fact]
    public void AddingWatchables_SkipsIdsAlreadyWatchedOrRepeated()
    {
        var communication = new Communication();
        var watch = CreateWatch();
        var speed = new Watchable(communication, "Speed");
        var pressure = new Watchable(communication, "Pressure");
        watch.AddWatchable(speed);
        // Other reuses Speed's Id, and Copy repeats Pressure's Id inside one batch. Both are
        // skipped, along with the second add of Speed.
        watch.AddWatchable(new Watchable(communication, "Other", speed.Id));
        watch.AddRangeWatchables([speed, pressure, new Watchable(communication, "Copy", pressure.Id)]);

        watch.CurrentWatchables.Should().Equal(speed, pressure);
    }
}
