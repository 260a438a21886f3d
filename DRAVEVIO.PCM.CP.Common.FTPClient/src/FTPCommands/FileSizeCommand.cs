/*
 * Builds a SIZE request for one file name, stripping CR and LF from the name before appending it.
 */
using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;

namespace DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands
{
    public class FileSizeCommand : BaseCommand
    {
        public FileSizeCommand(string FileName)
        {
            Command = "SIZE " + SanitizeArgument(FileName);
            CommandText = "Gets the Size of the File from the Server";
        }
    }
}
