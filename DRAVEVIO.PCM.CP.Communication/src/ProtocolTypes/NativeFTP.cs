/*
 * Adapts the FTP base class onto an FTPNativeSolution client. BeginSession must run first: it
 * builds the client from the server and port of a CPFTPObject, and every other call except
 * ChangeWorkDir, CancelTransaction, GetFileSize and EndSession then uses that client, so calling
 * them earlier throws a NullReferenceException. LogIn only hands credentials to that client.
 * ChangeWorkDir records a folder locally, which the folderless GetFile and GetFileList overloads
 * then use as their source.
 */
using System.Collections;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.CP.Communication.DomainObjects;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    public class NativeFTP : FTP
    {
        #region Fields

        /// <summary>
        /// Starts empty, so GetFileList() or the three-argument GetFile before any ChangeWorkDir
        /// pass an empty folder to the client.
        /// </summary>
        private string _changedDirectory = string.Empty;

        private FTPNativeSolution _ftpNative;

        private object _nso;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Casts nso to CPFTPObject, so any other type throws InvalidCastException, and each call
        /// replaces the client with a fresh one.
        /// </summary>
        public override bool BeginSession(object nso)
        {
            this._nso = nso;

            this._ftpNative = new FTPNativeSolution();

            this._ftpNative.IPAddress = ((CPFTPObject) nso).Server;

            this._ftpNative.Port = ((CPFTPObject) nso).Port;

            return true;
        }

        public bool CancelTransaction()
        {
            return true;
        }

        /// <summary>
        /// No server round-trip happens, so this reports success even for a folder that does not
        /// exist.
        /// </summary>
        public override bool ChangeWorkDir(string targetFolder)
        {
            this._changedDirectory = targetFolder;

            return true;
        }

        public override bool DeleteFiles(string fileName, string sourceFolder)
        {
            return this._ftpNative.DeleteFile(fileName, sourceFolder);
        }

        public override void EndSession()
        {
            // The null check lets EndSession be called safely when BeginSession never ran.
            if (null != this._ftpNative)
            {
                this._ftpNative.AbortSession();
            }
        }

        public override System.Collections.ArrayList GetDirFileList(string sourceFolder, bool isSoftIED)
        {
            bool isDirectoryFetched = false;

            System.Collections.ArrayList directoryListCollection = new System.Collections.ArrayList();

            string[] directoryList = this._ftpNative.ListDirectory(sourceFolder, isSoftIED, out isDirectoryFetched);

            // When the listing fails, an empty list is returned instead of whatever the client
            // produced.
            if (isDirectoryFetched)
            {
                directoryListCollection.AddRange(directoryList);
            }

            return directoryListCollection;
        }

        public override System.Collections.ArrayList GetDirFileList(string sourceFolder)
        {
            return GetDirFileList(sourceFolder, false);
        }

        public override bool GetFile(string fileName, string targetFolder, int fileSize)
        {
            return this._ftpNative.GetFile(fileName, targetFolder, this._changedDirectory);
        }

        /// <summary>
        /// The client takes the file, then the target, then the source folder, so the folders are
        /// swapped relative to this signature; fileSize is not used.
        /// </summary>
        public override bool GetFile(string fileName, string sourceFolder, string targetFolder, int fileSize)
        {
            return this._ftpNative.GetFile(fileName, targetFolder, sourceFolder);
        }

        public override System.Collections.ArrayList GetFileList()
        {
            return GetDirFileList(this._changedDirectory, false);
        }

        public override System.Collections.ArrayList GetFileList(string sourceFolder)
        {
            return GetDirFileList(sourceFolder, false);
        }

        public override bool GetFileSize(string response)
        {
            return true;
        }

        public override void LogIn(string userName, string passWord)
        {
            this._ftpNative.UserName = userName;

            this._ftpNative.PassWord = passWord;
        }

        public override bool PutFile(string fileName, string sourceFolder, string targetFolder)
        {
            return this._ftpNative.PutFile(fileName, sourceFolder, targetFolder);
        }

        #endregion Methods
    }
}
