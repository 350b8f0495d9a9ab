/*
 * Keeps calibration log entries in a list guarded by a lock, so entries can be pushed and read
 * from different threads. Push and clear raise their events only after the lock is released, so
 * handlers run outside it.
 */
using System;
using System.Collections.Generic;
using CalibrationCaseCommon.Interface;

namespace CalibrationCaseCommon.Logging
{
    /// <summary>
    /// Журнал калибровки: keeps the entries in order and tells the journals of each new one.
    /// </summary>
    public class CaseLogger : ICaseLogger
    {
        private readonly List<CaseLogMessage> _messages = new List<CaseLogMessage>();

        public void PushMessage(string message, TypeCaseLog typeLog = TypeCaseLog.Log, TypeCaseLogMessage typeMessage = TypeCaseLogMessage.Trace)
        {
            var entry = new CaseLogMessage(message, typeLog, typeMessage);
            lock (_messages)
            {
                _messages.Add(entry);
            }
            MessagesChanged?.Invoke(this, new CaseLogEventArgs(entry));
        }

        public IReadOnlyList<CaseLogMessage> Messages
        {
            get
            {
                lock (_messages)
                {
                    // Returns a snapshot array, so callers can enumerate it while new entries
                    // arrive without the list changing underneath them.
                    return _messages.ToArray();
                }
            }
        }

        public void ClearMessages()
        {
            lock (_messages)
            {
                _messages.Clear();
            }
            // A clear raises only this event, not MessagesChanged.
            MessagesСleaned?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<CaseLogEventArgs> MessagesChanged;
        public event EventHandler MessagesСleaned;
    }
}
