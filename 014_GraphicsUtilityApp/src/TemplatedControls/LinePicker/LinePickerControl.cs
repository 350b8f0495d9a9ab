/*
 * Templated control for choosing a line style. It exposes the list of line definitions, the number
 * of the selected line and a command for selecting one. The list is filled from
 * ParameterConstants.LineDefinitions in the constructor and can't be reassigned from outside. The
 * selection and command have public setters so the host can bind them.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using GraphicsUtility.App.Constants;
using GraphicsUtility.App.ViewModels;
using System.Collections.Generic;
using System.Windows.Input;

namespace GraphicsUtility.App.TemplatedControls.LinePicker
{
    public class LinePickerControl : TemplatedControl
    {
        public LinePickerControl() 
        {
            // The private init accessor is allowed in the constructor. It writes the styled
            // property's value for this instance, so every picker starts with the same
            // definitions.
            this.LineDefinitions = ParameterConstants.LineDefinitions;
        }
        public static StyledProperty<IEnumerable<SelectLineViewModel>> LineDefinitionsProperty =
            AvaloniaProperty.Register<LinePickerControl, IEnumerable<SelectLineViewModel>>(nameof(LineDefinitionsProperty));

        /// <summary>
        /// The selected number defaults to 0. The line converters fall back to DefaultLine when no
        /// definition matches a number.
        /// </summary>
        public static readonly StyledProperty<int> SelectedLineProperty =
            AvaloniaProperty.Register<LinePickerControl, int>(nameof(SelectedLine), 0);

        /// <summary>
        /// Null until set; nothing in this class invokes it.
        /// </summary>
        public static readonly StyledProperty<ICommand> SelectLineCommandProperty =
            AvaloniaProperty.Register<LinePickerControl, ICommand>(nameof(SelectLineCommand));

        public IEnumerable<SelectLineViewModel> LineDefinitions
        {
            get
            {
                return GetValue(LineDefinitionsProperty);
            }
            private init
            {
                SetValue(LineDefinitionsProperty, value);
            }
        }

        public int SelectedLine 
        { 
            get
            {
                return GetValue(SelectedLineProperty);
            }
            set
            {
                SetValue(SelectedLineProperty, value);
            }
        }

        public ICommand SelectLineCommand
        {
            get
            {
                return GetValue(SelectLineCommandProperty);
            }
            set
            {
                SetValue(SelectLineCommandProperty, value);
            }
        }
    }
}
