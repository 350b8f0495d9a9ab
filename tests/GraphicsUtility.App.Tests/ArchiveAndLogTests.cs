/*
 * Headless Avalonia tests of the graphics utility. Polling a test parameter writes a CSV value log
 * with one row per poll. A CSV archive is imported as an archive device whose chart points are
 * timed from a start time and an interval. New log files are found by comparing the log folder
 * before and after a run.
 */
using System.Runtime.CompilerServices;
using Avalonia.Headless.XUnit;
using Avalonia.Platform.Storage;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.ArchiveProtocol.Models;

namespace GraphicsUtility.App.Tests;

public class ArchiveAndLogTests
{
    /// <summary>
    /// The value logs of every test in this assembly go to a temporary folder, not the user's.
    /// </summary>
    [ModuleInitializer]
    internal static void RedirectLogs() =>
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), $"gu-tests-{Guid.NewGuid():N}"));

    [AvaloniaFact]
    public async Task PolledValues_AreLogged_HeaderAndOneRowPerPoll()
    {
        // Log files that already exist, so the one this test creates can be found by difference.
        var before = LogFiles();
        var (window, vm) = TestApp.OpenMainWindow();
        await vm.AddTestParameterCommand.Execute();
        var list = window.DeviceList();
        var parameter = list.GetParameter(list.GetParameterIds().Single())!;

        // The command's result is itself a task, so it is awaited twice.
        await await vm.StartCommand.Execute();
        await TestApp.WaitFor(() => LogFiles().Except(before).Any() && window.Chart().GetActiveChartData().Single().ItemsCount >= 3);
        await await vm.PauseCommand.Execute();

        var file = LogFiles().Except(before).Single();
        var polls = window.Chart().GetActiveChartData().Single().ItemsCount;
        // The file can lag behind the chart, so the test waits until it holds the header plus one
        // row per poll.
        await TestApp.WaitFor(() => ReadLines(file).Length == polls + 1);
        var lines = ReadLines(file);
        lines[0].Should().Be($"{Logging.Number};{Logging.ComputerTime};{Logging.MeasurementTime};{parameter.DisplayName}");
        lines.Skip(1).Select(l => l.Split(';')).Should().AllSatisfy(f => f.Should().HaveCount(4).And.NotContain(""));
        lines.Skip(1).Select(l => int.Parse(l.Split(';')[0])).Should().Equal(Enumerable.Range(1, polls));
        window.Close();
    }

    [AvaloniaFact]
    public async Task ImportedArchive_BecomesArchiveDeviceWithParameters_AndChartData()
    {
        var path = Path.Combine(Path.GetTempPath(), $"archive-{Guid.NewGuid():N}.csv");
        // The computer time field is invalid, which turns on manual time and reports an error. P's
        // second record is empty.
        File.WriteAllText(path, $"{ArchiveDevice.Number};{ArchiveDevice.ComputerTime};{ArchiveDevice.MeasurementTime};T;P\n" +
                                "1;bad;0;1;5\n2;bad;0;2;\n3;bad;0;3;7\n");
        var import = new ImportArchiveDeviceViewModel();
        import.SelectArchiveFileInteraction.RegisterHandler(c => c.SetOutput(LocalFile(path)));

        await import.LoadArchiveDevicePreviewCommand.Execute();
        import.RecordsCount.Should().Be(3);
        import.ParametersCount.Should().Be(2);
        import.UseManualTime.Should().BeTrue();
        import.ErrorTexts.Should().Equal(ArchiveDeviceImport.InvalidComputerTimeField);
        import.StartTime = "08:00:00.0";
        // The device is named after the file, and there is one parameter per column after the
        // three fixed ones.
        var model = await import.ImportArchiveDeviceCommand.Execute();
        File.Delete(path);

        model.DeviceModel.DeviceName.Should().Be(Path.GetFileNameWithoutExtension(path));
        model.DeviceModel.DeviceConnectionSettings.Should().BeOfType<ArchiveDeviceConnectionSettings>();
        model.ParameterModels.Select(p => (p.Name, p.Index)).Should().Equal(("T", 0), ("P", 1));
        model.Values.Should().HaveCount(3);

        // The device as the chart builds it; without a valid start time the records are spaced by
        // the chosen interval (100 ms) from midnight.
        var device = new ArchiveDeviceViewModel(model.DeviceModel.Id, model.DeviceModel.DeviceName, "", "",
            new ArchiveDeviceViewModelOptions { UseArchiveTime = model.UseArchiveTime, CanUseArchiveTime = model.CanUseArchiveTime, Frequency = model.Frequency, StartTime = "" }, path);
        EventHandler<ParameterEventArgs> none = (_, _) => { };
        foreach (var parameter in model.ParameterModels)
            device.AddParameter(new ArchiveDeviceParameterViewModel(parameter, "#FF0000", 1, none, none, none, none, none, none, (_, _) => { }, none));
        // t below is a lazy query, so evaluating it again after a StartTime change shows the new
        // times.
        var data = await device.BuildChartDataManagerAsync(model.Values);

        var t = data[model.ParameterModels[0].Id].Items.Select(i => i.Data.Date);
        t.Should().Equal(DateTime.Today, DateTime.Today.AddMilliseconds(100), DateTime.Today.AddMilliseconds(200));
        // P's empty second value becomes a pause in its chart data.
        data[model.ParameterModels[1].Id].Items.Select(i => i.Pause != null).Should().Equal(false, true, false);

        // A valid start time moves the points to begin at 08:00.
        device.StartTime = model.StartTime!;
        t.Should().Equal(DateTime.Today.AddHours(8), DateTime.Today.AddHours(8).AddMilliseconds(100), DateTime.Today.AddHours(8).AddMilliseconds(200));
        device.StartTime = "08:00:00:5"; // the start time's check takes a colon before the fraction too
        t.First().Should().Be(DateTime.Today.AddHours(8).AddMilliseconds(500));
    }

    private static string[] LogFiles() => Directory.Exists(AppConstants.LoggingPath)
        ? Directory.GetFiles(AppConstants.LoggingPath, "*.csv", SearchOption.AllDirectories)
        : [];

    private static string[] ReadLines(string file)
    {
        // An IOException while the file is being written gives no lines, and the caller's wait
        // simply tries again.
        try { return File.ReadAllLines(file); }
        catch (IOException) { return []; }
    }

    /// <summary>Avalonia's own storage file for a local path, as its file picker returns.</summary>
    private static IStorageFile LocalFile(string path) => (IStorageFile)Activator.CreateInstance(
        typeof(IStorageFile).Assembly.GetType("Avalonia.Platform.Storage.FileIO.BclStorageFile")!,
        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
        null, [new FileInfo(path)], null)!;
}
