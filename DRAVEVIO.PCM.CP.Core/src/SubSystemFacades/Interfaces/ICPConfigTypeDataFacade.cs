/*
 * Declares lookups over an IED description file: application, function block, hardware and housing
 * lists, display, device, variable and enum types, FTP information, descriptor, signal types,
 * access point, object type details and associated blocks. Results come back as DataSet,
 * ArrayList, Hashtable, object or Dictionary depending on the member. Unlike the other facades
 * here it has no session, transaction or Connection member; its methods take a file name, path or
 * location.
 */
using DRAVEVIO.PCM.CP.Core.Interfaces;
using System.Data;
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPConfigTypeDataFacade
    {
        object GetAppList(string IEDDescFile);
        DataSet GetBasicConfiguration(string IEDDescFile);
        DataSet GetConnPackConfig(string IEDDescFile);
        DataSet GetDeviceTypes(string IEDDescFile);
        DataSet GetDisplayNodeTypes(string IEDDescFile);
        ArrayList GetDisplayTypeDetails(string IEDDescFile);
        DataSet GetDisplayTypes(string IEDDescFile);
        DataSet GetElements(string NodeName, string IEDDescFile);
        DataSet GetEnumListDetails(string IEDDescFile);
        /// <summary>
        /// Two overloads: this one returns a Hashtable for a whole description file, the next a
        /// DataSet for one function block name at a location.
        /// </summary>
        Hashtable GetFBDefinition(string IEDDescFile);
        DataSet GetFBDefinition(string location, string fbName);
        object GetFBList(string IEDDescFile);
        DataSet GetFTPInforrmation(string IEDDescFile);
        ArrayList GetHousingVariants(string NodeName, string IEDDescFile);
        DataSet GetHWBlocks(string IEDDescFile);
        object GetHWList(string IEDDescFile);
        DataSet GetIEDDescriptor(string IEDDescFile);
        DataSet GetVariableTypes(string IEDDescFile);
        string GetFileName(string filePath, string fileNameParameter);
        DataSet GetObjectTypeDetails(string filePath);
        DataSet GetSignalTypesFromAttrGrpXML(string fileName);
        string GetAccessPoint(string fileName);
        /// <summary>
        /// A settable dictionary of string lists keyed by string, held on the facade rather than
        /// passed to each call.
        /// </summary>
        Dictionary<string, List<string>> FilterInformation { get; set; }
        Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath);

        /// <summary>
        /// Fetches the nodes from ICD file and schema for the specified query 
        /// </summary>
        /// <param name="fileName">ICD Filename with path</param>
        /// <returns>Dataset containing Nodes by ICd filename and schema</returns>
        DataSet GetAssociatedBlocks(string fileName);
        DataSet GetEasyGooseFunctionSignalMappings(string fileName);
    }
}
