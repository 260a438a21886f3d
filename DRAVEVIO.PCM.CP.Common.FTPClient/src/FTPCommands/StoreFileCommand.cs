/*
 * Builds the STOR line that names the upload target; line breaks in the file name are removed
 * first.
 */
using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;

namespace DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands
{
    public class StoreFileCommand : BaseCommand
    {
        public StoreFileCommand(string StoreFile)
        {
            Command = "STOR " + SanitizeArgument(StoreFile);
            CommandText = " Store the File in the Server";
        }
    }
}
