/*
 * Defines an ApplicationException whose Message comes from its own field, set together with a
 * severity by the two-argument constructor.
 */
using System;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
    public class BufferExceedsException : ApplicationException
    {
        SeverityLevel severityLevelOfException;
        string message;

        /// <summary>
        /// Replaces the base message entirely, so after the parameterless constructor Message is
        /// null.
        /// </summary>
        public override string Message
        {
            get
            {
                return message;
            }
        }

        public BufferExceedsException()
        { }

        public BufferExceedsException(string message, SeverityLevel severityLevelOfException)
        {
            this.severityLevelOfException = severityLevelOfException;
            this.message = message;
        }
    }
}
