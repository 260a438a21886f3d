using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;
namespace DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands
{
	/// <summary>
	/// Wrapper class for Password Command
	/// </summary>
	public class PasswordCommand:BaseCommand
	{
		/// <summary>
		/// Ctor Appends the Command with Specified Password
		/// </summary>
		/// <param name="password">Password to be logged in</param>
		public PasswordCommand(string password):base()
		{
			//format the command with password
			Command = "PASS " + password;
			//set the command description
			CommandText="Password Command";
		}
	}

	/// <summary>
	/// Wrapper Class for Retrive File Command
	/// </summary>
	public class RetriveFileCommand:BaseCommand
	{
		/// <summary>
		/// Ctor Inits with the Name of the File to Retrive .
		/// </summary>
		/// <param name="RetriveFile">Path to the File</param>
		public RetriveFileCommand(string RetriveFile):base()
		{
			//format the command with retrived path name
			Command = "RETR " +SanitizeArgument(RetriveFile);
			//description for the command
			CommandText="Retrive the File from the Server";
		}
	}
	public class DeleteCommand:BaseCommand
	{
		public DeleteCommand(string FileName):base()
		{
			Command = "DELE "+SanitizeArgument(FileName);
			CommandText ="Deletes the specified file";
		}
	}
	public class PassiveModeCommand:BaseCommand
	{
		/// <summary>
		/// Ctor Inits Command with Passive Mode
		/// </summary>
		public PassiveModeCommand():base()
		{
			Command = "PASV " ;
			CommandText="Passive Transfer Mode";
		}
	}

}
