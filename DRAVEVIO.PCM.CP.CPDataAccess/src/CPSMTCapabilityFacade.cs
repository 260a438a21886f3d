using System.Data;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// This class provides the methods for reading the SMT capabilities.
    /// </summary>
    public class CPSMTCapabilityFacade : ICPSMTCapabilityFacade
    {
        #region Variables
        private IDataAccess _accessXMLData = null;
        #endregion Variables

        #region Constructor
        public CPSMTCapabilityFacade()
        {
            _accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XPathNavigatorDataAccess);
        }
        #endregion Constructor

        #region ICPSMTCapability Members
        /// <summary>
        /// Looks up the capability file name in the description file, then reads its
        /// SupportedSMTGrids tool table.
        /// </summary>
        public DataTable GetSupportedSMTGrids(string connPackLocationPath, string iedDescFilePath)
        {
            //Get the iedcapability file name from connectivity pack location.
            DataSet dataSet = null;
            string iedCapabilityFileName = string.Empty;
            string iedCapabilityFilePath = string.Empty;
            dataSet = ReadXMLFileNode(iedDescFilePath, "//ConnPack");
            iedCapabilityFileName = dataSet.Tables["Element"].Select("Name='Release.IEDCapability'")[0]["Value"].ToString();
            // Joins with "//"; Windows path APIs treat the doubled separator as one.
            iedCapabilityFilePath = connPackLocationPath + "//" + iedCapabilityFileName;
            dataSet = null;

            //Get the supported SMT grids data from iedcapability file.
            dataSet = ReadXMLFileNode(iedCapabilityFilePath, "//SupportedSMTGrids");
            // Returns null when the file has no Tool table.
            return dataSet.Tables["Tool"];
        }
        #endregion ICPSMTCapability Members

        #region Private Methods

        /// <summary>
        /// Reads the given file path based on the node name
        /// </summary>
        /// <param name="filename">Name of the xml file.</param>
        /// <param name="xPathQuery">node name to be parsed</param>
        /// <returns>DataSet object with the selected node data.</returns>
        private DataSet ReadXMLFileNode(string filename, string xPathQuery)
        {
            DataSet ds = new DataSet();
            try
            {
                _accessXMLData.OpenConnection(filename);
                ds = _accessXMLData.ExecuteSelect(xPathQuery);
                _accessXMLData.CloseConnection();

            }
            finally
            {
                // The DataSet is disposed before it is returned; its tables can still be read
                // after that.
                ds.Dispose();
            }

            return ds;
        }
        #endregion Private Methods
    }
}
