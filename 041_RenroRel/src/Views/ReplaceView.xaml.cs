/*
 * Code-behind for a user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace RenroRel.Views {
    public partial class ReplaceView : UserControl {
        public ReplaceView() {
            InitializeComponent();
        }
    }
}
