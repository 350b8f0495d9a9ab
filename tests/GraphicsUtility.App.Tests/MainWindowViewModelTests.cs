/*
 * One end-to-end run of polling and charting for a test parameter. It picks a polling frequency,
 * adds a test parameter, and starts through a simulated mouse click on the Start menu button's
 * template part. Pause must open a gap and stop new points, Start must resume and close the gap,
 * and Stop, once confirmed in its message box, must clear the chart data and the gaps.
 */
using Avalonia;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using GraphicsUtility.App.Views;

namespace GraphicsUtility.App.Tests;

public class MainWindowViewModelTests
{
    [AvaloniaFact]
    public async Task TestParameter_IsPolledAndCharted_ThroughStartPauseAndReset()
    {
        var (window, vm) = TestApp.OpenMainWindow();
        var list = window.DeviceList();
        var chart = window.Chart();

        var frequencyBox = window.GetLogicalDescendants().OfType<Avalonia.Controls.ComboBox>().Single();
        // Index 1 is expected to be the 500 ms interval. The read-only box's text follows from
        // this selection.
        frequencyBox.SelectedIndex = 1;
        vm.SelectedFrequency!.IntervalInMilisecs.Should().Be(500);
        window.GetLogicalDescendants().OfType<Avalonia.Controls.TextBox>().Single(x => x.IsReadOnly).Text.Should().Be("02:00:00");

        await vm.AddTestParameterCommand.Execute();
        vm.CanStartDevicePolling.Should().BeTrue();
        var parameter = list.GetParameter(list.GetParameterIds().Single())!;

        // Start through the menu button's template, as a click does.
        var startButton = window.GetVisualDescendants().OfType<Avalonia.Controls.Button>()
            .Single(b => b.Name == "PART_Button" && b.Command == vm.StartCommand);
        // (5, 5) is a point inside the button, converted to window coordinates so the mouse events
        // hit it.
        var center = startButton.TranslatePoint(new Avalonia.Point(5, 5), window)!.Value;
        window.MouseDown(center, Avalonia.Input.MouseButton.Left);
        window.MouseUp(center, Avalonia.Input.MouseButton.Left);
        await TestApp.WaitFor(() => vm.IsStarted);
        await TestApp.WaitFor(() => parameter.CurrentValue != "-" && chart.GetActiveChartData().Count == 1);

        // Each command result is awaited twice: once to get the task the command yields, then to
        // wait for that task.
        await await vm.PauseCommand.Execute();
        await TestApp.WaitFor(() => vm.IsPaused && chart.GetGaps().Count == 1);
        var itemsAtPause = chart.GetActiveChartData().Single().ItemsCount;
        // An unchanged item count after the delay shows that pausing stopped recording.
        await Task.Delay(400);
        chart.GetActiveChartData().Single().ItemsCount.Should().Be(itemsAtPause);

        await await vm.StartCommand.Execute();
        await TestApp.WaitFor(() => chart.GetActiveChartData().Single().ItemsCount > itemsAtPause);
        // After Start resumes, the gap opened by Pause is still there but no longer active.
        chart.GetGaps().Single().IsActive.Should().BeFalse();

        var stop = await vm.StopCommand.Execute();
        // Stop asks for confirmation in a message box owned by the main window, so the test waits
        // for that box to appear before answering.
        await TestApp.WaitFor(() => window.OwnedWindows.Count == 1);
        window.AnswerYes();
        await stop;
        vm.IsStarted.Should().BeFalse();
        vm.ResetDisabled.Should().BeTrue();
        chart.GetActiveChartData().Should().BeEmpty();
        chart.GetGaps().Should().BeEmpty();
        window.Close();
    }
}
