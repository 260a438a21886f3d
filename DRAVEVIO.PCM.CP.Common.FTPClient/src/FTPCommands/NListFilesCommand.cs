using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;
using DRAVEVIO.PCM.CP.Common.FTPClient.Enums;

namespace DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands
{
	/// <summary>
	/// Command NLST
	/// This will Lists all the Files of the server matching the filter.
	/// </summary>
	public class NListFilesCommand:BaseCommand
	{
        public NListFilesCommand(string FileFilter)
        {
            // The filter is appended exactly as given, after the separating space.
            Command = "NLST " +  FileFilter;
            CommandText = "Lists all the Files of the Server with Filter";
        }
	}
}
