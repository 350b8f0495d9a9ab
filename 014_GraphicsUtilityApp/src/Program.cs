/*
 * Entry point: registers the legacy code pages, then starts the Avalonia desktop application with
 * ReactiveUI and the packaged Inter font. The command-line arguments are passed on, so App reads
 * the locale from the first one.
 */
using System;
using System.Text;
using Avalonia;
using Avalonia.ReactiveUI;

namespace GraphicsUtility.App;

internal static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
    }

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithInterFont()
            .LogToTrace()
            .UseReactiveUI();
}
