/*
 * Each public method passes a fixed level tag to Write, which prints one line to standard error.
 */
using System;

namespace PerfTuneCommon
{
    /// <summary>
    /// Writes one levelled line a message to standard error.
    /// </summary>
    public static class Logging
    {
        #region Public Methods

        public static void LogError(string message)
        {
            Write("ERROR", message);
        }

        public static void LogWarning(string message)
        {
            Write("WARNING", message);
        }

        public static void LogInformation(string message)
        {
            Write("INFO", message);
        }

        #endregion
        #region Private Methods

        private static void Write(string level, string message)
        {
            // Stamps local time to the millisecond on a 24-hour clock, followed by the bracketed
            // level, such as [WARNING], and the message.
            Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}");
        }

        #endregion
    }
}
