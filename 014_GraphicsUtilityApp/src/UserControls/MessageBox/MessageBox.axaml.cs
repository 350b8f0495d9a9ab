/*
 * Shows a modal yes/no dialog and reports the user's choice through a task. The button handlers
 * store the choice in a field and close the window, and the Closed handler set up in Show reads
 * that field to complete the task.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using System.Threading.Tasks;

namespace GraphicsUtility.App.UserControls.MessageBox
{
    public partial class MessageBox : Window
    {
        /// <summary>
        /// Starts as No, so closing the window without clicking a button yields No.
        /// </summary>
        private MessageBoxResult _messageBoxResult = MessageBoxResult.No;

        private MessageBox(string text, string title)
        {
            InitializeComponent();

            SetCaption(title);
            SetContent(text);
        }

        private MessageBoxResult GetResult() => _messageBoxResult;

        private void SetCaption(string title)
        {
            // Falls back to a detached TextBlock when the lookup fails, so the title is dropped
            // instead of throwing.
            var textBlock = this.FindControl<TextBlock>(nameof(CaptionTextBlock)) ?? new TextBlock();

            textBlock.Text = title;
        }

        private void SetContent(string content)
        {
            var textBlock = this.FindControl<TextBlock>(nameof(ContentTextBlock)) ?? new TextBlock();

            textBlock.Text = content.Trim();
        }

        public static Task<MessageBoxResult> Show(string text, string title)
        {
            var mBox = new MessageBox(text, title);

            var tcs = new TaskCompletionSource<MessageBoxResult>();

            // Reads the stored field rather than the value passed to Close, so handlers must set
            // the field before closing.
            mBox.Closed += (_, _) => { tcs.TrySetResult(mBox.GetResult()); };

            var window = GetMainWindow();

            if (window != null)
                mBox.ShowDialog(window);

            return tcs.Task;
        }

        private static Window? GetMainWindow()
        {
            var lifetime = Application.Current?.ApplicationLifetime;

            // Yields null when the application lifetime is missing or is not a classic desktop
            // lifetime.
            return (lifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow;
        }

        private void NoButton_OnClick(object sender, RoutedEventArgs e)
        {
            _messageBoxResult = MessageBoxResult.No;

            Close(_messageBoxResult);
        }

        private void YesButton_OnClick(object sender, RoutedEventArgs e)
        {
            _messageBoxResult = MessageBoxResult.Yes;

            Close(_messageBoxResult);
        }
    }
}
