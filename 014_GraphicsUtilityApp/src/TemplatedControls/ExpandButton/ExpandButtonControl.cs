/*
 * Templated expand/collapse button that exposes its open state, the command to run and a size
 * option as styled properties. The ButtonSize converters map the size to a height and a width.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using GraphicsUtility.App.Models.Enums;
using System.Windows.Input;

namespace GraphicsUtility.App.TemplatedControls.ExpandButton
{
    public class ExpandButtonControl : TemplatedControl
    {
        /// <summary>
        /// Stored only; nothing in this class changes it when the command runs.
        /// </summary>
        public static readonly StyledProperty<bool> IsOpenedProperty =
            AvaloniaProperty.Register<ExpandButtonControl, bool>(nameof(IsOpened));

        public static readonly StyledProperty<ICommand?> ExpandCommandProperty =
            AvaloniaProperty.Register<ExpandButtonControl, ICommand?>(nameof(ExpandCommand));
        /// <summary>
        /// Defaults to Small, the same size the converters use for null or unexpected values.
        /// </summary>
        public static readonly StyledProperty<ButtonSize> ButtonSizeProperty =
         AvaloniaProperty.Register<ExpandButtonControl, ButtonSize>(
             nameof(ButtonSize),
             defaultValue: ButtonSize.Small);

        public bool IsOpened
        {
            get => GetValue(IsOpenedProperty);
            set => SetValue(IsOpenedProperty, value);
        }

        public ICommand? ExpandCommand
        {
            get => GetValue(ExpandCommandProperty);
            set => SetValue(ExpandCommandProperty, value);
        }
        
        public ButtonSize ButtonSize
        {
            get => GetValue(ButtonSizeProperty);
            set => SetValue(ButtonSizeProperty, value);
        }
    }
}
