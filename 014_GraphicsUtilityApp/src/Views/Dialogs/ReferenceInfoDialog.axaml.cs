/*
 * Code-behind for the help window: the constructor loads its XAML layout, whose text all comes
 * from localized static strings.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.Converters;

namespace GraphicsUtility.App.Views.Dialogs
{
    public partial class ReferenceInfoDialog : Window
    {
        public ReferenceInfoDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
