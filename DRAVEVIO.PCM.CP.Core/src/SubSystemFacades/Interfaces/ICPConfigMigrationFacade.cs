using System.Data;


namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{

    /// <summary>
    /// Migrates the configuration version in the SCL and ICD files.
    /// </summary>
    public interface ICPConfigMigrationFacade
    {
        /// <summary>
        /// Works out the new configuration version from the connection package location and the
        /// description file.
        /// </summary>
        string GetNewConfigVersion(string cpLocation, string iedDescFilePath);
        /// <summary>
        /// Replaces the old configuration version with the new one in the SCL file.
        /// </summary>
        bool ChangeConfigVersionInSCLFile(string sourceFilePath, string oldConfigVersion, string newConfigVersion);
        DataSet GetObjectTypeDetails(string iedDescFilePath);
        string GetFileName(string filePath, string fileNameParameter);
        /// <summary>
        /// Copies the nodes matching the XPath query from the mini ICD file into the exported ICD
        /// file for the named IED.
        /// </summary>
        void ExtractReplaceNodes(string iedName, string miniICDFilePath, string exportedICDFilePath, string xPathQuery);
        string GetAttributValue(string miniICDFilePath, string icdNode, string atrributeName);

        /// <summary>
        ///Set the value of the attribute in the specified node of exported Icd file
        /// </summary>
        /// <param name="exportedIcdFileName"></param>
        /// <param name="icdNode"></param>
        /// <param name="atrributeName"></param>
        /// <param name="atrributeValue"></param>
        void SetAttributValue(string exportedICDFilePath, string icdNode, string attributeName, string atrributeValue, string technicalKey);
        /// <summary>
        /// Reads the named property from the file.
        /// </summary>
        string GetProperty(string filePath, string propertyName);
    }
}
