/*
 * Builds the dependency injection container at desktop startup, picks the interface culture from
 * the first command-line argument or falls back to a default, then shows the main window bound to
 * a view model taken from the container. The culture is set before the view model and window are
 * created, so they are built under the chosen culture.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.App.Views;
using GraphicsUtility.App.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Avalonia.Controls;
using GraphicsUtility.ConfigurerIntegration.Services;

namespace GraphicsUtility.App;

public partial class App : Avalonia.Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            //Servicess
            var services = new ServiceCollection();
            services.AddServices();

            var provider = services.BuildServiceProvider();
            var localizationService = provider.GetRequiredService<Services.ILocalizationService>();

            string locale = string.Empty;
            // Args can be null, and the null-conditional check makes that case false, so locale
            // stays empty; with a first argument such as "de-DE", locale becomes "de-DE".
            if (desktop.Args?.Length > 0)
            {
                locale = desktop.Args[0];
            }

            // A blank or whitespace-only first argument is treated like having no argument, so the
            // default culture is used.
            if(!string.IsNullOrWhiteSpace(locale))
            {
                localizationService.SetCulture(locale);
            }
            else
            {
                localizationService.SetDefaultCulture();
            }

            var viewModel = provider.GetRequiredService<MainWindowViewModel>();

            desktop.MainWindow = new MainWindow
            {
                DataContext = viewModel
            };

            // The configurer's messages arrive on standard input, one JSON message per line.
            provider.GetRequiredService<IConfigurerMessageService>().Start(Console.In);

            desktop.Exit += (sender, args) =>
            {
            };
        }

        // This base call also runs for lifetimes that are not classic desktop, where no window is
        // created.
        base.OnFrameworkInitializationCompleted();
    }
}
