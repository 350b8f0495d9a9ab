/*
 * Base toolbar item that becomes checked when its command runs, with the command's CanExecute
 * taken from the overridable CanCommand. When IsChecked turns true, the POCO change hook raises
 * CheckChanged, which the toolbar uses to uncheck the other items in the same GroupIndex. Turning
 * IsChecked false raises nothing.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;

namespace CalibrationCaseCommon.ViewModels.ToolbarGridViewModels
{
    [POCOViewModel]
    public class ToolCheckedViewModel: ToolItemViewModel
    {
        public ToolCheckedViewModel()
        {
            // The third argument makes the command use the WPF CommandManager, so CanCommand is
            // re-queried when it requery-suggests.
            Command = new DelegateCommand(CmdExec, CanCommand, true);
        }

        protected virtual bool CanCommand()
        {
            return IsEnabled;
        }

        private void CmdExec()
        {
            IsChecked = true;
        }

        public int MinWidth { get; set; }

        public event EventHandler CheckChanged;
        public int GroupIndex { get; set; }

        public virtual IDelegateCommand Command { get; }
        public virtual bool IsChecked { get; set; }
        protected virtual void OnIsCheckedChanged()
        {
            if (IsChecked)
                OnCheckChanged();
        }

        protected virtual void OnCheckChanged()
        {
            CheckChanged?.Invoke(this, new EventArgs());
        }
    }
}
