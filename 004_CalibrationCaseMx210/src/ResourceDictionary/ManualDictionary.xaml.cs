/*
 * Code-behind for a resource dictionary whose grid view handler stops editors from opening on
 * read-only columns.
 */
using System.Windows;
using DevExpress.Xpf.Grid;
using CalibrationCaseCommon.ViewModels.GridViewModel;

namespace CalibrationCaseMx210.ResourceDictionary
{
    /// <summary>
    /// Interaction logic for ManualDictionary.xaml
    /// </summary>
    public partial class ManualDictionary
    {
        private void View_OnShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Cancelling ShowingEditor keeps the DevExpress grid from opening an editor for a
            // column marked ReadOnly.
            if (e.Column.ReadOnly)
                e.Cancel = true;
        }
    }
}
