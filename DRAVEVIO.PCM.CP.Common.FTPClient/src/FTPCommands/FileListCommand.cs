/*
 * Builds a fixed LIST command with no argument; the trailing space after LIST is kept as written.
 */
using System.Collections.Generic;

using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;

namespace DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands
{
    public class FileListCommand : BaseCommand 
    { 
        public FileListCommand() 
        { 
            Command = "LIST ";
            CommandText = "List all the Files of the Server";
        }
    }
}
