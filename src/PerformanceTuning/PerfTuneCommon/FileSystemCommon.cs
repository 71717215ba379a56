using System;
using System.IO;

namespace PerfTuneCommon
{
    /// <summary>
    /// The folders the application writes to.
    /// </summary>
    public static class FileSystemCommon
    {
        #region Properties

        /// <summary>
        /// The folder for monitor log files, under the user's local application data; created when missing.
        /// </summary>
        public static string XtuMonitorLogsDirectory
        {
            get
            {
                string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PerfTune", "XtuMonitorLogs");
                Directory.CreateDirectory(directory);
                return directory;
            }
        }

        #endregion
    }
}
