/*
 * Exception that carries a caller-supplied message and severity level; Message returns the stored
 * message text rather than the base exception's default message.
 */
using System;


namespace DRAVEVIO.PCM.CP.Core.Classes
{
	public class ChangeLockActiveException : System.ApplicationException
	{
		private string errorMessage;
		private SeverityLevel severityLevel;

		/// <summary>
		/// Private, so outside code must supply a message and a severity.
		/// </summary>
		private ChangeLockActiveException()
		{
		}

		public ChangeLockActiveException(string errorMessage, SeverityLevel severityLevel) :
			base()
		{
			this.severityLevel = severityLevel;
			this.errorMessage = errorMessage;
		}
		/// <summary>
		/// Overriden message property
		/// </summary>
		public override string Message
		{
			get
			{
				return errorMessage;
			}
		}
	}
}
