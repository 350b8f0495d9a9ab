/*
 * Code-behind for the archive device list entry; the constructor only loads the markup, and the
 * generic base class is typed to the archive device view model.
 */
using System.Reactive;
using Avalonia.Animation;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.Localization;
using GraphicsUtility.App.Models.Enums;
using GraphicsUtility.App.ViewModels;
using GraphicsUtility.Services;
using ReactiveUI;

namespace GraphicsUtility.App.UserControls;

/// <summary>
///     Элемент управления для архивного устройства.
/// </summary>
public partial class ArchiveDeviceUserControl : DeviceUserControlBase<ArchiveDeviceViewModel>
{
    public ArchiveDeviceUserControl()
    {
        // Builds the controls and bindings declared in the markup; without this call the entry
        // renders empty.
        InitializeComponent();
    }
}
