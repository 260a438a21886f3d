using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    //  Summary:
    //      Interface defines the member functions to control remote file
    //      read write operation and somestandard member functions for
    //      Database read writeoperation.
    public interface ICPCommunication
    {
        /// <summary>
        ///  The Communication Management must open the conection and Check the 
        ///      IED Type. 
        ///  The ODBC DataBase AccessAPI is used for the IED Communication. 
        ///  BeginSession and EndSession are Database Open/Close methods. 
        /// </summary> 
        bool BeginSession(object NSO);

        /// <summary>
        /// Unlike BeginSession, this returns nothing, so a failed log-in cannot be seen from the
        /// return value.
        /// </summary>
        void LogIn(string UserName, string Password);

        bool ChangeWorkDir(string TargetFolder);

        ArrayList GetDirFileList(string SourceFolder);

        /// <summary>
        /// The isSoftIED flag lets the listing differ for a soft IED.
        /// </summary>
        ArrayList GetDirFileList(string SourceFolder, bool isSoftIED);

        /// <summary>
        /// If all the bytes were transfered successfully from unit to PC, returns true else false. 
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="TargetFolder"></param>
        /// <param name="FileSize"></param>
        /// <returns></returns>
        bool GetFile(string FileName, string TargetFolder, int FileSize);

        /// <summary>
        /// This overload names the source folder explicitly, while the one above works from the
        /// current working folder.
        /// </summary>
        bool GetFile(string FileName, string SourceFolder, string TargetFolder, int FileSize);

        ArrayList GetFileList();
        ArrayList GetFileList(string SourceFolder);

        /// <summary>
        /// Takes a raw response string and reports only success, not the size itself.
        /// </summary>
        bool GetFileSize(string response);

        bool DeleteFiles(string FileName, string SourceFolder);

        /// <summary>
        //  Name              : PutFile
        //  Parameters      :
        //      FileName            - Name of the file to be transferred.
        //      SourceFolder      - Location from where the file(FileName) to be transferred
        //      TargetFolder      - Location to where the file(FileName) to be copied.
        //  Return Value    : True/False - returns true if the file have been succesfully transferred.
        /// </summary>
        bool PutFile(string FileName, string SourceFolder, string TargetFolder);

        /// <summary>
        /// Jobs run asynchronously and report through CommCompleted; StopJob, SkipJob and RetryJob
        /// steer the running job.
        /// </summary>
        void StartWriteJob(object[] description, object jobControl);

        void StartReadJob(object[] description, object jobControl);

        object ReadParameter(object parameter);

        object ReadParam(object[] parameters);

        object WriteParameter(object parameter);

        /// <summary>
        /// The delay and retry values control the read-back after writing; the other overload uses
        /// whatever defaults the implementation chooses.
        /// </summary>
        object WriteParameter(object parameter, int delay, int retry);

        void StopJob();

        void SkipJob();

        void RetryJob();

        DataSet ExecuteSelect(string query);
       
        /// <summary>
        /// Transactions only make sense between BeginSession and EndSession.
        /// </summary>
        bool BeginTransaction();
        bool CommitTransaction();
        bool CancelTransaction();
        bool ExecuteQuery(string Query);
        int UpdateQuery(string query);
        event CommunicationCompleteHandler CommCompleted;
        void EndSession();

        /// <summary>
        /// Holds the result of the last job or call.
        /// </summary>
        object Response
        {
            get;
        }

        object Status
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the number of rows deleted from the IED table that match the filter expression.
        /// </summary>
        int DeleteRows(string iedTableName, string filterExpression);

        System.Data.DataRow[] SelectRows(string iedTableName, string filterExpression);

        /// <summary>
        /// Values are given in column order, one per column of the table.
        /// </summary>
        void InsertOneRow(string iedTableName, params object[] rowMemberValues);

        /// <summary>
        /// Updates the multiple rows of an IED table given the filter expression, new values and names of the columns
        /// The filter expression can be null or empty. In such a case, all the rows and in specific columns of such rows will be updated with the new values
        /// newRowMemberValues should be an array of strings. They are the new values that will be updated for all the rows in specific columns
        /// columnNames are the names of the columns of an IED table of which the values of all rows will be updated.
        /// </summary>
        /// <param name="iedTableName"></param>
        /// <param name="filterExpression"></param>
        /// <param name="columnNames"></param>
        /// <param name="newRowMemberValues"></param>
        /// <returns></returns>
        int UpdateRows(string iedTableName, string filterExpression, string[] columnNames, params object[] newRowMemberValues);

    }
}
