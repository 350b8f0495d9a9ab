/*
 * Templated control that carries an item count and a message for its template to show when a list
 * has no items. Both are styled properties, so they can be bound or set from styles.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using GraphicsUtility.App.Localization;

namespace GraphicsUtility.App.TemplatedControls
{
    public class EmptyMessageControl : TemplatedControl
    {
        public static readonly StyledProperty<int> CountProperty =
            AvaloniaProperty.Register<EmptyMessageControl, int>(nameof(Count), default(int));

        /// <summary>
        /// The default is the localized Controls.EmptyList string. It is read once, when the
        /// property is registered, so later culture changes don't alter the default.
        /// </summary>
        public static readonly StyledProperty<string> MessageProperty =
            AvaloniaProperty.Register<EmptyMessageControl, string>(
                nameof(Message),
                Controls.EmptyList);

        public int Count
        {
            get { return GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }

        public string Message
        {
            get { return GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
    }
}
