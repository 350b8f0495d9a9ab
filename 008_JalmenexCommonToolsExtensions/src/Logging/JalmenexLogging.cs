/*
 * Every public method funnels into Write, which chooses the level and fills the four fields. Start
 * and finish markers and elapsed time go out at Trace; messages and exceptions go out at Info or
 * Error. When an exception is given, it is passed to NLog alongside the formatted text.
 */
using System;
using NLog;

namespace Jalmenex.Common.Tools.Logging
{
    /// <summary>
    /// Общий журнал: каждая запись идёт в NLog под именем типа, который её пишет,
    /// в виде "метод | информация | сообщение | дополнительно".
    /// </summary>
    public static class JalmenexLogging
    {
        public static void LogMethodStartingFinished(Type type, string method, string info = "", bool isStart = true, string extra = "")
        {
            // isStart picks the message: true writes Started, false writes Finished.
            Write(LogLevel.Trace, type, method, info, isStart ? "Started" : "Finished", extra, null);
        }

        public static void LogElapsedTime(Type type, string method, TimeSpan elapsed)
        {
            // Elapsed time is rounded to whole milliseconds, so 1.6 ms is written as Elapsed 2 ms.
            Write(LogLevel.Trace, type, method, "", $"Elapsed {elapsed.TotalMilliseconds:0} ms", "", null);
        }

        public static void LogErrorException(Type type, string method, string info, Exception exception, string extra = "")
        {
            // The exception's message fills the message field; a null exception leaves that field
            // null.
            Write(LogLevel.Error, type, method, info, exception?.Message, extra, exception);
        }

        public static void LogErrorException(Type type, string method, string info, string message, Exception exception)
        {
            Write(LogLevel.Error, type, method, info, message, "", exception);
        }

        public static void LogInfoException(Type type, string method, string info, Exception exception)
        {
            Write(LogLevel.Info, type, method, info, exception?.Message, "", exception);
        }

        public static void LogErrorMessage(Type type, string method, string info, string message)
        {
            Write(LogLevel.Error, type, method, info, message, "", null);
        }

        public static void LogInfoMessage(Type type, string method, string info, string message, string extra = "")
        {
            Write(LogLevel.Info, type, method, info, message, extra, null);
        }

        private static void Write(LogLevel level, Type type, string method, string info, string message, string extra, Exception exception)
        {
            // A null type falls back to the logger named JalmenexLogging.
            var logger = LogManager.GetLogger(type?.FullName ?? nameof(JalmenexLogging));
            logger.Log(level, exception, "{0} | {1} | {2} | {3}", method, info, message, extra);
        }
    }
}
