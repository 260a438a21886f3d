/*
 * An ApplicationException that carries a message and a SeverityLevel; the public constructor needs
 * both, and the private one keeps it from being built without them.
 */
using DRAVEVIO.PCM.CP.Core.Constants;
using System;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    /// <summary>
    /// This Exception is raised when Technical key mismatch happens.
    /// </summary>
    public class TechKeyMismatchException : ApplicationException
    {
        private string errorMessage;
        private SeverityLevel severityLevel;

        /// <summary>
        /// Returns the stored text instead of the base exception message.
        /// </summary>
        public override string Message
        {
            get
            {
                return errorMessage;
            }
        }

        private TechKeyMismatchException() : base()
        {

        }

        public TechKeyMismatchException(string errorMessage, SeverityLevel severityLevel)
        {
            this.severityLevel = severityLevel;
            this.errorMessage = errorMessage;
        }
    }
}
