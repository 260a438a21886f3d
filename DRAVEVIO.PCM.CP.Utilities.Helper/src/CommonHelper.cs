/*
 * Connects a configuration tool's object tree to a physical IED, the description and capability
 * XML files that ship with it, and a facade that talks to the device. Most methods start from a
 * navigator structure object (nso), resolve file locations through GetLocation, then read XML
 * directly, through the shared dataAccess field, or through commonHelperFacade. Device reads need
 * a communication object assigned to the facade first, and FTP transfers stage files in per-call
 * temp folders that are removed in finally blocks. The dataAccess, newFTP and facade fields are
 * reassigned on every call, so one instance serves one operation at a time. Session data (login
 * name, password, interaction time stamp) lives as Dso properties and is expired by idle time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Threading;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using System.Security.Cryptography;
using System.IO;
using System.Data;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;


namespace DRAVEVIO.PCM.CP.Utilities.Helper
{
    public partial class CommonHelper
    {
        /// <summary>
        /// Created once in the constructor and shared by every device call. Each caller assigns
        /// CommunicationObject just before using it, so the last assignment wins.
        /// </summary>
        private ICPCommonHelperFacade commonHelperFacade = null;

        /// <summary>
        /// Supplies the current culture for an nso and looks up localized message texts by numeric
        /// id. Every user message in this class goes through it.
        /// </summary>
        NativeLangSupport langSupport = new NativeLangSupport();
        /// <summary>
        /// Holds at most one open XML connection. Each method that uses it creates a new object,
        /// opens the file, and closes and nulls it in its own finally block. Calls from different
        /// methods must therefore not overlap on one instance.
        /// </summary>
        IDataAccess dataAccess = null;

        /// <summary>
        /// FTP client for the current transfer. It is created per transfer and disconnected and
        /// nulled in the finally block of the method that created it.
        /// </summary>
        private DRAVEVIO.PCM.CP.Common.FTPClient.FTPClient newFTP = null;

        /// <summary>
        /// Builds the facade from the five assembly and class details registered under
        /// "SubSystemFacade". The details array must have at least five entries. Any failure in the
        /// factory escapes the constructor.
        /// </summary>
        public CommonHelper()
        {
            
                // Indexes 0 to 4 of this array are passed in order to
                // SelectSubSystemFacadeFactory, so their order must match that method's
                // parameters.
                string[] arrAssemblyDetails = DRAVEVIO.PCM.CP.Core.Helper.CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
                ICPSubsystemFacadeFactory objFacadeFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(arrAssemblyDetails[0], arrAssemblyDetails[1],
                    arrAssemblyDetails[2], arrAssemblyDetails[3], arrAssemblyDetails[4]);
                commonHelperFacade = objFacadeFactory.GetCPCommonHelperFacade();
            
        }

        /// <summary>
        /// The method verifies whether needed PCMInterfaces are present in the installed PCM tool.
        /// </summary>
        /// <param name="nso">Contains the navigator structure object</param>
        /// <returns>returns a boolean value</returns>
        /// - return true, if the installed PCM tool has the required PCM interfaces
        /// - return false, if the installed PCM tool does not have the required PCM interfaces

        public bool CheckPCMInterfaces(IPCMNavigatorStructureObject nso)
        {
            // For each DataServer entry in the ConnPack config file, it resolves the service tool
            // by its Name attribute and checks whether the tool's runtime type implements an
            // interface whose full name equals the entry's InterfaceName attribute. A missing
            // interface with ErrorCategory "Error" stops the check with false. Any other category
            // only produces a warning. If no entry fails with "Error", including when there are no
            // entries, the result is true.
            XmlNodeList xmlNodes = null;
            IPCMTool pCMTool = null;
            Type[] arrType = null;
            bool isInterfacePresent = false;
            bool flag = false;
            string culture = langSupport.GetCurrentCulture(nso);
            string connPackConfigFile = null;

            try
            {
                connPackConfigFile = GetLocation(nso, CPFileType.ConnPackConfigFile); //Connpack configuration file
                xmlNodes = GetXMLInfo(connPackConfigFile, "//ConnPackConfig/PCMConnPackInterfaces/DataServer");
                foreach (XmlNode xmlNode in xmlNodes)
                {
                    isInterfacePresent = false;
                    // The service tool must be an IPCMTool; any other object makes this cast
                    // throw, and the catch below rethrows it.
                    pCMTool = (IPCMTool)nso.Kernel.GetServiceTool(xmlNode.Attributes["Name"].Value);
                    // GetInterfaces lists every interface the concrete type implements, including
                    // inherited ones. A tool therefore passes even when the interface comes from a
                    // base class.
                    arrType = pCMTool.GetType().GetInterfaces();

                    // The one-element array means this loop runs exactly once. Afterwards flag
                    // simply mirrors isInterfacePresent for the current entry.
                    foreach (XmlNode interfaceXmlNode in new XmlNode[] { xmlNode })
                    {
                        foreach (Type interfaceType in arrType)
                        {
                            // The match is exact and case-sensitive against Type.FullName, so the
                            // config value must include the namespace, for example "A.B.IFoo"
                            // rather than "IFoo".
                            if (interfaceXmlNode.Attributes["InterfaceName"].Value == interfaceType.FullName)
                            {
                                isInterfacePresent = true;
                            }
                        }
                        if (!isInterfacePresent)
                        {
                            flag = false;
                        }
                        else
                        {
                            flag = true;
                        }
                    }

                    if (flag == false)
                    {
                        // An entry without an ErrorCategory attribute makes this lookup throw a
                        // NullReferenceException, which the catch rethrows.
                        if (xmlNode.Attributes["ErrorCategory"].Value.Equals("Error"))
                        {
                            // PCMToolMessage is created only for its side effect of showing the
                            // message. The message appends the missing interface name to the
                            // localized text.
                            new PCMToolMessage(langSupport.GetMessages("800586", culture) + ": " + xmlNode.Attributes["InterfaceName"].Value, Category.Error);
                            return false;
                        }
                        else if (xmlNode.Attributes["ErrorCategory"].Value == "Warning")
                        {
                            new PCMToolMessage(langSupport.GetMessages("800586", culture) + ": " + xmlNode.Attributes["InterfaceName"].Value, Category.Warning);
                        }
                        else
                        {
                            // Categories other than "Error" and "Warning" are treated the same as
                            // "Warning", so only "Error" can make the method return false.
                            new PCMToolMessage(langSupport.GetMessages("800586", culture) + ": " + xmlNode.Attributes["InterfaceName"].Value, Category.Warning);
                        }
                    }
                }
            }


            catch (Exception)
            {
                throw;
            }

            return true;
        }

        /// <summary>
        /// Compares the Connpack version of the IED with that of the SDT
        /// </summary>
        /// <param name="nso">Contains the IED NSO</param>
        /// <returns></returns>
        public virtual bool CheckIEDInterfaces(IPCMNavigatorStructureObject nso, DataHelper dataHelper)
        {
            // Fetches Info.xml from the IED over FTP into a temp folder and compares its interface
            // versions with those in the ConnPack config. Credentials, port and the IED command
            // flag come from the DataHelper. When IsCommonRWEnabled is true, no transfer happens
            // and the result is true.
            XmlNodeList xmlNodesSDT = null;
            XmlNodeList xmlNodesIED = null;
            string connPackConfigSDT = null;
            string connPackInfoIED = null;
            bool isSuccess = false;

            string culture = langSupport.GetCurrentCulture(nso);
            string configVersion = string.Empty;
            string infoVersion = string.Empty;
            string tempFolder = string.Empty;

            try
            {
                // The temp folder is created before the version check so the finally block always
                // has a path to delete, even when the FTP step fails.
                tempFolder = GetTempFolder(nso);
                connPackConfigSDT = GetLocation(nso, CPFileType.ConnPackConfigFile); //Connpack configuration file
                // IsCommonRWEnabled must exist on the Dso. Convert.ToBoolean of a missing or
                // non-boolean value throws, and the generic catch rethrows it.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    // The last argument picks the FTP security mode in
                    // GetInfoFileFromIEDUsingNewFTP: ftpES when IED commands are supported, ftpSSL
                    // otherwise.
                    if (GetInfoFileFromIEDUsingNewFTP(nso, nso.Dso.GetPropertyValue("IP").ToString(), dataHelper.FTPPort, dataHelper.Uid, dataHelper.Pwd, tempFolder, dataHelper.IsIEDCommandSupported))
                    {
                        xmlNodesSDT = GetXMLInfo(connPackConfigSDT, "//ConnPackConfig/IEDConnPackInterface/Interface");

                        connPackInfoIED = tempFolder + Path.DirectorySeparatorChar + "Info.xml"; //Info.xml File
                        xmlNodesIED = GetXMLInfo(connPackInfoIED, "//IEDConnPackInterface");
                        foreach (XmlNode xmlNode in xmlNodesSDT)
                        {
                            foreach (XmlNode interfaceXmlNode in xmlNodesIED)
                            {
                                configVersion = xmlNode.Attributes["Version"].Value;
                                infoVersion = interfaceXmlNode.Attributes["Version"].Value;
                                // Versions are compared without their last dot-separated part. For
                                // example, "2.1.5" becomes "2.1" and "2.1.9" becomes "2.1", so
                                // they match. "2.2.0" would not match. Each Version value must
                                // contain a dot, otherwise Remove(-1) throws
                                // ArgumentOutOfRangeException. One matching pair anywhere across
                                // both lists is enough to return true.
                                if (configVersion.Remove(configVersion.LastIndexOf('.')).Equals(infoVersion.Remove(infoVersion.LastIndexOf('.')), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return true;
                                }
                            }
                        }

                        // Reached when no config version matches any IED version, including when
                        // either list is empty. isSuccess is still false here.
                        return isSuccess;
                    }
                    else
                    {
                        // After this message, control leaves the if chain and the method returns
                        // false once the finally block has deleted the temp folder.
                        new PCMToolMessage(langSupport.GetMessages("800588", culture), Category.Critical); //800588 - "Failed to retrieve Info.xml file from IED"
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (InvalidOperationException fileOpException)
            {
                // The FTP layer's messages are told apart by substring. A missing file becomes a
                // plain Exception with the localized Info.xml text, and a connection failure
                // becomes IedOfflineException so callers can handle an offline device separately.
                if (fileOpException.Message.Contains("file not found"))
                {
                    throw new Exception(langSupport.GetMessages("900589", culture));
                }
                else if (fileOpException.Message.Contains("Unable to connect"))
                {
                    throw new IedOfflineException(langSupport.GetMessages("100504", culture), SeverityLevel.Error);
                }
                else
                    throw;
            }
            catch (FileNotFoundException)
            {
                new PCMToolMessage(langSupport.GetMessages("900589", culture), Category.Error); //900589 - "Unable to Load Info.xml File"
                throw;
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the downloaded Info.xml
                // never outlives the call.
                DeleteTempFolder(tempFolder);
            }
            return isSuccess;
        }
        /// <summary>
        /// Compares the Connpack version of the IED with that of the SDT
        /// </summary>
        /// <param name="nso">Contains the IED nso</param>
        /// <param name="uid">UserName of the IED</param>
        /// <param name="pwd">Password of IED</param>
        /// <param name="port">Port</param>
        /// <returns></returns>
        public virtual bool CheckIEDInterfaces(IPCMNavigatorStructureObject nso, string uid, string pwd, int port)
        {
            // Same check as the DataHelper overload, but with credentials and port supplied
            // directly. This overload always uses the ftpSSL security mode because it passes false
            // as the IED command flag.
            XmlNodeList xmlNodesSDT = null;
            XmlNodeList xmlNodesIED = null;
            string connPackConfigSDT = null;
            string connPackInfoIED = null;
            bool isSuccess = false;

            string culture = langSupport.GetCurrentCulture(nso);
            string configVersion = string.Empty;
            string infoVersion = string.Empty;
            string tempFolder = string.Empty;

            try
            {
                tempFolder = GetTempFolder(nso);
                connPackConfigSDT = GetLocation(nso, CPFileType.ConnPackConfigFile); //Connpack configuration file
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    // A port of 0 is replaced inside GetInfoFileFromIEDUsingNewFTP by the Port
                    // value from the IED description file.
                    if (GetInfoFileFromIEDUsingNewFTP(nso, nso.Dso.GetPropertyValue("IP").ToString(), port, uid, pwd, tempFolder, false))
                    {
                        xmlNodesSDT = GetXMLInfo(connPackConfigSDT, "//ConnPackConfig/IEDConnPackInterface/Interface");

                        connPackInfoIED = tempFolder + Path.DirectorySeparatorChar + "Info.xml"; //Info.xml File
                        xmlNodesIED = GetXMLInfo(connPackInfoIED, "//IEDConnPackInterface");
                        foreach (XmlNode xmlNode in xmlNodesSDT)
                        {
                            foreach (XmlNode interfaceXmlNode in xmlNodesIED)
                            {
                                configVersion = xmlNode.Attributes["Version"].Value;
                                infoVersion = interfaceXmlNode.Attributes["Version"].Value;
                                // Uses the same rule as the other overloads: both versions lose
                                // their last dot-separated part before a case-insensitive
                                // comparison, so "1.4.2" matches "1.4.7".
                                if (configVersion.Remove(configVersion.LastIndexOf('.')).Equals(infoVersion.Remove(infoVersion.LastIndexOf('.')), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return true;
                                }
                            }
                        }

                        return isSuccess;
                    }
                    else
                    {
                        // A failed download only shows this message. The method then returns false
                        // instead of throwing.
                        new PCMToolMessage(langSupport.GetMessages("800588", culture), Category.Critical); //800588 - "Failed to retrieve Info.xml file from IED"
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (InvalidOperationException fileOpException)
            {
                // Unlike FileNotFoundException below, these two cases replace the original
                // exception. Its stack trace is therefore not kept in what the caller receives.
                if (fileOpException.Message.Contains("file not found"))
                {
                    throw new Exception(langSupport.GetMessages("900589", culture));
                }
                else if (fileOpException.Message.Contains("Unable to connect"))
                {
                    throw new IedOfflineException(langSupport.GetMessages("100504", culture), SeverityLevel.Error);
                }
                else
                    throw;
            }
            catch (FileNotFoundException)
            {
                new PCMToolMessage(langSupport.GetMessages("900589", culture), Category.Error); //900589 - "Unable to Load Info.xml File"
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DeleteTempFolder(tempFolder);
            }

            // Only reached after the failed-download branch, since every other path returns or
            // throws inside the try block.
            return isSuccess;
        }

        /// <summary>
        /// The method verifies the revision in the database (stored in PST) against the Technical Key of the physical IED.
        /// </summary>
        /// <param name="nso">Contains the nso</param>
        ///<param name="communicationObject">Contains the communicationObject</param>
        /// <returns>returns a boolean value</returns>
        /// - return true, if the revision of the physical IED is same with revision in the database 
        /// - return false, if the revision of the physical IED is different with revision in the database.
        public virtual bool CheckIEDVersion(IPCMNavigatorStructureObject nso, ICPCommunication communicationObject, DataHelper dataHelperObject, bool isCRWWriteTransCalled)
        {
            // Returns false without any check when the Dso has no IsCommonRWEnabled property. With
            // common read/write enabled, the version check is skipped and the result is true.
            // Otherwise the facade compares the IED name, version and technical key against the
            // description file. Independently of that result, the serial number is refreshed when
            // the DataHelper says serial number reads are supported.
            bool result = false;
            string IEDName = string.Empty;
            string IEDVersion = string.Empty;
            string SCLTechKeyFromSDT = string.Empty;
            string iedDescriptionFile = string.Empty;
            string culture = string.Empty;

            if (nso.Dso.HasProperty("IsCommonRWEnabled"))
            {
                // Computed before the branch because the serial number step below needs it even
                // when common read/write skips the version check.
                string descriptionFile = GetLocation(nso, CPFileType.IEDDescriptionFile);
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    // IEDNameAndVersion must hold at least two entries: the name at index 0 and
                    // the version at index 1.
                    IEDName = dataHelperObject.IEDNameAndVersion[0];
                    IEDVersion = dataHelperObject.IEDNameAndVersion[1];
                    SCLTechKeyFromSDT = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                    iedDescriptionFile = GetLocation(nso, CPFileType.IEDDescriptionFile);
                    culture = langSupport.GetCurrentCulture(nso);
                    // The facade reads from the device through this object, so it must be set
                    // before the check call on the next line.
                    commonHelperFacade.CommunicationObject = communicationObject;
                    result = commonHelperFacade.CheckIEDNameVerRevTechKey(langSupport,culture, iedDescriptionFile, isCRWWriteTransCalled,IEDName,IEDVersion,SCLTechKeyFromSDT);
                }
                else
                {
                    result = true;
                }

                if (dataHelperObject.IsIEDSerialNumReadSupported)
                {
                    string iedserialnumber = string.Empty;

                    // The property is created with an empty value first, so SetPropertyValue below
                    // never targets a property that does not exist.
                    if (!nso.Dso.HasProperty("IEDSerialNumber"))
                    {
                        PropertySpec serialnumberProperty = new PropertySpec("IEDSerialNumber", typeof(string));
                        nso.Dso.CreatePropertySpec(serialnumberProperty);
                        nso.Dso.SetPropertyValue("IEDSerialNumber", string.Empty);
                    }

                    if (!string.IsNullOrEmpty(descriptionFile))
                    {
                        // A failure while reading the serial number escapes this method, because
                        // ReadSerialNumberFromIED logs and rethrows.
                        iedserialnumber = ReadSerialNumberFromIED(descriptionFile, communicationObject);
                        nso.Dso.SetPropertyValue("IEDSerialNumber", iedserialnumber);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Returns a the IED Technical Key form Ied .
        /// </summary>
        /// <param name="iedDescriptionFile">Contains the path of the descriptionfile</param>
        /// <param name="communicationObject">Contains the communication object </param>
        /// <param name="isProtocolEditionSupported">Contains the boolean value of protocol version support for the device</param>
        /// <returns></returns>
        public string ReadTechnicalKeyFromIed(string iedDescriptionFile, ICPCommunication communicationObject, bool isProtocolEditionSupported)
        {
            // Attaches the communication object to the facade and lets the facade read the
            // technical key value, using the description file to locate it. Errors are logged and
            // rethrown.
            string techKeyValueFromIED = string.Empty;
            try
            {
                commonHelperFacade.CommunicationObject = communicationObject;
                techKeyValueFromIED = commonHelperFacade.GetTechKeyValueFromIED(iedDescriptionFile);
                return techKeyValueFromIED;

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                throw ex;
            }

        }

        /// <summary>
        /// Returns a the IED Ordercode form Ied .
        /// </summary>
        /// <param name="iedDescriptionFile">Contains the path of the descriptionfile</param>
        /// <param name="communicationObject">Contains the communication object </param>
        /// <param name="isProtocolEditionSupported">Contains the boolean value of protocol version support for the device</param>
        /// <returns></returns>
        public string ReadOrderCodeFromIed(string iedDescriptionFile, ICPCommunication communicationObject, bool isProtocolEditionSupported)
        {
            // Same pattern as ReadTechnicalKeyFromIed: attach the communication object to the
            // shared facade, then read the order code through the description file.
            string orderCodeValueFromIED = string.Empty;
            try
            {
                commonHelperFacade.CommunicationObject = communicationObject;
                orderCodeValueFromIED = commonHelperFacade.GetOrderCodeValueFromIED(iedDescriptionFile);
                return orderCodeValueFromIED;

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the facade's two-part answer for product type and version. The array allocated
        /// on the next line is replaced by whatever the facade returns.
        /// </summary>
        public string[] ReadIEDProdyctTypeAndVersion(IPCMNavigatorStructureObject nso, ICPCommunication communicationObject)
        {
            string iedDescriptionFile = string.Empty;
            string[] ProductTypeandversn = new string[2];

            iedDescriptionFile = GetLocation(nso, CPFileType.IEDDescriptionFile);
            commonHelperFacade.CommunicationObject = communicationObject;
            ProductTypeandversn = commonHelperFacade.ReadIEDProductTypeAndVersion(iedDescriptionFile);
            return ProductTypeandversn;
        }

        /// <summary>
        /// This method gets the PCM SCL Protocol Edition
        /// </summary>
        public void GetPCMSCLProtocolEdition(IPCMNavigatorStructureObject iedNSO, out bool bEd1, out bool bEd2)
        {

            bEd1 = false;
            bEd2 = false;
            try
            {
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method compares the IED NSO template identifier with the one present in the CID File.
        /// When the template identifier in the CID File is blank then we consider the CID File to be
        /// generated by the IED's SCL Generator.
        /// </summary>
        /// <param name="nso">NSO containing the IED information</param>
        /// <returns>'TRUE' if the IED NSO template identifier is the same as the template identifier in the CID file, 'FALSE' otherwise</returns>
        public virtual bool CompareTemplateIdentifiers(IPCMNavigatorStructureObject nso, ICPCommunication communicationObject)
        {
            // An empty template identifier in the CID file counts as a match. Otherwise the Dso's
            // TemplateIdentifier must equal it, ignoring case under the current culture. A Dso
            // without that property compares as empty and so fails against a non-empty CID value.
            // Exceptions never escape: IndexOutOfRangeException counts as success, and every other
            // exception counts as failure.
            string nsoTemplateIdentifier = string.Empty;
            string cidTemplateIdentifier = string.Empty;
            string IED_CIDIdentifierPath = string.Empty;
            bool isVerificationSuccessful = false;

            try
            {
                commonHelperFacade.CommunicationObject = communicationObject;
                IED_CIDIdentifierPath = GetLocation(nso, CPFileType.IEDDescriptionFile);
                cidTemplateIdentifier = commonHelperFacade.GetIEDTemplateIdentifier(IED_CIDIdentifierPath); //Returns Template Identifier value from Ied Description File

                if (string.IsNullOrEmpty(cidTemplateIdentifier))
                {
                    isVerificationSuccessful = true;
                }
                else
                {
                    if (nso.Dso.HasProperty("TemplateIdentifier"))
                    {
                        nsoTemplateIdentifier = nso.Dso.GetPropertyValue("TemplateIdentifier").ToString();
                    }
                    if (string.Equals(nsoTemplateIdentifier, cidTemplateIdentifier, StringComparison.CurrentCultureIgnoreCase))
                    {
                        isVerificationSuccessful = true;
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
                // The facade throws IndexOutOfRangeException when the identifier entry cannot be
                // found; that case is treated like a blank identifier.
                return true;
            }
            catch (NullReferenceException)
            {
                return false;
            }
            catch (Exception)
            {

                return false;
            }

            return isVerificationSuccessful;
        }

        /// <summary>
        /// This method gets the TemplateIdentifier from the IED
        /// </summary>
        /// <param name="nso"> The NSO of the IED</param>
        /// <returns></returns>
        public virtual string FetchIEDTemplateIdentifierFromIED(IPCMNavigatorStructureObject nso, ICPCommunication communicationObject)
        {
            // Reads the template identifier through the facade after attaching the communication
            // object. A missing entry, which surfaces as IndexOutOfRangeException, yields an empty
            // string; other exceptions propagate.
            string templateIdentifier = string.Empty;
            string iedDescriptionFile = string.Empty;
            try
            {
                commonHelperFacade.CommunicationObject = communicationObject;
                iedDescriptionFile = GetLocation(nso, CPFileType.IEDDescriptionFile);
                templateIdentifier = commonHelperFacade.GetIEDTemplateIdentifier(iedDescriptionFile);
            }
            catch (IndexOutOfRangeException)
            {
                templateIdentifier = string.Empty;
            }

            return templateIdentifier;
        }

        /// <summary>
        /// Given an nso, get hold of capability file (with reference to the fielname in the Desc xml file). Get the datasets from the capability xml. Create a hashtable with the enabled tools as keys and "1" as values.
        /// </summary>
        /// <param name="nso">For a given nso</param>
        /// <returns></returns>
        public virtual Hashtable GetToolList(IPCMNavigatorStructureObject nso)
        {
            // Asks the facade for tool capability rows from the description and capability files.
            // It keeps every row whose Value converts to true and maps its Name to "1". A Value
            // that is not "True" or "False" makes Convert.ToBoolean throw. A repeated Name makes
            // Hashtable.Add throw. Both are rethrown.
            string iedDescriptionFile = string.Empty;
            string iedCapabilityFile = string.Empty;
            DataSet capabilityDS = null;
            Hashtable toolList = new Hashtable();
            try
            {
                iedDescriptionFile = GetLocation(nso, CPFileType.IEDDescriptionFile);
                iedCapabilityFile = GetLocation(nso, CPFileType.IEDModuleLocation);
                capabilityDS = commonHelperFacade.GetIEDCapabilityTools(iedDescriptionFile, iedCapabilityFile);

                // Only the first table of the returned DataSet is read, so the facade must put the
                // capability rows there.
                foreach (DataRow dr in capabilityDS.Tables[0].Rows)
                {
                    if (Convert.ToBoolean(dr["Value"].ToString()))
                        toolList.Add(dr["Name"].ToString(), "1");
                }
                return toolList;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// initializes the DAta helper .
        /// </summary>
        /// <param name="iedNso">Contains the IED NSO</param>
        /// <returns></returns>
        public virtual DataHelper InitializeDataHelper(IPCMNavigatorStructureObject iedNso)
        {
            // The cache key is "<project root guid>$<IED Dso guid>", the same format
            // CheckEndSessionForPlantStructureNSOs uses to find other IEDs' DataHelpers. When the
            // entry is missing or its type data is not loaded, type data initialization is run and
            // the key is looked up again. The result is null if that initialization did not
            // register an entry.
            Hashtable IED_TypeData_Hashtable = null;
            DataHelper DataHelperObj = null;
            //For type data
            string SDTIdentifier = iedNso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + iedNso.Dso.GuidValue.ToString();

            // The object type must implement ICPObjectType and its data object list must be a
            // Hashtable, otherwise this cast throws.
            IED_TypeData_Hashtable = (Hashtable)((ICPObjectType)iedNso.PCMObjectType).GetDataObjectList();
            DataHelperObj = (DataHelper)IED_TypeData_Hashtable[SDTIdentifier];

            if (DataHelperObj == null)
            {
                //Initiate Getting Type Data using the manager.
                IPCMCDSTypeData m_CDSTypeData = ((IPCMCDSTypeDataBroker)iedNso.PCMObjectType).GetCDSTypeData(iedNso);
                m_CDSTypeData.InitializeTypeData(iedNso);
                DataHelperObj = (DataHelper)IED_TypeData_Hashtable[SDTIdentifier];
            }
            else
            {
                if (!DataHelperObj.IsTypeDataLoaded)
                {
                    //Initiate Getting Type Data using the manager.
                    IPCMCDSTypeData m_CDSTypeData = ((IPCMCDSTypeDataBroker)iedNso.PCMObjectType).GetCDSTypeData(iedNso);
                    m_CDSTypeData.InitializeTypeData(iedNso);
                    DataHelperObj = (DataHelper)IED_TypeData_Hashtable[SDTIdentifier];
                }
            }

            return DataHelperObj;
        }

        /// <summary>
        /// Decrypts a string using a given key
        /// </summary>  
        /// <param name="value">The data to be decrypted. This is a base64 string.</param>
        /// <param name="key">This is the key which will be used to decrypt the data</param>
        /// <returns></returns>
        /// 
        public virtual string Decrypt(string value, string key)
        {
            // Decodes the base64 input and derives a 3DES key from the passphrase with
            // PasswordDeriveBytes (MD5, 128 bits, empty salt), using an all-zero IV. The bytes are
            // decrypted through a CryptoStream into a MemoryStream and decoded as UTF-8. Any
            // failure in these steps lands in the catch block.
            string Data = string.Empty;

            TripleDESCryptoServiceProvider alg = null;
            PasswordDeriveBytes pb = null;
            MemoryStream mstream = null;
            CryptoStream cstream = null;
            byte[] data = null;
            byte[] inData = null;

            try
            {
                alg = new TripleDESCryptoServiceProvider();

                //Key
                alg.IV = new byte[8];

                //Keyword to derive secret key
                pb = new PasswordDeriveBytes(key, new byte[0]);

                //Derived secret Key
                alg.Key = pb.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

                //Convert to bytes from base 64 string.
                inData = Convert.FromBase64String(value);

                //Memory Stream 
                mstream = new MemoryStream(value.Length);

                //Crypto Stream
                cstream = new CryptoStream(mstream, alg.CreateDecryptor(), CryptoStreamMode.Write);

                //Write the data into crypto stream for decryption
                cstream.Write(inData, 0, inData.Length);

                //FlushFinalBlock
                cstream.FlushFinalBlock();

                //Length of the stream
                data = new byte[(int)mstream.Length - 1 + 1];

                //Positioning of data towards Begining
                mstream.Position = 0;

                //Read the Whole stream
                mstream.Read(data, 0, (int)mstream.Length);

                //Close Crypto Stream
                cstream.Close();

                //Converts bytes to string
                Data = System.Text.Encoding.UTF8.GetString(data);
            }
            catch
            {
                Data = "Administrator";
            }
            finally
            {
                if (alg != null)
                {
                    // Clear releases the algorithm's key material on both success and failure
                    // paths.
                    alg.Clear();
                }
            }

            return Data;
        }


        /// <summary>
        /// The method creates a temp folder.
        /// </summary>
        /// <returns>returns the path of temp folder</returns>

        public virtual string GetTempFolder()
        {
            // Builds a folder under the system temp path named by the first eight characters of a
            // random file name. For example, "ab12cd34.xyz" gives "ab12cd34". The folder is
            // created if needed.
            string tempFolder = string.Empty;
            tempFolder = Path.GetTempPath() + Path.GetRandomFileName().Remove(8);
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
            return tempFolder;
        }

        /// <summary>
        /// Without common read/write, each call returns a new random folder under PCMDataLocation +
        /// "ConnPackTempFolder". With common read/write enabled, the first call stores its folder
        /// in the Dso's TempFolderPath and later calls return that same path, so a sequence of
        /// operations shares one folder. PCMDataLocation is concatenated directly and must end with
        /// a separator. The finally block creates the folder whenever it does not exist, even when
        /// an exception is on its way out.
        /// </summary>
        public virtual string GetTempFolder(IPCMNavigatorStructureObject nso)
        {
            string tempFolder = string.Empty;
            try
            {
                tempFolder = nso.Kernel.PCMDataLocation + @"ConnPackTempFolder" + Path.DirectorySeparatorChar + Path.GetRandomFileName().Remove(8);

                if (nso.Dso.HasProperty("IsCommonRWEnabled"))
                {
                    if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                    {
                        if (!nso.Dso.HasProperty("TempFolderPath"))
                        {
                            PropertySpec TempFolderPathInfo = new PropertySpec("TempFolderPath", typeof(System.String));
                            nso.Dso.CreatePropertySpec(TempFolderPathInfo);
                            Directory.CreateDirectory(tempFolder);
                            nso.Dso.SetPropertyValue("TempFolderPath", tempFolder);
                            // The value is read back from the Dso, so the returned path is exactly
                            // the one later calls will find there.
                            tempFolder = nso.Dso.GetPropertyValue("TempFolderPath").ToString();
                        }
                        else if (nso.Dso.GetPropertyValue("TempFolderPath").ToString() != string.Empty)
                        {
                            tempFolder = nso.Dso.GetPropertyValue("TempFolderPath").ToString();
                        }
                        else
                        {
                            // An existing but empty TempFolderPath is treated as corrupt state
                            // rather than replaced with a new folder.
                            throw new Exception("Temp Folder Property is empty");
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message text. The original exception type and stack
                // trace are not passed to the caller.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (!Directory.Exists(tempFolder))
                {
                    DirectoryInfo dirInfo = Directory.CreateDirectory(tempFolder);
                }
            }


            return tempFolder;
        }

        /// <summary>
        /// The method deletes the temp folder.
        /// </summary>
        /// <param name="tempFolder">Requires the temp folder path</param>

        public virtual void DeleteTempFolder(string tempFolder)
        {
            // Deletes the folder recursively and reports nothing back, because every exception is
            // swallowed. A missing folder is simply skipped.
            try
            {
                //deleting the temp folder even if it has the read only files            
                if (Directory.Exists(tempFolder))
                {
                    try
                    {
                        Directory.Delete(tempFolder, true);
                    }
                    catch (IOException)
                    {
                        // Files marked read-only make Directory.Delete fail with IOException.
                        // Resetting each file's attributes to Normal and deleting the files first
                        // lets the second recursive delete succeed.
                        foreach (string f in Directory.GetFiles(tempFolder, "*", SearchOption.AllDirectories))
                        {
                            File.SetAttributes(f, FileAttributes.Normal);
                            File.Delete(f);
                        }

                        Directory.Delete(tempFolder, true);
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// The method deletes the temp folder.
        /// </summary>
        /// <param name="tempFolder">Requires the temp folder path</param>
        public virtual void DeleteTempFolder(IPCMNavigatorStructureObject nso, string tempFolder)
        {
            // Only deletes when no shared operation still needs the folder. With IsCommonRWEnabled
            // present and no IsIEDCompareStarted property, it deletes only when common read/write
            // is off. With IsIEDCompareStarted present, it deletes only when that flag is false.
            // With neither property, it always deletes. Each deleting path also drops the Dso's
            // TempFolderPath, where present, so GetTempFolder makes a fresh folder next time. It
            // removes the parent ConnPackTempFolder once that folder is empty.
            try
            {
                try
                {
                    if ((nso.Dso.HasProperty("IsCommonRWEnabled")) && !(nso.Dso.HasProperty("IsIEDCompareStarted")))
                    {
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            if (nso.Dso.HasProperty("TempFolderPath"))
                            {
                                // Removing the property spec first means a later GetTempFolder
                                // call does not reuse a path that is about to disappear.
                                nso.Dso.DeletePropertySpec("TempFolderPath");
                            }

                            if (Directory.Exists(tempFolder))
                            {
                                Directory.Delete(tempFolder, true);
                                // The parent is deleted only when it has no subfolders and no
                                // files, so folders still used by other IEDs are kept.
                                if (Directory.GetDirectories(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder").Length == 0 && Directory.GetFiles(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder").Length == 0)
                                {
                                    Directory.Delete(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder", true);
                                }
                            }
                        }
                    }
                    else if (nso.Dso.HasProperty("IsIEDCompareStarted"))
                    {
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted")))
                        {
                            if (nso.Dso.HasProperty("TempFolderPath"))
                            {
                                nso.Dso.DeletePropertySpec("TempFolderPath");
                            }

                            if (Directory.Exists(tempFolder))
                            {
                                Directory.Delete(tempFolder, true);
                                if (Directory.GetDirectories(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder").Length == 0 && Directory.GetFiles(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder").Length == 0)
                                {
                                    Directory.Delete(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder", true);
                                }
                            }
                        }
                    }
                    else if (Directory.Exists(tempFolder))
                    {
                        Directory.Delete(tempFolder, true);
                        if (Directory.GetDirectories(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder").Length == 0 && Directory.GetFiles(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder").Length == 0)
                        {
                            Directory.Delete(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder", true);
                        }
                    }
                }
                catch (IOException)
                {
                    // Same read-only retry as in the single-argument overload, followed by the
                    // same check for an empty parent folder. Note that this retry path skips the
                    // Dso property checks and always deletes.
                    if (Directory.Exists(tempFolder))
                    {
                        foreach (string f in Directory.GetFiles(tempFolder, "*", SearchOption.AllDirectories))
                        {
                            File.SetAttributes(f, FileAttributes.Normal);
                            File.Delete(f);
                        }

                        Directory.Delete(tempFolder, true);
                        if (Directory.GetDirectories(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder").Length == 0 && Directory.GetFiles(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder").Length == 0)
                        {
                            Directory.Delete(nso.Kernel.PCMDataLocation + @"ConnPackTempFolder", true);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This method returns the Resource file string.
        /// </summary>
        /// <param name="nso">contains the nso</param>
        /// <returns></returns>

        public string GetResourceFile(IPCMNavigatorStructureObject nso)
        {
            // Builds the path
            // <base>\LanguageSupport\<culture>\<terminology>\<LangResourceFile>.resources and
            // returns the first one that exists. Bases are tried in order: the module location,
            // the ConnPack location, then oldConnPackLocation when it is non-empty. The IED
            // configuration culture is tried before "EN". For example, a de-DE Native
            // configuration checks three de-DE paths and then three EN paths. The thrown
            // FileNotFoundException when none exists is caught below, so callers get an empty
            // string instead; only FileLoadException propagates.
            string assemblyFilePath = string.Empty;
            string resourceFilePath = string.Empty;
            string ieddescription = string.Empty;
            string connpackLocation = string.Empty;
            string terminologyName = string.Empty;

            try
            {
                string culture = string.Empty;
                string resourcePath = string.Empty;

                culture = langSupport.GetCurrentCulture(nso);

                ieddescription = GetLocation(nso, CPFileType.IEDDescriptionFile);
                assemblyFilePath = GetLocation(nso, CPFileType.IEDModuleLocation);
                connpackLocation = GetLocation(nso, CPFileType.ConnpackLocation);

                resourcePath = commonHelperFacade.GetConnPackAttribute(ieddescription, "Release.LangResourceFile");

                DRAVEVIO.PCM.PCMInterfaces.PCMCultureInfo IEDConfigCulture;
                // The Localizer service must implement IIEDConfigurationLocalization. Otherwise
                // the "as" cast gives null and the next call throws, which ends in the generic
                // catch and an empty result.
                IIEDConfigurationLocalization oLocaliser = nso.Kernel.GetServiceTool("Localizer") as IIEDConfigurationLocalization;
                IEDConfigCulture = oLocaliser.GetCurrentIEDConfigurationCulture(nso);

                Terminology? iedTerminology = IEDConfigCulture.Terminology;
                // A terminology of Both has no folder of its own here. It is mapped to Native
                // before any path is built.
                if (iedTerminology == Terminology.Both)
                {
                    iedTerminology = Terminology.Native;
                }
                terminologyName = iedTerminology.ToString();

                resourceFilePath = assemblyFilePath + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar
                    + IEDConfigCulture.Culture.Name + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                if (!File.Exists(resourceFilePath))
                {
                    resourceFilePath = connpackLocation + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar + IEDConfigCulture.Culture.Name + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                    // The old ConnPack location is tried only when it is set and the new
                    // location's file is missing, so an installed current package always wins.
                    if (((ICPObjectType)nso.PCMObjectType).oldConnPackLocation != string.Empty && !File.Exists(resourceFilePath))
                    {
                        resourceFilePath = ((ICPObjectType)nso.PCMObjectType).oldConnPackLocation + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar + IEDConfigCulture.Culture.Name + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                    }

                    if (!File.Exists(resourceFilePath))
                    {
                        resourceFilePath = assemblyFilePath + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar + "EN" + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                        if (!File.Exists(resourceFilePath))
                        {
                            resourceFilePath = connpackLocation + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar + "EN" + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                            if (((ICPObjectType)nso.PCMObjectType).oldConnPackLocation != string.Empty && !File.Exists(resourceFilePath))
                            {
                                resourceFilePath = ((ICPObjectType)nso.PCMObjectType).oldConnPackLocation + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar + "EN" + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                            }
                            if (!File.Exists(resourceFilePath))
                            {
                                if (terminologyName == Terminology.Both.ToString())
                                {
                                    terminologyName = Terminology.Native.ToString();

                                    resourceFilePath = connpackLocation + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar + "EN" + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                                    if (((ICPObjectType)nso.PCMObjectType).oldConnPackLocation != string.Empty && !File.Exists(resourceFilePath))
                                    {
                                        resourceFilePath = ((ICPObjectType)nso.PCMObjectType).oldConnPackLocation + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar + "EN" + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                                    }
                                    if (!File.Exists(resourceFilePath))
                                    {
                                        resourceFilePath = assemblyFilePath + Path.DirectorySeparatorChar + "LanguageSupport" + Path.DirectorySeparatorChar + "EN" + Path.DirectorySeparatorChar + terminologyName + Path.DirectorySeparatorChar + resourcePath + ".resources";
                                    }

                                }
                            }
                        }
                    }
                }
                // This check also covers the end of the fallback chain. The resulting exception is
                // caught below, where it is logged, shown to the user and turned into an empty
                // return value.
                if (!File.Exists(resourceFilePath))
                {
                    new PCMToolMessage(resourceFilePath + langSupport.GetMessages("900640", culture), Category.Error);
                    throw new FileNotFoundException(resourceFilePath + langSupport.GetMessages("900640", culture));
                }
            }
            catch (FileLoadException)
            {
                Log.Write("Failed in loading resource file : " + resourceFilePath, SeverityLevel.Error);
                new PCMToolMessage("Failed in loading resource file : " + resourceFilePath, Category.Exception);
                throw;
            }
            catch (Exception ex)
            {
                Log.Write("Failed in loading resource file : " + resourceFilePath, SeverityLevel.Error);
                new PCMToolMessage("Failed in loading resource file : " + resourceFilePath, Category.Exception);
                Log.Write(ex.ToString(), SeverityLevel.Error);
                new PCMToolMessage(ex.ToString(), Category.Exception);
                // Callers must treat an empty string as meaning no resource file was found or an
                // error occurred.
                resourceFilePath = string.Empty;
            }

            return resourceFilePath;
        }

        /// <summary>
        /// Returns the value of the given ConnPack attribute from the given file.
        /// </summary>

        public string GetConnPackAttribute(string file, string attribute)
        {
            // Passes the request to the facade unchanged. A failure is logged with the attribute
            // name and file, and the original exception is rethrown.
            try
            {
                return commonHelperFacade.GetConnPackAttribute(file, attribute);
            }
            catch (Exception)
            {
                Log.Write("Failed in Getting ConnPack attribute: " + attribute + " from: " + file, SeverityLevel.Error);
                throw;
            }
        }



        /// <summary>
        /// The method verifies whether the given PCM interface is available in the installed PCM tool.
        /// </summary>
        /// <param name="interfaceName">Name of the PCM Interface</param>
        /// <param name="assemblyName">BaseDll name of the PCM Interface </param>
        /// <returns>returns a boolean value</returns>
        /// - return true, if the given PCM interface is available in the installed PCM tool
        /// - return false, if the given PCM interface is not available in the installed PCM tool.
        public bool FindPCMInterface(string interfaceName, string assemblyName)
        {
            // Scans only assemblies already loaded into the current AppDomain, so an interface in
            // an assembly that has not been loaded yet is reported as missing. Both the assembly
            // name and the simple type name (not the full name) are compared case-insensitively.
            // Assembly.GetTypes can throw for assemblies that cannot be fully loaded, and that
            // exception is not caught here.
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name.Equals(assemblyName, StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (Type t in assembly.GetTypes())
                    {
                        if (t.Name.Equals(interfaceName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check whether CSA Xml Node is present
        /// </summary>
        /// <param name="descFile"></param>
        /// <returns></returns>
        public bool CheckCSANodeExists(string descFile)
        {
            // The result is true when an XPath select for CSA returns at least one table. Any
            // error, including a missing file, gives false.
            bool result = false;
            DataSet iedRootDataSet = null;

            try
            {
                dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                dataAccess.OpenConnection(descFile);
                iedRootDataSet = dataAccess.ExecuteSelect("//CSA");

                if (iedRootDataSet.Tables != null && iedRootDataSet.Tables.Count > 0)
                {
                    result = true;

                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Closing and nulling the shared field here keeps the next method's connection
                // independent of this one.
                dataAccess.CloseConnection();
                dataAccess = null;
                if ((iedRootDataSet != null))
                {
                    iedRootDataSet.Dispose();
                    iedRootDataSet = null;
                }
            }
        }

        /// <summary>
        /// Returns the attr oid value and value of Command from desc file
        /// </summary>
        /// <param name="descFile"></param>
        /// <param name="iedCommandName"></param>
        /// <param name="attrOid"></param>
        /// <param name="value"></param>
        public void GetIEDCommandAttrOidValue(string descFile, string iedCommandName, ref string attrOid, ref string value)
        {
            // Looks up the first IEDCommand row whose Name equals the command name and copies its
            // AttrOID and Value columns into the ref parameters. If no row matches, indexing [0]
            // throws IndexOutOfRangeException, and the ref values stay as they were. The filter
            // text is built by quoting the name, so a name containing an apostrophe breaks the
            // expression.
            DataSet iedRootDataSet = null;
            try
            {
                dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                dataAccess.OpenConnection(descFile);
                iedRootDataSet = dataAccess.ExecuteSelect("//IEDCommands");

                attrOid = iedRootDataSet.Tables["IEDCommand"].Select("Name='" + iedCommandName + "'")[0]["AttrOID"].ToString();
                value = iedRootDataSet.Tables["IEDCommand"].Select("Name='" + iedCommandName + "'")[0]["Value"].ToString();
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                dataAccess.CloseConnection();
                dataAccess = null;
                if ((iedRootDataSet != null))
                {
                    iedRootDataSet.Dispose();
                    iedRootDataSet = null;
                }
            }
        }

        /// <summary>
        /// Checks whether IEDCommands node is present or not
        /// </summary>
        /// <param name="descFile"></param>
        /// <returns></returns>
        public bool CheckIEDCommandsExists(string descFile)
        {
            // Same test as CheckCSANodeExists, but for IEDCommands. It decides the FTP security
            // mode in the five-argument CheckIEDInterfaces. Errors count as "not present".
            bool result = false;
            DataSet iedRootDataSet = null;

            try
            {
                dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                dataAccess.OpenConnection(descFile);
                iedRootDataSet = dataAccess.ExecuteSelect("//IEDCommands");

                if (iedRootDataSet.Tables != null && iedRootDataSet.Tables.Count > 0)
                {
                    result = true;

                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                dataAccess.CloseConnection();
                dataAccess = null;
                if ((iedRootDataSet != null))
                {
                    iedRootDataSet.Dispose();
                    iedRootDataSet = null;
                }
            }
        }

        /// <summary>
        /// Returns status attribute value from Desc file
        /// </summary>
        /// <param name="descFile"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public string GetIEDStatusAttribute(string descFile, string attributeName)
        {
            // Reads the Value of the first IEDStatus row with the given Name. The result is empty
            // when the IEDStatuses select returns no tables. A missing row throws
            // IndexOutOfRangeException, and so does a missing IEDStatus table.
            string result = string.Empty;
            DataSet iedRootDataSet = null;

            try
            {
                dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                dataAccess.OpenConnection(descFile);
                iedRootDataSet = dataAccess.ExecuteSelect("//IEDInfos/IEDStatuses");

                if (iedRootDataSet.Tables != null && iedRootDataSet.Tables.Count > 0)
                {
                    result = iedRootDataSet.Tables["IEDStatus"].Select("Name='" + attributeName + "'")[0]["Value"].ToString();
                }

                return result;
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                dataAccess.CloseConnection();
                dataAccess = null;
                if ((iedRootDataSet != null))
                {
                    iedRootDataSet.Dispose();
                    iedRootDataSet = null;
                }
            }
        }

        /// <summary>
        /// Updates IED Interaction time stamp 
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="isIEDCommandSupported"></param>
        /// <param name="defaultUserName"></param>
        /// <param name="stringID"></param>
        public void UpdateIEDInteractionTimeStamp(IPCMNavigatorStructureObject nso, bool isIEDCommandSupported, string defaultUserName, string stringID)
        {
            // The first branch applies when the Dso has a non-empty login name. It stamps
            // DateTime.Now, shows a localized message in the nso's culture and logs the English
            // text. The second branch, with an empty login name, only stamps and logs with a
            // "NoAut:" prefix. Both branches require the time stamp property and IED command
            // support.
            if (isIEDCommandSupported && !string.IsNullOrEmpty(nso.Dso.GetPropertyValue("LoginUserName").ToString()) && nso.Dso.HasProperty("IEDInteractionTimeStamp"))
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    // Switches the thread to the invariant culture before storing the time. The
                    // stamp is later turned into text and parsed back with Convert.ToDateTime in
                    // CheckEndSessionForPlantStructureNSOs, and both steps follow the thread
                    // culture.
                    this.ResetCulture();
                }
                nso.Dso.SetPropertyValue("IEDInteractionTimeStamp", DateTime.Now);
                new PCMToolMessage(langSupport.GetMessages(stringID, langSupport.GetCurrentCulture(nso)) + " : " + DateTime.Now, Category.Information);
                // The log always uses "en-US" text, so log entries read the same whatever UI
                // culture is active.
                Log.Write(langSupport.GetMessages(stringID, "en-US") + " : " + DateTime.Now, SeverityLevel.Information, nso.Caption);
            }
            else if (isIEDCommandSupported && nso.Dso.HasProperty("LoginUserName") && nso.Dso.HasProperty("IEDInteractionTimeStamp"))
            {
                nso.Dso.SetPropertyValue("IEDInteractionTimeStamp", DateTime.Now);
                Log.Write("NoAut: " + langSupport.GetMessages(stringID, "en-US") + " : " + DateTime.Now, SeverityLevel.Information, nso.Caption);
            }
        }

        /// <summary>
        /// checks the Time expiry and cleats SM henec performs the EndSession for IED.
        /// </summary>
        /// <param name="nso">Contains the IED NSO</param>
        /// <param name="dataHelperObject">Contains the instance of DataHelper </param>
        /// <param name="isEndSessionNeededForCurrentNso">contains the information of any active sessions for IED</param>
        public void CheckEndSessionForPlantStructureNSOs(IPCMNavigatorStructureObject nso, DataHelper dataHelperObject, bool isEndSessionNeededForCurrentNso)
        {
            // Reads the FTP user name from the description file. It then ends the current IED's
            // sessions when its idle time exceeds the DataHelper's PasswordCache value, read as
            // milliseconds. Next it walks up to the TopoVoltageSystem ancestor and applies the
            // same expiry to every other collected IED under it that has its own DataHelper. Each
            // expired IED gets EndSessionForAllDB, a released common read/write connection, and
            // cleared login properties.
            string descFile = string.Empty;
            string userName = string.Empty;
            string password = string.Empty;
            DataSet ds = null;

            try
            {
                try
                {
                    try
                    {
                        descFile = GetLocation(nso, CPFileType.IEDDescriptionFile);
                        dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                        dataAccess.OpenConnection(descFile);
                        ds = dataAccess.ExecuteSelect("//FTP");
                        // Only the first FTPInfo row is used. A description file without one
                        // throws here, before any session is checked.
                        DataRow infoRow = ds.Tables["FTPInfo"].Rows[0];

                        userName = Decrypt(infoRow["UserId"].ToString(), "<uid-decryption-key>");
                        password = Decrypt(infoRow["Password"].ToString(), "<pwd-decryption-key>");
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        dataAccess.CloseConnection();
                        dataAccess = null;
                        if ((ds != null))
                        {
                            ds.Dispose();
                            ds = null;
                        }
                    }

                    if (isEndSessionNeededForCurrentNso)
                    {
                        if (nso.Dso.HasProperty("IEDInteractionTimeStamp") && nso.Dso.GetPropertyValue("IEDInteractionTimeStamp").ToString() != string.Empty &&
                            nso.Dso.HasProperty("LoginUserName") && (nso.Dso.GetPropertyValue("LoginUserName").ToString() != string.Empty || nso.Dso.GetPropertyValue("LoginUserName").ToString() != userName))
                        {
                            // Idle time is measured from the stored stamp. For example, a stamp at
                            // 10:00:00 checked at 10:06:00 gives 360000 ms. With PasswordCache
                            // "300000" the session is ended; with "600000" it stays.
                            TimeSpan idleTimeForCurrentNso = DateTime.Now.Subtract(Convert.ToDateTime(nso.Dso.GetPropertyValue("IEDInteractionTimeStamp").ToString()));

                            if (dataHelperObject.PasswordCache != string.Empty && idleTimeForCurrentNso.TotalMilliseconds > double.Parse(dataHelperObject.PasswordCache))
                            {
                                // The order matters: sessions are ended first, then the common
                                // read/write connection is detached and dropped. Last,
                                // ClearSessionManagement blanks the login properties so the next
                                // access has to log in again.
                                dataHelperObject.EndSessionForAllDB();
                                if (dataHelperObject.CPDACommonRWObject != null)
                                {
                                    dataHelperObject.CPDACommonRWObject.Connection = null;
                                }
                                dataHelperObject.CPDACommonRWObject = null;
                                this.ClearSessionManagement(nso);
                                Log.Write("Released SM For Current NSO.DSO with guid: " + nso.Dso.GuidValue.ToString() + " : " + nso.Caption, SeverityLevel.Information);
                            }
                        }
                    }

                    Log.Write("Checking SM for Other IEDs in Plant Structure", SeverityLevel.Information);
                    bool plantStructPNSO = true;
                    IPCMNavigatorStructureObject tmpNso = null;

                    tmpNso = nso;

                    // Climbs until the TopoVoltageSystem ancestor is reached. The current nso must
                    // have such an ancestor; the loop does not stop at the root on its own.
                    do
                    {
                        tmpNso = tmpNso.GetParent();
                        if (tmpNso.Dso.DataStructureObjectType == DataStructureObjectType.TopoVoltageSystem)
                        {
                            plantStructPNSO = false;
                        }
                    } while (plantStructPNSO);

                    // The key format matches InitializeDataHelper, so comparing keys tells the
                    // current IED apart from the others found in the tree.
                    string currentDB = nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + nso.Dso.GuidValue.ToString();
                    IPCMNavigatorStructureObject[] allchildNSOs = tmpNso.GetAllNodesOnObject();


                    foreach (IPCMNavigatorStructureObject temp1 in allchildNSOs)
                    {
                        ArrayList projectIEDDSOList = new ArrayList();
                        GetIEDnso(temp1, ref projectIEDDSOList);

                        foreach (IPCMNavigatorStructureObject temp2 in projectIEDDSOList)
                        {
                            Log.Write("Checking SM For NSO : " + temp2.Dso.GuidValue.ToString() + " : " + temp2.Caption, SeverityLevel.Information);
                            string iedDB = temp2.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + temp2.Dso.GuidValue.ToString();

                            if (currentDB != iedDB && temp2.Dso.HasProperty("IEDInteractionTimeStamp") && temp2.Dso.GetPropertyValue("IEDInteractionTimeStamp").ToString() != string.Empty &&
                                temp2.Dso.HasProperty("LoginUserName") && (temp2.Dso.GetPropertyValue("LoginUserName").ToString() != string.Empty || temp2.Dso.GetPropertyValue("LoginUserName").ToString() != userName))
                            {
                                Hashtable IED_TypeData_Hashtable = ((ICPObjectType)temp2.PCMObjectType).GetDataObjectList() as Hashtable;
                                if (IED_TypeData_Hashtable != null && IED_TypeData_Hashtable.ContainsKey(iedDB))
                                {
                                    DataHelper dataHelperTemp = IED_TypeData_Hashtable[iedDB] as DataHelper;
                                    if (dataHelperTemp != null)
                                    {
                                        TimeSpan idleTimeForCurrentNso = DateTime.Now.Subtract(Convert.ToDateTime(temp2.Dso.GetPropertyValue("IEDInteractionTimeStamp").ToString()));

                                        string expirationTimeinMilliSec = string.Empty;

                                        // Another IED uses its own PasswordCache when set and
                                        // otherwise falls back to the current IED's value. An
                                        // empty value on both means that IED never expires here.
                                        if (dataHelperTemp != null && dataHelperTemp.PasswordCache != string.Empty)
                                        {
                                            expirationTimeinMilliSec = dataHelperTemp.PasswordCache;
                                        }
                                        else
                                        {
                                            expirationTimeinMilliSec = dataHelperObject.PasswordCache;
                                        }

                                        // double.Parse uses the current thread culture. A
                                        // PasswordCache that is not a number throws and aborts the
                                        // whole scan through the catch below.
                                        if (expirationTimeinMilliSec != string.Empty && idleTimeForCurrentNso.TotalMilliseconds > double.Parse(expirationTimeinMilliSec))
                                        {
                                            dataHelperTemp.EndSessionForAllDB();
                                            if (dataHelperTemp.CPDACommonRWObject != null)
                                            {
                                                dataHelperTemp.CPDACommonRWObject.Connection = null;
                                            }
                                            dataHelperTemp.CPDACommonRWObject = null;
                                            this.ClearSessionManagement(temp2);
                                            Log.Write("Released SM For Another NSO As well: " + temp2.Dso.GuidValue.ToString() + " : " + temp2.Caption, SeverityLevel.Information);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception we)
                {
                    Log.Write("Exception happened in CheckEndSessionForPlantStructureNSOs() method : " + nso.Caption + " : " + we.Message, SeverityLevel.Error);
                    throw;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Recursively adds every descendant whose DataStructureObjectType has the numeric value
        /// 400 and whose object type name contains "650". The list is passed by ref and appended to
        /// in place, so callers must pass a fresh list for each root.
        /// </summary>
        private void GetIEDnso(IPCMNavigatorStructureObject projectRootNso, ref ArrayList iedNSOList)
        {
            IPCMNavigatorStructureObject tempNSO = null;

            IPCMNavigatorStructureObject[] arrNSO = projectRootNso.GetAllNodesOnObject();

            foreach (IPCMNavigatorStructureObject nsoObj in arrNSO)
            {
                if ((int)nsoObj.Dso.DataStructureObjectType == 400)
                {
                    tempNSO = nsoObj;
                    if (tempNSO.PCMObjectType != null && tempNSO.PCMObjectType.Name.Contains("650"))
                    {
                        iedNSOList.Add(tempNSO);
                    }
                }
                // Recurses into every child whether or not it matched, so matching nodes nested at
                // any depth are collected.
                GetIEDnso(nsoObj, ref iedNSOList);
            }

        }

        private void ResetCulture()
        {
            CultureInfo culture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            // An empty name creates the invariant culture, so afterwards dates and numbers are
            // formatted and parsed without culture-specific patterns.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// Loads the whole XML file and returns the nodes matching the XPath. An empty list means
        /// no match; a load or XPath error is rethrown.
        /// </summary>
        private XmlNodeList GetXMLInfo(string filename, string node)
        {
            XmlNodeList xmlNodes = null;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(filename);
                xmlNodes = xmlDoc.SelectNodes(node);
            }
            catch (Exception)
            {

                throw;
            }
            return xmlNodes;
        }

        /// <summary>
        /// Downloads Info.xml from the IED's root directory "/" into sourceFolder. A port of 0 is
        /// first replaced with the Port value from the description file's FTPInfo row. The result
        /// is false when the session cannot be opened or the file transfer reports failure.
        /// Connection and file errors from the FTP client propagate to the callers, which turn them
        /// into user-facing errors.
        /// </summary>
        private bool GetInfoFileFromIEDUsingNewFTP(IPCMNavigatorStructureObject nso, string server, int port, string userName, string passWord, string sourceFolder, bool isIEDCommandSupported)
        {
            bool result = false;
            DataSet ds = null;

            DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.ftpSSL;

            try
            {
                newFTP = new DRAVEVIO.PCM.CP.Common.FTPClient.FTPClient(nso);

                if (port == 0)
                {

                    string iedDescriptionFile = GetLocation(nso, CPFileType.IEDDescriptionFile); //Connpack Description file  

                    if (!string.IsNullOrEmpty(iedDescriptionFile))
                    {
                        dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                        dataAccess.OpenConnection(iedDescriptionFile);
                        ds = dataAccess.ExecuteSelect("//FTP");

                        if (ds != null && ds.Tables["FTPInfo"] != null)
                        {
                            // Reads the first FTPInfo row only. If the description file is empty
                            // or has no FTPInfo table, the port stays 0 and the session attempt
                            // uses it.
                            port = Convert.ToInt32(ds.Tables["FTPInfo"].Rows[0]["Port"]);
                            Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.Warning, nso.Caption);
                        }
                    }
                }

                string path = @"/";

                if (isIEDCommandSupported)
                {
                    securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.ftpES;
                }
                else
                {
                    securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.ftpSSL;
                }


                if (newFTP.InitialiseFTPSession(server, port, userName, passWord, securityMode))
                {
                    result = newFTP.GetFile("Info.xml", path, sourceFolder);
                }
            }

            catch (Exception)
            {
                throw;
            }

            finally
            {
                // Disconnects and drops the client on every exit so no FTP session stays open
                // after the call. The description-file connection is also closed here because the
                // port lookup may have opened it.
                if (newFTP != null)
                {
                    newFTP.Disconnect();
                    newFTP = null;
                }

                if (dataAccess != null)
                {
                    dataAccess.CloseConnection();
                    dataAccess = null;
                }
            }
            return result;

        }

        /// <summary>
        /// Compares the Connpack version of the IED with that of the SDT
        /// </summary>
        /// <param name="nso">Contains the IED NSO</param>
        /// <returns></returns>
        public virtual bool CheckIEDInterfaces(IPCMNavigatorStructureObject nso, string uid, string pwd, int port, DataRow[] iedNameVerRevRows)

        {
            // Same version check as the other overloads, but the ftpES/ftpSSL choice depends on
            // whether the IED's description file has an IEDCommands node. That file is located
            // from three rows: [0] supplies the revision, and [2] and [1] are the other arguments
            // to GetIEDDescfile. The rows must hold at least three entries with a ParamValue
            // column.
            XmlNodeList xmlNodesSDT = null;
            XmlNodeList xmlNodesIED = null;
            string connPackConfigSDT = null;
            string connPackInfoIED = null;
            bool isSuccess = false;

            string culture = langSupport.GetCurrentCulture(nso);
            string configVersion = string.Empty;
            string infoVersion = string.Empty;
            string tempFolder = string.Empty;
            string descriptionfile = string.Empty;
            string IEDRevision = string.Empty;

            try
            {
                // Keeps only the part after the last dot as the revision. For example, "2.1.4"
                // gives "4", while a value without dots, such as "4", is used unchanged.
                if (iedNameVerRevRows[0]["ParamValue"].ToString().Contains("."))
                {
                    string[] str = iedNameVerRevRows[0]["ParamValue"].ToString().Split('.');
                    IEDRevision = str.GetValue(str.Length - 1).ToString();
                }
                else
                {
                    IEDRevision = iedNameVerRevRows[0]["ParamValue"].ToString();
                }
                descriptionfile = GetIEDDescfile(nso, iedNameVerRevRows[2]["ParamValue"].ToString(), iedNameVerRevRows[1]["ParamValue"].ToString(), IEDRevision);

                // CheckIEDCommandsExists returns false on any error, so an unreadable description
                // file falls back to ftpSSL instead of failing here.
                if (CheckIEDCommandsExists(descriptionfile))
                {
                    isSuccess = true;

                }
                else
                {
                    isSuccess = false;
                }

                tempFolder = GetTempFolder(nso);
                connPackConfigSDT = GetLocation(nso, CPFileType.ConnPackConfigFile); //Connpack configuration file
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    if (GetInfoFileFromIEDUsingNewFTP(nso, nso.Dso.GetPropertyValue("IP").ToString(), port, uid, pwd, tempFolder, isSuccess))
                    {
                        xmlNodesSDT = GetXMLInfo(connPackConfigSDT, "//ConnPackConfig/IEDConnPackInterface/Interface");

                        connPackInfoIED = tempFolder + Path.DirectorySeparatorChar + "Info.xml"; //Info.xml File
                        xmlNodesIED = GetXMLInfo(connPackInfoIED, "//IEDConnPackInterface");
                        foreach (XmlNode xmlNode in xmlNodesSDT)
                        {
                            foreach (XmlNode interfaceXmlNode in xmlNodesIED)
                            {
                                configVersion = xmlNode.Attributes["Version"].Value;
                                infoVersion = interfaceXmlNode.Attributes["Version"].Value;
                                if (configVersion.Remove(configVersion.LastIndexOf('.')).Equals(infoVersion.Remove(infoVersion.LastIndexOf('.')), StringComparison.InvariantCultureIgnoreCase))
                                {
                                    return true;
                                }
                            }
                        }

                        // Unlike the other overloads, this one returns the literal false.
                        // isSuccess holds the IED command flag here, not the comparison result.
                        return false;
                    }
                    else
                    {
                        new PCMToolMessage(langSupport.GetMessages("800588", culture), Category.Critical); //800588 - "Failed to retrieve Info.xml file from IED"
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (InvalidOperationException fileOpException)
            {
                if (fileOpException.Message.Contains("file not found"))
                {
                    throw new Exception(langSupport.GetMessages("900589", culture));
                }
                else if (fileOpException.Message.Contains("Unable to connect"))
                {
                    throw new IedOfflineException(langSupport.GetMessages("100504", culture), SeverityLevel.Error);
                }
                else
                    throw;
            }
            catch (FileNotFoundException)
            {
                new PCMToolMessage(langSupport.GetMessages("900589", culture), Category.Error); //900589 - "Unable to Load Info.xml File"
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                DeleteTempFolder(tempFolder);
            }

            return false;
        }

        /// <summary>
        /// Converts a string to UTF7 encoding.
        /// </summary>
        /// <param name="stringTobeConverted"></param>
        /// <returns></returns>
        public string ConvertToUTF7(string stringTobeConverted)
        {
            // Encodes the input as UTF-7 and maps each byte to the char with the same code. UTF-7
            // output uses only ASCII bytes, so the result is a readable ASCII string. For example,
            // "a" stays "a" and "ä" becomes "+AOQ-". A null input throws in GetBytes; the error is
            // logged with its stack trace and rethrown.
            string s = string.Empty;
            try
            {
                Byte[] bytesSent = System.Text.Encoding.UTF7.GetBytes(stringTobeConverted);
                for (int charCounter = 0; charCounter < bytesSent.Length; charCounter++)
                {
                    char c = Convert.ToChar(bytesSent[charCounter]);
                    s = s + c;
                }
                return s;
            }
            catch (Exception ex)
            {
                Log.Write("Exception during converting to UTF-7" + $"{ex.Message}{ex.StackTrace}", SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Clears the session management.
        /// </summary>
        /// <param name="nso"></param>
        /// <returns></returns>
        public bool ClearSessionManagement(IPCMNavigatorStructureObject nso)
        {
            // Blanks whichever of LoginUserName, LoginPwd and IEDInteractionTimeStamp exist on the
            // Dso. Missing properties are skipped. The result is false only for a null nso.
            bool result = false;
            try
            {
                if (nso != null)
                {
                    if (nso.Dso.HasProperty("LoginUserName"))
                    {
                        nso.Dso.SetPropertyValue("LoginUserName", string.Empty);
                    }
                    if (nso.Dso.HasProperty("LoginPwd"))
                    {
                        nso.Dso.SetPropertyValue("LoginPwd", string.Empty);
                    }
                    if (nso.Dso.HasProperty("IEDInteractionTimeStamp"))
                    {
                        nso.Dso.SetPropertyValue("IEDInteractionTimeStamp", string.Empty);
                    }
                    result = true;
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks whether a given node is present in the Desc file or not
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="elementName"></param>
        /// <returns></returns>
        public bool CheckXMLFileElementExists(string fileName, string elementName)
        {
            // Generic version of CheckCSANodeExists: elementName is used directly as the select
            // expression, so callers pass XPath such as "//ToolCapability". Any error gives false.
            bool result = false;
            DataSet iedRootDataSet = null;
            try
            {
                dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                dataAccess.OpenConnection(fileName);
                iedRootDataSet = dataAccess.ExecuteSelect(elementName);

                if (iedRootDataSet.Tables != null && iedRootDataSet.Tables.Count > 0)
                {
                    result = true;

                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                dataAccess.CloseConnection();
                dataAccess = null;
                if ((iedRootDataSet != null))
                {
                    iedRootDataSet.Dispose();
                    iedRootDataSet = null;
                }
            }
        }
        /// <summary>
        /// Checks whether a given feature is supported by a tool
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="tool"></param>
        /// <param name="feature"></param>
        /// <returns></returns>
        public bool GetToolFeatureCapability(IPCMNavigatorStructureObject nso, Tool tool, Feature feature)
        {
            // Looks up the capability file name under "Release.IEDCapability" in the description
            // file. It then reads the Value of the SupportedFeature row whose ToolName and
            // FeatureName match the enum names, and converts it to bool. A missing ToolCapability
            // node, a missing row, a non-boolean value or any other error all give false.
            string toolCapabilityxmlFilePath = string.Empty;
            string toolCapability = string.Empty;
            try
            {
                string iedDescriptionFile = GetLocation(nso, CPFileType.IEDDescriptionFile);
                string paramName = "Release.IEDCapability";
                string filename = GetConnPackParamName(iedDescriptionFile, paramName);
                // The path is joined with a literal backslash instead of
                // Path.DirectorySeparatorChar, so it assumes Windows path separators.
                toolCapabilityxmlFilePath = GetLocation(nso, CPFileType.IEDModuleLocation )+ @"\" + filename;

                bool checkNode = CheckXMLFileElementExists(toolCapabilityxmlFilePath, "//ToolCapability");
                if (!checkNode)
                {
                    return false;
                }
                
                toolCapability  = GetSupportedParamName(toolCapabilityxmlFilePath, "//ToolCapability", "SupportedFeature", tool.ToString(), feature.ToString());
                if (!string.IsNullOrEmpty(toolCapability))
                {
                    return Convert.ToBoolean(toolCapability);
                }

                return false;

            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Returns a information about a given element in the desc file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="rootNode"></param>
        /// <param name="table"></param>
        /// <param name="toolName"></param>
        /// <param name="featureName"></param>
        /// <returns></returns>
        private string GetSupportedParamName(string fileName, string rootNode, string table, string toolName, string featureName)
        {
            // Returns the Value of the first row in the given table that matches both the tool
            // name and the feature name. Any failure, including no matching row, is logged and
            // returned as an empty string, which GetToolFeatureCapability reads as false.
            DataSet ds = new DataSet();
            string result = string.Empty;
            try
            {
                dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                dataAccess.OpenConnection(fileName);
                ds = dataAccess.ExecuteSelect(rootNode);
                result = ds.Tables[table].Select("ToolName='" + toolName + "' And FeatureName='" + featureName + "'")[0]["Value"].ToString();
                return result;
            }
            catch (Exception ex)
            {
                Log.Write("Failed to get " + toolName + " feature(" + featureName + ") from: " + fileName + " - " + ex.Source + " : " + ex.Message + " :" + ex.StackTrace, SeverityLevel.Error);
                return string.Empty;
            }
            finally
            {
                dataAccess.CloseConnection();
                dataAccess = null;
                if ((ds != null))
                {
                    ds.Dispose();
                    ds = null;
                }
            }
        }

        /// <summary>
        /// Reads the Bay name from the CID file of the IED
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="dataHelperObject"></param>
        /// <param name="culture"></param>
        /// <param name="techKey"></param>
        /// <returns></returns>
        public string GetBayTechnicalKeyFromIed(IPCMNavigatorStructureObject nso, DataHelper dataHelperObject, string culture, string techKey)
        {
            // Downloads IEC61850.zip from the IED's "iec61850" directory into a temp folder and
            // extracts it. It picks the .cid file whose name without extension equals techKey
            // exactly, then reads the bay name from it. It returns empty when the zip is not on
            // the IED, no matching .cid exists, or a FileNotFoundException occurs.
            string bayTechnicalKeyValue = string.Empty;
            string ipAddress = string.Empty;
            string cidFilePath = string.Empty;
            // Obtained before the try block. With common read/write enabled this is the Dso's
            // shared folder, and DeleteTempFolder(nso, ...) in finally then leaves it in place.
            string tempFolder = GetTempFolder(nso);

            try
            {
                DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.ftpSSL;

                if (dataHelperObject.IsIEDCommandSupported)
                {
                    // Devices that support IED commands use the ftpES mode, as in
                    // GetInfoFileFromIEDUsingNewFTP; all others keep ftpSSL.
                    securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.ftpES;
                }
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                newFTP = new DRAVEVIO.PCM.CP.Common.FTPClient.FTPClient(nso);

                bool IsFTPConnectionSuccessful = false;
                IsFTPConnectionSuccessful = newFTP.InitialiseFTPSession(ipAddress, dataHelperObject.FTPPort, dataHelperObject.Uid, dataHelperObject.Pwd, securityMode);

                if (IsFTPConnectionSuccessful)
                {
                    bool isGetIEC61850FileSuccessfull = newFTP.GetFile("IEC61850.zip", "iec61850", tempFolder);

                    if (isGetIEC61850FileSuccessfull)
                    {
                        try
                        {
                            commonHelperFacade.ExtractZipFile(tempFolder + Path.DirectorySeparatorChar + "IEC61850.zip");
                        }
                        catch (Exception ex)
                        {
                            new PCMToolMessage(langSupport.GetMessages("670265", culture) + " IEC61850.zip", Category.Warning);
                            throw ex;
                        }
                    }
                    else
                    {
                        Log.Write("IEC61850 file could not be found in the IED", SeverityLevel.Warning, nso.Caption, nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString());
                        return bayTechnicalKeyValue;
                    }
                }

                // Also runs when the FTP session could not be opened. The folder is then scanned
                // as it stands, which for a fresh folder gives no match and an empty result.
                String[] llist = Directory.GetFiles(tempFolder);

                foreach (string item in llist)
                {
                    // Both the ".cid" suffix test and the name comparison are case-sensitive. A
                    // file named "X.CID" or "x.cid" is not matched for technical key "X".
                    if (item.EndsWith(".cid"))
                    {
                        if (Path.GetFileNameWithoutExtension(item).Equals(techKey))
                        {

                            cidFilePath = item;
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(cidFilePath))
                {
                    bayTechnicalKeyValue = ReadBayTechnicalKeyFromCidFile(cidFilePath, techKey);

                }

                return bayTechnicalKeyValue;

            }
            catch (FileNotFoundException)
            {
                return bayTechnicalKeyValue;
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                if (newFTP != null)
                {
                    newFTP.Disconnect();
                    newFTP = null;
                }
                DeleteTempFolder(nso, tempFolder);
            }
        }
        /// <summary>
        /// Reads the Bay name of the IED from a given CID file
        /// </summary>
        /// <param name="cidFile"></param>
        /// <param name="iedTechKey"></param>
        /// <returns></returns>
        public string ReadBayTechnicalKeyFromCidFile(string cidFile, string iedTechKey)
        {
            // Reads the SCL file using its document element's namespace. With no Bay, the result
            // is empty. With exactly one Bay and one IED, that Bay's name is returned without
            // looking at LNodes. Otherwise the first LNode whose iedName equals the key is
            // searched at several depths, and the name of its enclosing Bay is returned; empty if
            // none matches.
            string bayTechKey = string.Empty;
            XmlDocument xmlDoc = null;
            string cidNode = string.Empty;
            string iedNode = string.Empty;
            string cidNodeIedName = string.Empty;
            XmlNodeList bayNodeList = null;
            XmlNodeList iedNodeList = null;
            XmlNodeList xmlNodeList = null;

            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.Load(cidFile);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nsmgr.AddNamespace("ns", xmlDoc.DocumentElement.NamespaceURI);

                cidNode = "/ns:SCL/ns:Substation/ns:VoltageLevel/ns:Bay";//capture all Bay
                iedNode = "/ns:SCL/ns:IED";//capture all IED
                bayNodeList = xmlDoc.SelectNodes(cidNode, nsmgr);
                iedNodeList = xmlDoc.SelectNodes(iedNode, nsmgr);

                if (bayNodeList.Count == 0)
                {
                    return bayTechKey;
                }
                else if (bayNodeList.Count == 1 && iedNodeList.Count == 1)
                {
                    bayTechKey = bayNodeList[0].Attributes["name"].Value;
                }
                else
                {
                    // LNodes directly under a Bay: the bay is the LNode's parent.
                    cidNode = "/ns:SCL/ns:Substation/ns:VoltageLevel/ns:Bay/ns:LNode[@iedName='" + iedTechKey + "']";
                    xmlNodeList = xmlDoc.SelectNodes(cidNode, nsmgr);
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        bayTechKey = xmlNodeList[0].ParentNode.Attributes["name"].Value;
                        return bayTechKey;
                    }

                    // LNodes under Function, ConductingEquipment, ConnectivityNode or
                    // PowerTransformer sit two levels below the Bay, hence ParentNode.ParentNode
                    // in these four lookups.
                    cidNode = "/ns:SCL/ns:Substation/ns:VoltageLevel/ns:Bay/ns:Function/ns:LNode[@iedName='" + iedTechKey + "']";
                    xmlNodeList = xmlDoc.SelectNodes(cidNode, nsmgr);
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        bayTechKey = xmlNodeList[0].ParentNode.ParentNode.Attributes["name"].Value;
                        return bayTechKey;
                    }

                    cidNode = "/ns:SCL/ns:Substation/ns:VoltageLevel/ns:Bay/ns:ConductingEquipment/ns:LNode[@iedName='" + iedTechKey + "']";
                    xmlNodeList = xmlDoc.SelectNodes(cidNode, nsmgr);
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        bayTechKey = xmlNodeList[0].ParentNode.ParentNode.Attributes["name"].Value;
                        return bayTechKey;
                    }

                    cidNode = "/ns:SCL/ns:Substation/ns:VoltageLevel/ns:Bay/ns:ConnectivityNode/ns:LNode[@iedName='" + iedTechKey + "']";
                    xmlNodeList = xmlDoc.SelectNodes(cidNode, nsmgr);
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        bayTechKey = xmlNodeList[0].ParentNode.ParentNode.Attributes["name"].Value;
                        return bayTechKey;
                    }

                    cidNode = "/ns:SCL/ns:Substation/ns:VoltageLevel/ns:Bay/ns:PowerTransformer/ns:LNode[@iedName='" + iedTechKey + "']";
                    xmlNodeList = xmlDoc.SelectNodes(cidNode, nsmgr);
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        bayTechKey = xmlNodeList[0].ParentNode.ParentNode.Attributes["name"].Value;
                        return bayTechKey;
                    }

                    // LNodes under a TransformerWinding sit three levels below the Bay: winding,
                    // then transformer, then bay.
                    cidNode = "/ns:SCL/ns:Substation/ns:VoltageLevel/ns:Bay/ns:PowerTransformer/ns:TransformerWinding/ns:LNode[@iedName='" + iedTechKey + "']";
                    xmlNodeList = xmlDoc.SelectNodes(cidNode, nsmgr);
                    if (xmlNodeList != null && xmlNodeList.Count > 0)
                    {
                        bayTechKey = xmlNodeList[0].ParentNode.ParentNode.ParentNode.Attributes["name"].Value;
                        return bayTechKey;
                    }
                }

                return bayTechKey;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                throw ex;
            }
            finally
            {
                if (xmlDoc != null)
                {
                    xmlDoc = null;
                }
                if (bayNodeList != null)
                {
                    bayNodeList = null;
                }
                if (iedNodeList != null)
                {
                    iedNodeList = null;
                }
                if (xmlNodeList != null)
                {
                    iedNodeList = null;
                }
            }
        }
        /// <summary>
        /// Checks whether device serial number read is supported or not
        /// </summary>
        /// <param name="iedDescriptionFile"></param>
        /// <returns></returns>
        public bool CheckIEDSerialNumReadSupported(string iedDescriptionFile)
        {
            // True when the description file names an "IED.SerialNumber" ConnPack element with a
            // non-empty value. An empty path gives false. A missing file is logged and rethrown as
            // FileNotFoundException. Other errors are logged and give false.
            if (string.IsNullOrEmpty(iedDescriptionFile))
            {
                return false;
            }

            bool isSuccess = false;
            try
            {
                if (!File.Exists(iedDescriptionFile))
                {
                    throw new FileNotFoundException(iedDescriptionFile);
                }
                if (!string.IsNullOrEmpty(GetConnPackParamName(iedDescriptionFile, "IED.SerialNumber")))
                {
                    isSuccess = true;
                }

            }
            catch (FileNotFoundException fx)
            {
                Log.Write("IED Description file " + iedDescriptionFile + " not found.", SeverityLevel.Error);
                throw fx;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);

            }
            return isSuccess;
        }

        /// <summary>
        /// Returns a serial number from IED
        /// </summary>
        /// <param name="iedDescriptionFile"></param>
        /// <param name="communicationObject"></param>
        /// <returns></returns>
        public string ReadSerialNumberFromIED(string iedDescriptionFile, ICPCommunication communicationObject)
        {
            // The description file maps "IED.SerialNumber" to the device variable to read, and the
            // facade reads that variable from the IED. An empty path gives null, while an unset
            // mapping gives an empty string. Read errors are logged and rethrown.
            if (string.IsNullOrEmpty(iedDescriptionFile))
            {
                return null;
            }

            string tempSerialNumberVariable = string.Empty;
            string iedSerialNumber = string.Empty;
            try
            {

                tempSerialNumberVariable = GetConnPackAttribute(iedDescriptionFile, "IED.SerialNumber");

                // The communication object is attached before the check so the facade is ready
                // even though the read below may be skipped.
                commonHelperFacade.CommunicationObject = communicationObject;
                if (!string.IsNullOrEmpty(tempSerialNumberVariable))
                {
                    iedSerialNumber = commonHelperFacade.ReadIEDSerialNumber(tempSerialNumberVariable);
                }


                Log.Write("Serial Number read from IED is : " + iedSerialNumber, SeverityLevel.Information);
                return iedSerialNumber;

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                throw ex;
            }
        }
        /// <summary>
        /// Checks whether device firmware version read is supported or not
        /// </summary>
        /// <param name="iedDescriptionFile"></param>
        /// <returns></returns>
        public bool CheckIEDFirmwareVersionReadSupported(string iedDescriptionFile)
        {
            // Same pattern as CheckIEDSerialNumReadSupported, but for the "IED.FirmwareVersion"
            // element.
            if (string.IsNullOrEmpty(iedDescriptionFile))
            {
                return false;
            }
            bool isSuccess = false;
            try
            {
                if (!File.Exists(iedDescriptionFile))
                {
                    throw new FileNotFoundException(iedDescriptionFile);
                }
                if (!string.IsNullOrEmpty(GetConnPackParamName(iedDescriptionFile, "IED.FirmwareVersion")))
                {
                    isSuccess = true;
                }

            }
            catch (FileNotFoundException fx)
            {
                Log.Write("IED Description file " + iedDescriptionFile + " not found.", SeverityLevel.Error);
                throw fx;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);

            }
            return isSuccess;
        }
        /// <summary>
        /// Returns IED firmware version 
        /// </summary>
        /// <param name="iedDescriptionFile"></param>
        /// <param name="communicationObject"></param>
        /// <returns></returns>
        public string ReadFirmwareVersionFromIED(string iedDescriptionFile, ICPCommunication communicationObject)
        {
            // Resolves the variable named by "IED.FirmwareVersion" in the description file and
            // reads it from the IED. An empty path gives null and an unset mapping gives an empty
            // string.
            if (string.IsNullOrEmpty(iedDescriptionFile))
            {
                return null;
            }

            string tempFirmWareVersionVariable = string.Empty;
            string firmwareVersion = string.Empty;
            try
            {

                tempFirmWareVersionVariable = GetConnPackAttribute(iedDescriptionFile, "IED.FirmwareVersion");

                commonHelperFacade.CommunicationObject = communicationObject;
                if (!string.IsNullOrEmpty(tempFirmWareVersionVariable))
                {

                    firmwareVersion = commonHelperFacade.ReadIEDFirmwareVersion(tempFirmWareVersionVariable);
                }

                Log.Write("Firmware Version read from IED is : " + firmwareVersion, SeverityLevel.Information);
                return firmwareVersion;

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                throw ex;
            }
        }
        /// <summary>
        /// Reads PCM/Connectivity package version from IED that was used to configure the IED
        /// </summary>
        /// <param name="iedDescriptionFile"></param>
        /// <param name="communicationObject"></param>
        /// <returns></returns>
        public string[] ReadToolVersionsFromIED(string iedDescriptionFile, ICPCommunication communicationObject)
        {
            // Slots 0, 1 and 2 correspond to the "IED.PCM600Version", "IED.PCM600Version2" and
            // "IED.ConnPackVersion" elements. Without the first element the method returns null.
            // Missing second or third elements leave those slots null in the result.
            if (string.IsNullOrEmpty(iedDescriptionFile))
            {
                return null;
            }
            string[] tempPcmConnPkgVersionVariableArray = new string[3];
            string[] pcmConnPkgVersionArray = new string[3];

            try
            {
                commonHelperFacade.CommunicationObject = communicationObject;
                if (!string.IsNullOrEmpty(GetConnPackParamName(iedDescriptionFile, "IED.PCM600Version")))
                {
                    tempPcmConnPkgVersionVariableArray[0] = GetConnPackAttribute(iedDescriptionFile, "IED.PCM600Version"); //PCM600 version
                }
                else
                {
                    return null;
                }
                if (!string.IsNullOrEmpty(GetConnPackParamName(iedDescriptionFile, "IED.PCM600Version2")))
                {
                    tempPcmConnPkgVersionVariableArray[1] = GetConnPackAttribute(iedDescriptionFile, "IED.PCM600Version2"); //PCM600 version2
                }
                if (!string.IsNullOrEmpty(GetConnPackParamName(iedDescriptionFile, "IED.ConnPackVersion")))
                {
                    tempPcmConnPkgVersionVariableArray[2] = GetConnPackAttribute(iedDescriptionFile, "IED.ConnPackVersion"); //ConnPack version
                }
                // The description file names the IED's variables; their values are read from the IED.
                for (int index = 0; index < tempPcmConnPkgVersionVariableArray.Length; index++)
                {
                    if (!string.IsNullOrEmpty(tempPcmConnPkgVersionVariableArray[index]))
                    {
                        pcmConnPkgVersionArray[index] = commonHelperFacade.ReadIEDFirmwareVersion(tempPcmConnPkgVersionVariableArray[index]);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error);
                throw ex;
            }
            return pcmConnPkgVersionArray;
        }
        /// <summary>
        /// Gets a Hardware nso if IED has HW components
        /// </summary>
        /// <param name="iedNso"></param>
        /// <returns></returns>
        public IPCMNavigatorStructureObject GetHWConfNso(IPCMNavigatorStructureObject iedNso)
        {
            // Searches two levels: first each direct child whose object type is PowerSystem, then
            // that child's children for a HWConfiguration node. It returns the first one found. No
            // match gives null, and any exception is logged as a warning and also gives null.
            IPCMNavigatorStructureObject hwConfNso = null;
            try
            {
                //Get all the child nso(PowerSystem)
                IPCMNavigatorStructureObject[] allChildNso = iedNso.GetAllNodesOnObject();
                foreach (IPCMNavigatorStructureObject powerSystemNso in allChildNso)
                {
                    //Get powerSystem nso
                    if (powerSystemNso.PCMObjectType.Type.Equals(DataStructureObjectType.PowerSystem))
                    {
                        foreach (IPCMNavigatorStructureObject HwAcessNso in powerSystemNso.GetAllNodesOnObject())
                        {
                            //Get HW Configuration nso
                            if (HwAcessNso.PCMObjectType.Type.Equals(DataStructureObjectType.HWConfiguration))
                            {
                                hwConfNso = HwAcessNso;
                                break;
                            }
                        }
                    }
                    if (hwConfNso != null)
                    {
                        break;//break loop if hwConfNso is found
                    }
                }
                return hwConfNso;

            }
            catch (Exception)
            {
                Log.Write("Unable to get HWConfiguration Nso from IED Nso", SeverityLevel.Warning, iedNso.Caption);
                return null;
            }
        }

        /// <summary>
        /// Backup HW parameters from HW nso
        /// </summary>
        /// <param name="iedNso"></param>
        /// <param name="currentHousing"></param>
        /// <param name="dataHelper"></param>
        public void BackupHWParameters(IPCMNavigatorStructureObject iedNso, IHousing currentHousing, DataHelper dataHelper)
        {
            // Stores each edited parameter's value under its native name in the DataHelper's
            // backup table, keeping the first value seen for a name. It is meant to run before
            // SetBackupHWParametersValues. Any failure clears the whole backup so a partial set is
            // never restored.
            DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterDataServer pds = null;
            IPCMNavigatorStructureObject HwNso = null;
            try
            {
                pds = iedNso.Kernel.GetServiceTool("ParameterDataServer") as DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterDataServer;
                HwNso = this.GetHWConfNso(iedNso);

                if (HwNso != null)
                {
                    foreach (IPCMNavigatorStructureObject childNso in HwNso.GetAllNodesOnObject())
                    {
                        // The ParameterDataServer service is fetched with "as", so a missing
                        // service gives null and this call throws. That lands in the catch, which
                        // empties the backup.
                        DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IEditedParameter[] editedParameterArray = pds.GetEditedParameters(childNso);
                        //Get the edited parameters array
                        if (editedParameterArray != null && editedParameterArray.Length != 0)
                        {
                            foreach (DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IEditedParameter editedParameter in editedParameterArray)
                            {
                                string parameterName = editedParameter.TypeData.NativeName;
                                if (!dataHelper.BackupHWParameters.ContainsKey(parameterName))
                                {
                                    dataHelper.BackupHWParameters.Add(parameterName, editedParameter.GetValue().ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                dataHelper.BackupHWParameters.Clear();
                Log.Write("Unable to Back up Hardware Parameters due  to" + ex.Message, SeverityLevel.Warning, iedNso.Caption);
            }
        }
        /// <summary>
        /// sets the values of HW parameters from ied
        /// </summary>
        /// <param name="iedNso"></param>
        /// <param name="dataHelper"></param>
        public void SetBackupHWParametersValues(IPCMNavigatorStructureObject iedNso, DataHelper dataHelper)
        {
            // Writes each backed-up value back to the edited parameter with the same native name,
            // saving only when SetValue marked it as edited. The finally block always clears the
            // backup, so each backup is restored at most once, even after a failure.
            IPCMNavigatorStructureObject HwNso = null;
            DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterDataServer pds = null;

            try
            {
                pds = iedNso.Kernel.GetServiceTool("ParameterDataServer") as DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterDataServer;

                HwNso = this.GetHWConfNso(iedNso);

                if (HwNso != null)
                {
                    foreach (IPCMNavigatorStructureObject childNso in HwNso.GetAllNodesOnObject())
                    {
                        DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IEditedParameter[] editedParameterArray = pds.GetEditedParameters(childNso);
                        if (editedParameterArray != null && editedParameterArray.Length != 0)
                        {
                            foreach (DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IEditedParameter editedParameter in editedParameterArray)
                            {
                                string parameterName = editedParameter.TypeData.NativeName;
                                if (dataHelper.BackupHWParameters.ContainsKey(parameterName))
                                {
                                    editedParameter.SetValue(dataHelper.BackupHWParameters[parameterName].ToString());
                                    if (editedParameter.IsEdited)
                                    {
                                        editedParameter.Save();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Failed to set Backup Hardware paramters values due to " + ex.Message, SeverityLevel.Warning, iedNso.Caption);
            }
            finally
            {
                dataHelper.BackupHWParameters.Clear();
            }
        }

        /// <summary>
        /// Encodes a given string to base64 format
        /// </summary>
        /// <param name="textToBeEncoded"></param>
        /// <returns></returns>
        public string EncodeBase64(string textToBeEncoded)
        {
            // Encodes the text as UTF-8 and then as base64. For example, "abc" becomes "YWJj". A
            // null input makes GetBytes throw, and the exception is rethrown.
            string encodedValue = string.Empty;
            Byte[] encodedText = null;
            try
            {
                System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();

                // Create array of bytes corresponding to the letters in Text.
                encodedText = encoder.GetBytes(textToBeEncoded);

                // Convert array of bytes to text of form Base64.
                encodedValue = System.Convert.ToBase64String(encodedText);

            }
            catch (Exception)
            {
                throw;
            }

            return encodedValue;
        }

        /// <summary>
        /// Returns tool capability from Desc file
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="tool"></param>
        /// <returns></returns>
        public bool GetSupportedToolCapability(IPCMNavigatorStructureObject nso, Tool tool)
        {
            // Reads the Value of the Tool row named after the enum in the capability file's
            // SupportedTools section, and converts it to bool. A missing row, a non-boolean value
            // or any other error is logged and gives false.
            string result = string.Empty;
            DataSet ds = null;
            string toolCapabilityxmlFilePath = string.Empty;
            try
            {
                string iedDescriptionFile = GetLocation(nso, CPFileType.IEDDescriptionFile);
                string paramName = "Release.IEDCapability";
                string filename = GetConnPackParamName(iedDescriptionFile, paramName);
                toolCapabilityxmlFilePath = GetLocation(nso, CPFileType.IEDModuleLocation) + @"\" + filename;
                string toolName = tool.ToString();

                dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                dataAccess.OpenConnection(toolCapabilityxmlFilePath);
                ds = dataAccess.ExecuteSelect("//SupportedTools");

                if (ds != null && ds.Tables.Count > 0)
                {
                    result = ds.Tables["Tool"].Select("Name='" + tool.ToString() + "'")[0]["Value"].ToString();
                }
                if (!string.IsNullOrEmpty(result))
                {
                    return Convert.ToBoolean(result);
                }

                return false;

            }
            catch (Exception ex)
            {
                Log.Write("Failed to get " + tool.ToString() + " from " + toolCapabilityxmlFilePath + " - " + ex.Source + " : " + ex.Message + " :" + ex.StackTrace, SeverityLevel.Error);
                return false;
            }
            finally
            {
                dataAccess.CloseConnection();
                dataAccess = null;
                if ((ds != null))
                {
                    ds.Dispose();
                    ds = null;
                }
            }
        }
        /// <summary>
        /// Reads InnerXML data of a given Xml node
        /// </summary>
        /// <param name="iedDescFile"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public DataSet GetInnerXML(string iedDescFile, string nodeName)
        {
            // Selects every node with the given name anywhere in the file, using a "//" prefix.
            // The finally block disposes the same DataSet that is returned, after closing the
            // shared connection.
            DataSet ds1 = new DataSet();
            try
            {
                dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
                dataAccess.OpenConnection(iedDescFile);
                ds1 = dataAccess.ExecuteSelect("//" + nodeName);
                return ds1;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                dataAccess.CloseConnection();
                dataAccess = null;
                if ((ds1 != null))
                {
                    ds1.Dispose();
                    ds1 = null;
                }
            }
        }
        /// <summary>
        /// Checks whether61850.ProtocolEdition is supported or not
        /// </summary>
        /// <param name="iedDescriptionFile"></param>
        /// <returns></returns>
        public bool CheckProtocolEditionExists(string iedDescriptionFile)
        {
            // True when "61850.ProtocolEdition" has a non-empty value in the description file. A
            // missing file is rethrown as FileNotFoundException; any other error gives false.
            bool result = false;
            try
            {
                if (!File.Exists(iedDescriptionFile))
                {
                    throw new FileNotFoundException(iedDescriptionFile);
                }
                if (GetConnPackParamName(iedDescriptionFile, "61850.ProtocolEdition") != string.Empty)
                {
                    result = true;
                }

            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// This methods gives the Parameter native name of the element in IED Configuration Tool.
        /// This name used to get IED Configurator LD name and function name.
        /// </summary>
        /// <param name="iedNso">This NSO is SNTP server NSO</param>
        /// <param name="sntpServerName"> Query string in Desc file for SNTP Server</param>
        /// <returns></returns>
        public string GetPelementParameterNativeName(IPCMNavigatorStructureObject iedNso, string sntpServerName)
        {
            // The native name read from the description file must have at least four dot-separated
            // parts. Part [1] selects FBName rows by FuncOID and part [3] decides the type: PARAM
            // gives "Parameter" and SET gives "Setting". For "IP-GATEWAY" the third matching row
            // supplies the function name, otherwise the second, so enough rows must match. The
            // result has the form "<nativeName>*<type>*<function>*", or is empty when no row
            // matches.
            string result = string.Empty;
            string iedDescFile = string.Empty;
            DataSet fbListDS = null;
            string funcType = string.Empty;
            string funcName = string.Empty;

            try
            {
                iedDescFile = GetLocation(iedNso, CPFileType.IEDDescriptionFile); // IED Desc file path

                string nativeName = GetConnPackParamName(iedDescFile, sntpServerName); //Get the value from Desc file

                string[] functionID = nativeName.Split('.'); // Native name split

                // Split always returns at least one element, so this test never fails. Too few
                // parts surface as IndexOutOfRangeException below, which is logged and rethrown.
                if (functionID.Length != 0)
                {
                    //To get the Function ID to Function/Logical device name from IED Desc File
                    fbListDS = commonHelperFacade.ReadXMLFileNode(iedDescFile, "//ACT/FBList");

                    DataRow[] dr = fbListDS.Tables["FBName"].Select("FuncOID='" + functionID[1] + "'");
                    if (dr.Length != 0)
                    {
                        if (sntpServerName.Equals("IP-GATEWAY"))
                        {
                            funcName = dr[2]["Name"].ToString();
                        }
                        else
                        {
                            funcName = dr[1]["Name"].ToString();
                        }

                        // A part [3] other than PARAM or SET leaves funcType empty, giving
                        // "<nativeName>**<function>*".
                        if (functionID[3].Equals("PARAM", StringComparison.InvariantCultureIgnoreCase))
                        {
                            funcType = "Parameter";
                        }
                        else if (functionID[3].Equals("SET", StringComparison.InvariantCultureIgnoreCase))
                        {
                            funcType = "Setting";
                        }

                        //Final string to SNTP server NSO from above info
                        result = nativeName + "*" + funcType + "*" + funcName + "*";
                    }
                }
            }
            catch (Exception Ex)
            {
                Log.Write("failed to get Parameter Native name for " + sntpServerName + " due to " + Ex.Message, SeverityLevel.Error);
                throw Ex;
            }
            finally
            {
                if ((fbListDS != null))
                    fbListDS = null;
            }
            return result;
        }
        /// <summary>
        /// Checks whether he SNTP element is present in the desc file or not
        /// </summary>
        /// <param name="iedDescriptionFile"></param>
        /// <returns></returns>
        public bool CheckSNTPElementExists(string iedDescriptionFile)
        {
            // True when "SNTPServer_Primary" has a non-empty value in the description file. A
            // missing file is rethrown; other errors give false.
            bool result = false;
            try
            {
                if (!File.Exists(iedDescriptionFile))
                {
                    throw new FileNotFoundException(iedDescriptionFile);
                }
                if (GetConnPackParamName(iedDescriptionFile, "SNTPServer_Primary") != string.Empty)
                {
                    result = true;
                }

            }
            catch (FileNotFoundException ex)
            {
                throw ex;
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// Reads SCLP element from mini ICD(PCM configured ICD file)
        /// </summary>
        /// <param name="iedNso"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetSCLPElementsFromMiniICD(IPCMNavigatorStructureObject iedNso)
        {

            // Collects the Address children of the ConnectedAP whose iedName is "TEMPLATE" in the
            // mini ICD, keyed by each child's type attribute, with only the first value per type
            // kept. It returns an empty dictionary when that node is missing. Load or XPath errors
            // are logged and rethrown.
            Dictionary<string, string> _iedAddrInfo = new Dictionary<string, string>(); //To store the SCLP address
            string miniICDFilePath = string.Empty;
            XmlDocument xmlDocForMiniICD = new XmlDocument();
            try
            {
                miniICDFilePath = GetLocation(iedNso, CPFileType.MiniICDFile); //Current mini ICD file path
                xmlDocForMiniICD.Load(miniICDFilePath);//Loading mini ICD file
                XmlNamespaceManager nsMgrForMiniICD = new XmlNamespaceManager(xmlDocForMiniICD.NameTable);
                nsMgrForMiniICD.AddNamespace("DefaultNS", "http://www.iec.ch/61850/2003/SCL");

                // The prefix is bound to the fixed SCL namespace, not to the file's own root
                // namespace, so a mini ICD in another namespace yields no match.
                XmlNode addressNode = xmlDocForMiniICD.DocumentElement.SelectSingleNode("//DefaultNS:Communication/DefaultNS:SubNetwork/DefaultNS:ConnectedAP[@iedName='TEMPLATE']/DefaultNS:Address", nsMgrForMiniICD);
                if (addressNode != null && addressNode.HasChildNodes)
                {
                    foreach (XmlNode childNode in addressNode.ChildNodes)
                    {
                        if (!_iedAddrInfo.ContainsKey(childNode.Attributes["type"].Value))
                        {
                            _iedAddrInfo.Add(childNode.Attributes["type"].Value, childNode.InnerText);
                        }
                    }
                }

                return _iedAddrInfo;
            }
            catch (Exception ex)
            {
                Log.Write("Exception occurred in GetSCLPElementsFromMiniICD: " + ex.Message, SeverityLevel.Error, iedNso.Caption);
                throw;
            }
            finally
            {
                if (xmlDocForMiniICD != null)
                {
                    xmlDocForMiniICD = null;
                }
            }
        }
        /// <summary>
        ///  Get Default port of mini ICD, AccessPoints will be mapped with this port.
        /// </summary>
        /// <param name="iedNso"></param>
        /// <returns></returns>
        public string GetDefaultAPPhyPortName(IPCMNavigatorStructureObject iedNso)
        {
            // Uses the Edition 1 mini ICD when either SCLMigration or CW_SelectedProtocolEdition
            // is "Ed1", and the default mini ICD otherwise. It returns the text of the first P
            // element of type "Port" under the TEMPLATE access point's PhysConn of type
            // "Connection". The result is empty when the path is empty or nothing matches.
            string result = string.Empty;
            string miniICDFilePath = string.Empty;
            XmlDocument xmlDocForMiniICD = new XmlDocument();

            try
            {
                string templateName = string.Empty;
                if (iedNso.Dso.HasProperty("SCLMigration") && iedNso.Dso.GetPropertyValue("SCLMigration").ToString().Equals("Ed1", StringComparison.InvariantCultureIgnoreCase))
                {
                    miniICDFilePath = GetLocation(iedNso, CPFileType.MiniICDFile_Edition1); //Mini ICD file path
                }
                else if (iedNso.Dso.HasProperty("CW_SelectedProtocolEdition") && iedNso.Dso.GetPropertyValue("CW_SelectedProtocolEdition").ToString().Equals("Ed1", StringComparison.InvariantCultureIgnoreCase))
                {
                    miniICDFilePath = GetLocation(iedNso, CPFileType.MiniICDFile_Edition1); //Mini ICD file path
                }
                else
                {
                    miniICDFilePath = GetLocation(iedNso, CPFileType.MiniICDFile); //Mini ICD file path
                }
                if (!string.IsNullOrEmpty(miniICDFilePath))
                {
                    xmlDocForMiniICD.Load(miniICDFilePath);//Loading mini ICD file
                    XmlNamespaceManager nsMgrForMiniICD = new XmlNamespaceManager(xmlDocForMiniICD.NameTable);
                    nsMgrForMiniICD.AddNamespace("DefaultNS", "http://www.iec.ch/61850/2003/SCL");

                    XmlNode physConnNode = xmlDocForMiniICD.DocumentElement.SelectSingleNode("//DefaultNS:Communication/DefaultNS:SubNetwork/DefaultNS:ConnectedAP[@iedName='TEMPLATE']/DefaultNS:PhysConn[@type='Connection']", nsMgrForMiniICD);
                    if (physConnNode != null && physConnNode.HasChildNodes) //Select the node info about Default port
                    {
                        foreach (XmlNode childNode in physConnNode.ChildNodes)
                        {
                            // Every child of PhysConn must have a type attribute, otherwise this
                            // lookup throws and the exception is rethrown after logging.
                            if (childNode.Attributes["type"].Value.Equals("Port"))
                            {
                                result = childNode.InnerText;
                                break;//if found then break from loop
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Write("Exception occurred in GetDefaultAPPhyPortName: " + ex.Message, SeverityLevel.Error, iedNso.Caption);
                throw;
            }
            finally
            {
                if (xmlDocForMiniICD != null)
                {
                    xmlDocForMiniICD = null;
                }
            }
        }

        /// <summary>
        /// Get default AccessPoint Name from SCL Model corresponding to IED and default physical port name.
        /// </summary>
        /// <param name="iedNso"></param>
        /// <param name="phyPortName"></param>
        /// <returns></returns>
        public string GetDefaultAPNameFromSCLModel(IPCMNavigatorStructureObject iedNso, string phyPortName, DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMSCLDataServer sclDataServerObj = null)
        {
            // Uses the supplied SCL data server when one is given, otherwise it fetches the
            // service from the kernel. The template database is searched first and the project
            // database only when that gives an empty name.
            string result = string.Empty;
            DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMSCLDataServer pcmSCLDataServerObj = null;
            try
            {
                string iedName = iedNso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                //Getting SCL Data server Tool instance
                if (sclDataServerObj != null)
                {
                    pcmSCLDataServerObj = sclDataServerObj;
                }
                else
                {
                    pcmSCLDataServerObj = iedNso.Kernel.GetServiceTool("SCLDataServer") as DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMSCLDataServer;
                }
                result = GetAPName(pcmSCLDataServerObj, DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.SCLDatabase.SCL_TMP,
                    phyPortName, iedName); // Reading AP name from SCL Template DB with IED and port name
                if (string.IsNullOrEmpty(result))
                {
                    result = GetAPName(pcmSCLDataServerObj, DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.SCLDatabase.SCL_PRJ,
                        phyPortName, iedName); // Reading AP name from SCL Project DB with IED and port name
                }
                return result;
            }
            catch (Exception ex)
            {
                Log.Write("Exception occurred in GetDefaultAPNameFromSCLModel: " + ex.Message, SeverityLevel.Error, iedNso.Caption);
                throw;
            }
        }

        /// <summary>
        /// Get AccessPoint name from Communication section of SCLModel
        /// </summary>
        /// <param name="pcmSCLDataServerObj"></param>
        /// <param name="sclDB"></param>
        /// <param name="phyPortName"></param>
        /// <param name="iedName"></param>
        /// <returns></returns>
        private string GetAPName(DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMSCLDataServer pcmSCLDataServerObj, DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.SCLDatabase sclDB,
            string phyPortName, string iedName)
        {

            // Goes through every subnet and connected access point and returns the AP name of the
            // first one whose IED name matches, ignoring case, and whose bus port matches the
            // physical port. A single-port bus compares its only port; a redundant bus compares
            // only port A. The result is empty when nothing matches.
            DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLCommunicationSection commSection = pcmSCLDataServerObj.GetCommunicationSection(sclDB);

            if (commSection != null)
            {
                foreach (DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLCommunicationSubNetwork subNet in commSection.SubNetworks)
                {
                    foreach (DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLConnectedAccessPoint connAP in subNet.ConnectedAPs)
                    {
                        if (connAP.IEDName.Equals(iedName, StringComparison.InvariantCultureIgnoreCase)) //Get AP name info for given IED name
                        {
                            DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLSinglePortConnectionBus singlePortConnBus = connAP.ConnBus
                                as DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLSinglePortConnectionBus;
                            DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLRedundantConnectionBus redConnBus = connAP.ConnBus
                                as DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLRedundantConnectionBus;

                            if (singlePortConnBus != null && singlePortConnBus.CommunicationPort.Name.Equals(phyPortName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return connAP.APName;
                            }
                            else if (redConnBus != null && redConnBus.CommunicationPortA.Name.Equals(phyPortName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return connAP.APName;
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Get SCL Database
        /// </summary>
        /// <param name="iedNso"></param>
        /// <returns></returns>
        public DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.SCLDatabase GetPCMSCLDataBase(IPCMNavigatorStructureObject iedNso)
        {
            // The try block assigns SCL_TMP, so this method returns the template database for any
            // nso.
            DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.SCLDatabase sclDB = DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.SCLDatabase.SCL_TMP;

            try
            {
                sclDB = DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.SCLDatabase.SCL_TMP;
                return sclDB;
            }
            catch (Exception ex)
            {
                Log.Write("Exception occurred in GetPCMSCLDataBase: " + ex.Message, SeverityLevel.Error, iedNso.Caption);
                throw;
            }
        }
        /// <summary>
        /// Returns the root node of the value from Desc file
        /// </summary>
        /// <param name="fileName">Path of SDT Desc file</param>
        /// <param name="paramValue">Node name</param>
        /// <returns></returns>
        public string GetConnPackParamName(string fileName, string paramValue)
        {
            // Returns the Value of the first Element row under ConnPack whose Name equals
            // paramValue, or an empty string when no row matches. Callers such as the
            // Check...Exists methods use that empty string to mean "not configured". Errors are
            // wrapped with the element and file names, keeping the original as the inner
            // exception.
            DataSet ds = new DataSet();
            dataAccess = (new DataAccessFactory()).GetDataAccessObject (Core.Enums.DataAccessEnum .XML);
            String val = string.Empty;

            try
            {
                dataAccess.OpenConnection(fileName);
                ds = dataAccess.ExecuteSelect("//ConnPack");
                if (ds.Tables["Element"].Select("Name='" + paramValue + "'").Length != 0)
                {
                    val = ds.Tables["Element"].Select("Name='" + paramValue + "'")[0]["Value"].ToString();
                }
                return val;
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to get ConnPack Element: " + paramValue + " from: " + fileName + " - " + ex.Source, ex);
            }
            finally
            {
                // The shared connection is closed here but not nulled. The next method that uses
                // dataAccess replaces it with a new object.
                if (dataAccess != null)
                {
                    dataAccess.CloseConnection();
                }
                if (ds != null)
                {
                    ds = null;
                }
            }
        }

    }


}
