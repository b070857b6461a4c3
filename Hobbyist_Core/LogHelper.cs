using System;
using System.Globalization;
using System.IO;

namespace Hobbyist_Core
{
    /// <summary>
    /// Appends time-stamped lines to one log file, shared by every thread of the process.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object _lock = new object();

        public static string LogFileName { get; set; }

        /// <summary>
        /// Creates the log folder when it is missing. LogFileName must be set first.
        /// </summary>
        public static void LogMessage(string message)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogFileName));
                File.AppendAllText(LogFileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + message + Environment.NewLine);
            }
        }
    }
}
