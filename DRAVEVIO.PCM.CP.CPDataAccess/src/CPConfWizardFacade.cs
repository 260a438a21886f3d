namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    using System;
    using Core.Enums;
    using Core.Interfaces;
    using Communication;
    using DataAccess;
    using System.Data;
    using System.IO;
    using Core.SubSystemFacades.Interfaces;
    using System.Collections.Generic;
    using Core.Classes;

    /// <summary>
    /// PURPOSE: Provides IED Configuration Wizard Facade 
    /// FILE NAME: CPConfWizardFacade.cs
    /// </summary>
    public class CPConfWizardFacade : ICPConfigWizardFacade
    {
        #region Attributes

        /// <summary>
        /// CpCommunication instance
        /// </summary>
        private ICPCommunication cpCommunication;

        /// <summary>
        /// Connect string
        /// </summary>
        private string connectString;

        /// <summary>
        /// CP Communication through autosqlgen
        /// </summary>
        private ICPCommunication cpCommunicationAutoSQL;

        /// <summary>
        /// access to data
        /// </summary>
        private IDataAccess accessXMLData = null;

        /// <summary>
        /// Code Details attribute
        /// </summary>
        private DataSet codeDetails = new DataSet();

        /// <summary>
        /// All Variants attribute
        /// </summary>
        private DataSet allVarientSet = new DataSet();

        /// <summary>
        /// CodeRules attribute
        /// </summary>
        private DataSet allCodeDetailsSet = new DataSet();

        /// <summary>
        /// Communication SPA
        /// </summary>
        private ICPCommunication communicationViaSPA = null;

        /// <summary>
        /// CP Data Access Helper
        /// </summary>
        private CPDataAccessHelper cpDAHelper = null;

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CPConfWizardFacade" /> class.
        /// </summary>
        public CPConfWizardFacade()
        {
            ICPCommunicationFactory factoryCommunication = new CPCommunicationFactory();

            // All XML reads in this class share this one object, so each read reopens it on the
            // file it is given.
            accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
            //For All Read Write Operation
            cpCommunication = factoryCommunication.GetPCMCPCommunication(ProtocolEnum.ODBC);
            // Sessions, transactions and parameter selects in this class all go through the
            // auto-SQL channel; the ODBC channel is created but never used here.
            cpCommunicationAutoSQL = factoryCommunication.GetPCMCPCommunication(ProtocolEnum.AUTOSQLGEN);

            cpDAHelper = new CPDataAccessHelper();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Begins the session.
        /// </summary>
        /// <param name="obj">object</param>
        /// <param name="uid">uid for credentials</param>
        /// <param name="pwd">pwd for credentials</param>
        /// <returns>
        /// Status of the session
        /// </returns>
        /// <exception cref="System.Exception">thrown if obsolete method is called</exception>
        public bool BeginSession(object obj, string uid, string pwd)
        {
            // This overload always throws; callers must use the overload that takes a DSN version
            // and address.
            throw new Exception("obsolete methid call ");
        }

        /// <summary>
        /// Begin Session  
        /// </summary>
        /// <param name="dsnVersion">dsn version</param>
        /// <param name="ip">ip</param>
        /// <param name="uid">uid</param>
        /// <param name="pwd">pwd</param>
        /// <param name="isIEDCommandSupported">true to check whether IED Command is supported</param>
        /// <returns>
        /// true id open session is successful, false if not
        /// </returns>
        public bool BeginSession(string dsnVersion,string ip, string uid, string pwd, bool isIEDCommandSupported)
        {
            bool isSuccessful = false;
            try
            {                
                // The connect string is kept in a field, and the next call overwrites it.
                connectString = cpDAHelper.BuildDSNConnectString(dsnVersion, ip, "vardata", uid, pwd, isIEDCommandSupported);
                if (cpCommunicationAutoSQL.BeginSession(connectString))
                {
                    isSuccessful = true;
                }
                else
                    isSuccessful = false;
            }
            catch (Exception)
            {
                isSuccessful = false;
                throw;
            }
            return isSuccessful;
        }

        /// <summary>
        /// Method to Cancel IED communication
        /// </summary>
        public void CancelTransaction()
        {
            try
            {
                if (null != cpCommunicationAutoSQL)
                {
                    // With no auto-SQL channel, nothing is cancelled and no error is raised.
                    cpCommunicationAutoSQL.CancelTransaction();                   
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// End Session
        /// </summary>
        /// <returns>true if IED session is ended, else false</returns>
        public bool EndSession()
        {
            bool isSuccessful = false;
            try
            {               
                // Returns false without throwing when there is no auto-SQL channel.
                if (null != cpCommunicationAutoSQL)
                {
                    cpCommunicationAutoSQL.EndSession();
                    isSuccessful = true;
                }
            }
            catch (Exception)
            {
                isSuccessful = false;
                throw;
            }
            return isSuccessful;
        }

        /// <summary>
        /// Method to Get Installed HW slot
        /// </summary>
        /// <param name="hwcfgOid">Hardware Configuration Object ID</param>
        /// <returns>Parameter value of the given object ID</returns>
        public string GetInstalledHWInfo(string hwcfgOid)
        {
            DataRow[] rows = null;
            // Throws IndexOutOfRangeException when no row matches the object ID; only the first
            // match is used.
            rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid='" + EscapeQuotes(hwcfgOid) + "'");
            return rows[0]["ParamValue"].ToString();
        }

        /// <summary>
        /// Method to get IED Name and Version by reading the IED Description File
        /// </summary>
        /// <param name="iedDescFile">IED Description File Path</param>
        /// <returns>Data Row</returns>
        public DataRow[] GetIEDNameVersion(string iedDescFile)
        {
            DataRow[] rows = null;
            try
            {
                DataSet iedDescriptorDataSet = null;
                string iedName = string.Empty;
                string iedVer = string.Empty;
                string iedRevision = string.Empty;

                // The Element rows under ConnPack map logical names to device object IDs; each
                // Select()[0] throws if that name is missing.
                iedDescriptorDataSet = ReadXMLFileNode(iedDescFile, "//ConnPack");
                
                iedName = iedDescriptorDataSet.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();
                iedVer = iedDescriptorDataSet.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();
                iedRevision = iedDescriptorDataSet.Tables["Element"].Select("Name='IED.Revision'")[0]["Value"].ToString();
                // The three IDs are given in the order version, name, revision, but the returned
                // rows have no guaranteed order, so callers must match them by ObjAttrOid.
                rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid in ('" +
                    EscapeQuotes(iedVer) + "', '" +
                    EscapeQuotes(iedName) + "','" +
                    EscapeQuotes(iedRevision) + "')");
            }
            catch (NullReferenceException)
            {
                throw;
            }
            return rows;
        }

        /// <summary>
        /// Method to Get  IED HardWare Configuration
        /// </summary>
        /// <returns>HardWare Configuration <c> DataRow </c></returns>
        public DataRow[] GetHWConfiguration()
        {
            DataRow[] rows = null;
            // ParamValue is compared as a string, so ">= '1'" is lexical, not numeric: "10" passes
            // and "0" fails.
            rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid LIKE '%HWCFG%' AND "
            + "ObjAttrOid LIKE '%FSEL%' AND " +
            "ParamValue >= '1' ");
          
            // An empty result makes rows[0] throw. The two columns are added to the shared table,
            // so every row gets them.
            if (!rows[0].Table.Columns.Contains("SlotName"))
                rows[0].Table.Columns.Add("SlotName");
            if (!rows[0].Table.Columns.Contains("InstanceNumber"))
                rows[0].Table.Columns.Add("InstanceNumber");

            foreach (DataRow row in rows)
            {
                string oid = row["ObjAttrOid"].ToString();
                // Each selector ID maps to a sibling ID: replacing FSEL with PARAM gives the slot
                // name entry.
                string oidHW = oid.Replace("FSEL", "PARAM");
                // The link ID is built from the selected value, e.g. a row "X.FSEL.0.Value" with
                // value 2 gives "X.CFG.2.LINK".
                string oidLnk = oid.Replace("FSEL.0.Value", "CFG." + row["ParamValue"] + ".LINK");
               
                row["SlotName"] = this.GetInstalledHWInfo(oidHW);
                // The link value needs at least three dot-separated parts, since the instance
                // number is taken as the third one.
                row["InstanceNumber"] = this.GetInstalledHWInfo(oidLnk).Split('.')[2].ToString();
            }
            return rows;
        }


        /// <summary>
        /// Method to get software Configuration
        /// </summary>
        /// <returns>Software Configuration <c> DataRow </c></returns>
        public DataRow[] GetSWConfiguration()
        {
            DataRow[] rows = null;
            rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid LIKE '%Sys.FLAGS%' AND " +
            "ObjAttrOid LIKE '%PARAM%' AND " +
            "ParamValue ='1'");
            return rows;
        }

        /// <summary>
        /// Gets the housing information.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Housing Information of IED <see cref="DataRow"/></returns>
        public DataRow[] GetHousingInformation(String filePath)
        {
            DataRow[] rows = null;
            DataSet housingnode = this.GetInnerXML(filePath, "OrderOptions//Housing");
            // Only the first Flag under Housing is used; a missing Flag table or row throws.
            string housingflag = housingnode.Tables["Flag"].Rows[0]["Name"].ToString();
            // Only rows where the housing flag is set are returned; ">= '1'" is a string
            // comparison.
            rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeQuotes(housingflag) + "' AND " +
               "ParamValue >= '1' ");
            return rows;
        }

        /// <summary>
        /// Gets the display information.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>Display Information of IED <see cref="DataRow"/></returns>
        public DataRow[] GetDisplayInformation(string filePath)
        {
            DataRow[] rows = null;
            DataSet displaynode = this.GetInnerXML(filePath, "OrderOptions//Display");
            // Only the first Flag under Display is used; a missing Flag table or row throws.
            string displayflag = displaynode.Tables["Flag"].Rows[0]["Name"].ToString();

            rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid = '" +
            EscapeQuotes(displayflag) + "' AND ParamValue >= '1'");

            return rows;
        }
        /// <summary>
        /// Function to Get IED SerialNumber
        /// </summary>
        /// <param name="iedDescFile">IED Description File Path</param>
        /// <returns>Return IED SerialNumber</returns>
        public string GetIEDSerialNumber(string iedDescFile)
        {
            DataRow[] rows = null;
            DataSet iedDescriptorDataSet = null;
            string iedSerialNum = string.Empty;
            try
            {

                string iedSerialOID = string.Empty;

                iedDescriptorDataSet = ReadXMLFileNode(iedDescFile, "//ConnPack");
                // A missing serial-number entry, or no matching device row, gives an empty string
                // instead of an exception.
                if (iedDescriptorDataSet.Tables["Element"].Select("Name='IED.SerialNumber'").Length > 0)
                {
                    iedSerialOID = iedDescriptorDataSet.Tables["Element"].Select("Name='IED.SerialNumber'")[0]["Value"].ToString();
                    rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid='" + EscapeQuotes(iedSerialOID) + "'");
                    if (rows.Length > 0)
                    {
                        iedSerialNum = rows[0]["ParamValue"].ToString();
                        Log.Write("Serial Number read from IED is : " + iedSerialNum, SeverityLevel.Data);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                // "throw ex" resets the stack trace to this line; the exception is already logged
                // above.
                throw ex;
            }
            finally
            {
                // The DataSet is disposed even when the lookup fails.
                if (null != iedDescriptorDataSet)
                {
                    iedDescriptorDataSet.Dispose();
                    iedDescriptorDataSet = null;
                }
            }
            return iedSerialNum;
        }

        
        /// <summary>
        /// Function to Get IED FirmwareVersion
        /// </summary>
        /// <param name="iedDescFile">IED Description File Path</param>
        /// <returns>Return IED FirmwareVersion</returns>
        public string GetIEDFirmwareVersion(string iedDescFile)
        {
            DataRow[] rows = null;
            DataSet iedDescriptorDataSet = null;
            string iedFirmwareVersion = string.Empty;
            try
            {

                string iedFirmwareVersionOID = string.Empty;

                iedDescriptorDataSet = ReadXMLFileNode(iedDescFile, "//ConnPack");
                // Like the serial-number lookup, a missing entry or device row yields an empty
                // string.
                if (iedDescriptorDataSet.Tables["Element"].Select("Name='IED.FirmwareVersion'").Length > 0)
                {
                    iedFirmwareVersionOID = iedDescriptorDataSet.Tables["Element"].Select("Name='IED.FirmwareVersion'")[0]["Value"].ToString();
                    rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid='" + EscapeQuotes(iedFirmwareVersionOID) + "'");
                    if (rows.Length > 0)
                    {
                        iedFirmwareVersion = rows[0]["ParamValue"].ToString();
                        Log.Write("Firmware Version read from IED is : " + iedFirmwareVersion, SeverityLevel.Data);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                throw ex;
            }
            finally
            {
                if (null != iedDescriptorDataSet)
                {
                    iedDescriptorDataSet.Dispose();
                    iedDescriptorDataSet = null;
                }
            }
            return iedFirmwareVersion;
        }

        /// <summary>
        /// method to Get Order Options from IED Description file
        /// </summary>
        /// <param name="filePath"> IED Description XML file path</param>
        /// <returns>return hardware and type of the IED</returns>
        public DataSet GetOrderOptions(string filePath)
        {
            // This new DataSet is replaced by the result of GetInnerXML and never used.
            DataSet querySet = new DataSet();
           
            string varList = string.Empty;
           
            try
            {
                varList = "OrderOptions";
                querySet = this.GetInnerXML(filePath, varList);
                
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            return querySet;
        }

        /// <summary>
        /// Get the task data set and the code  
        /// </summary>
        /// <param name="filePath">IED Description File path</param>
        /// <returns> Dataset containing Task and Code</returns>
        public DataSet GetTypeDataSetAndCode(string filePath)
        {
            DataSet querySet = null;
            string varList = string.Empty;
            try
            {
                varList = "VarientList//Hardwares";

                querySet = GetInnerXML(filePath, varList);                
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            return querySet;
        }

        /// <summary>
        /// Method to Get the Data for a Given File NAme Parameter
        /// </summary>
        /// <param name="filePath">IED Description File Path</param> 
        /// <param name="fileNameParameter">File Name Parameter</param> 
        /// <returns> File Name for the Given File Name Parameter</returns>
        public string GetFileName(string filePath, string fileNameParameter)
        {
            String fileDetails = String.Empty;
            DataSet fileDataSet = new DataSet();
            try
            {
                // The connection opened here is not closed, unlike in ReadXMLFileNode.
                accessXMLData.OpenConnection(filePath);
               
                fileDataSet = accessXMLData.ExecuteSelect("//ConnPack");
                // Quotes are doubled so the parameter name cannot end the filter literal; a name
                // that is not found throws.
                fileDetails = fileDataSet.Tables["Element"].Select("Name='" + EscapeQuotes(fileNameParameter) + "'")[0]["Value"].ToString();
            }
            finally
            {
                if (null != fileDataSet)
                {
                    fileDataSet.Dispose();
                }                
            }
            return fileDetails;
        }

        /// <summary>
        /// Method to GetHousingFromXML
        /// </summary>
        /// <param name="filePath">IED Description File Path</param>
        /// <returns>dataTable containing housing information</returns>
        public DataTable GetHousingFromXML(string filePath)
        {
            DataSet querySet = null;
            DataTable querySetTable = null;
            string varList = string.Empty;
            try
            {
                varList = "HWT//HWConfig//HousingVariants";

                querySet = GetInnerXML(filePath, varList);
                // Any failure, including a missing file, is replaced by one generic message and
                // the original exception is lost.
                querySetTable = querySet.Tables["HousingVariant"];
            }
            catch
            {
                // The original exception is not kept as an inner exception.
                throw new Exception(filePath + " does not have correct Housing Information");
            }
            return querySetTable;
        }

        /// <summary>
        /// Method to GetDisplayFromXML
        /// </summary>
        /// <param name="filePath">IED Description File Path</param>
        /// <returns>dataTable containing Display information</returns>
        public DataTable GetDisplayFromXML(string filePath)
        {
            DataSet querySet = null;
            DataTable querySetDisplay = null;
            string varList = string.Empty;

            try
            {
                varList = "DisplayTypes";
                querySet = GetInnerXML(filePath, varList);
                querySetDisplay = querySet.Tables["DisplayType"];
            }
            catch
            {
                throw new Exception(filePath + " does not have correct Display Information");
            }
            return querySetDisplay;
        }

        /// <summary>
        /// Method to Get FTP Data
        /// </summary>
        /// <param name="filePath">IED Description File Path</param>
        /// <returns>return FTP Details</returns>
        public DataSet GetFTPData(string filePath)
        {
            return GetInnerXML(filePath, "FTP");
        }

        /// <summary>
        /// Method to Get IED Description Config Data.
        /// </summary>
        /// <param name="fileName">The ConnPack File Name</param>
        /// <returns>The Description Config Data</returns>
        public DataSet GetConnPackConfig(string fileName)
        {
            DataSet querySet = null;
            string varList = string.Empty;
            varList = "ConnPack";
            querySet = GetInnerXML(fileName, varList);
            return querySet;
        }

        /// <summary>
        /// Method to Get the Code Rules
        /// </summary>
        /// <param name="filePath">IED Description File Path</param>
        /// <returns>Return the Code Rules</returns>
        public DataSet GetCodeRules(string filePath)
        {
            string varList = string.Empty;
           
            try
            {
                // Get code rules from the IED description file
                varList = "VarientList//CodeRules";
                // The result is stored in the shared allVarientSet field, so a later GetOrderCode
                // call overwrites it.
                allVarientSet = GetInnerXML(filePath, varList);
            }
            catch (FileNotFoundException)
            {
                throw;
            }

            return allVarientSet;
        }

        /// <summary>
        /// Method to read parameter from IED.
        /// </summary>
        /// <param name="nso"> Ied encrypted appID</param>
        /// <param name="parm"> Parameter of IED to be read</param>
        /// <returns>parameter value read</returns>
        public object ReadParam(object nso, object parm)
        {
            object paramVal = null;
            // A new SPA channel is created for every call, and its session is opened and ended
            // around a single read.
            communicationViaSPA = new CPCommunicationFactory().GetPCMCPCommunication(ProtocolEnum.SPA);
            communicationViaSPA.BeginSession(nso);
            paramVal = communicationViaSPA.ReadParameter(parm);
            // EndSession is skipped if ReadParameter throws.
            communicationViaSPA.EndSession();
            return paramVal;
        }
        
        /// <summary>
        /// Method to Begin Transaction
        /// </summary>
        /// <returns>true if transaction began</returns>
        public bool BeginTransaction()
        {
            return cpCommunicationAutoSQL.BeginTransaction();
        }

        /// <summary>
        /// Method to Commit Transaction
        /// </summary>
        /// <returns>true if transaction commited</returns>
        public bool CommitTransaction()
        {
            return cpCommunicationAutoSQL.CommitTransaction();
        }

        /// <summary>
        /// Method to Get Order Code
        /// </summary>
        /// <param name="filePath">IED Description File Path</param>
        /// <returns>return Order Code in string</returns>
        public string GetOrderCode(string filePath)
        {
            string varList = string.Empty;
            DataRow[] result = null;
            try
            {
                varList = "VarientList//OrderOptions";
                allVarientSet = GetInnerXML(filePath, varList);
                // An OrderCode table with no rows makes result[0] throw at the return.
                result = allVarientSet.Tables["OrderCode"].Select();
                
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            return result[0]["Name"].ToString();
        }

        /// <summary> 
        /// Get order code from the IED 
        /// </summary> 
        /// <param name="parameter">paramater name</param> 
        /// <returns>order code from IED</returns> 
        public string GetOrderCodeFromIED(string parameter)
        {
            string orderCode = string.Empty;

            try
            {
                DataRow[] result = null;
                result = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid = '" + EscapeQuotes(parameter) + "'");
                // Zero or several matches both give an empty string, as does any exception below.
                if (result.Length == 1)
                {
                    orderCode = result[0]["ParamValue"].ToString();
                }
            }
            catch
            {                
                orderCode = string.Empty;
            }
            return orderCode;
        }

        /// <summary>
        /// filename for IED description file 
        /// </summary> 
        /// <param name="iedDescriptionFile">IED Description File path</param> 
        /// <returns>filename for IED description file </returns>
        public string GetIEDBitmapFile(string iedDescriptionFile)
        {
            DataSet querySet = this.GetInnerXML(iedDescriptionFile, "IEDDescription//IEDType");
            // Uses the first DeviceType row; a missing table or row throws.
            return querySet.Tables["DeviceType"].Rows[0]["IedBitmap"].ToString();
        }

        /// <summary>
        /// Function to Get Property
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <param name="propertyName">Property Name</param>
        /// <returns>return Property Details</returns>
        public string GetProperty(string filePath, string propertyName)
        {
            String propertyDetails = String.Empty;
            DataSet objectDataSet = new DataSet();
            try
            {
                objectDataSet = this.GetInnerXML(filePath, "ObjectTypes");

                // A property that is not a column gives an empty string; a missing ObjectType
                // table throws.
                if (objectDataSet.Tables["ObjectType"].Columns.Contains(propertyName))
                {
                    propertyDetails = objectDataSet.Tables["ObjectType"].Rows[0][propertyName].ToString();
                }
            }
            finally
            {
                if (null != objectDataSet)
                {
                    objectDataSet.Dispose();
                }
            }
            return propertyDetails;
        }

        /// <summary>
        /// Method to GetFBTypeIds from ied description file
        /// </summary>
        /// <param name="iedDescriptionFilePath">IED Description File Path</param>
        /// <returns>Dictionary with function block name and typeId as key, value pairs</returns>
        public Dictionary<String, String> GetFBTypeIds(string iedDescriptionFilePath)
        {
            Dictionary<string, string> dictFBNameAndType = null;
            try
            {                                                
                accessXMLData.OpenConnection(iedDescriptionFilePath);
                DataSet dSet = accessXMLData.ExecuteSelect("//ACT//FBList");
                // Returns null, not an empty dictionary, when the file has no FBName entries.
                if (dSet.Tables.Contains("FBName"))
                {
                    dictFBNameAndType = new Dictionary<string, string>();
                    foreach (DataRow drFBName in dSet.Tables["FBName"].Rows)
                    {
                        // On duplicate names the first TypeId is kept and later ones are only
                        // logged.
                        if (!dictFBNameAndType.ContainsKey(drFBName["Name"].ToString()))
                        {
                            dictFBNameAndType.Add(drFBName["Name"].ToString(), drFBName["TypeId"].ToString());
                        }
                        else
                        {
                            Log.Write("The function block" + drFBName["Name"].ToString() + "exists multiple times in ied description file", SeverityLevel.Warning);
                        }
                    }
                }
            }
            catch(Exception)
            {
                throw;
            }
            finally
            {
                // The shared XML connection is always closed here, even after an exception.
                if (null != accessXMLData)
                {
                    accessXMLData.CloseConnection();
                }
            }
            return dictFBNameAndType;
        }
        /// <summary>
        /// Method to read tech key parameter from IED.
        /// </summary>
        /// <param name="iedDescFilePath">IED Descriptione file path</param>
        /// <param name="defaultTechKey">Ref default key to be updated in this method</param>
        /// <returns>parameter value read</returns>
        public string ReadTechKeyValueFromIED(string iedDescFilePath, ref string defaultTechKey)
        {
            DataSet iedDescriptorDataSet = null;
            string paramValue = string.Empty;
            string techKeyOID = string.Empty;

            // Both lookups throw if the description file lacks the technical key entries.
            iedDescriptorDataSet = GetInnerXML(iedDescFilePath, "ConnPack");
            techKeyOID = iedDescriptorDataSet.Tables["Element"].Select("Name='IED.TechnicalKey'")[0]["Value"].ToString();
            defaultTechKey = iedDescriptorDataSet.Tables["Element"].Select("Name='IED.DefaultTechnicalKey'")[0]["Value"].ToString();

            //read IED.TechnicalKey here
            DataRow[] rows = cpCommunicationAutoSQL.SelectRows("ObjParams", "");
            // Tables with a Name column are queried by Name and Value, otherwise by ObjAttrOid and
            // ParamValue. An empty table makes rows[0] throw.
            if (rows[0].Table.Columns.Contains("Name"))
                paramValue = cpCommunicationAutoSQL.SelectRows("ObjParams", "Name='"
            + EscapeQuotes(techKeyOID) + "'")[0]["Value"].ToString();
            else
                paramValue = cpCommunicationAutoSQL.SelectRows("ObjParams", "ObjAttrOid='"
            + EscapeQuotes(techKeyOID) + "'")[0]["ParamValue"].ToString();
            return paramValue;
        }

        /// <summary>
        /// Method to Get the Data Set from Node
        /// </summary>
        /// <param name="filePath">IED Description File Path</param>
        /// <param name="nodeName">Node name from IED Description File</param>
        /// <returns>DataSet</returns>
        public DataSet GetInnerXML(string filePath, string nodeName)
        {
            DataSet dataSet = new DataSet();
            // The connection stays open after the select, and the next OpenConnection call
            // retargets it.
            accessXMLData.OpenConnection(filePath);
            dataSet = accessXMLData.ExecuteSelect("//" + nodeName);
            return dataSet;
        }

        /// <summary>
        /// Function to read the nodes selected by an XPath query from the XML document
        /// </summary>
        /// <param name="filename">XML file path</param>
        /// <param name="xPathQuery">XPath query</param>
        /// <returns>DataSet</returns>
        private DataSet ReadXMLFileNode(string filename, string xPathQuery)
        {
            //Declare local variables of methods
            DataSet dataSet = new DataSet();
            accessXMLData.OpenConnection(filename);
            dataSet = accessXMLData.ExecuteSelect(xPathQuery);
            // Unlike GetInnerXML, this closes the shared connection, so an exception in the select
            // leaves it open.
            accessXMLData.CloseConnection();
            return dataSet;
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside a quoted filter literal
        /// </summary>
        /// <param name="value">Value to escape</param>
        /// <returns>Escaped value</returns>
        private static string EscapeQuotes(string value)
        {
            // A null value is returned as null, so the filter string then contains an empty
            // literal.
            return null == value ? value : value.Replace("'", "''");
        }
        #endregion Methods

        #region Properties
        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        public ICPCommunication Connection
        {
            get { return cpCommunicationAutoSQL; }
            set { cpCommunicationAutoSQL = value; }
        }

       #endregion Properties
    }
}
