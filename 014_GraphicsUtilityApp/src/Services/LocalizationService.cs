/*
 * Switches the interface language by setting the culture of each Localization resource set and of
 * the calling thread, and remembers the culture name so a repeated request does nothing.
 */
using System;
using System.Globalization;
using System.Threading;
using Avalonia.Controls;

namespace GraphicsUtility.App.Services
{
    public class LocalizationService : ILocalizationService
    {
        private string _currentCulture = string.Empty;

        public void SetDefaultCulture()
        {
            // CurrentCulture is the calling thread's culture, which SetCulture changes, so on the
            // same thread this reapplies the last culture set rather than the system one.
            SetCulture(CultureInfo.CurrentCulture);
        }

        public void SetCulture(string name)
        {
            // The comparison is exact, so a name differing only in case builds the culture again;
            // an unknown name makes the CultureInfo constructor throw before any state changes.
            if (_currentCulture.Equals(name))
            {
                return;
            }

            SetCulture(new CultureInfo(name));
        }

        private void SetCulture(CultureInfo cultureInfo)
        {
            _currentCulture = cultureInfo.Name;

            Localization.MessageBox.Culture = cultureInfo;
            Localization.MainMenu.Culture = cultureInfo;
            Localization.Controls.Culture = cultureInfo;
            Localization.Notifications.Culture = cultureInfo;
            Localization.DeviceList.Culture = cultureInfo;

            Thread.CurrentThread.CurrentCulture = cultureInfo;
        }

        private static Window? GetMainWindow()
        {
            var lifetime = Avalonia.Application.Current?.ApplicationLifetime;

            if (lifetime is not Avalonia.Controls.ApplicationLifetimes.IClassicDesktopStyleApplicationLifetime desktop)
            {
                return null;
            }

            var mainWindow = desktop.MainWindow;

            return mainWindow;
        }
    }
}
