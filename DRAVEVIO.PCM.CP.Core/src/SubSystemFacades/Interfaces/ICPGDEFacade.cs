using System;
using System.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    /// <summary>
    /// Facade for the graphical display editor; the ODBC reads and writes run inside a session.
    /// </summary>
    public interface ICPGDEFacade
    {
        #region SQLGEN related methods
        /// <summary>
        /// Opens the session from an object with the given account.
        /// </summary>
        bool BeginSession(object obj, string uid, string pwd);

        /// <summary>
        /// Opens the session with a DSN version, IP address and account.
        /// </summary>
        bool BeginSession(string dsnVersion, string ip, string uid, string pwd, bool isIEDCommandSupported);

        /// <summary>
        /// Call only after BeginSession.
        /// </summary>
        bool BeginTransaction();

        /// <summary>
        /// Extracts ConfigData and FirmwareVersion from IED Description File if these fields exits
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        DataRow[] GetIEDNameVersion1(string filepath);

        /// <summary>
        /// Commits the open transaction.
        /// </summary>
        bool CommitTransaction();

        /// <summary>
        /// Closes the session.
        /// </summary>
        void EndSession();

        /// <summary>
        /// Reads page related information using ODBC method.
        /// This method doesnt have a File dependency, hence the url to the XML file isn't given as a param.
        /// </summary>
        /// <returns>DataDataset with all the page attributes fetched from the IED</returns>
        DataRow[] ReadPageAttributesUsingODBC();
        /// <summary>
        /// Reads container related information from IED using ODBC method
        /// </summary>
        /// <param name="pageId">The HEX page ID</param>
        /// <returns>DataDataset with all the page attributes fetched from the IED</returns>
        DataRow[] ReadContainerAttributesUsingODBC(string pageId);
       
        /// <summary>
        /// Reads symbol related information from IED using ODBC method
        /// </summary>
        /// <param name="containerId">The HEX page ID</param>
        /// <returns>DataDataset with all the page attributes fetched from the IED</returns>
        DataRow[] ReadSymbolAttributesUsingODBC(string containerId);
        
        /// <summary>
        /// Reads measurand - information, if any measurand symbol exists from IED using ODBC method 
        /// </summary>
        /// <param name="nodeID">The HEX page ID</param>
        /// <returns>DataDataset with all the page attributes fetched from the IED</returns>
        DataRow[] ReadMeasurandAttributesUsingODBC(string nodeId);
        
        /// <summary>
        /// Reads symbol lines information from IED using ODBC method
        /// </summary>
        /// <param name="nodeID">The HEX page ID</param>
        /// <returns>DataDataset with all the page attributes fetched from the IED</returns>
        DataRow[] ReadSymbolLineAttributesUsingODBC(string nodeId);
        
        /// <summary>
        /// Reads SLD String/Text information, if exists from IED using ODBC method 
        /// </summary>
        /// <param name="nodeID">The HEX child node ID implementing TextDescriptor data type</param>
        /// <returns>DataDataset with all the page attributes fetched from the IED</returns>
        DataRow[] ReadSldStringAttributesUsingODBC(string pageCaptionId);

        /// <summary>
        /// Reads attribute group related information from IED using ODBC method
        /// </summary>
        /// <returns>DataDataset with all the page attributes fetched from the IED</returns>
        DataRow[] ReadAttributeGroupAttributesUsingODBC();

        /// <summary>
        /// Reads SymbolLibrary related information from IED using ODBC method
        /// </summary>
        /// <param name="nodeID">The HEX child node ID implementing SymbolLibraryDescriptor data type</param>
        /// <returns>DataDataset with all the page attributes fetched from the IED</returns>
        DataRow[] ReadSymbolLibraryAttributesUsingODBC();

        /// <summary>
        /// Writes information related to Page/SLD level into the IED using the autoSQLGen generated ODBC method
        /// </summary>
        /// <param name="sldParamRow">DataRow consisting of specific SLD level attributes</param>
        void WritePageAttributesUsingODBC(long pageId, int pageType, long captionStrId);
        
        /// <summary>
        /// Writes information related to Container level into the IED using the autoSQLGen generated ODBC method
        /// </summary>
        /// <param name="contId">HEX Child node ID of type DeviceTitle or an empty string if not present</param>
        void WriteContainerAttributesUsingODBC(long contId, long pageId, long sortIdx, int xPos, int yPos, int width, int height, long captionStrId);

        /// <summary>
        /// Writes information related to Symbols into the IED using the autoSQLGen generated ODBC method
        /// </summary>
        /// <param name="nodeID">HEX Child node ID of type DeviceTitle or an empty string if not present</param>
        void WriteSymbolAttributesUsingODBC(long symId, long contId, long sortIdx, int xPos, int yPos, int symType, int symOrientation, int symSize, long labelStrId, int labelXPos, int labelYPos, long attrGrpId);

        /// <summary>
        /// Writes information related to measurand symbol into the IED using the autoSQLGen generated ODBC method
        /// </summary>
        /// <param name="measurand">DataRow consisting of specific measurand symbol atttributes</param>
        void WriteMeasurandAttributesUsingODBC(long symId, int valueXPos, int valueYPos, long formatStrId, long unitStrId, string scaleFactorStr);

        /// <summary>
        /// Writes information related to SLD symbol lines into the IED using the autoSQLGen generated ODBC method
        /// </summary>
        /// <param name="sLine">DataRow consisting of specific SLD level atttributes</param>
        void WriteSymbolLineAttributesUsingODBC(long fromSymId, int fromXPos, int fromYPos, long toSymId, int toXPos, int toYPos, int width);

        /// <summary>
        /// Writes information related to SLD symbol line string/text into the IED using the autoSQLGen generated ODBC method
        /// </summary>
        /// <param name="sldString">DataRow consisting of specific SLD level Text/String atttributes</param>
        void WriteSldStringAttributesUsingODBC(long strId, long fontId, string str);

        /// <summary>
        /// Writes information related to SLD symbol library into the IED using the autoSQLGen generated ODBC method
        /// </summary>
        /// <param name="symbol">DataRow consisting of specific SLD level SymLibraryItem attributes</param>
        void WriteSymbolLibraryAttributesUsingODBC(string objAttrOid, string dataType, string paramValue, long scaleId, long changeSemantics);

        /// <summary>
        /// Writes one attribute of an attribute group at the given index.
        /// </summary>
        void WriteAttributeGroupAttributesUsingODBC(long attrGrpId, long attrIdx, string objOid, string attrOidStr);

        #endregion

        /// <summary>
        /// Returns the single line diagram information from the file.
        /// </summary>
        DataSet GetSLDRelatedInfo(string filePath);

        /// <summary>
        /// Returns the attribute type data as a table.
        /// </summary>
        DataTable GetAttributeTypeData(string filePath);

        /// <summary>
        /// This Method reads the configuration changed time from the database with the input parameter as key
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        DateTime ReadConfigurationChangedTime(string parameter);
        /// <summary>
        /// Returns the named node from the file.
        /// </summary>
        DataSet GetDataSet(string filePath, string nodeName);

        /// <summary>
        /// Returns the file name held in the named parameter.
        /// </summary>
        string GetFileName(string filePath, string fileNameParameter);

        /// <summary>
        /// Reads the attribute groups as a table.
        /// </summary>
        DataTable ReadAttributeGroupAttributes();

        /// <summary>
        /// The communication object the facade works through.
        /// </summary>
        ICPCommunication Connection { get; set; }

        /// <summary>
        /// Cancels the open transaction.
        /// </summary>
        bool CancelTransaction();

        /*For Clear table*/
        void ClearContTab();
        /// <summary>
        /// The Clear calls empty each display table before it is rewritten.
        /// </summary>
        void ClearPageTab();
        /// <summary>
        /// Empties the measurand table.
        /// </summary>
        void ClearMeasurandTab();
        /// <summary>
        /// Empties the SLD string table.
        /// </summary>
        void ClearSldStringTab();
        /// <summary>
        /// Empties the symbol line table.
        /// </summary>
        void ClearSymLineTab();
        /// <summary>
        /// Empties the symbol table.
        /// </summary>
        void ClearSymTab();
        /// <summary>
        /// Empties the attribute group table.
        /// </summary>
        void ClearAttrGrpTab();
    }
}
