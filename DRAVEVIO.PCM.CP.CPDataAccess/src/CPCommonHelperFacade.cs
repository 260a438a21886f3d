/*
 * Reads identity and configuration values from a connected IED and extracts connectivity package
 * archives. For each IED value, the ConnPack section of an IED description XML file is read
 * through the XML data access object. That gives the object id of a parameter, which is then
 * looked up in the ObjParams table through the communication object the caller assigns. Each read
 * branches on the runtime type name of that communication object: the VDIDProtocol type gets a SQL
 * text query and any other type gets a SelectRows filter. CommunicationObject must be set before
 * any IED read, and the XML access object is opened and closed around each read. Zip extraction
 * writes entries into the archive's own folder, stops with an exception on entries that resolve
 * outside it, and deletes the archive once every entry is written.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Data;
using System.IO;

using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Interfaces;

using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// CP Common Helper Facade Layer
    /// </summary>
    public class CPCommonHelperFacade : ICPCommonHelperFacade
    {

        /// <summary>
        /// Created once in the constructor and shared by ReadXMLFileNode and GetConnPackAttribute,
        /// which each run an open, select, close sequence on this single object.
        /// </summary>
        private IDataAccess _accessXMLData = null;
        /// <summary>
        /// Stays null until CommunicationObject is assigned; every IED read dereferences it, so
        /// calling one first ends in a NullReferenceException.
        /// </summary>
        private ICPCommunication _communicationObject = null;

        public CPCommonHelperFacade()
        {
            _accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
        }

        /// <summary>
        /// The runtime type name of the assigned object, not a setting, decides which query form
        /// each read uses.
        /// </summary>
        public ICPCommunication CommunicationObject
        {
            set
            {
                _communicationObject = value;
            }
            get
            {
                return _communicationObject;
            }
        }

        /// <summary>
        /// Reads the IED Name, Version and Technical Key tags from the IED Description file using XPath query
        /// extracts the corresponding values from IED using the connection type
        /// compares the values and returns status as boolean
        /// throws exception if the name, version or technical key mismatch
        /// </summary>
        /// <param name="iedDescFilePath"></param>
        public bool CheckIEDNameVerRevTechKey(INativeLangSupport nativeLangSupport, string cultureInfo, string iedDescFilePath, bool isCRWWriteTransCalled, params string[] iedNameVerTechKeyInPCM)
        {
            // Every mismatch path throws, so a false return only happens when the default key
            // write below updates zero rows.
            bool isValueMatch = false;
            DataSet dSTagsInDescFile;
            string versionInIED = string.Empty;
            string nameInIED = string.Empty;
            string techKeyInIED = string.Empty;

            // ConnPack elements come back as rows of the "Element" table; each lookup below
            // selects a row by Name and reads its Value, which is the ObjAttrOid of the parameter
            // on the IED.
            dSTagsInDescFile = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

            // Select(...)[0] throws IndexOutOfRangeException when the description file has no
            // element with that Name.
            string nameConPackTag = dSTagsInDescFile.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();
            string versionConPackTag = dSTagsInDescFile.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();
            string technicalKeyConPackTag = dSTagsInDescFile.Tables["Element"].Select("Name='IED.TechnicalKey'")[0]["Value"].ToString();
            // The default key is not queried from the IED; it is only compared with the key the
            // IED returns, to decide whether the PCM key may be written.
            string defaultTechKey = dSTagsInDescFile.Tables["Element"].Select("Name='IED.DefaultTechnicalKey'")[0]["Value"].ToString();

            if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
            {
                // The IN query does not fix the row order, so each row is matched to the name, the
                // version or the technical key by its object id.
                DataSet depParams = _communicationObject.ExecuteSelect(@"SELECT ObjAttrOid, ParamValue FROM ObjParams WHERE ObjAttrOid IN ( '" + EscapeQuotes(nameConPackTag) + "', '" + EscapeQuotes(versionConPackTag) + "','" + EscapeQuotes(technicalKeyConPackTag) + "')");
                // A tag with no returned row leaves its variable as string.Empty, and that empty
                // value then fails the comparisons below.
                foreach (DataRow row in depParams.Tables[0].Rows)
                {
                    string rowOid = row["ObjAttrOid"].ToString();
                    if (rowOid.Equals(nameConPackTag, StringComparison.OrdinalIgnoreCase))
                    {
                        nameInIED = row["ParamValue"].ToString();
                    }
                    if (rowOid.Equals(versionConPackTag, StringComparison.OrdinalIgnoreCase))
                    {
                        versionInIED = row["ParamValue"].ToString();
                    }
                    if (rowOid.Equals(technicalKeyConPackTag, StringComparison.OrdinalIgnoreCase))
                    {
                        techKeyInIED = row["ParamValue"].ToString();
                    }
                }

            }
            else
            {
                // Three separate SelectRows calls, one per tag; indexing [0] throws if the IED has
                // no row for that object id.
                nameInIED = _communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + EscapeQuotes(nameConPackTag) + "'")[0]["ParamValue"].ToString();
                versionInIED = _communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + EscapeQuotes(versionConPackTag) + "'")[0]["ParamValue"].ToString();
                techKeyInIED = _communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + EscapeQuotes(technicalKeyConPackTag) + "'")[0]["ParamValue"].ToString();
            }
            // The params array must hold at least three values in the order name, version,
            // technical key; a shorter array throws IndexOutOfRangeException.
            string nameInPCM = iedNameVerTechKeyInPCM[0];
            string versionInPCM = iedNameVerTechKeyInPCM[1];
            string techKeyInPCM = iedNameVerTechKeyInPCM[2];

            // Name and version are compared case-insensitively by lowercasing both sides, so
            // "Ref615" matches "REF615".
            if (nameInPCM.ToLowerInvariant().Equals(nameInIED.ToLowerInvariant()))
            {
                if (versionInPCM.ToLowerInvariant().Equals(versionInIED.ToLowerInvariant()))
                {
                    // The technical key is compared exactly, so case differences count as a
                    // mismatch here.
                    if (techKeyInPCM.Equals(techKeyInIED))
                    {
                        isValueMatch = true;
                    }
                    else
                    {
                        // A write happens only inside a CRW write transaction while the IED still
                        // holds the default key. For example, PCM key "K1" against an IED key
                        // equal to the default "D0" writes "K1" into the technical key parameter.
                        if (isCRWWriteTransCalled && techKeyInIED.Equals(defaultTechKey))
                        {
                            int UpdateCount = 0;
                            if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
                            {
                                UpdateCount = _communicationObject.UpdateQuery(@"UPDATE ObjParams SET ParamValue = '" + EscapeQuotes(techKeyInPCM) + "' WHERE ObjAttrOid='" + EscapeQuotes(technicalKeyConPackTag) + "'");
                            }
                            else
                            {
                                UpdateCount = _communicationObject.UpdateRows("ObjParams",
                                                                             "ObjAttrOid='" + EscapeQuotes(technicalKeyConPackTag) + "'",
                                                                              new string[] { "ParamValue" },
                                                                              new object[] { techKeyInPCM });
                            }
                            // When zero rows are updated, no exception is raised and the method
                            // returns false.
                            if (UpdateCount > 0)
                            {
                                Log.Write("Technical Key :" + techKeyInPCM + " is written successfully to the IED", SeverityLevel.INFO);
                                isValueMatch = true;
                            }
                        }
                        else
                        {
                            // The message text is assembled from localized fragments placed around
                            // the PCM key and the IED key.
                            throw new TechKeyMismatchException(nativeLangSupport.GetMessages("900699", cultureInfo) + techKeyInPCM + nativeLangSupport.GetMessages("900700", cultureInfo) + techKeyInIED, SeverityLevel.CRITICAL);
                        }
                    }

                }
                else
                {
                    throw new IEDVersionMismatchException(nativeLangSupport.GetMessages("900701", cultureInfo) + versionInPCM + nativeLangSupport.GetMessages("900700", cultureInfo) + versionInIED, SeverityLevel.CRITICAL);

                }
            }
            else
            {

                // A name mismatch raises the same exception type as a version mismatch, differing
                // only in the localized message fragment.
                throw new IEDVersionMismatchException(nativeLangSupport.GetMessages("900702", cultureInfo) + nameInPCM + nativeLangSupport.GetMessages("900700", cultureInfo) + nameInIED, SeverityLevel.CRITICAL);

            }
            return isValueMatch;
        }

        /// <summary>
        /// Reads the IED Name and Version tags from the IED Description file using XPath query
        /// extracts the product type and version from IED using the connection type
        /// returns them as a string array, logs any exception
        /// </summary>
        /// <param name="iedDescFilePath"></param>
        public string[] ReadIEDProductTypeAndVersion(string iedDescFilePath)
        {
            DataSet dSTagsInDescFile = null;
            // Both slots start null; any failure is logged and swallowed, so callers can receive
            // null entries instead of an exception.
            string[] productTypeAndVersion = new string[2];

            try
            {
                dSTagsInDescFile = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

                string productTypeConPackTag = dSTagsInDescFile.Tables["Element"].Select("Name='IED.Name'")[0]["Value"].ToString();
                string productVersionConPackTag = dSTagsInDescFile.Tables["Element"].Select("Name='IED.Version'")[0]["Value"].ToString();

                if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
                {
                    // The product type and version are fetched with two separate queries, one per
                    // object id.
                    DataSet data = _communicationObject.ExecuteSelect(@"SELECT ParamValue FROM ObjParams WHERE ObjAttrOid = '" + EscapeQuotes(productTypeConPackTag) + "'");

                    productTypeAndVersion[0] = data.Tables[0].Rows[0]["ParamValue"].ToString();
                    data = _communicationObject.ExecuteSelect(@"SELECT ParamValue FROM ObjParams WHERE ObjAttrOid = '" + EscapeQuotes(productVersionConPackTag) + "'");
                    productTypeAndVersion[1] = data.Tables[0].Rows[0]["ParamValue"].ToString();
                }
                else
                {
                    productTypeAndVersion[0] = _communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + EscapeQuotes(productTypeConPackTag) + "'")[0]["ParamValue"].ToString();
                    productTypeAndVersion[1] = _communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + EscapeQuotes(productVersionConPackTag) + "'")[0]["ParamValue"].ToString();

                }
            }
            catch (Exception ex)
            {
                Log.Write(ex, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.CRITICAL);
            }
            return productTypeAndVersion;
        }

        ///<summary>
        /// Read IED Serial number from the technical parameters of the IED.
        /// parameter is the IED Serial Number key.
        ///</summary>
        public string ReadIEDSerialNumber(string parameter)
        {
            // Here the parameter is used directly as the ObjAttrOid; no description file is read.
            try
            {
                if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
                {
                    DataSet data = new DataSet();
                    data = _communicationObject.ExecuteSelect(@"select ParamValue from ObjParams Where ObjAttrOid = '" + EscapeQuotes(parameter) + "'");
                    // A missing row throws when building this log line, before the return, and
                    // ends up in the catch below.
                    Log.Write("Serial Number read from IED is : " + data.Tables[0].Rows[0]["ParamValue"].ToString(), SeverityLevel.INFO);
                    return data.Tables[0].Rows[0]["ParamValue"].ToString();
                }
                else
                {
                    DataRow[] dsRow = _communicationObject.SelectRows("ObjParams", "ObjAttrOid='" + EscapeQuotes(parameter) + "'");
                    Log.Write("Serial Number read from IED is : " + dsRow[0]["ParamValue"].ToString(), SeverityLevel.INFO);
                    return dsRow[0]["ParamValue"].ToString();
                }
            }
            catch (Exception e)
            {
                // The failure is logged at CRITICAL and then passed on to the caller.
                Log.Write(e, SeverityLevel.CRITICAL);
                throw e;
            }
        }

        /// <summary>
        /// Read IED Firmware Version from the technical parameters of the IED.
        /// parameter is the IED Firmware Version key.
        ///</summary>
        public string ReadIEDFirmwareVersion(string parameter)
        {
            try
            {
                // Same lookup as ReadIEDSerialNumber, with the parameter used directly as the
                // object id; only the log text differs.
                if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
                {
                    DataSet data = new DataSet();
                    data = _communicationObject.ExecuteSelect(@"select ParamValue from ObjParams Where ObjAttrOid = '" + EscapeQuotes(parameter) + "'");
                    Log.Write("Firmware Version read from IED is : " + data.Tables[0].Rows[0]["ParamValue"].ToString(), SeverityLevel.INFO);
                    return data.Tables[0].Rows[0]["ParamValue"].ToString();
                }
                else
                {
                    DataRow[] dsRow = _communicationObject.SelectRows("ObjParams", "ObjAttrOid='" + EscapeQuotes(parameter) + "'");
                    Log.Write("Firmware Version read from IED is : " + dsRow[0]["ParamValue"].ToString(), SeverityLevel.INFO);
                    return dsRow[0]["ParamValue"].ToString();
                }
            }
            catch (Exception e)
            {
                Log.Write(e, SeverityLevel.CRITICAL);
                throw e;
            }
        }

        /// <summary>
        /// Reads the SCL Protocol Edition Information from IED Description file using XPath query
        /// extracts the SCL Protocol Edition from IED using the connection type
        /// returns the SCL Protocol Edition value
        /// </summary>
        /// <param name="iedDescFilePath"></param>
        public string GetIEDSCLProtocolEditionValue(INativeLangSupport nativeLangSupport, string cultureInfo, string iedDescFilePath)
        {
            string protocolEditionInIED = "1";
            DataSet dSTagsInDescFile;

            dSTagsInDescFile = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

            // The ConnPack element named '61850.ProtocolEdition' supplies the object id queried on
            // the IED.
            string protocolEditionConPackTag = dSTagsInDescFile.Tables["Element"].Select("Name='61850.ProtocolEdition'")[0]["Value"].ToString();

            if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
            {
                // A missing row throws from Rows[0], so the initial value is not used as a
                // fallback on either branch.
                DataSet depParams = _communicationObject.ExecuteSelect(@"SELECT ParamValue FROM ObjParams WHERE ObjAttrOid ='" + EscapeQuotes(protocolEditionConPackTag) + "'");

                protocolEditionInIED = depParams.Tables[0].Rows[0]["ParamValue"].ToString();
            }
            else
            {
                protocolEditionInIED = _communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + EscapeQuotes(protocolEditionConPackTag) + "'")[0]["ParamValue"].ToString();
            }
            return protocolEditionInIED;
        }

        /// <summary>
        /// Reads the Technical key Information from IED Description file using XPath query
        /// extracts the Technical key from IED using the connection type
        /// returns the Technical key value
        /// </summary>
        /// <param name="iedDescFilePath"></param>
        public string GetTechKeyValueFromIED(string iedDescFilePath)
        {
            string techKeyValue = string.Empty;
            DataSet dSTagsInDescFile;

            dSTagsInDescFile = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

            // Reads the current key from the IED without comparing it or writing anything.
            string technicalKeyConPackTag = dSTagsInDescFile.Tables["Element"].Select("Name='IED.TechnicalKey'")[0]["Value"].ToString();

            if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
            {
                DataSet depParams = _communicationObject.ExecuteSelect(@"SELECT ParamValue FROM ObjParams WHERE ObjAttrOid='" + EscapeQuotes(technicalKeyConPackTag) + "'");

                techKeyValue = depParams.Tables[0].Rows[0]["ParamValue"].ToString();
            }
            else
            {
                techKeyValue = _communicationObject.SelectRows("ObjParams", "ObjAttrOid='" + EscapeQuotes(technicalKeyConPackTag) + "'")[0]["ParamValue"].ToString();
            }
            return techKeyValue;
        }

        /// <summary>
        /// Reads the Order Code Information from IED Description file using XPath query
        /// extracts the Order Code from IED using the connection type
        /// returns the order code value
        /// </summary>
        /// <param name="iedDescFilePath"></param>
        public string GetOrderCodeValueFromIED(string iedDescFilePath)
        {
            DataSet dSTagsInDescFile;

            string orderCodeValue = string.Empty;
            dSTagsInDescFile = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

            // The ConnPack element named 'IED.OrderCode' supplies the object id queried on the
            // IED.
            string orderCodeConPackTag = dSTagsInDescFile.Tables["Element"].Select("Name='IED.OrderCode'")[0]["Value"].ToString();

            if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
            {
                DataSet depParams = _communicationObject.ExecuteSelect(@"SELECT ParamValue FROM ObjParams WHERE ObjAttrOid='" + EscapeQuotes(orderCodeConPackTag) + "'");

                orderCodeValue = depParams.Tables[0].Rows[0]["ParamValue"].ToString();
            }
            else
            {
                orderCodeValue = _communicationObject.SelectRows("ObjParams", "ObjAttrOid='" + EscapeQuotes(orderCodeConPackTag) + "'")[0]["ParamValue"].ToString();
            }
            return orderCodeValue;
        }

        public string GetIEDTemplateIdentifier(string iedDescFilePath)
        {
            DataSet dSTagsInDescFile = null;
            string templateIdentifierTag = string.Empty;
            string templateIdentifier = string.Empty;
            dSTagsInDescFile = ReadXMLFileNode(iedDescFilePath, "//ConnPack");

            // Uses the same 'IED.TemplateIdentifier' element that CPConfigIdentifierFacade reads
            // for the config identifier.
            templateIdentifierTag = dSTagsInDescFile.Tables["Element"].Select("Name='IED.TemplateIdentifier'")[0]["Value"].ToString();
            if (_communicationObject.GetType().Name.Equals(ProtocolEnum.VDIDProtocol.ToString()))
            {
                DataSet depParams = _communicationObject.ExecuteSelect(@"SELECT ParamValue FROM ObjParams WHERE ObjAttrOid = '" + EscapeQuotes(templateIdentifierTag) + "'");

                templateIdentifier = depParams.Tables[0].Rows[0]["ParamValue"].ToString();
            }
            else
            {
                templateIdentifier = _communicationObject.SelectRows("ObjParams", "ObjAttrOid ='" + EscapeQuotes(templateIdentifierTag) + "'")[0]["ParamValue"].ToString();
            }
            return templateIdentifier;
        }

        ///<summary>
        /// OBJECTIVE: Load the 'Tools Version' extracted from CP
        /// INPUT(S): ApplicationTemplate/*.xml file
        /// OUTPUT: IED Capability as dataset
        ///</summary>
        public DataSet GetIEDCapabilityTools(string iedDescFile, string cpLocation)
        {
            DataSet dSTagsInDescFile = null;
            DataSet dsIEDCapabilityTools = null;
            dSTagsInDescFile = ReadXMLFileNode(iedDescFile, "//ConnPack");  // read Application file connPack tags

            // The Release.IEDCapability value is taken as a file name relative to cpLocation, and
            // that second file is read at its SupportedTools nodes.
            string iedCapability = dSTagsInDescFile.Tables["Element"].Select("Name='Release.IEDCapability'")[0]["Value"].ToString();
            dsIEDCapabilityTools = ReadXMLFileNode(cpLocation + Path.DirectorySeparatorChar.ToString() + iedCapability, "//SupportedTools");

            return dsIEDCapabilityTools;
        }

        ///<summary>
        ///OBJECTIVE  : To extract Connectivity Package Zip file and return the list of files extracted
        ///INPUT(S)   : Absolute path of the CP zip file
        ///OUTPUT(S)  : List of absolute path of the files extracted as a String List object
        ///</summary>
        public List<string> ExtractZipFile(string sourceZipFilePath)
        {
            // Collects the full paths of extracted files only; directory entries are not added.
            List<string> listOFListtFileNames = new List<string>();

            ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = null;

            try
            {
                // A missing archive is not an error; the method returns an empty list.
                if (File.Exists(sourceZipFilePath))
                {
                    using (ICSharpCode.SharpZipLib.Zip.ZipInputStream zipStreamObject = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(sourceZipFilePath)))
                    {
                        // Entries are read one after another from the stream, and each Read below
                        // returns only the current entry's data.
                        while ((theEntry = zipStreamObject.GetNextEntry()) != null)
                        {
                            string extractFolder = Path.GetDirectoryName(sourceZipFilePath);
                            // For example, archive /data/cp/pkg.zip with entry "a/b.xml" gives
                            // /data/cp/a/b.xml.
                            string extractFilePath = extractFolder + Path.DirectorySeparatorChar.ToString() + theEntry.Name;
                            // An entry such as "../x.xml" resolves above the folder and throws;
                            // files written before it stay on disk and the archive is not deleted.
                            if (!IsInsideFolder(extractFolder, extractFilePath))
                            {
                                throw new InvalidDataException("Zip entry '" + theEntry.Name + "' points outside the extraction folder.");
                            }
                            if (theEntry.IsDirectory)
                            {
                                Directory.CreateDirectory(extractFilePath);
                                continue;
                            }
                            // Parent folders are created even when the archive holds no directory
                            // entry for them.
                            Directory.CreateDirectory(Path.GetDirectoryName(extractFilePath));
                            if (File.Exists(extractFilePath))
                            {
                                // The read-only attribute is cleared so the delete does not fail;
                                // existing files are replaced by the entry's contents.
                                File.SetAttributes(extractFilePath, FileAttributes.Normal);
                                File.Delete(extractFilePath);
                            }

                            using (FileStream writerObject = File.Create(extractFilePath))
                            {
                                int byteSize = 4096;
                                byte[] dataAsByteArray = new byte[byteSize];

                                while (true)
                                {
                                    // The stream is copied in 4096-byte chunks until Read returns
                                    // 0, which marks the end of the current entry.
                                    byteSize = zipStreamObject.Read(dataAsByteArray, 0, dataAsByteArray.Length);
                                    if (byteSize > 0)
                                    {
                                        writerObject.Write(dataAsByteArray, 0, byteSize);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                writerObject.Flush();
                            }
                            listOFListtFileNames.Add(extractFilePath);
                        }

                    }
                    // The archive is deleted only after the using block has closed the stream and
                    // every entry has been written.
                    File.SetAttributes(sourceZipFilePath, FileAttributes.Normal);
                    File.Delete(sourceZipFilePath);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (theEntry != null)
                {
                    theEntry = null;
                }
            }

            return listOFListtFileNames;

        }

        /// <summary>
        /// Load data from xml file
        /// </summary>
        /// <param name="filename">absolute path for the file name</param>
        /// <param name="xPathQuery">predefined XPath queries for fetching nodes</param>
        public DataSet ReadXMLFileNode(string filename, string xPathQuery)
        {

            DataSet dsAttributes = new DataSet();
            // Each call opens the file, runs the XPath select and closes it again, so no file
            // stays open between reads.
            _accessXMLData.OpenConnection(filename);
            dsAttributes = _accessXMLData.ExecuteSelect(xPathQuery);
            _accessXMLData.CloseConnection();
            return dsAttributes;
        }

        /// <summary>
        /// Reads the Value of the single ConnPack element whose Name equals the given attribute; if
        /// none exists, [0] throws and the finally block still disposes the DataSet.
        /// </summary>
        public string GetConnPackAttribute(string file, string attribute)
        {
            string attributeValue = string.Empty;
            DataSet dataSet = new DataSet();
            try
            {
                _accessXMLData.OpenConnection(file);
                dataSet = _accessXMLData.ExecuteSelect("//ConnPack");
                attributeValue = dataSet.Tables["Element"].Select("Name='" + attribute + "'")[0]["Value"].ToString();
                _accessXMLData.CloseConnection();
            }
            finally
            {
                if (dataSet != null)
                {
                    dataSet.Dispose();
                }
            }
            return attributeValue;
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside a quoted query literal
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            // Null is returned unchanged; for example, a'b becomes a''b, which a quoted literal
            // reads back as a'b.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns true when the full form of path lies within the given folder
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            // Adding a separator before normalizing makes the prefix test match whole folder
            // names, so /data/cp2/x is not treated as inside /data/cp.
            string fullFolder = Path.GetFullPath(folder + Path.DirectorySeparatorChar.ToString());
            if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                fullFolder += Path.DirectorySeparatorChar;
            }
            // The comparison ignores case, and GetFullPath resolves ".." segments before the test
            // is made.
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

    }
}
