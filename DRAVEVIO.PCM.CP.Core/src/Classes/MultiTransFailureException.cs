/*
 * Four exception classes share one pattern: each derives from ApplicationException, its
 * two-argument constructor stores a caller's message and SeverityLevel in private fields, and its
 * Message property returns that stored text instead of the base message. The types differ only in
 * name, so callers can catch access, communication, device-offline and multi-transaction failures
 * separately.
 */
using System;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// Multi-Transaction failure exception
    /// </summary>
    public class MultiTransFailureException : System.ApplicationException
    {
        SeverityLevel severityLevelOfException;
        /// <summary>
        /// Holds the text Message returns. The two-argument constructor calls the base constructor
        /// without a message, so this field is the only place the caller's text is kept.
        /// </summary>
        String message;

        // overriding the Message property
        public override string Message
        {
            // Reads the private field instead of base.Message, so handlers see the text passed to
            // the two-argument constructor.
            get
            {
                return message;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiTransFailureException() : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiTransFailureException(string errorMsg, SeverityLevel severityLevel)
        {
            // Keeps the caller's severity with this exception instance.
            severityLevelOfException = severityLevel;
            message = errorMsg;
        }
    }

    /// <summary>
    /// Access denied exception
    /// </summary>
    public class AccessdeniedException : System.ApplicationException
    {
        SeverityLevel severityLevelOfException;
        /// <summary>
        /// Same role as in MultiTransFailureException: the text Message returns, set only by the
        /// two-argument constructor.
        /// </summary>
        String message;

        // overriding the Message property
        public override string Message
        {
            get
            {
                return message;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessdeniedException() : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessdeniedException(string errorMsg, SeverityLevel severityLevel)
        {
            severityLevelOfException = severityLevel;
            message = errorMsg;
        }
    }

    /// <summary>
    /// Communication failure exception
    /// </summary>
    public class CommunicationFailureException : System.ApplicationException
    {
        SeverityLevel severityLevelOfException;
        /// <summary>
        /// Returned by the Message override below. The parameterless constructor leaves it unset.
        /// </summary>
        String message;

        // overriding the Message property
        public override string Message
        {
            get
            {
                return message;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CommunicationFailureException() : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CommunicationFailureException(string errorMsg, SeverityLevel severityLevel)
        {
            severityLevelOfException = severityLevel;
            message = errorMsg;
        }
    }


    /// <summary>
    /// IED offline exception
    /// </summary>
    public class IedOfflineException : System.ApplicationException
    {
        SeverityLevel severityLevelOfException;
        String message;

        // overriding the Message property
        public override string Message
        {
            get
            {
                return message;
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public IedOfflineException() : base()
        {
        }

        /// <summary>
        /// Stores both arguments the same way as the other three classes, while the base exception
        /// is built with its default message.
        /// </summary>
        public IedOfflineException(string errorMsg, SeverityLevel severityLevel)
        {
            severityLevelOfException = severityLevel;
            message = errorMsg;
        }
    }
}
