/*
 * Shows one kind of message from a shared case logger. Journal is rebuilt as a new filtered
 * collection on every read, so a refresh means raising Journal again. New messages trigger that
 * refresh only when their kind matches, while clearing the log always triggers it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseCommon.ViewModels.LoggingViewModels
{
    [POCOViewModel]
    public class JournalViewModel
    {
        private readonly ICaseLogger _logger;

        public JournalViewModel(ICaseLogger logger, TypeCaseLog kind)
        {
            Kind = kind;
            _logger = logger;
            _logger.MessagesChanged += _logger_MessagesChanged;
            _logger.MessagesСleaned += _logger_MessagesСleaned;
        }

        public TypeCaseLog Kind { get; }

        private void _logger_MessagesСleaned(object sender, System.EventArgs e)
        {
            this.RaisePropertyChanged(vm => vm.Journal);
        }

        private void _logger_MessagesChanged(object sender, CaseLogEventArgs e)
        {
            // Messages of other kinds are ignored, so journals of different kinds do not refresh
            // one another.
            if (e.Kind == Kind)
            {
                this.RaisePropertyChanged(vm => vm.Journal);
            }
        }

        /// <summary>
        /// Each read returns a new collection built from the logger's current messages, filtered to
        /// Kind.
        /// </summary>
        public ObservableCollection<CaseLogMessage> Journal => new ObservableCollection<CaseLogMessage>(
            _logger.Messages.Where(e => e.Kind == this.Kind));
    }
}
