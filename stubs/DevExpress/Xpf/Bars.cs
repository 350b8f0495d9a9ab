// Stand-in for DevExpress.Xpf.Bars (not served), written from the callers: BarButtonItem as a plain WPF element.
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Bars
{
    public abstract class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem), new PropertyMetadata(null));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarItem), new PropertyMetadata(null));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }

    public class BarButtonItem : BarItem
    {
    }
}
