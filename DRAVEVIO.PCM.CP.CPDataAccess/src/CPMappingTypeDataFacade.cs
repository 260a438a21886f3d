using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// Handler for mapping table type data access from Connectivity Pack.
    /// </summary>
    public class CPMappingTypeDataFacade : ICPMappingTypeDataFacade
    {
        #region Variables
        IDataAccess _dataAccess = null;
        #endregion Variables

        #region Constructor
        /// <summary>
        /// Constructor for initializing the objects.
        /// </summary>
        public CPMappingTypeDataFacade()
        {
            _dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XPathNavigatorDataAccess);
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Get the mapping file name of a particular IED from connectivity pack.
        /// </summary>
        /// <param name="iedDescriptionFile">IED description file path.</param>
        /// <returns>Mapping file name.</returns>
        public string GetMappingFile(string iedDescriptionFile)
        {
            DataSet dataSetHWMapping = null;
            _dataAccess.OpenConnection(iedDescriptionFile);
            dataSetHWMapping = _dataAccess.ExecuteSelect("//HWT/HWMapping");
            string mappingFileName = string.Empty;
            // No Mapping table or no rows gives an empty string.
            if (dataSetHWMapping.Tables.Contains("Mapping") && dataSetHWMapping.Tables["Mapping"].Rows.Count == 1)
            {
                mappingFileName = dataSetHWMapping.Tables["Mapping"].Rows[0]["FileName"].ToString();
            }
            else if (dataSetHWMapping.Tables.Contains("Mapping") && dataSetHWMapping.Tables["Mapping"].Rows.Count > 1)
            {
                // Select the mapping file with latest version.
                Version maxMappingFileVersion = new Version(dataSetHWMapping.Tables["Mapping"].Rows[0]["Version"].ToString());
                mappingFileName = dataSetHWMapping.Tables["Mapping"].Rows[0]["FileName"].ToString();
                foreach (DataRow dataRowMapping in dataSetHWMapping.Tables["Mapping"].Rows)
                {
                    Version mappingFileVersion = new Version(dataRowMapping["Version"].ToString());
                    if (mappingFileVersion > maxMappingFileVersion)
                    {
                        maxMappingFileVersion = mappingFileVersion;
                        mappingFileName = dataRowMapping["FileName"].ToString();
                    }
                }
            }
            _dataAccess.CloseConnection();
            return mappingFileName;
        }

        /// <summary>
        /// Get the mapping data of an IED from mapping file.
        /// </summary>
        /// <param name="mappingFile">Mapping file path.</param>
        /// <returns>Mapping data.</returns>
        public DataSet GetMappingData(string mappingFile)
        {
            DataSet dataSetMapping = null;
            _dataAccess.OpenConnection(mappingFile);
            dataSetMapping = _dataAccess.ExecuteSelect("//HWMapping");
            _dataAccess.CloseConnection();
            return dataSetMapping;
        }
        #endregion Methods
    }
}
