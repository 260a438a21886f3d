/*
 * Holds the shared state of an FTP command: the protocol line in Command, a readable label in
 * CommandText, and a Response that only Execute can change. Subclasses set both strings in their
 * constructors and pass caller text through SanitizeArgument before appending it to Command.
 */
using System;

namespace DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses
{
    public abstract class BaseCommand
    {
        private string _commandText;
        private string _command;
        private BaseResponse _response;
        
        public BaseCommand()
        {
        }
        
        public string CommandText
        {
            get
            {
                return (this._commandText);
            }
            set
            {
                this._commandText = value;
            }
        }
        
        public string Command
        {
            get
            {
                return (this._command);
            }
            set
            {
                this._command = value;
            }
        }
        
        public BaseResponse Response
        {
            get
            {
                return (this._response);
            }
        }
        
        public virtual bool Execute()
        {
            // Clears any earlier response before a run; the base version then always reports
            // success.
            this._response = null;
            return (true);
        }

        protected static string SanitizeArgument(string value)
        {
            if (value == null)
            {
                return (null);
            }
            // Removes CR and LF so the argument stays on one command line, for example "a\r\nb"
            // becomes "ab"; a null argument stays null.
            return (value.Replace("\r", string.Empty).Replace("\n", string.Empty));
        }
        
        ~BaseCommand()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
