/*
 * Abstract base for a calibration grid that holds the rows and columns and tracks the selected
 * row. Its two bulk commands are enabled while any row reports CanWrite, and each acts only on
 * such rows. Writing awaits each writable row in turn, then calls OnCalibrationWrite. Resetting
 * runs each writable row's reset without that row's notification, then calls
 * OnAllCalibrationReset. Derived grids react to selection changes through the before and after
 * hooks of CurrentRow.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.Threading.Tasks;
using CalibrationUtilityTool.CommonResources.Extensions;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.Native;
using System;
using CalibrationCaseCommon.Types;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    [POCOViewModel]
    public abstract class GridViewModelBase
    {
        private GridRowViewModelBase _currentRow;

        #region КОМАНДЫ

        public IDelegateCommand WriteCoefficientCommand { get; }

        public IDelegateCommand ResetStatusCoefficientCommand { get; }

        #endregion

        public ObservableCollection<GridColumnViewModel> Columns { get; } =
            new ObservableCollection<GridColumnViewModel>();

        public ObservableCollection<GridRowViewModelBase> Rows { get; } =
            new ObservableCollection<GridRowViewModelBase>();

        public string BeginCalibrationInstructionText { get; set; }

        public string EndCalibrationInstructionText { get; set; }

        protected GridViewModelBase()
        {
            #region КОМАНДЫ

            WriteCoefficientCommand = new AsyncCommand(WriteCoefficient, () => Rows.Any(r => r.CalibrationStatus.CanWrite));
            ResetStatusCoefficientCommand = new DelegateCommand(ResetStatusCoefficient,
                () => Rows.Any(r => r.CalibrationStatus.CanWrite));

            #endregion
        }

        #region МЕТОДЫ

        private async Task WriteCoefficient()
        {
            // Rows are written one after another in collection order. If a row's write throws, the
            // later rows are skipped and OnCalibrationWrite is not called.
            foreach (var rec in Rows)
            {
                if (rec.CalibrationStatus.CanWrite)
                {
                    await rec.WriteCoefficients();
                }
            }

            this.OnCalibrationWrite();
        }

        private void ResetStatusCoefficient()
        {
            // Calls CalibrationResetExecute directly rather than the row command, so the per-row
            // notification hook does not run.
            Rows.ForEach(rec =>
            {
                if (rec.CalibrationStatus.CanWrite)
                {
                    rec.CalibrationResetExecute();
                }
            });

            this.OnAllCalibrationReset();
        }

        #endregion

        #region раздел строки DXGrid

        /// <summary>
        /// Ссылка на текущую выбранную строку таблицы
        /// </summary>
        public GridRowViewModelBase CurrentRow
        {
            get => _currentRow;
            set
            {
                // Assigning the same row does nothing. Otherwise the before hook gets the old row,
                // the after hook gets the new one, and the change is raised last.
                if (_currentRow != value)
                {
                    this.BeforeCurrentRowChanged(_currentRow);
                    _currentRow = value;
                    this.AfterCurrentRowChanged(_currentRow);
                    this.RaisePropertyChanged(e => e.CurrentRow);
                }
            }
        }

        protected virtual void BeforeCurrentRowChanged(GridRowViewModelBase value)
        {}

        protected virtual void AfterCurrentRowChanged(GridRowViewModelBase value)
        {}

        #endregion
        protected virtual void OnAllCalibrationReset()
        { }
        protected virtual void OnCalibrationWrite()
        {}
    }
}
