/*
 * Holds one database table in memory for one transaction. Open reads all rows through an
 * OdbcDataAdapter whose generated commands run inside the given transaction, then sets the primary
 * key from IEDMetaData. DeleteRows, InsertOneRow and UpdateRows change only the DataTable, and
 * SelectRows returns its live rows. UpdateChanges later sends the added, modified and deleted rows
 * to the database through the adapter, while DiscardChanges drops the table and adapter instead.
 * Every row method needs Open to have loaded the table.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace DRAVEVIO.PCM.CP.Communication.ProtocolTypes
{
    class IEDDataTable
    {
        #region Private Variable(s)

        private DataTable iedDataTable = null;
        private string iedDataBaseName = string.Empty;
        private string iedDataTableName = string.Empty;

        private OdbcConnection currentODBCConnection = null;
        private OdbcTransaction currentODBCTransaction = null;

        private OdbcDataAdapter currentODBCDataAdapter = null;

        #endregion

        #region Constructor(s)

        private IEDDataTable() { }

        internal IEDDataTable(string iedDataBaseName, string iedDataTableName, OdbcConnection odbcConnection, OdbcTransaction odbcTransaction)
        {
            this.iedDataBaseName = iedDataBaseName;
            this.iedDataTableName = iedDataTableName;
            currentODBCConnection = odbcConnection;
            currentODBCTransaction = odbcTransaction;
        }

        #endregion

        #region Method(s)

        internal void Open()
        {
            DataSet iedDataSet = new DataSet();
            OdbcCommandBuilder iedODBCCommandBuilder = null;

            // Loads only once, and only when both a connection and a transaction were supplied;
            // otherwise the table stays null.
            if (currentODBCDataAdapter == null && currentODBCConnection != null && currentODBCTransaction != null)
            {
                currentODBCDataAdapter = new OdbcDataAdapter("SELECT * FROM " + iedDataTableName, currentODBCConnection);

                iedODBCCommandBuilder = new OdbcCommandBuilder(currentODBCDataAdapter);
                // With OverwriteChanges the generated UPDATE and DELETE statements find rows by
                // primary key only, not by all of their original values.
                iedODBCCommandBuilder.ConflictOption = System.Data.ConflictOption.OverwriteChanges;

                // Commands on a connection with a pending local transaction must carry that
                // transaction, so each generated command is bound to it before use.
                currentODBCDataAdapter.SelectCommand.Transaction = currentODBCTransaction;
                iedODBCCommandBuilder.GetInsertCommand().Transaction = currentODBCTransaction;
                iedODBCCommandBuilder.GetUpdateCommand().Transaction = currentODBCTransaction;
                iedODBCCommandBuilder.GetDeleteCommand().Transaction = currentODBCTransaction;

                currentODBCDataAdapter.Fill(iedDataSet, iedDataTableName);
                // The table lives in iedDataSet, which UpdateChanges reaches again through
                // DataTable.DataSet.
                iedDataTable = iedDataSet.Tables[iedDataTableName];
                GetTableMetaDataInfo();
            }
        }

        internal void DiscardChanges()
        {
            if (iedDataTable != null)
            {
                iedDataTable.Dispose();
                iedDataTable = null;
            }

            if (currentODBCDataAdapter != null)
            {
                currentODBCDataAdapter.Dispose();
                currentODBCDataAdapter = null;
            }
        }

        internal void UpdateChanges()
        {
            // GetChanges hands the adapter a copy holding only the changed rows. The cached table
            // keeps its row states, and IEDDataBase drops the cache after the commit.
            if (iedDataTable.DataSet.HasChanges(DataRowState.Added | DataRowState.Modified | DataRowState.Deleted))
            {
                currentODBCDataAdapter.Update(iedDataTable.GetChanges(DataRowState.Added | DataRowState.Modified | DataRowState.Deleted));
            }
        }

        /// <summary>
        /// Matched rows are marked with DataRow.Delete: rows added in this transaction are removed
        /// outright, and the others stay as Deleted until UpdateChanges. Select skips rows that are
        /// already deleted, so with 5 rows and a filter matching 2 the result is 2, and the same
        /// call again returns 0.
        /// </summary>
        internal int DeleteRows(string filterExpression)
        {
            DataRow[] selectedRows = new DataRow[0];
            int rowCount = 0;

            if (string.IsNullOrEmpty(filterExpression))
            {
                selectedRows = iedDataTable.Select();
                rowCount = selectedRows.Length;
                foreach (DataRow selectedRow in selectedRows)
                {
                    selectedRow.Delete();
                }
            }
            else
            {
                selectedRows = iedDataTable.Select(filterExpression);
                rowCount = selectedRows.Length;
                foreach (DataRow selectedRow in selectedRows)
                {
                    selectedRow.Delete();
                }
            }
            return rowCount;
        }

        /// <summary>
        /// A null or empty filter returns all current rows. The filter is a DataTable.Select
        /// expression applied in memory, not SQL sent to the database.
        /// </summary>
        internal DataRow[] SelectRows(string filterExpression)
        {
            DataRow[] selectedRows = null;
            DataTable tmpTable = null;

            tmpTable = iedDataTable;
            if (string.IsNullOrEmpty(filterExpression))
            {
                selectedRows = tmpTable.Select();
            }
            else
            {
                selectedRows = tmpTable.Select(filterExpression);
            }

            return selectedRows;
        }

        internal void InsertOneRow(params object[] rowMemberValues)
        {
            try
            {
                // For a 3-column table given (1, "a"), this throws "Number of Row Member Values
                // (2) is not Matching with Number of Columns (3)". A row whose primary-key values
                // already exist makes DataTable throw a constraint error on Add.
                if (rowMemberValues.Length == iedDataTable.Columns.Count)
                {
                    DataColumn iedDataTableColumn = null;
                    DataRow newDataRow = iedDataTable.NewRow();

                    for (int columnCounter = 0; columnCounter < iedDataTable.Columns.Count; columnCounter++)
                    {
                        iedDataTableColumn = iedDataTable.Columns[columnCounter];
                        newDataRow[columnCounter] = rowMemberValues[columnCounter];
                    }

                    iedDataTable.Rows.Add(newDataRow);
                }
                else
                {
                    throw new Exception("Number of Row Member Values (" + rowMemberValues.Length + ") is not Matching with Number of Columns (" + iedDataTable.Columns.Count + ")");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Values pair with columnNames by index: with {"A","B"} and {1, 2}, every matched row gets
        /// A=1 and B=2. An unknown column name throws from the DataRow indexer.
        /// </summary>
        internal int UpdateRows(string filterExpression, string[] columnNames, params object[] newRowMemberValues)
        {
            DataRow[] selectedRows = null;
            int columnNameCount = columnNames.Length;

            if (columnNameCount == newRowMemberValues.Length)
            {
                if (string.IsNullOrEmpty(filterExpression))
                {
                    selectedRows = iedDataTable.Select();
                }
                else
                {
                    selectedRows = iedDataTable.Select(filterExpression);
                }

                DataColumn iedDataTableColumn = null;

                foreach (DataRow selectedRow in selectedRows)
                {
                    for (int columnCounter = 0; columnCounter < columnNameCount; columnCounter++)
                    {
                        iedDataTableColumn = iedDataTable.Columns[columnNames[columnCounter]];
                        selectedRow[columnNames[columnCounter]] = newRowMemberValues[columnCounter];
                    }
                }
            }
            else
            {
                throw new Exception("Number of Row Member Values (" + newRowMemberValues.Length + ") is not Matching with Number of ColumnNames (" + columnNameCount + ")");
            }

            return selectedRows.Length;
        }

        internal string Name
        {
            get { return iedDataTableName; }
        }

        #endregion

        #region Private Method(s)

        /// <summary>
        /// Setting PrimaryKey after Fill requires the loaded rows to be unique in those columns.
        /// Tables with no entry in IEDMetaData are left without a primary key.
        /// </summary>
        private void GetTableMetaDataInfo()
        {
            int columnCount = iedDataTable.Columns.Count;
            for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
            {
                DataColumn tmpColumn = iedDataTable.Columns[columnIndex];
            }

            string[] pKeyColumnNames = IEDMetaData.GetPKeyColumnNames(iedDataBaseName, iedDataTableName);

            int pKeyLength = pKeyColumnNames.Length;

            if (pKeyLength > 0)
            {
                DataColumn[] pKeyColumns = new DataColumn[pKeyLength];
                for (int i = 0; i < pKeyLength; i++)
                {
                    pKeyColumns[i] = iedDataTable.Columns[pKeyColumnNames[i].ToString()];
                }
                iedDataTable.PrimaryKey = pKeyColumns;
            }
        }

        #endregion
    }
}
