using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.UserControls;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.App.Views;
using Microsoft.Extensions.DependencyInjection;

[assembly: Avalonia.Headless.AvaloniaTestApplication(typeof(GraphicsUtility.App.Tests.TestApp))]
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GraphicsUtility.App.Tests;

public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<DesktopApp>().UseSkia().UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false })
            .WithInterFont().UseReactiveUI();

    /// <summary>
    /// The program's App in a desktop lifetime (headless sessions set none), so the message boxes
    /// find their owner window. The lifetime can be set only before the services are registered.
    /// </summary>
    public class DesktopApp : App
    {
        public override void RegisterServices()
        {
            ApplicationLifetime = new ClassicDesktopStyleApplicationLifetime();
            base.RegisterServices();
        }
    }

    /// <summary>
    /// The main window as the program builds it: services from AddServices, the view model from
    /// the container, shown in a desktop lifetime so message boxes have an owner.
    /// </summary>
    public static (MainWindow Window, MainWindowViewModel Vm) OpenMainWindow(Action<IServiceCollection>? replace = null)
    {
        var services = new ServiceCollection();
        services.AddServices();
        replace?.Invoke(services);
        var vm = services.BuildServiceProvider().GetRequiredService<MainWindowViewModel>();
        var window = new MainWindow { DataContext = vm, Width = 1000, Height = 500 };
        ((ClassicDesktopStyleApplicationLifetime)Application.Current!.ApplicationLifetime!).MainWindow = window;
        window.Show();
        return (window, vm);
    }

    public static DeviceListViewModel DeviceList(this MainWindow window) =>
        (DeviceListViewModel)window.FindControl<DeviceListUserControl>("DeviceListUserControl")!.DataContext!;

    public static ChartViewModel Chart(this MainWindow window) =>
        (ChartViewModel)window.GetLogicalDescendants().OfType<ChartControl>().Single().DataContext!;

    /// <summary>Lets the dispatcher run (timers, polling callbacks) until the condition holds.</summary>
    public static async Task WaitFor(Func<bool> condition, int timeoutMs = 4000)
    {
        var end = DateTime.Now.AddMilliseconds(timeoutMs);
        while (!condition() && DateTime.Now < end)
            await Task.Delay(50);
        condition().Should().BeTrue();
    }

    /// <summary>Answers the open message box with its Yes button.</summary>
    public static void AnswerYes(this Window owner)
    {
        var box = owner.OwnedWindows.Single();
        var yes = box.FindControl<Button>("YesButton")!;
        yes.RaiseEvent(new Avalonia.Interactivity.RoutedEventArgs(Button.ClickEvent));
    }
}
