using System;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Communication;
using DRAVEVIO.PCM.CP.DataAccess;
using System.Xml;
using DRAVEVIO.PCM.CP.Core.Enums;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;

namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    /// <summary>
    /// CP Config Migration Facade Layer
    /// </summary>
    public class CPConfigMigrationFacade : ICPConfigMigrationFacade
    {
        private IDataAccess _accessXMLData = null;

        /// <summary>
        /// Creates the IDataAccess object of type XML from the factory class.
        /// </summary>
        public CPConfigMigrationFacade()
        {
            _accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
        }

        /// <summary>
        /// Returns the config version from the IED Description file. 
        /// </summary>
        /// <param name="iedDescFilePath">IEDDesc file name</param>
        public string GetNewConfigVersion(string cpLocation, string iedDescFilePath)
        {
            DataSet dSTagsInDescFile = null;
            string miniICDFilePath = string.Empty;
            string configVersion = string.Empty;
            string miniICDFileName = string.Empty;

            dSTagsInDescFile = ReadXMLFileNode(iedDescFilePath, "//ConnPack");
            miniICDFileName = dSTagsInDescFile.Tables["Element"].Select("Name='Release.MiniICDFile'")[0]["Value"].ToString();
            miniICDFilePath = cpLocation + Path.DirectorySeparatorChar.ToString() + miniICDFileName;
            TextReader objReader = new StreamReader(miniICDFilePath);
            string objText = objReader.ReadToEnd();
            objReader.Close();
            // Matches the quoted configVersion attribute only. The version
            // is extracted only when the file contains exactly one match; otherwise an empty
            // string is returned.
            MatchCollection configVersions = Regex.Matches(objText, "\\bconfigVersion=\"[^\"]*\"", RegexOptions.IgnorePatternWhitespace);

            if (configVersions.Count == 1)
            {
                // Takes the text after the first "=" and strips quotes. For example,
                // configVersion="1.2" yields 1.2. Further attributes on the same line are not
                // part of the match.
                configVersion = configVersions[0].Value.Split('=')[1];
                configVersion = configVersion.Trim('"');
            }

            return configVersion;
        }

        /// <summary>
        /// Replaces the old configVersion in mini ICD file with the new configVersion in the IED.
        /// </summary>
        /// <param name="sourceFilePath">Mini ICD file path. Comparsion Utility output</param>
        /// <param name="oldConfigVersion">Old configVersion</param>
        /// <param name="newConfigVersion">New configVersion</param>
        public bool ChangeConfigVersionInSCLFile(string sourceFilePath, string oldConfigVersion, string newConfigVersion)
        {
            bool isModified = false;
            string fileContent = string.Empty;

            if (File.Exists(sourceFilePath))
            {
                // Only the exact quoted form configVersion="old" is replaced, and every occurrence
                // of it is replaced. Other spacing or single quotes are left unchanged.
                string oldString = "configVersion=\"" + oldConfigVersion + "\"";
                string newString = "configVersion=\"" + newConfigVersion + "\"";

                using (TextReader reader = new StreamReader(sourceFilePath))
                {
                    fileContent = reader.ReadToEnd();
                    reader.Close();
                }

                if (fileContent.Contains(oldString))
                {
                    // replace
                    fileContent = fileContent.Replace(oldString, newString);
                    // The read-only attribute is cleared so that File.CreateText can overwrite the
                    // file.
                    File.SetAttributes(sourceFilePath, FileAttributes.Normal);

                    using (TextWriter writer = File.CreateText(sourceFilePath))
                    {
                        writer.Write(fileContent);
                        writer.Flush();
                        writer.Close();
                        isModified = true;
                    }
                }
            }
            return isModified;
        }

        /// <summary>
        /// Gets all the Version/Object Type details into a records.
        /// </summary>
        /// <param name="iedDescFilePath">IEDDesc file name</param>
        public DataSet GetObjectTypeDetails(string iedDescFilePath)
        {
            return ReadXMLFileNode(iedDescFilePath, "//ObjectTypes");
        }

        /// <summary>
        /// Returns DeltaMiniICDFile/MiniICDFile from the IED Description file. 
        /// </summary>
        /// <param name="filePath">IEDDesc file name</param>
        /// <param name="fileNameParameter">Name of the file parameter from the IEDDesc file.</param>
        public string GetFileName(string filePath, string fileNameParameter)
        {
            string fileName = string.Empty;
            DataSet dSTagsInDescFile = new DataSet();
            dSTagsInDescFile = ReadXMLFileNode(filePath, "//ConnPack");

            fileName = dSTagsInDescFile.Tables["Element"].Select("Name='" + fileNameParameter + "'")[0]["Value"].ToString();

            return fileName;
        }

        /// <summary>
        /// Extracts the Application Node from Mini ICD file and replaces into Delta changed Exported ICD file file. 
        /// </summary>
        /// <param name="miniICDFilePath">Mini ICD file path. Comparsion tool output</param>
        /// <param name="iedName">IEDName of a IED</param>        
        /// <param name="exportedICDFilePath">ICD file exported from the IED.</param>
        public void ExtractReplaceNodes(string iedName, string miniICDFilePath, string exportedICDFilePath, string xPathQuery)
        {
            XmlDocument deltaICDInfo = new XmlDocument();
            XmlDocument exportedICDInfo = new XmlDocument();
            // The resolver is set to null so that loading does not fetch external DTDs or
            // entities.
            deltaICDInfo.XmlResolver = null;
            exportedICDInfo.XmlResolver = null;

            deltaICDInfo.Load(miniICDFilePath);
            XmlNode ServiceSectionNode;
            XmlNode xmlNode = GetXMLNode(deltaICDInfo, xPathQuery);
            exportedICDInfo.Load(exportedICDFilePath);
            // The node is imported so that it belongs to the target document; ReplaceChild
            // requires that. If the query matched nothing, ImportNode throws.
            ServiceSectionNode = exportedICDInfo.ImportNode(xmlNode, true);

            if (exportedICDInfo.DocumentElement.HasChildNodes)
            {
                foreach (XmlNode xmlChildNode in exportedICDInfo.DocumentElement.ChildNodes)
                {
                    // Only the first Services child of each IED with the given name is replaced.
                    // The imported node can be inserted only once, so a second matching IED would
                    // have it moved there.
                    if (xmlChildNode.Name.Equals("IED") && xmlChildNode.Attributes["name"].Value.Equals(iedName))
                    {
                        foreach (XmlNode childNode in xmlChildNode.ChildNodes)
                        {
                            if (childNode.Name.Equals("Services"))
                            {
                                xmlChildNode.ReplaceChild(ServiceSectionNode, childNode);
                                break;
                            }
                        }
                    }
                }
            }

            // Save Updated ICD File  
            if(exportedICDInfo != null)
            {
                exportedICDInfo.Save(exportedICDFilePath);
                exportedICDInfo = null;
            }  
        }

        /// <summary>
        /// This gets the current configVersion value from the exported ICD/SCD file
        /// </summary>
        /// <param name="miniICDFilePath">Mini ICD whole file</param>
        /// <param name="icdNode">Node name</param>
        /// <param name="attributeName">Attribute name</param>
        public string GetAttributValue(string miniICDFilePath, string icdNode, string attributeName)
        {
            string attributeValue = string.Empty;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(miniICDFilePath);
            XmlNode node = GetXMLNode(xmlDoc, icdNode);

            if (node != null)
            {
                if (node.Attributes[attributeName] != null)
                    attributeValue = node.Attributes[attributeName].Value;
            }

            return attributeValue;
        }

        /// <summary>
        /// This sets the configVersion in the ICD file.
        /// </summary>
        /// <param name="exportedICDFilePath">ICD file exported from the IED.</param>
        /// <param name="icdNode">Node name</param>
        /// <param name="attributeName">Attribute name</param>
        /// <param name="atrributeValue">Attribute value which needs to be set</param>
        /// <param name="technicalKey">Technical key</param>
        public void SetAttributValue(string exportedICDFilePath, string icdNode, string attributeName,string atrributeValue, string technicalKey)
        {
            XmlDocument exportedICDInfo = new XmlDocument();
            exportedICDInfo.XmlResolver = null;

            exportedICDInfo.Load(exportedICDFilePath);

            XmlNode node = GetXMLNode(exportedICDInfo, icdNode, technicalKey);

            if (node != null)
            {
                if (node.Attributes[attributeName] != null)
                    node.Attributes[attributeName].Value = atrributeValue;
            }

            if (exportedICDInfo != null)
                exportedICDInfo.Save(exportedICDFilePath);
        }

        /// <summary>
        /// Load data from xml file
        /// </summary>
        /// <param name="filename">absolute path for the file name</param>
        /// <param name="xPathQuery">predefined XPath queries for fetching nodes</param>
        private DataSet ReadXMLFileNode(string filename, string xPathQuery)
        {
            DataSet dsAttributes = new DataSet();
            _accessXMLData.OpenConnection(filename);
            dsAttributes = _accessXMLData.ExecuteSelect(xPathQuery);
            _accessXMLData.CloseConnection();
            return dsAttributes;
        }

        /// <summary>
        /// Gets the ICD Node for a given xmlDoc object
        /// </summary>
        /// <param name="xmlDoc">ICD xmlDoc object</param>
        /// <param name="icdNode">XPath query to fetch ICD Node</param>
        private XmlNode GetXMLNode(XmlDocument xmlDoc, string icdNode)
        {
            XmlNamespaceManager nameSpaceManager = new XmlNamespaceManager(xmlDoc.NameTable);
            // XPath has no default namespace, so queries must use the DefaultNS prefix to reach
            // elements in the document's namespace.
            nameSpaceManager.AddNamespace("DefaultNS", xmlDoc.DocumentElement.NamespaceURI);
            return xmlDoc.DocumentElement.SelectSingleNode(icdNode, nameSpaceManager);
        }

        /// <summary>
        /// Gets property value for the defined property for a given file path
        /// </summary>
        /// <param name="filePath">IEDDesc file path</param>
        /// <param name="propertyName">which needs to fetch</param>
        public string GetProperty(string filePath, string propertyName)
        {
            string propertyValue = string.Empty;
            DataSet dSTagsInDescFile = new DataSet();
            dSTagsInDescFile = ReadXMLFileNode(filePath, "//ObjectTypes");

            // Returns the value from the first ObjectType row only, and only when the column
            // exists; otherwise it returns an empty string.
            if (dSTagsInDescFile.Tables["ObjectType"].Columns.Contains(propertyName))
                propertyValue = dSTagsInDescFile.Tables["ObjectType"].Rows[0][propertyName].ToString();

            return propertyValue;
        }

        /// <summary>
        /// Gets the ICD Node for a given xmlDoc object
        /// </summary>
        /// <param name="xmlDoc">ICD xmlDoc object</param>
        /// <param name="icdNode">XPath query to fetch ICD Node</param>
        private XmlNode GetXMLNode(XmlDocument xmlDoc, string icdNode, string technicalKey)
        {
            XmlNamespaceManager nameSpaceManager;
            XmlNode node = null;
            XmlNode firstNode = null;

            nameSpaceManager = new XmlNamespaceManager(xmlDoc.NameTable);
            nameSpaceManager.AddNamespace("DefaultNS", xmlDoc.DocumentElement.NamespaceURI);
            XmlNodeList xNodes = xmlDoc.DocumentElement.SelectNodes(icdNode, nameSpaceManager);

            int ctrFlag = 0;
            foreach (XmlNode xmlNode in xNodes)
            {
                // Remembers the first node the query returns, whatever its type or name.
                if (ctrFlag != 1)
                {
                    ctrFlag = 1;
                    firstNode = xmlNode;
                }

                if (xmlNode.Name == "IED" && xmlNode.Attributes["name"].Value.Equals(technicalKey))
                {
                    node = xmlNode;
                    if (firstNode.Attributes["name"].Value.Equals(technicalKey))
                      break;

                    // The matching IED is moved ahead of the first returned node, which changes
                    // the saved document's element order. The move is skipped when the first node
                    // already carries that name.
                    xmlDoc.DocumentElement.InsertBefore(node, firstNode);
                    break;
                }
            }

            return node;
        }

    }
}
