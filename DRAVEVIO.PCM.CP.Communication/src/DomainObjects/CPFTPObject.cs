namespace DRAVEVIO.PCM.CP.Communication.DomainObjects
{
    /// <summary>
    /// Address of the relay's FTP server, handed to an FTP channel's BeginSession.
    /// </summary>
    public class CPFTPObject
    {
        private string _server = string.Empty;
        private int _port;

        public CPFTPObject()
        {
        }

        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }
    }
}
