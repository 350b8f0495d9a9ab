/*
 * Templated menu button. Its label, image, command and disabled flag are styled properties for its
 * template to bind. The two tooltips are attached properties owned by the control, so they can
 * also be set on other elements. The wrappers here read and write them on the button itself.
 */
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Media;

namespace GraphicsUtility.App.TemplatedControls.MainMenuButton;

public class MainMenuButtonControl : TemplatedControl
{
    public static readonly StyledProperty<string?> TextProperty =
        AvaloniaProperty.Register<MainMenuButtonControl, string?>(nameof(Text));

    public static readonly AttachedProperty<string?> TooltipProperty =
        AvaloniaProperty.RegisterAttached<MainMenuButtonControl, MainMenuButtonControl, string?>(nameof(Tooltip));

    /// <summary>
    /// Holds a second tooltip text next to Tooltip; DisabledTooltip is a separate value that
    /// nothing in this class switches between.
    /// </summary>
    public static readonly AttachedProperty<string?> DisabledTooltipProperty =
        AvaloniaProperty.RegisterAttached<MainMenuButtonControl, MainMenuButtonControl, string?>(nameof(DisabledTooltip));

    /// <summary>
    /// Disabled is a plain flag, separate from the IsEnabled property Avalonia controls already
    /// have. Setting it here neither blocks input nor stops the command.
    /// </summary>
    public static readonly StyledProperty<bool> DisabledProperty =
        AvaloniaProperty.Register<MainMenuButtonControl, bool>(nameof(Disabled));

    /// <summary>
    /// The type is not nullable, but no default is registered, so the image is null until set.
    /// </summary>
    public static readonly StyledProperty<IImage> ImageSourceProperty =
        AvaloniaProperty.Register<MainMenuButtonControl, IImage>(nameof(ImageSource));

    /// <summary>
    /// Null until bound; nothing in this class invokes it.
    /// </summary>
    public static readonly StyledProperty<ICommand?> CommandProperty =
        AvaloniaProperty.Register<MainMenuButtonControl, ICommand?>(nameof(Command));

    public string? Text
    {
        get => GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
    public string? Tooltip
    {
        get => GetValue(TooltipProperty);
        set => SetValue(TooltipProperty, value);
    }
    public string? DisabledTooltip
    {
        get => GetValue(DisabledTooltipProperty);
        set => SetValue(DisabledTooltipProperty, value);
    }
    public bool Disabled
    {
        get => GetValue(DisabledProperty);
        set => SetValue(DisabledProperty, value);
    }

    public IImage ImageSource
    {
        get => GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    public ICommand? Command
    {
        get => GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }
}
