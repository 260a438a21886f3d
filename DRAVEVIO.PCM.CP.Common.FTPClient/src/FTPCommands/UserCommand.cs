using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;
using DRAVEVIO.PCM.CP.Common.FTPClient.Enums;

namespace DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands
{
      /// <summary>
      /// Command USER
      /// This command will contain the UserName for Login
      /// </summary>
	public class UserCommand:BaseCommand
	{
		public UserCommand(string Username)
		{
			// A null Username still gives "USER " because string concatenation treats null as
			// empty.
			Command = "USER " + Username;
			CommandText = "User Command";
		}
	}
}
