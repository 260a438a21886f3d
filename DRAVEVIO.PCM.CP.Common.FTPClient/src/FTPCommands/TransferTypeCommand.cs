/*
 * Builds a TYPE line from the given transfer type text, such as "I" or "A", after removing CR and
 * LF.
 */
using System;

using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;

namespace DRAVEVIO.PCM.CP.Common.FTPClient.FTPCommands
{
    public class TransferTypeCommand : BaseCommand
    {
        public TransferTypeCommand(string TransferType)
        {
            Command = "TYPE " + SanitizeArgument(TransferType);
            CommandText = "Data Transfer Type";
        }
    }
}
