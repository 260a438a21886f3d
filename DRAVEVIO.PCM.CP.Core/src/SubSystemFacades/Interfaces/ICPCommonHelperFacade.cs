/*
 * Declares shared helpers over the IED description file and the IED: checking name, version,
 * revision and technical key against values held in the program, reading the template identifier,
 * serial number, firmware version, product type and version, technical key and order code,
 * extracting zip files, and reading XML nodes and capability tools. CommunicationObject is a
 * settable property holding the ICPCommunication instance.
 */
using System.Collections.Generic;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using System.Data;


namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPCommonHelperFacade
    {

        /// <summary>
        /// Takes an INativeLangSupport and a culture string, the pair GetMessages needs, and the
        /// expected name, version, revision and technical key as a params string array.
        /// </summary>
        bool CheckIEDNameVerRevTechKey(INativeLangSupport nativeLangSupport, string cultureInfo,
            string iedDescFilePath, bool isCRWWriteTransCalled, params string[] iedNameVerRevTechKeyInPCM);

        string GetIEDTemplateIdentifier(string iedDescFilePath);

        ICPCommunication CommunicationObject
        {
            get;
            set;
        }

        List<string> ExtractZipFile(string sourceZipFilePath);

        DataSet ReadXMLFileNode(string iedDescFile, string nodeName);

        DataSet GetIEDCapabilityTools(string iedDescFile, string cpLocation);

        string GetConnPackAttribute(string file, string attribute);

        /// <summary>
        /// Reads the IED serial number parameter
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        string ReadIEDSerialNumber(string parameter);

        /// <summary>
        /// Reads the FirmwareVersion parameter value
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        string ReadIEDFirmwareVersion(string parameter);

        /// <summary>
        /// Returns product type and version together as one string array.
        /// </summary>
        string[] ReadIEDProductTypeAndVersion(string iedDescFilePath);

        string GetTechKeyValueFromIED(string iedDescFilePath);

        string GetOrderCodeValueFromIED(string iedDescFilePath);
    }
}
