using DRAVEVIO.PCM.CP.Core.Interfaces;
using System.Data;
using System;
using System.Collections.Generic;
namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    /// <summary>
    /// Facade for the configuration wizard; device reads need an open session.
    /// </summary>
    public interface ICPConfigWizardFacade
    {
        /// <summary>
        /// Opens the database conenction for CRW tool
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="uid"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        bool BeginSession(object obj, string uid, string pwd);
        /// <summary>
        /// Opens the database conenction for CRW tool
        /// </summary>
        /// <param name="dsnVersion"></param>
        /// <param name="ipAddress"></param>
        /// <param name="uid"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        bool BeginSession(string dsnVersion, string ipAddress, string userID, string passWord, bool isIEDCommandSupported);

        bool BeginTransaction();
        /// <summary>
        /// Returns nothing, so a failed cancel cannot be seen here.
        /// </summary>
        void CancelTransaction();
        bool CommitTransaction();
        bool EndSession();
        /// <summary>
        /// Extracts ConfigData andFirmware Version from IED Description File
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        DataRow[] GetIEDNameVersion(string iedDescFile);

        /// <summary>
        /// The hardware and software configuration are read from the device.
        /// </summary>
        DataRow[] GetHWConfiguration();
        DataRow[] GetSWConfiguration();

        DataRow[] GetHousingInformation(string filePath);

        DataRow[] GetDisplayInformation(string filePath);

        /// <summary>
        /// Returns the order options from the file.
        /// </summary>
        DataSet GetOrderOptions(string filePath);

        /// <summary>
        /// These return tables from XML, while the methods above return rows from the device.
        /// </summary>
        DataTable GetHousingFromXML(string filePath);
        DataTable GetDisplayFromXML(string filePath);

        /// <summary>
        /// Returns the code rules from the file.
        /// </summary>
        DataSet GetCodeRules(string filePath);

        /// <summary>
        /// Gets the inner xml for a particular node xpath.
        /// </summary>
        /// <returns>The XML string.</returns>
        DataSet GetInnerXML(string filePath, string nodeName);

        string GetFileName(string filePath, string fileNameParameter);

        string GetOrderCode(string filePath);

        /// <summary>
        /// Reads the order code from the device parameter.
        /// </summary>
        string GetOrderCodeFromIED(string parameter);

        string GetInstalledHWInfo(string hwcfgOid);

        /// <summary>
        /// The defaultTechKey is passed by ref, so the implementation may replace it.
        /// </summary>
        string ReadTechKeyValueFromIED(string iedDescFilePath, ref string defaultTechKey);
        /// <summary>
        /// Returns the file transfer data from the file.
        /// </summary>
        DataSet GetFTPData(string filePath);

        DataSet GetConnPackConfig(string fileName);

        /// <summary>
        /// This method returns the name of the IED Image file along with Symbol and Category and also
        /// the list of images applicable for HMI in Single Line Diagram and substation automation
        /// </summary>
        /// <param name="iedDescriptionFile">full path of the IEDDescription file</param>
        /// <returns>
        /// Returns the symbol,category and name of the image file along with the list
        /// of applicability to HMI in Substation diagram and Single Line Diagram
        /// </returns>
        string GetIEDBitmapFile(string iedDescriptionFile);

        /// <summary>
        /// This method returns the property value for given property name from .cpr file 
        /// in CreatePackage folder .
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        string GetProperty(string filePath, string propertyName);
        /// <summary>
        /// This function gets the fbtype corresponding to the lddoname(valueref)
        /// </summary>
        /// <param name="iedDescriptionFilePath">the IED description file full path</param>
        /// <returns>Dictionary having the typeId, FBName pair</returns>
        /// 
        Dictionary<string, string> GetFBTypeIds(string iedDescriptionFilePath);
        /// <summary>
        /// This function Gets the Serial Number of the IED
        /// </summary>
        /// <param name="iedDescFile"></param>
        /// <returns></returns>
        string GetIEDSerialNumber(string iedDescFile);
        /// <summary>
        /// This function gets the Firmware Version of the IED
        /// </summary>
        /// <param name="iedDescFile"></param>
        /// <returns></returns>
        string GetIEDFirmwareVersion(string iedDescFile);
    }
}
