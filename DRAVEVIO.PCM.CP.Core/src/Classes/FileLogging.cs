using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    public class FileLogging
	{
           #region Static Variables

        /// <summary>
        /// only allow static methods to access those variables
        /// </summary>
        private static string _logFileFolder = string.Empty;
        private static string _logFileName = string.Empty;
        private static bool _isInitialized = false;
        private static SeverityLevel _logLevel = SeverityLevel.Info;

        #endregion
        #region Definitions

        /// <summary>
        /// Definition of the Log File
        /// </summary>
        private const string LISTNER_NAME = "ConnPackListener";
        /// <summary>
        /// Log files are named per day, for example Log_07-03-2024.txt; the same pattern drives
        /// rollover and cleanup.
        /// </summary>
        private const string DATE_FORMAT = "dd-MM-yyyy";
        /// <summary>
        /// "hh" is a 12-hour clock with no AM/PM, so 09:00 and 21:00 both print as 09.
        /// </summary>
        private const string TIME_FORMAT = "hh:mm:ss.fff";
        private const string LOG_FILE_START_NAME = "Log_";
        private const string LOG_FILE_EXTENSION = ".txt";

        #endregion
        #region Public Static Methods

        /// <summary>
        /// Initializes the log level and folder, cleans old log files
        /// and calls CreateLogFile() for writing the log.
        /// </summary>
        public static void Initialize(int logLevel, int retentionDays)
        {
            // Only the first call takes effect; later level or retention values are ignored.
            if (!_isInitialized)
            {
                _logLevel = (SeverityLevel)logLevel;
                // Log files go into the application's shared data folder, which is per product and
                // version.
                _logFileFolder = Application.CommonAppDataPath + Path.DirectorySeparatorChar;

                // Cleanup runs before the new file is created, so today's file is never removed at
                // startup.
                CleanLogFiles(retentionDays);
                CreateLogFile();
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Writes a log entry; creates a new log file if no other log file
        /// exists on the same day
        /// </summary>
        public static void LogEntry(string message, SeverityLevel level)
        {
            try
            {
                //if no log entry then don not write in file
                if (_isInitialized && (int)_logLevel > 0)
                {
                    if (_logLevel >= level)
                    {
                        if (!File.Exists(_logFileName))
                        {
                            CreateLogFile();
                        }
                        else
                        {
                            // Compares the file's creation date with today's date as text, so the
                            // first entry after midnight starts a new file.
                            if (!File.GetCreationTime(_logFileName).ToString(DATE_FORMAT).Equals(DateTime.Now.ToString(DATE_FORMAT), StringComparison.InvariantCultureIgnoreCase))
                            {
                                //CreateLogFile() overryde LogFileName
                                //in new day
                                CreateLogFile();
                            }
                        }
                        // CreateLogFile can fail without creating a file; this check avoids
                        // writing to a missing path.
                        if (File.Exists(_logFileName))
                        {
                            // The file is opened and closed for every entry; there is no lock, so
                            // concurrent writers may collide and lose the entry through the catch.
                            using (StreamWriter sw = new StreamWriter(_logFileName, true))
                            {
                                sw.WriteLine(DateTime.Now.ToString(TIME_FORMAT) + " " + message);
                            }
                        }
                    }
                }
            }
            catch
            {
                // nothing to because of logging  
            }
        }

        #endregion
        #region Private Static Methods

        /// <summary>
        /// Cleans old log files
        /// </summary>
        /// <param name="retentionDays">days</param>
        private static void CleanLogFiles(int retentionDays)
        {
            try
            {
                // With 7 days, files created more than 7 days before now are deleted; zero deletes
                // every older matching file.
                DateTime retentionTime = DateTime.Now.AddDays(-retentionDays);
                if (Directory.Exists(_logFileFolder))
                {
                    foreach (string file in Directory.GetFiles(_logFileFolder, LOG_FILE_START_NAME + "*" + LOG_FILE_EXTENSION))
                    {
                        DateTime fileCreationTime = File.GetCreationTime(file);
                        // Only files strictly older than the cutoff are deleted; files at the
                        // cutoff are kept.
                        if (retentionTime.CompareTo(fileCreationTime) > 0)
                        {
                            File.Delete(file);
                        }

                    }
                }
            }
            catch
            {
                // nothing to because of logging  
                // cleaning operation failed
            }
        }
        /// <summary>
        /// Creates a new log file and names it according to date and time
        /// Also writes the header information to the new log file
        /// </summary>
        private static void CreateLogFile()
        {
            if (!Directory.Exists(_logFileFolder))
            {
                Directory.CreateDirectory(_logFileFolder);
            }
            // Appends to an existing file for the same day, so a restart adds a new header to the
            // same file.
            _logFileName = _logFileFolder + LOG_FILE_START_NAME + DateTime.Now.ToString(DATE_FORMAT) + LOG_FILE_EXTENSION;

            // Directory creation can throw; this guard only matters when the directory is still
            // missing afterwards.
            if (Directory.Exists(_logFileFolder))
            {
                using (StreamWriter sw = new StreamWriter(_logFileName, true))
                {
                    sw.WriteLine();
                    sw.WriteLine("Product Name:                 " + Application.ProductName);
                    sw.WriteLine("Product Version:              " + Application.ProductVersion);
                    sw.WriteLine("Date:                         " + DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss.fff"));
                    sw.WriteLine("Operating System:             " + Environment.OSVersion.ToString());
                    sw.WriteLine("Windows User Name:            " + SystemInformation.UserName);
                    sw.WriteLine("Culture:                      " + Thread.CurrentThread.CurrentCulture.DisplayName);
                    sw.WriteLine("UI Culture:                   " + Thread.CurrentThread.CurrentUICulture.DisplayName);
                    sw.WriteLine("ConnPack Assembly Version:    " + Assembly.GetExecutingAssembly().GetName().Version);
                    sw.WriteLine();
                }
            }
        }

        #endregion


    }
}
