/*
 * Builds the CWD line for a target directory with line breaks removed from the path; a null path
 * gives just "CWD ".
 */
using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;

namespace DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands
{
    public class ChangeWorkingDirCommand : BaseCommand
    {
        public ChangeWorkingDirCommand(string WorkingDir)
        {
            Command = "CWD " + SanitizeArgument(WorkingDir);
            CommandText = "Change Working Directory";
        }
    }
}
