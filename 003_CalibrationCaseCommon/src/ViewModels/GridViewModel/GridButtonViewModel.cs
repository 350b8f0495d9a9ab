/*
 * Bindable state for one grid button: command, caption, tooltip, image and visibility. The
 * POCO-generated subclass raises change notifications for its virtual properties.
 */
using System.Windows.Media;

using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
	[POCOViewModel]
	public class GridButtonViewModel
	{
		public virtual IDelegateCommand Command { get; set; }

		public virtual string Tooltip { get; set; }

		public virtual ImageSource ImageSource { get; set; }	

		public virtual bool Visible { get; set; }

		public virtual string Title { get; set; }
	}
}
