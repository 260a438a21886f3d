/*
 * Represents a handshake failure as an ApplicationException carrying a message and a
 * SeverityLevel, both set only through the two-argument constructor.
 */
using System;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    public class HandshakeFailureException : ApplicationException
    {
        SeverityLevel severityLevelOfException;
        string message;

        /// <summary>
        /// Returns the stored text instead of the base message; it is null when the parameterless
        /// constructor is used.
        /// </summary>
        public override string Message
        {
            get
            {
                return message;
            }
        }

        public HandshakeFailureException()
        { }

        public HandshakeFailureException(string message, SeverityLevel severityLevelOfException)
        {
            this.severityLevelOfException = severityLevelOfException;
            this.message = message;
        }
    }
}
