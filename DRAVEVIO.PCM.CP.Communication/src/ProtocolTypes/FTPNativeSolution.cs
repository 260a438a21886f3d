/*
 * Each transfer, delete and listing call builds _ftpSession anew through Open and tears it down
 * through AbortSession in a finally block, so no session outlives a call. IPAddress, Port,
 * UserName and PassWord must therefore be set before any call. A refused login throws from Open
 * rather than returning false. Folder arguments reach FTPSession exactly as given, with no leading
 * slash added.
 */
using System;
using System.Collections;
using DRAVEVIO.PCM.CP.Common.FTPClient;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    /// <summary>
    /// FTP client behind NativeFTP: it keeps the address and the credentials, and each call opens its
    /// own FTPSession (connect, log in, do the job, log out).
    /// </summary>
    public class FTPNativeSolution
    {
        /// <summary>
        /// Set only while a call runs; null between calls.
        /// </summary>
        private FTPSession _ftpSession;

        public string IPAddress { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        public string PassWord { get; set; }

        /// <summary>
        /// sourceFolder is on the server and targetFolder is local. An empty or null sourceFolder
        /// fetches from the folder the login lands in.
        /// </summary>
        public bool GetFile(string fileName, string targetFolder, string sourceFolder)
        {
            try
            {
                Open();
                // A refused folder change returns false, and the finally block still ends the
                // session.
                if (!string.IsNullOrEmpty(sourceFolder) && !_ftpSession.ChangeWorkDir(sourceFolder))
                {
                    return false;
                }
                return _ftpSession.GetFile(fileName, targetFolder);
            }
            finally
            {
                AbortSession();
            }
        }

        public bool PutFile(string fileName, string sourceFolder, string targetFolder)
        {
            try
            {
                Open();
                // Both folders are handed straight to FTPSession; the working folder is not
                // changed first.
                return _ftpSession.PutFile(fileName, sourceFolder, targetFolder);
            }
            finally
            {
                AbortSession();
            }
        }

        public bool DeleteFile(string fileName, string sourceFolder)
        {
            try
            {
                Open();
                return _ftpSession.DeleteFiles(fileName, sourceFolder);
            }
            finally
            {
                AbortSession();
            }
        }

        /// <summary>
        /// Names of the entries in sourceFolder; isDirectoryFetched is false when the folder could not
        /// be entered
        /// </summary>
        public string[] ListDirectory(string sourceFolder, bool isSoftIED, out bool isDirectoryFetched)
        {
            // Set before the try, so an exception from Open or the listing leaves it false.
            isDirectoryFetched = false;
            ArrayList names = new ArrayList();
            try
            {
                Open();
                if (_ftpSession.ChangeWorkDir(sourceFolder))
                {
                    // After the folder change, "." lists the new working folder.
                    foreach (FTPFile file in _ftpSession.GetDirFileList(".", isSoftIED))
                    {
                        names.Add(file.Name);
                    }
                    isDirectoryFetched = true;
                }
            }
            finally
            {
                AbortSession();
            }
            // Empty when the folder could not be entered. Exceptions propagate only after
            // AbortSession has run.
            return (string[])names.ToArray(typeof(string));
        }

        /// <summary>
        /// Clearing the field makes a second call do nothing.
        /// </summary>
        public void AbortSession()
        {
            if (_ftpSession != null)
            {
                _ftpSession.End();
                _ftpSession = null;
            }
        }

        /// <summary>
        /// Initialize connects before LogIn; a false login result is turned into an exception, so
        /// callers do not check a return value.
        /// </summary>
        private void Open()
        {
            _ftpSession = new FTPSession(IPAddress, Port);
            _ftpSession.Initialize();
            if (!_ftpSession.LogIn(UserName, PassWord))
            {
                throw new Exception("Could not establish the FTP Connection");
            }
        }
    }
}
