// Stand-in for the host's message and exception utilities: tool messages print to the console.
using System;

namespace DRAVEVIO.PCM.Utility.Logging
{
    /// <summary>Message categories of the host's message window (every name the package uses).</summary>
    public enum Category
    {
        Info, INFO = Info, Information = Info, information = Info, Normal = Info, Message = Info, FileInformation = Info,
        GENERAL = Info, System = Info, SystemMessage = Info, Outcome = Info, IEDCommunication = Info, INT = Info, DEV = Info, Advanced = Info,
        Success, SUCCESS = Success,
        Warning, WARNING = Warning, WARN = Warning, warning = Warning, ConfigWarning = Warning, USERWARNING = Warning, TraceWarning = Warning,
        ErrorWarning = Warning, NonCriticalError = Warning, USERFEEDBACK = Warning,
        Error, ERROR = Error, error = Error, CONDITIONERROR = Error, USERERROR = Error, Reject = Error, Protect = Error,
        Exception, UnexpectedError = Exception, Failure, Critical, Fatal = Critical,
        Debug
    }
}

namespace DRAVEVIO.PCM.Utility.Exceptions
{
    using DRAVEVIO.PCM.Utility.Logging;

    /// <summary>A message to the host's message window; the stand-in prints it.</summary>
    public class PCMToolMessage
    {
        public PCMToolMessage(string message, Category category) : this(message, category, string.Empty, string.Empty) { }
        public PCMToolMessage(string message, Category category, string caption) : this(message, category, string.Empty, caption) { }
        public PCMToolMessage(string message, Category category, string source, string caption)
        {
            Message = message; Category = category;
            Console.WriteLine("[" + category + "] " + (string.IsNullOrEmpty(caption) ? "" : caption + ": ") + message);
        }
        public string Message { get; private set; }
        public Category Category { get; private set; }
    }

    public class PCMToolException : Exception
    {
        public PCMToolException(string message, Category category) : base(message) { Category = category; }
        public Category Category { get; private set; }
    }
}
