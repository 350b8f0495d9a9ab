using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    /// <summary>
    /// Статус калибровки строки: check points can be entered until the coefficients are
    /// calculated, and calculated coefficients can be written.
    /// </summary>
    [POCOViewModel]
    public class CalibrationStatusViewModel
    {
        public CalibrationStatusViewModel(IDelegateCommand reset)
        {
            ResetCommand = reset;
        }

        public IDelegateCommand ResetCommand { get; }

        public virtual CalibrationStatus Status { get; set; }

        /// <summary>
        /// Номер фиксируемой точки
        /// </summary>
        public virtual int PointNumber { get; set; }

        public bool CanInput => Status != CalibrationStatus.Calculated;

        public bool CanWrite => Status == CalibrationStatus.Calculated;
    }

    /// <summary>
    /// The status a row starts in, as the check points name it.
    /// </summary>
    public static class CalibStatus
    {
        public const CalibrationStatus Default = CalibrationStatus.Empty;
    }
}
