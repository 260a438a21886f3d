using System.Collections;

namespace DRAVEVIO.PCM.CP.Common.FTPClient
{
    /// <summary>
    /// Collects the FTPFile entries of one listing in the order the server sent them.
    /// </summary>
    public class FTPFileList
    {
        private ArrayList _ftpFileCollection = new ArrayList();

        public void AddFTPFile(FTPFile file)
        {
            _ftpFileCollection.Add(file);
        }

        public ArrayList FTPFileCollection
        {
            get { return _ftpFileCollection; }
        }
    }
}
