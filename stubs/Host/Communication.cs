// Stand-in for the host engineering tool's communication types: the FTP security modes and the connection
// exception of its communication manager, and the parameter description that carries one SPA value with its
// job status between the tools and the package's SPA channel. Only the members the package uses.
using System;

namespace DRAVEVIO.PCM.Communication.ICommunicationManager
{
    /// <summary>
    /// FTP security mode. The callers pick the first group for relays without IED commands and the
    /// second group for relays with IED commands; the names within a group are spellings of one mode.
    /// </summary>
    public enum SecurityMode
    {
        None = 0,
        OLD = None,
        ftpSSL = None,
        Secure = None,
        PROD = None,
        Username_Password = None,
        Explicit = 1,
        Normal = Explicit,
        HIGH = Explicit,
        ftpES = Explicit,
        Auth = Explicit,
        EXE = Explicit,
        Summation = Explicit
    }

    /// <summary>
    /// Raised when a connection to the relay cannot be made; ExceptionType tells why.
    /// </summary>
    public class ConnectionException : Exception
    {
        public enum Type
        {
            ConnectionFailed = 0,
            WrongPassword = 1,
            InvalidCredentialsFromProtocol = WrongPassword
        }

        private Type _exceptionType;

        public ConnectionException(string message, Type exceptionType) : base(message)
        {
            _exceptionType = exceptionType;
        }

        public Type ExceptionType
        {
            get { return _exceptionType; }
        }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Communication
{
    public enum ParameterJobStatus
    {
        None = 0,
        NotSet = None,
        ParameterJobStatusNoStatus = None,
        Success = 1,
        Done = Success,
        Failed = 2,
        Collision = 3
    }

    /// <summary>
    /// One parameter of a read or write job: Name is its address in the relay (for SPA e.g. "10V43"),
    /// Value the value to write or the value read, Status the outcome of the job.
    /// </summary>
    public class PCMParameterDescription
    {
        public PCMParameterDescription(string name, object value)
            : this(name, value, ParameterJobStatus.None)
        {
        }

        public PCMParameterDescription(string name, object value, ParameterJobStatus status)
        {
            Name = name;
            Value = value;
            Status = status;
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public ParameterJobStatus Status { get; set; }
    }
}
