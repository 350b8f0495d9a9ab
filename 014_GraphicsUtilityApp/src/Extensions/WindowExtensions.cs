/*
 * Reads the main window and its primary screen from the desktop lifetime. Each lookup has a
 * fallback, so screen size queries return a value instead of null.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform;

namespace GraphicsUtility.App.Extensions;

public static class WindowExtensions
{
    public static Window GetMainWindow()
    {
        var set = Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime;
        // Without a classic desktop lifetime or main window, a new window that is never shown is
        // returned.
        return set?.MainWindow ?? new Window();
    }

    public static Screen GetMainScreen()
    {
        return GetMainWindow().Screens.Primary
               ?? new Screen(1, new PixelRect(), new PixelRect(), true);
    }

    public static PixelSize GetScreenSize()
    {
        Screen mainScreen = GetMainScreen();
        // WorkingArea excludes areas the system reserves, such as taskbars.
        return mainScreen.WorkingArea.Size;
    }

    public static double GetSreenWidth()
    {
        return GetScreenSize().Width;
    }

    public static PixelSize GetScreenScaledSize(double width, double height)
    {
        var s = new Size(width, height);
        Screen mainScreen = GetMainScreen();
        // Converts device-independent size to pixels with the screen scaling, so 800x600 at 1.5
        // becomes 1200x900.
        var screenSizeScaled = PixelSize.FromSize(s, mainScreen.Scaling);
        return screenSizeScaled;
    }
}
