/*
 * Declares four exception types that work the same way: each stores a caller-supplied message and
 * severity level, and overrides Message to return the stored text. Catch sites tell an identifier
 * mismatch, a busy device, an unreachable device and a version mismatch apart by type alone, since
 * the stored data has the same shape in every type.
 */
using System;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
	#region Exception for identifier mismatch
	public class IdentifierMismatchException : System.ApplicationException
	{
		private string errorMessage;
		private SeverityLevel severityLevel;

		/// <summary>
		/// Built this way, errorMessage stays null, so Message returns null.
		/// </summary>
		public IdentifierMismatchException() :
			base()
		{
		}

		public IdentifierMismatchException(string errorMessage, SeverityLevel severityLevel) :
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
	#endregion

	#region Exception for busy ied
	public class IEDBusyException : System.ApplicationException
	{
		private string errorMessage;
		private SeverityLevel severityLevel;

		/// <summary>
		/// As with the other parameterless constructors here, Message then returns null.
		/// </summary>
		public IEDBusyException() :
			base()
		{
		}

		public IEDBusyException(string errorMessage, SeverityLevel severityLevel) :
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
	#endregion

	#region Exception for dead ied/not reachable IED
	public class IEDDeadException : System.ApplicationException
	{
		private string errorMessage;
		private SeverityLevel severityLevel;

		/// <summary>
		/// Leaves both fields unset, so Message is null and severityLevel keeps its default value.
		/// </summary>
		public IEDDeadException() :
			base()
		{
		}

		public IEDDeadException(string errorMessage, SeverityLevel severityLevel) :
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
	#endregion

	#region Exception for ied version mismatch
	public class IEDVersionMismatchException : System.ApplicationException
	{
		private string errorMessage;
		private SeverityLevel severityLevel;

		/// <summary>
		/// Private here, unlike the public parameterless constructors of the other three types, so
		/// outside code must give a message and a severity.
		/// </summary>
		private IEDVersionMismatchException()
		{
		}

		public IEDVersionMismatchException(string errorMessage, SeverityLevel severityLevel) :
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
	#endregion
	}
}
