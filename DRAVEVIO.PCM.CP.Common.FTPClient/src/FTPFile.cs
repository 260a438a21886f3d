namespace DRAVEVIO.PCM.CP.Common.FTPClient
{
    /// <summary>
    /// One entry of a server listing: name, size in bytes and the time stamp text as listed.
    /// </summary>
    public class FTPFile
    {
        private string _name = string.Empty;
        private int _size;
        private string _timeStamp = string.Empty;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public string TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
    }
}
