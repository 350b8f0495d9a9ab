/*
 * Device list behaviour is driven through the main window view model's test-parameter command. The
 * tests cover selection with Shift and Ctrl, deletion, check toggles that reach the chart and the
 * polling state, the limit on parameter count, typed number input, and the offline/online row
 * flash. WithTestParameters opens the window, optionally with a replacement notification service,
 * and runs AddTestParameterCommand the given number of times. In these tests all parameters end up
 * on the single test device.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using GraphicsUtility.App.TemplatedControls.NumberTextBox;
using GraphicsUtility.App.Services;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.App.Tests;

public class DeviceListTests
{
    /// <summary>
    /// Only error captions are recorded, because the limit test checks just the caption. Messages
    /// are ignored.
    /// </summary>
    private sealed class RecordingNotifications : INotificationService
    {
        public List<string> Errors { get; } = [];
        public void ShowError(string caption, string text) => Errors.Add(caption);
        public void ShowMessage(string caption, string text) { }
    }

    /// <summary>
    /// The replacement is registered after AddServices, so the container resolves this later
    /// INotificationService registration.
    /// </summary>
    private static async Task<(Views.MainWindow Window, ViewModels.MainWindowViewModel Vm, ViewModels.DeviceListViewModel List)> WithTestParameters(int count, INotificationService? notifications = null)
    {
        var (window, vm) = TestApp.OpenMainWindow(s => { if (notifications != null) s.AddSingleton(notifications); });
        for (var i = 0; i < count; i++)
            await vm.AddTestParameterCommand.Execute();
        return (window, vm, window.DeviceList());
    }

    [AvaloniaFact]
    public async Task Parameters_AreSelectedDeletedAndHidden_ByTheListRules()
    {
        var (window, vm, list) = await WithTestParameters(3);
        var p = list.GetTestDevices().Single().parameters.ToList();
        var chart = window.Chart();

        p[0].Select();
        vm.SetShiftPressed(true);
        // Shift-click after selecting p[0] selects the range p[0]..p[2], so p[1] is included even
        // though it was not clicked.
        p[2].Select();
        vm.SetShiftPressed(false);
        p.Should().OnlyContain(x => x.IsSelected);
        p[1].Deselect();
        // A plain click on p[1] after deselecting it leaves only p[1] selected, which shows that a
        // click without modifiers replaces the selection.
        p[1].Select();
        p.Select(x => x.IsSelected).Should().Equal(false, true, false);

        await vm.DeleteSelected();
        list.GetParameterIds().Should().BeEquivalentTo([p[0].ParameterId, p[2].ParameterId]);
        chart.GetParameterChartData(p[1].ParameterId).Should().BeNull();

        // Subscribe is what runs the command. Unchecking p[0] keeps its chart data but makes it
        // inactive.
        p[0].CheckCommand.Execute().Subscribe();
        chart.GetParameterChartData(p[0].ParameterId).IsActive.Should().BeFalse();
        vm.CanStartDevicePolling.Should().BeTrue();
        p[2].CheckCommand.Execute().Subscribe();
        // Once p[2], the last checked parameter, is unchecked too, polling can no longer start.
        vm.CanStartDevicePolling.Should().BeFalse();

        p[0].Select();
        vm.SetCtrlPressed(true);
        // Ctrl-click adds p[2] to the selection. Deleting both remaining parameters leaves the
        // device empty, and the device is removed.
        p[2].Select();
        await vm.DeleteSelected();
        await TestApp.WaitFor(() => !list.GetTestDevices().Any());
        window.Close();
    }

    [AvaloniaFact]
    public async Task ShiftClick_WithNothingSelected_SelectsOnlyTheClickedRow()
    {
        var (window, vm, list) = await WithTestParameters(3);
        var p = list.GetTestDevices().Single().parameters.ToList();
        vm.SetShiftPressed(true);
        p[2].Select();
        p.Select(x => x.IsSelected).Should().Equal(false, false, true);
        // Shift with no earlier selection has no range start, so only the clicked row is selected
        // and the device row stays unselected.
        list.GetTestDevices().Single().IsSelected.Should().BeFalse();
        window.Close();
    }

    [AvaloniaFact]
    public async Task EleventhParameter_IsRejected_WithTheNotificationFilledIn()
    {
        var notifications = new RecordingNotifications();
        var (window, _, list) = await WithTestParameters(11, notifications);
        list.GetParaemterCount().Should().Be(10);
        // The eleventh add is refused and exactly one error is shown. Its caption names the
        // parameter and contains the limit 10, and it has no "{" left over from an unfilled
        // placeholder.
        notifications.Errors.Single().Should().Contain("Параметры тестирования 3").And.Contain(": 10").And.NotContain("{");
        window.Close();
    }

    [AvaloniaFact]
    public async Task ScalingCoefficient_TypedKeyByKey_KeepsAZeroInsideTheFraction()
    {
        var (window, _, list) = await WithTestParameters(1);
        await TestApp.WaitFor(() => window.GetVisualDescendants().OfType<NumberTextBox>().Any());
        var box = window.GetVisualDescendants().OfType<NumberTextBox>().First(); // k
        var text = box.GetVisualDescendants().OfType<TextBox>().Single();
        text.Text = "";
        // Keys are typed one at a time. After "1,10" the box has to keep the trailing zero, or the
        // final "5" would give "1,15" instead of "1,105".
        foreach (var key in "1,105")
        {
            text.Text += key; // the box writes back its display after each key
            // RunJobs lets the box reformat its text before the next key is appended.
            Dispatcher.UIThread.RunJobs();
        }
        text.Text.Should().Be("1,105");
        // The comma is read as the decimal separator, giving 1.105.
        list.GetTestDevices().Single().parameters.Single().CoeffK.Should().Be(1.105m);
        window.Close();
    }

    [AvaloniaFact]
    public async Task DeviceGoingOfflineAndOnline_FlashesTheRow()
    {
        var (window, _, list) = await WithTestParameters(1);
        var device = list.GetTestDevices().Single();
        list.SetDeviceOffline(device.DeviceId);
        device.IsErrorDevice.Should().BeTrue();
        // The error flag is set at once and clears by itself while the dispatcher runs, with no
        // further call.
        await TestApp.WaitFor(() => !device.IsErrorDevice);
        list.SetDeviceOnline(device.DeviceId);
        device.IsSuccessDevice.Should().BeTrue();
        window.Close();
    }
}
