/*
 * Keeps case log entries in a read-only list. PushMessage defaults to the Log kind with Trace
 * severity. Events announce new entries and clearing.
 */
using System;
using System.Collections.Generic;
using CalibrationCaseCommon.Logging;

namespace CalibrationCaseCommon.Interface
{
    public interface ICaseLogger
    {
        void PushMessage(string message, TypeCaseLog typeLog = TypeCaseLog.Log, TypeCaseLogMessage typeMessage = TypeCaseLogMessage.Trace);
        IReadOnlyList<CaseLogMessage> Messages { get; }
        void ClearMessages();

        event EventHandler<CaseLogEventArgs> MessagesChanged;
        event EventHandler MessagesСleaned;
    }
}
