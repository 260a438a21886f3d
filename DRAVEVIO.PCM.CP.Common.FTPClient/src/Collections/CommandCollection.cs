namespace DRAVEVIO.PCM.CP.Common.FTPClient.Collections
{
    using System.Collections;

    using DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses;
    using DRAVEVIO.PCM.CP.Common.FTPClient.Enums;

    /// <summary>
    /// CommandCollection acts as a named collection of FTPCommands.
    /// Once we form a collection of FTP Commands, we can execute the same sequence 
    /// again and again.
    /// It also holds the FTP response expected for the collection.
    /// 
    ///   CommandCollection cmdeCollection = new CommandCollection(name, expectedResponse);
    ///   // Build up the Commands required.
    ///   cmdeCollection.AddFTPCommand(cmdUser);
    ///   cmdeCollection.AddFTPCommand(cmdPassword);
    /// </summary>
    public class CommandCollection
    {
        private FTPResponses _ftpResponse;
        private string       _name;
        private ArrayList    _commandCollection;
        
        /// <summary>
        /// The expected response applies to the whole sequence, not to each command separately.
        /// </summary>
        public CommandCollection(string Name, FTPResponses ExpectedResponse)
        {
            _name              = Name;
            _ftpResponse       = ExpectedResponse;
            // Commands run in the order they were added, so the list keeps insertion order.
            _commandCollection = new ArrayList();
        }
        
        /// <summary>
        /// This returns the live list, so changes made through it affect the collection directly.
        /// </summary>
        public ArrayList Commands
        {
            get{ return _commandCollection; }
        }

        public string Name
        {
            get{return _name;}
        }

        public FTPResponses ExpectedResponse
        {
            get{ return _ftpResponse; }
        }

        public void AddFTPCommand(BaseCommand ftpCommand)
        {
            // Nothing here checks for null or duplicates, so the same command can appear more than
            // once.
            _commandCollection.Add(ftpCommand);
        }
        
        public void RemoveFTPCommand(BaseCommand ftpCommand)
        {
            // Only the first matching entry is removed, and removing a command that is absent does
            // nothing.
            _commandCollection.Remove(ftpCommand);
        }
    }
}
