/*
 * Templated numeric input that takes a TextBox and a validation Label from its template and routes
 * every edit through a NumberTextBoxModel. On each text change the model parses the text. The
 * control then copies the model's number into Value and its display string into ViewValue and the
 * TextBox. Gaining focus rebuilds the model, so the text at that moment becomes the fallback
 * value. Losing focus replaces the text with the plain number; if the model reports an error, the
 * control shows the message and briefly turns the border red.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;

namespace GraphicsUtility.App.TemplatedControls.NumberTextBox
{
    public class NumberTextBox : TemplatedControl
    {
        public static readonly StyledProperty<decimal> ValueProperty = AvaloniaProperty.Register<NumberTextBox, decimal>(nameof(ValueProperty));
        public static readonly StyledProperty<decimal> MaxValueProperty = AvaloniaProperty.Register<NumberTextBox, decimal>(nameof(MaxValueProperty), 100000000);
        /// <summary>
        /// The lower bound defaults to 0.0000001, the smallest positive number expressible with the
        /// model's seven fractional digits. So zero is rejected, and a typed minus is dropped,
        /// unless MinValue is lowered.
        /// </summary>
        public static readonly StyledProperty<decimal> MinValueProperty = AvaloniaProperty.Register<NumberTextBox, decimal>(nameof(MinValueProperty), Convert.ToDecimal(0.0000001));
        public static readonly StyledProperty<string> ViewValueProperty = AvaloniaProperty.Register<NumberTextBox, string>(nameof(ViewValueProperty), "0");
        /// <summary>
        /// Model for the current editing session; a new one is created on every focus gain.
        /// </summary>
        private NumberTextBoxModel _context;
        /// <summary>
        /// These placeholders stand in until OnApplyTemplate swaps in the template parts, so the
        /// handlers never touch null.
        /// </summary>
        private TextBox _textBox = new TextBox();
        private Label _validationLabel = new Label();

        public NumberTextBox()
        {
            // Value still holds its default zero here, so this first model's fallback is 0 until
            // the template is applied or the first focus gain rebuilds it.
            _context = new NumberTextBoxModel(Value.ToString(CultureInfo.InvariantCulture), MaxValue, MinValue);
        }

        public decimal Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public decimal MaxValue { get => GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }

        public decimal MinValue { get => GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }

        public string ViewValue { get => GetValue(ViewValueProperty); set => SetValue(ViewValueProperty, value); }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);
            // A missing template part falls back to a detached control, so the handlers keep
            // working but nothing is shown.
            _textBox = e.NameScope.Find<TextBox>("TextBox") ?? new TextBox();
            _textBox.TextChanged += TextChanged;
            _textBox.GotFocus += OnGetFocus;
            _textBox.LostFocus += OnLostFocus;
            ViewValue = Value.ToString(CultureInfo.InvariantCulture);
            _context = new NumberTextBoxModel(ViewValue, MaxValue, MinValue);
            // Setting the text raises TextChanged, which runs it through the model and redisplays
            // it with the comma separator.
            _textBox.Text = ViewValue;
            _validationLabel = e.NameScope.Find<Label>("ValidationLabel") ?? new Label();
            _validationLabel.Content = string.Empty;
            _validationLabel.Opacity = 0;
        }

        private void OnGetFocus(object sender, GotFocusEventArgs gotFocusEventArgs)
        {
            _validationLabel.Opacity = 0;
            var value = GetTextBoxString();
            // Rebuilding the model here makes the text at focus time the value restored when the
            // input is cleared, is only a minus, or is out of range.
            _context = new NumberTextBoxModel(value, MaxValue, MinValue);
        }

        private string GetTextBoxString()
        {
            // Null text becomes an empty string, which the model treats as empty input and answers
            // with the fallback.
            var value = _textBox.Text?.Trim() ?? string.Empty;
            return value;
        }

        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            var value = GetTextBoxString();
            _context.Input(value);
            // Example: typing 1.50 gives Value 1.50 and display 1,50. Writing the display back
            // raises TextChanged again with the normalized string, which parses to the same text.
            Value = _context.GetValue();
            ViewValue = _context.GetDisplayValue();
            _textBox.Text = ViewValue;
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)

        {
            _validationLabel.Opacity = 0;
            var value = GetTextBoxString();
            _context.Input(value);
            // For an out-of-range entry, Input has already reverted the value to the fallback, so
            // the box shows the fallback while the label names the limit. A lone minus or a
            // trailing comma also collapses to a plain number here.
            _textBox.Text = _context.GetValue().ToString(CultureInfo.InvariantCulture);

            if (_context.IsValid()) return;
            var validationMessage = _context.GetError();
            _validationLabel.Content = validationMessage;
            AnimateValidation();
        }

        /// <summary>
        /// Shows the label, then paints the border red after a 5 ms tick. That tick starts a
        /// one-second timer that restores the brush captured beforehand. Each timer stops itself,
        /// so each fires once. The label stays visible until the next focus change hides it.
        /// </summary>
        private void AnimateValidation()
        {
            _validationLabel.Opacity = 1;
            var highlightBorderTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(5) };
            var origBorderBrush = _textBox.BorderBrush;
            highlightBorderTimer.Tick += (_, _) =>
                {
                    _textBox.BorderBrush = new SolidColorBrush(Colors.Red);
                    highlightBorderTimer.Stop();
                    var hideHighlightBorderTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1000) };
                    hideHighlightBorderTimer.Tick += (_, _) =>
                        {
                            hideHighlightBorderTimer.Stop();
                            _textBox.BorderBrush = origBorderBrush;
                        };
                    hideHighlightBorderTimer.Start();
                };
            highlightBorderTimer.Start();
        }
    }
}
