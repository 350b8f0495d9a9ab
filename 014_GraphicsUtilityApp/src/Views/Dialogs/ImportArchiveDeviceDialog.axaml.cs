/*
 * Hosts the archive-import view model in a window and answers its file-selection request with a
 * CSV-only picker. The cancel and import commands both close the window. Every subscription is
 * made inside WhenActivated, so all are disposed when the window deactivates.
 */
#region

using System;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Platform.Storage;
using Avalonia.Reactive;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.Models;
using GraphicsUtility.App.ViewModels;
using ReactiveUI;
using Avalonia.ReactiveUI;

#endregion

namespace GraphicsUtility.App.Views.Dialogs;

public partial class ImportArchiveDeviceDialog : ReactiveWindow<ImportArchiveDeviceViewModel>
{
    public ImportArchiveDeviceDialog()
    {
        InitializeComponent();
        ViewModel = new ImportArchiveDeviceViewModel();
        this.WhenActivated(block =>
        {
            // Close receives each value the command emits, so that value becomes the dialog result
            // returned to the caller of ShowDialog.
            block(ViewModel.CloseDialogCommand.Subscribe(Close));
            block(ViewModel.ImportArchiveDeviceCommand.Subscribe(Close));
            block(ViewModel.SelectArchiveFileInteraction.RegisterHandler(SelectArchiveFileInteractionHandler));
        });
    }

    private void RequirementsTable_Loaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
    {
        // Runs a layout pass at once, then marks measure and arrange stale so the grid is laid out
        // again after loading.
        RequirementsTable.UpdateLayout();
        RequirementsTable.InvalidateMeasure();
        RequirementsTable.InvalidateArrange();
    }
    
    private async Task SelectArchiveFileInteractionHandler(IInteractionContext<Unit, IStorageFile?> context)
    {
        // Returns null when the path cannot be resolved, in which case the picker falls back to
        // its default start location.
        var logsFolder = await StorageProvider.TryGetFolderFromPathAsync(AppConstants.LoggingPath);

        var options = new FilePickerOpenOptions
        {
            Title = "Pick required file",
            SuggestedStartLocation = logsFolder,
            FileTypeFilter =
            [
                new FilePickerFileType(null)
                {
                    Patterns = ["*.csv"]
                }
            ]
        };
        var file = await StorageProvider.OpenFilePickerAsync(options);
        // A cancelled picker yields an empty list, so the interaction outputs null. Otherwise only
        // the first selected file is used.
        context.SetOutput(file.Any() ? file[0] : null);
    }
}
