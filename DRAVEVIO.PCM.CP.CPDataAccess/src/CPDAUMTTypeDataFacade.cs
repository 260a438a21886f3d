using System.Data;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using System;
using DRAVEVIO.PCM.CP.Core.NodeElements;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// Handler for all the User Management type data access from connectivity pack.
    /// </summary>
    public class CPDAUMTTypeDataFacade : ICPUserMgtTypeDataFacade
    {
        #region variables
        IDataAccess _dataAccess;        
        #endregion


        /// <summary>
        /// Constructor for initializing the objects.
        /// </summary>
        public CPDAUMTTypeDataFacade()
        {
            _dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XPathNavigatorDataAccess);
        }

        #region ICPUserMgtTypeDataFacade Members

        /// <summary>
        /// Reads the given node from the xml file.
        /// </summary>
        /// <param name="fileName">Name of the xml file.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>The node data.</returns>
        public DataSet ReadXMLFile(string fileName, string nodeName)
        {
            DataSet ds = new DataSet();
            _dataAccess.OpenConnection(fileName);
            ds = _dataAccess.ExecuteSelect("//" + nodeName);
            // The connection is left open after reading.
            return ds;
        }

        /// <summary>
        /// The method reads the Users and Categories from XML file
        /// </summary>
        /// <param name="fileName">The path of the user or category xml file.</param>
        /// <returns>The parameter list.</returns>
        public DataSet ReadXMLFile(string fileName)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(fileName);
            return ds;
        }

        /// <summary>
        /// Reads one named value from the ConnPack section; a missing name throws on [0].
        /// </summary>
        public string GetFileName(string filePath, string fileNameParameter)
        {
            string ret = String.Empty;
            DataSet dSet = new DataSet();
            try
            {
                _dataAccess.OpenConnection(filePath);
                dSet = _dataAccess.ExecuteSelect("//ConnPack");
                // The parameter name is placed unescaped inside the filter's quotes.
                ret = dSet.Tables["Element"].Select("Name='" + fileNameParameter + "'")[0]["Value"].ToString();
            }
            finally
            {
                if (dSet != null)
                    dSet.Dispose();
            }
            return ret;
        }

        #endregion
    }
}
