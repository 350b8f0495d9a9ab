/*
 * Writes log entries through NLog. Every public method passes its fields to Write, which picks a
 * logger by the caller type's full name and formats four pipe-separated fields.
 */
using System;
using NLog;

namespace CalibrationUtilityTool.Config.Logging
{
    /// <summary>
    /// Журнал стенда: each entry goes to NLog under the name of the type that writes it, as
    /// "method | data | message | extra".
    /// </summary>
    public static class JalmenexLogging
    {
        public static void LogTraceMessage(Type type, string method, string data, string message, string extra = "")
        {
            Write(LogLevel.Trace, type, method, data, message, extra, null);
        }

        public static void LogWarnMessage(Type type, string method, string data, string message, string extra = "")
        {
            Write(LogLevel.Warn, type, method, data, message, extra, null);
        }

        public static void LogErrorException(Type type, string method, string data, Exception exception, string extra = "")
        {
            // The exception object itself is passed on, so NLog keeps its stack trace; a null
            // exception leaves the message field null.
            Write(LogLevel.Error, type, method, data, exception?.Message, extra, exception);
        }

        public static void LogMethodStartingFinished(Type type, string method, string data = "", bool isStart = true)
        {
            // Start and finish entries are both Trace level and differ only by their message text.
            Write(LogLevel.Trace, type, method, data, isStart ? "Started" : "Finished", "", null);
        }

        public static void LogElapsedTime(Type type, string method, TimeSpan elapsed)
        {
            // Elapsed time is rounded to whole milliseconds, so 12.6 ms is logged as "Elapsed 13
            // ms".
            Write(LogLevel.Trace, type, method, "", $"Elapsed {elapsed.TotalMilliseconds:0} ms", "", null);
        }

        private static void Write(LogLevel level, Type type, string method, string data, string message, string extra, Exception exception)
        {
            // A null type falls back to a logger named after this class.
            LogManager.GetLogger(type?.FullName ?? nameof(JalmenexLogging))
                .Log(level, exception, "{0} | {1} | {2} | {3}", method, data, message, extra);
        }
    }
}
