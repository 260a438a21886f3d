namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// Serverity level for CPException
    /// </summary>
    public enum SeverityLevel
    {
        /// <summary>
        /// Numbered from 1, so default(SeverityLevel), which is 0, matches no named level.
        /// </summary>
        Error = 1,
        Warning = 2,
        Info = 3,
        /// <summary>
        /// More detailed than Info: logged only at log level 4 or higher.
        /// </summary>
        Debug = 4,
        /// <summary>
        /// The most detailed level: logged only at log level 5.
        /// </summary>
        Verbose = 5,

        // Other names the callers use for the same levels.
        ERROR = Error, ERROR_LEVEL = Error, error = Error, ErrMsg = Error, Exception = Error, Failure = Error, Problem = Error,
        Critical = Error, CRITICAL = Error, HIGH = Error, Major = Error,
        WARNING = Warning, WARNING_LEVEL = Warning, WARN = Warning, PCMCP_LOGWARN = Warning, Warn = Warning, warn = Warning, MEDIUM = Warning, Minor = Warning,
        INFO = Info, INFO_LEVEL = Info, info = Info, Information = Info, Low = Info, PCMCP = Info, PCMCP_LOGINFO = Info,
        DebugInfo = Debug, Detailed = Debug, Data = Debug, Measurement = Debug,
        Trace = Verbose,
    }
}
