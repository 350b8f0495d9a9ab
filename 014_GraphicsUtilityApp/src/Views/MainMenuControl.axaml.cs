/*
 * Only loads the menu's markup; all its behavior comes through bindings.
 */
using Avalonia.Controls;

namespace GraphicsUtility.App.Views
{
    public partial class MainMenuControl : UserControl
    {
        public MainMenuControl()
        {
            InitializeComponent();
        }
    }
}
