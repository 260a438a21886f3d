using System;
using System.Collections;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using System.Data;


namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{

    /// <summary>
    /// Base class for PCM600-UPV and PCM600-UPG Communication 
    /// Type: FTP
    /// </summary>
    public class FTP : ICPCommunication
    {
        #region Member Variable (s)

        private object _status;
        private FTPSession _ftpSession;

        #endregion

        #region Event(s)

        public event CommunicationCompleteHandler CommCompleted;

        #endregion

        #region Constructor(s)
        object _response = null;

        /// <summary>
        /// Default constructor implementation for FTP
        /// </summary>
        public FTP()
        {
        }

        #endregion

        #region Method(s)
        /// <summary>
        /// Function to start the FTP session
        /// </summary>
        /// <param name="NSO"></param>
        /// <returns></returns>
        public virtual bool BeginSession(Object NSO)
        {
            string Server;
            int Port;
            bool status = false;

            Server = ((DRAVEVIO.PCM.CP.Communication.DomainObjects.CPFTPObject)NSO).Server;
            Port = ((DRAVEVIO.PCM.CP.Communication.DomainObjects.CPFTPObject)NSO).Port;

            _ftpSession = new FTPSession(Server, Port);
            if (_ftpSession.Initialize())
            {
                status = true;
            }
            else
            {
                _ftpSession.End();
            }
            return status;

        }


        /// <summary>
        /// Function to log in to the SoftIED
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        public virtual void LogIn(string UserName, string Password)
        {
            _ftpSession.LogIn(UserName, Password);
        }


        /// <summary>
        /// Function to change the present working directory of the SoftIED
        /// </summary>
        /// <param name="TargetFolder"></param>
        /// <returns></returns>
        public virtual bool ChangeWorkDir(string TargetFolder)
        {
            bool bReturnStatus = false;
            bReturnStatus = _ftpSession.ChangeWorkDir(TargetFolder);
            return bReturnStatus;
        }


        /// <summary>
        /// Function to get the list of files/folders contained in the given directory
        /// </summary>
        /// <param name="SourceFolder"></param>
        /// <returns></returns>
        public virtual ArrayList GetDirFileList(string SourceFolder)
        {
            return GetDirFileList(SourceFolder, false);
        }

        public virtual ArrayList GetDirFileList(string SourceFolder,bool IsSoftIED)
        {
            // Callers get the entry names, as from NativeFTP
            ArrayList names = new ArrayList();
            foreach (FTPFile file in _ftpSession.GetDirFileList(SourceFolder, IsSoftIED))
            {
                names.Add(file.Name);
            }
            return names;
        }


        /// <summary>
        /// Function to Get a File from SoftIED
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="TargetFolder"></param>
        /// <param name="FileSize"></param>
        /// <returns></returns>
        public virtual bool GetFile(string FileName, string TargetFolder, int FileSize)
        {
            bool bReturnStatus = false;
            bReturnStatus = _ftpSession.GetFile(FileName, TargetFolder, FileSize);
            return bReturnStatus;
        }


        /// <summary>
        /// Function to Get a File
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="SourceFolder"></param>
        /// <param name="TargetFolder"></param>
        /// <param name="FileSize"></param>
        /// <returns></returns>
        public virtual bool GetFile(string FileName, string SourceFolder, string TargetFolder, int FileSize)
        {
            bool bReturnStatus = false;
            bReturnStatus = _ftpSession.GetFile(FileName, SourceFolder, TargetFolder, FileSize);
            return bReturnStatus;
        }


        /// <summary>
        /// Lists files without naming a source folder; the other overload takes the folder
        /// explicitly.
        /// </summary>
        public virtual ArrayList GetFileList()
        {
            return _ftpSession.GetFileList();
        }


        /// <summary>
        /// Function to Get the List of Files present in the SoftIED 
        /// </summary>
        /// <returns></returns>
        public virtual ArrayList GetFileList(string SourceFolder)
        {
            return _ftpSession.GetFileList(SourceFolder);
        }


        /// <summary>
        /// Function to calculate the size of a given file (web app zip)
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public virtual bool GetFileSize(string response)
        {
            bool bReturnStatus = false;
            bReturnStatus = _ftpSession.GetFileSize(response) > 0;
            return bReturnStatus;
        }


        /// <summary>
        /// Function to delete a given file present in the SoftIED
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="SourceFolder"></param>
        /// <returns></returns>
        public virtual bool DeleteFiles(string FileName, string SourceFolder)
        {
            bool bReturnStatus = false;
            bReturnStatus = _ftpSession.DeleteFiles(FileName, SourceFolder);
            return bReturnStatus;
        }


        /// <summary>
        /// Store a file in the SoftIED
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="SourceFolder"></param>
        /// <param name="TargetFolder"></param>
        /// <returns></returns>
        public virtual bool PutFile(string FileName, string SourceFolder, string TargetFolder)
        {
            bool bReturnStatus = false;
            bReturnStatus = _ftpSession.PutFile(FileName, SourceFolder, TargetFolder);
            return bReturnStatus;
        }

        /// <summary>
        /// Function to start the write job
        /// </summary>
        /// <param name="description"></param>
        /// <param name="jobControl"></param>
        public void StartWriteJob(Object[] description, Object jobControl)
        {
        }

        /// <summary>
        /// Function to start the read job
        /// </summary>
        /// <param name="description"></param>
        /// <param name="jobControl"></param>
        public void StartReadJob(Object[] description, Object jobControl)
        {
        }

        /// <summary>
        /// Function to stop the job
        /// </summary>
        public void StopJob()
        {

        }

        /// <summary>
        /// Function to skip the job
        /// </summary>
        public void SkipJob()
        {
        }

        /// <summary>
        /// Function to retry the job
        /// </summary>
        public void RetryJob()
        {
        }
        /// <summary>
        /// Function to execute the select query
        /// </summary>
        /// <param name="query">Query</param>
        /// <returns>Resultset</returns>
        public DataSet ExecuteSelect(String query)
        {
            return new DataSet();
        }

        /// <summary>
        /// The transaction methods always report success and do nothing, so callers that use
        /// transactions can run unchanged over FTP.
        /// </summary>
        public bool BeginTransaction()
        {
            return true;
        }

        public bool CommitTransaction()
        {
            return true;
        }

        public bool CancelTransaction()
        {
            return true;
        }

        public bool ExecuteQuery(String Query)
        {
            return true;
        }

        public int UpdateQuery(string query)
        {
            return 0; ;
        }

        /// <summary>
        /// Function to log out from the SoftIED
        /// </summary>
        public virtual void EndSession()
        {
            // No session to end when none was begun (the technical-key write ends it after using the new FTP client).
            _ftpSession?.End();
        }

        /// <summary>
        /// Function to raise the COMPLETION event of a job
        /// </summary>
        public void OnCommCompleted()
        {
            if (CommCompleted != null)
                throw new NotImplementedException();

        }

        public object ReadParameter(Object parameter)
        {
            return null;
        }

        /// <summary>
        /// Reads multiple parameters from the SoftIED and fills the status fields in JobControl
        /// </summary>
        public object ReadParam(Object[] parameter)
        {
            return null;
        }


        public object WriteParameter(Object parameter)
        {
            return null;
        }

        public object WriteParameter(object parameter, int delay, int retry)
        {
            throw new NotImplementedException();
        }

        #endregion



        /// <summary>
        /// Delete Rows From the 
        /// specified Table with applied filter expression.
        /// </summary>
        /// <param name="iedTableName">Table Name in IED Data Base</param>
        /// <param name="filterExpression">Filter Expression</param>
        /// <returns>Count of Number of Rows Deleted</returns>
        public int DeleteRows(string iedTableName, string filterExpression)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Select Rows From the 
        /// specified Table with applied filter expression.
        /// </summary>
        /// <param name="iedTableName">Table Name in IED Data Base</param>
        /// <param name="filterExpression">Filter Expression</param>
        /// <returns>Selected Data Table Rows</returns>
        public DataRow[] SelectRows(string iedTableName, string filterExpression)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Insert a ieDTableRow in the  
        /// specified Table.
        /// </summary>
        /// <param name="iedTableName">Table Name in IED Data Base</param>
        /// <param name="rowMemberValues">Row Members</param>
        public void InsertOneRow(string iedTableName, params object[] rowMemberValues)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Update Rows in the specified table
        /// with the applied filter Expression and new row member values
        /// </summary>
        /// <param name="iedTableName">Table Name in IED Data Base</param>
        /// <param name="filterExpression">Filter Expression</param>
        /// <param name="columnNames">Column Names</param>
        /// <param name="newRowMemberValues">New Row Member Values</param>
        public int UpdateRows(string iedTableName, string filterExpression, string[] columnNames, params object[] newRowMemberValues)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Property to query the current communication object response
        /// </summary>
        public object Response
        {
            get { return _response; }
        }


        /// <summary>
        /// Property to set the status of the current communication object
        /// </summary>
        public object Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}
