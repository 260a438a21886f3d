using System;
using System.Collections;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Communication.ICommunicationManager;

namespace DRAVEVIO.PCM.CP.Common.FTPClient
{
    /// <summary>
    /// FTP client for one relay, built on FTPSession. Each call names its remote folder from the
    /// relay's root ("iec61850", "Active", "Tools", "/" ...), so one session serves several folders.
    /// The security mode is kept as given; the transfer itself is the session's plain FTP.
    /// </summary>
    public class FTPClient
    {
        private IPCMNavigatorStructureObject _nso;
        private FTPSession _ftpSession;
        private SecurityMode _securityMode;
        private string _listReadyEventStatus = string.Empty;

        public FTPClient(IPCMNavigatorStructureObject nso)
        {
            _nso = nso;
        }

        /// <summary>
        /// "Completed" after a listing, "Failed" when the last listed folder could not be entered
        /// </summary>
        public string ListReadyEventStatus
        {
            get { return _listReadyEventStatus; }
        }

        public bool InitialiseFTPSession(string server, int port, string userName, string passWord, SecurityMode securityMode)
        {
            return InitialiseFTPSession(server, port, userName, passWord, securityMode, false);
        }

        /// <summary>
        /// Connects and logs in. On failure it returns false, or, when raiseConnectionException is set,
        /// throws ConnectionException (WrongPassword when the relay refused the user or password).
        /// </summary>
        public bool InitialiseFTPSession(string server, int port, string userName, string passWord, SecurityMode securityMode, bool raiseConnectionException)
        {
            Disconnect();
            _securityMode = securityMode;
            _ftpSession = new FTPSession(server, port);
            try
            {
                _ftpSession.Initialize();
            }
            catch (Exception ex)
            {
                Disconnect();
                if (raiseConnectionException)
                {
                    throw new ConnectionException(ex.Message, ConnectionException.Type.ConnectionFailed);
                }
                return false;
            }

            bool loggedIn = false;
            string reason = "FTP login failed";
            try
            {
                loggedIn = _ftpSession.LogIn(userName, passWord);
            }
            catch (Exception ex)
            {
                reason = ex.Message;
            }
            if (!loggedIn)
            {
                bool refused = _ftpSession.CurrentResponse == Enums.FTPResponses.UserNotLoggedIn;
                Disconnect();
                if (raiseConnectionException)
                {
                    throw new ConnectionException(reason, refused ? ConnectionException.Type.WrongPassword : ConnectionException.Type.ConnectionFailed);
                }
            }
            return loggedIn;
        }

        /// <summary>
        /// Gets fileName from remoteFolder into localFolder
        /// </summary>
        public bool GetFile(string fileName, string remoteFolder, string localFolder)
        {
            if (_ftpSession == null || !_ftpSession.ChangeWorkDir(FromRoot(remoteFolder)))
            {
                return false;
            }
            return _ftpSession.GetFile(fileName, localFolder);
        }

        /// <summary>
        /// Puts fileName from localFolder into remoteFolder
        /// </summary>
        public bool PutFile(string fileName, string localFolder, string remoteFolder)
        {
            if (_ftpSession == null)
            {
                return false;
            }
            return _ftpSession.PutFile(fileName, localFolder, FromRoot(remoteFolder));
        }

        /// <summary>
        /// Names of the entries in remoteFolder; empty, with ListReadyEventStatus "Failed", when the
        /// folder cannot be entered
        /// </summary>
        public ArrayList GetDirectoryFiles(string remoteFolder)
        {
            ArrayList names = new ArrayList();
            _listReadyEventStatus = "Failed";
            if (_ftpSession == null)
            {
                return names;
            }
            try
            {
                if (!_ftpSession.ChangeWorkDir(FromRoot(remoteFolder)))
                {
                    return names;
                }
            }
            catch (Exception)
            {
                // The session gives up waiting for 250 after the server's 550 (no such folder)
                if (_ftpSession.CurrentResponse == Enums.FTPResponses.ActionAborted)
                {
                    return names;
                }
                throw;
            }
            foreach (FTPFile file in _ftpSession.GetDirFileList(FromRoot(remoteFolder)))
            {
                names.Add(file.Name);
            }
            _listReadyEventStatus = "Completed";
            return names;
        }

        public void Disconnect()
        {
            if (_ftpSession != null)
            {
                try
                {
                    _ftpSession.End();
                }
                catch (Exception)
                {
                }
                _ftpSession = null;
            }
        }

        private static string FromRoot(string remoteFolder)
        {
            if (string.IsNullOrEmpty(remoteFolder))
            {
                return "/";
            }
            return remoteFolder.StartsWith("/") ? remoteFolder : "/" + remoteFolder;
        }
    }
}
