/*
 * Holds the journal shown in a case's logging panel. Switching IsCheckInstruction or IsCheckLog on
 * replaces JournalContent with a new JournalViewModel over the same logger, filtered to
 * instruction or log entries. The POCO proxy calls the On…Changed hooks, and JournalContent has a
 * private setter, so its change notice is raised by hand.
 */
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseCommon.ViewModels.LoggingViewModels
{
    [POCOViewModel]
    public class CaseLoggingViewModel
    {
        private readonly ICaseLogger _logger;

        public virtual bool IsCheckInstruction { get; set; }
        protected void OnIsCheckInstructionChanged()
        {
            // Switching a flag off leaves JournalContent unchanged. The flags are independent, so
            // the last one switched on decides the journal.
            if (IsCheckInstruction)
            {
                JournalContent = ViewModelSource.Create(() => new JournalViewModel(_logger, TypeCaseLog.Instruction));
                this.RaisePropertyChanged(e=>e.JournalContent);
            }
        }

        public virtual bool IsCheckLog { get; set; }

        protected void OnIsCheckLogChanged()
        {
            if (IsCheckLog)
            {
                JournalContent = ViewModelSource.Create(() => new JournalViewModel(_logger, TypeCaseLog.Log));
                this.RaisePropertyChanged(e => e.JournalContent);
            }
        }

        public CaseLoggingViewModel(ICaseLogger logger)
        {
            _logger = logger;
        }

        public JournalViewModel JournalContentInstruction { get; private set; }
        public JournalViewModel JournalContent { get; private set; }
    }
}
