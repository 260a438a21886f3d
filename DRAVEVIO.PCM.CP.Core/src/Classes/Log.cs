using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Diagnostics;


namespace DRAVEVIO.PCM.CP.Core.Classes
{
	/// <summary>
	/// This class provides functionalities to write any exception information into the trace log.
	/// </summary>
	public class Log
	{
		#region Public Static Methods

		/// <summary>
		/// Writes the message in the trace log.
		/// </summary>
		/// <param name="content"> Message to be displayed in the log or Exception to be displayed.</param>
		/// <param name="level"> Severity level</param>
		public static void Write(object content)
		{
			Write(content, SeverityLevel.Error);
		}

		/// <summary>
		/// Writes the message in the trace log.
		/// </summary>
		/// <param name="content"> Message to be displayed in the log or Exception to be displayed.</param>
		/// <param name="level"> Severity level</param>
		public static void Write(object content, SeverityLevel level)
		{
			Write(content, level, string.Empty);
		}

		/// <summary>
		/// Writes the message in the trace log.
		/// </summary>
		/// <param name="content"> Message to be displayed in the log or Exception to be displayed.</param>
		/// <param name="level"> Severity level</param>
		/// <param name="iedCaption"> IED name</param>
		public static void Write(object content, SeverityLevel level, string iedCaption)
		{
			// Only exceptions and strings are accepted; any other type, including null, throws
			// ArgumentException.
			if (content is Exception)
			{
				// Severity filtering and the enabled check take place in FileLogging.LogEntry,
				// which never throws.
				FileLogging.LogEntry(Format(content as Exception, iedCaption), level);
			}
			else if (content is string)
			{
				FileLogging.LogEntry(Format(content as string, iedCaption), level);
			}
			else
			{
				throw new ArgumentException("Method argument incorrect");
			}
		
		}

		/// <summary>
		/// Writes the message in the trace log.
		/// </summary>
		/// <param name="content"> Message to be displayed in the log or Exception to be displayed.</param>
		/// <param name="level"> Severity level</param>
		/// <param name="iedCaption"> IED name</param>
		/// <param name="iedTechnicalKey">IED technical key</param>
		public static void Write(object content, SeverityLevel level, string iedCaption, string iedTechnicalKey)
		{
			if (content is Exception)
			{
				FileLogging.LogEntry(Format(content as Exception, iedCaption, iedTechnicalKey), level);
			}
			else if (content is string)
			{
				FileLogging.LogEntry(Format(content as string, iedCaption, iedTechnicalKey), level);
			}
			else
			{
				throw new ArgumentException("Method argument incorrect");
			}
		}

		#endregion

		#region Private Static Methods

		/// <summary>
		/// Formats the message content that has to be
		/// written in the trace log.
		/// </summary>
		/// <param name="ex">Exception caught by the caller.</param>
		/// <returns>Returns the formatted content text.</returns>
		private static string Format(Exception ex, string  iedCaption)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();			
			if (string.IsNullOrEmpty(iedCaption))
			{
				sb.AppendLine( "Exception Summary : ");
			}
			else
			{
				sb.AppendLine("Exception Summary - " + iedCaption + ":");
			}
			sb.AppendLine("-----------------");
			sb.AppendLine("Culture: " + Thread.CurrentThread.CurrentCulture.DisplayName);
			sb.AppendLine("UICulture: " + Thread.CurrentThread.CurrentUICulture.DisplayName);
			sb.AppendLine("Message: " + ex.Message);
			sb.AppendLine("Stack Trace: " + ex.StackTrace);
			sb.AppendLine("Source : " + ex.Source);
			sb.AppendLine("-----------------");

			return sb.ToString();
		}

		/// <summary>
		/// Formats the message content that has to be
		/// written in the trace log.
		/// </summary>
		/// <param name="message">Message to be displayed in the log.</param>
		/// <returns>Returns the formatted content text.</returns>
		private static string Format(string message, string  iedCaption)
		{
			string formattedMsg = string.Empty;
			// A message without a caption is written unchanged, for example "Connected"; with
			// caption "Bay1" it becomes "Bay1 : Connected".
			if (string.IsNullOrEmpty(iedCaption))
			{
				formattedMsg = message;
			}
			else
			{
				formattedMsg = iedCaption + " : " + message;
			}
			return formattedMsg;
		}

		/// <summary>
		/// Formats the message content that has to be
		/// written in the trace log.
		/// </summary>
		/// <param name="ex">Exception caught by the caller.</param>
		/// <returns>Returns the formatted content text.</returns>
		private static string Format(Exception ex, string iedCaption, string  iedTechnicalKey)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (string.IsNullOrEmpty(iedCaption))
			{
				sb.AppendLine("Exception Summary : ");
			}
			else
			{
				// The technical key is shown only with a caption; with an empty caption it is
				// dropped completely.
				sb.AppendLine("Exception Summary - " + iedCaption + " : "+ iedTechnicalKey + " : ");
			}
			sb.AppendLine("-----------------");
			sb.AppendLine("Culture: " + Thread.CurrentThread.CurrentCulture.DisplayName);
			sb.AppendLine("UICulture: " + Thread.CurrentThread.CurrentUICulture.DisplayName);
			sb.AppendLine("Message: " + ex.Message);
			sb.AppendLine("Stack Trace: " + ex.StackTrace);
			sb.AppendLine("Source : " + ex.Source);
			sb.AppendLine("-----------------");

			return sb.ToString();
		}

		/// <summary>
		/// Formats the message content that has to be
		/// written in the trace log.
		/// </summary>
		/// <param name="message">Message to be displayed in the log.</param>
		/// <returns>Returns the formatted content text.</returns>
		private static string Format(string message, string iedCaption, string  iedTechnicalKey)
		{
			string formattedMsg = string.Empty;
			if (string.IsNullOrEmpty(iedCaption))
			{
				formattedMsg = message;
			}
			else
			{
				// With caption "Bay1" and key "K7" the line reads "Bay1 : K7 : Connected".
				formattedMsg = iedCaption +" : "+ iedTechnicalKey + " : " + message;
			}
			return formattedMsg;
		}

		#endregion
	}
}
