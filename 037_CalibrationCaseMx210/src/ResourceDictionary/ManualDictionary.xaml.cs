/*
 * Handles the grid view's ShowingEditor event by cancelling the editor for read-only columns, so
 * their cells never enter editing.
 */
using System.Windows;
using DevExpress.Xpf.Grid;


namespace CalibrationCaseMx210.ResourceDictionary
{
    public partial class ManualDictionary : System.Windows.ResourceDictionary
    {
        private void View_OnShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            if (e.Column.ReadOnly)
            {
                e.Cancel = true;
            }
        }
    }
}
