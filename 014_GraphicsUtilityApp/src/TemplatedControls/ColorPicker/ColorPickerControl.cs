/*
 * Templated control that hands its template a fixed list of colour strings, the currently selected
 * colour and a command to run when one is picked; the template does the drawing and the command
 * does the selecting.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Media;
using GraphicsUtility.App.Constants;

namespace GraphicsUtility.App.TemplatedControls.ColorPicker
{
    public class ColorPickerControl : TemplatedControl
    {
        /// <summary>
        /// Backing field for the direct property; it already holds the constant list, so the
        /// constructor's assignment raises no change notification.
        /// </summary>
        private readonly IEnumerable<string> _brushList = ParameterConstants.ParameterColors;

        public ColorPickerControl()
        {
            BrushList = ParameterConstants.ParameterColors;
        }

        public static readonly DirectProperty<ColorPickerControl, IEnumerable<string>> BrushListProperty =
            AvaloniaProperty.RegisterDirect<ColorPickerControl, IEnumerable<string>>(nameof(BrushList),
                o => o.BrushList);

        /// <summary>
        /// OneWay by default, so the control never writes a picked colour back to its source; a new
        /// selection reaches the view model only through SelectColorCommand.
        /// </summary>
        public static readonly StyledProperty<string?> SelectedColorProperty =
            AvaloniaProperty.Register<ColorPickerControl, string?>(nameof(SelectedColor), defaultBindingMode: BindingMode.OneWay);

        public static readonly StyledProperty<ICommand?> SelectColorCommandProperty =
            AvaloniaProperty.Register<ColorPickerControl, ICommand?>(nameof(SelectColorCommand), defaultBindingMode: BindingMode.OneWay);

        public IEnumerable<string> BrushList
        {
            get => _brushList;
            private init => SetAndRaise(BrushListProperty, ref _brushList, value);
        }

        public string? SelectedColor
        {
            get => GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        public ICommand? SelectColorCommand
        {
            get => GetValue(SelectColorCommandProperty);
            set => SetValue(SelectColorCommandProperty, value);
        }
    }
}
