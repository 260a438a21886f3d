/*
 * Serves CMT type data for an IED to a rules converter. It reads protocol mapping rules from an
 * XML rules file that must first validate against a schema, loads protocol mapping object types
 * from a protocol definitions folder, reports which protocols an IED supports, and resolves a
 * signal path to the object ID of a configured signal. Each public method that touches the thread
 * culture first switches the thread to the invariant culture through ResetCulture, and its finally
 * block restores the saved culture. File locations all derive from the product common bin folder
 * through GetLocation. Service tools and the per-IED DataHelper are fetched lazily and kept in
 * fields for later calls, and failures are logged with the IED caption and rethrown with localized
 * text appended.
 */
using System;
using System.Threading;
using System.Text;
using System.Data;
using System.Collections;
using System.IO;
using System.Globalization;

using DRAVEVIO.PCM.ObjectTypeFactory;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.PCMInterfaces;

using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;

using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Core.Loader;

using SignalType = DRAVEVIO.PCM.CP.TypeData.Classes.Signal;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    /// <summary>
    /// Value type holding an index and a name as strings; because it is a struct, assigning it
    /// copies both fields.
    /// </summary>
    public struct CMTMaster
    {
        public string Index;
        public string Name;
    }
}

namespace DRAVEVIO.PCM.CP.TypeData.Brokers.CMT
{
    /// <summary>
    /// CMT Type Data Broker class to expose CLI interface to CMTRulesConverter.
    /// <para>Users create CPCMTTypeBroker instance to access type data broker used in CMTRulesConverter.</para>
    /// </summary>
    public class CPCMTTypeBroker : ICMTTypeDataBroker
    {
        #region Fields

        /// <summary>
        /// Culture saved by ResetCulture before the switch to the invariant culture; each public
        /// method's finally block puts it back on the thread when it is not null. It stays in the
        /// field after a call, so later calls see the last saved value.
        /// </summary>
        private CultureInfo _setCulture;

        /// <summary>
        /// Per-IED helper holding type data, access point, cycle times and instance-number
        /// mappings. It is looked up from _dataObjectList by the key rootGuid$dsoGuid and then
        /// kept, so later calls on this broker reuse the helper first resolved.
        /// </summary>
        private DataHelper _dataObject = null;

        /// <summary>
        /// Facade used for parameter reads and for validating and reading XML files; obtained in
        /// the constructor from the selected subsystem factory.
        /// </summary>
        private ICPCMTFacade _cmtFacade = null;

        /// <summary>
        /// Hashtable returned by the object type's GetDataObjectList, keyed by project root GUID
        /// and IED GUID joined with '$'.
        /// </summary>
        private Hashtable _dataObjectList = null;

        /// <summary>
        /// Fetched from the kernel on the first GetSignalID call and reused afterwards; the as cast
        /// leaves it null if the tool has another type.
        /// </summary>
        private IPCMSCLDataServer _sclDataServer = null;

        /// <summary>
        /// Fetched lazily in GetSignalID and reused by later calls; GetSupportedProtocolsForIed and
        /// ConfigurationTimeStamp fetch their own copy instead.
        /// </summary>
        private IPCMConfigurationDataServer _cds = null;

        /// <summary>
        /// Caption of the IED from the last call that sets it, used as the log source.
        /// </summary>
        private string _iedCaption = string.Empty;

        /// <summary>
        /// Culture name resolved for the current IED, used to pick localized message texts.
        /// </summary>
        private string _cultureName = string.Empty;

        private CommonHelper _sharedMethods = null;

        private NativeLangSupport _langSupport = null;

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor of CPCMTTypeBroker
        /// <para>Used to intatiatse the shared method object and facade object</para>            
        /// </summary>
        /// 
        public CPCMTTypeBroker()
        {
            // The array must hold at least five entries, because indices 0 to 4 are passed on in
            // order to pick the facade factory.
            string[] subSystemDetails = DRAVEVIO.PCM.CP.Core.Helper.CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");

            DRAVEVIO.PCM.CP.Core.Interfaces.ICPSubsystemFacadeFactory subsysFactory
                               = new SubSystemFacade().SelectSubSystemFacadeFactory(subSystemDetails[0], subSystemDetails[1],
                                                                                     subSystemDetails[2], subSystemDetails[3],
                                                                                     subSystemDetails[4]);

            // This facade is the single path for the parameter reads and the XML validation and
            // reading used by GetRules and GetSupportedProtocolsForIed.
            _cmtFacade = subsysFactory.GetCMTFacade();

            _langSupport = new NativeLangSupport();

            _sharedMethods = new CommonHelper();
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Reads the mapping rules of the given protocol from the CMT rules file.
        /// </summary>
        /// <param name="nso">INavigatorStructure Object</param>
        /// <returns>IEC 61850 Rules based on the Protocol</returns>
        public ICMTRule[] GetRules(CMTProtocolEnum protocolEnum, IPCMNavigatorStructureObject nso)
        {
            // Stays null when the MappingRules table has no rows, so callers get null rather than
            // an empty array.
            ICMTRule[] iCMTRules = null;

            try
            {
                // A non-empty name means the thread is not on the invariant culture. ResetCulture
                // saves that culture and switches, so the text built below does not depend on the
                // user's culture.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                _cultureName = _langSupport.GetCurrentCulture(nso);

                _iedCaption = nso.Caption;

                Log.Write("Reading the " + protocolEnum.ToString() + "rules information from ConnPack", SeverityLevel.Information, nso.Caption);

                string cmtRulesFilePath = _sharedMethods.GetLocation(nso, CPFileType.ConfigurationData);

                // The configuration data file names the rules file under the key
                // Release.CmtRulesFile. Only a file name fits here, since it is joined to the CMT
                // rules folder below.
                string filename = _cmtFacade.GetParamValue(cmtRulesFilePath, "Release.CmtRulesFile");

                string cmtRulesFileFullPath = GetLocation(nso, FilePath.CMTRulesFolderPath) + Path.DirectorySeparatorChar + filename;

                string schemaFilePath = GetLocation(nso, FilePath.CMTSchemaFilePath);

                // The rules file is read only after it validates against cmtrules.xsd. Otherwise
                // the exception thrown below is itself caught and wrapped again by the catch
                // block.
                if (_cmtFacade.ValidateXMLFile(cmtRulesFileFullPath, schemaFilePath))
                {

                    // Protocols are matched by the enum's integer value, not its name. A protocol
                    // whose value is 3 gives //CMT/Rules/Protocol[@value='3'].
                    string xpathProtocol = "//CMT/Rules/Protocol[@value='" + Convert.ToInt32(protocolEnum) + "']";

                    DataSet dsRules = _cmtFacade.ReadXMLFileNode(cmtRulesFileFullPath, xpathProtocol);

                    // Each MappingRules row is one rule style. If the DataSet has no such table,
                    // the indexer returns null, this line throws, and the catch reports the
                    // failure.
                    DataRowCollection ruleStyleRows = dsRules.Tables["MappingRules"].Rows;

                    int countOfRuleStyle = ruleStyleRows.Count;

                    if (countOfRuleStyle > 0)
                    {
                        iCMTRules = new CMTRule[countOfRuleStyle];

                        for (int iLoopIndex = 0; iLoopIndex < countOfRuleStyle; iLoopIndex++)
                        {
                            DataRow drRuleStyle = ruleStyleRows[iLoopIndex];

                            // Each CMTRule pairs the rules read from the row's children with the
                            // row's rule style. Whether the DataSet has an FC table decides how
                            // GetRuleStructs reads functional constraints.
                            iCMTRules.SetValue(new CMTRule(GetRuleStructs(drRuleStyle, dsRules.Tables.Contains("FC")),
                                                            GetRuleType(drRuleStyle)), iLoopIndex);
                        }
                    }
                }
                else
                {
                    throw new Exception(_langSupport.GetMessages("900693", _cultureName));
                }

            }
            catch (Exception ex)
            {
                // Logs with the caller's caption, then throws a plain Exception whose message
                // joins the original message and localized text 100079. The original exception
                // type and stack are not carried on.
                Log.Write(ex.Message + "GetRules Failed!", SeverityLevel.Error, nso.Caption);
                throw new Exception(ex.Message + _langSupport.GetMessages("100079", _cultureName));
            }
            finally
            {
                // Runs on success and on failure alike, restoring whatever culture ResetCulture
                // last saved.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            return iCMTRules;
        }

        /// <summary>
        /// Reads the protocol mapping object types of the given protocol from the protocol definitions folder.
        /// </summary>
        /// <param name="nso">INavigatorStructure Object</param>
        /// <returns>The protocol mapping object types</returns>
        public IPCMObjectType[] GetProtocolMappingObjectTypes(CMTProtocolEnum protocolEnum, IPCMNavigatorStructureObject nso)
        {
            IPCMObjectType[] objectTypes = null;
            
            // The culture switch happens before the try block, so the finally below covers only
            // the work from the factory onward.
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }
            _cultureName = _langSupport.GetCurrentCulture(nso);

            _iedCaption = nso.Caption;

            Log.Write("Reading the Protocol Mapping ObjectTypes information from ConnPack", SeverityLevel.Information, _iedCaption);
            // A new factory is created for each call; its object type path must be set before
            // GetObjectTypes reads from it.
            global::DRAVEVIO.PCM.ObjectTypeFactory.ObjectTypeFactory factory = new global::DRAVEVIO.PCM.ObjectTypeFactory.ObjectTypeFactory();

            try
            {
                Log.Write("Reading the Protocol Mapping ObjectTypes information from the location "
                              + GetLocation(nso, FilePath.ProtocolDefinitionsFolderPath)
                              + Path.DirectorySeparatorChar.ToString() + protocolEnum.ToString(),
                              SeverityLevel.Information, _iedCaption);
                // The folder is the protocol definitions folder plus the enum's name, not its
                // number as in GetRules. For a common bin folder B this is
                // B/ProtocolDefinitions/<enum name>.
                factory.SetObjectTypePath(GetLocation(nso, FilePath.ProtocolDefinitionsFolderPath)
                                          + Path.DirectorySeparatorChar.ToString() + protocolEnum.ToString());

                objectTypes = factory.GetObjectTypes();
            }

            catch (Exception ex)
            {
                Log.Write(ex.Message + "GetProtocolMappingObjectTypes Failed!", SeverityLevel.Error, nso.Caption);
                // Wrapped as a PCMToolException of category Error carrying the original message
                // plus localized text 100076.
                throw new PCMToolException(ex.Message + _langSupport.GetMessages("100076", _cultureName), Category.Error);
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }

            }

            return objectTypes;
        }

        /// <summary>
        /// Get the UUID of a signal (data attribute or data object) created in some project managed object. 
        /// This function returns Guid.Empty if the signal is not found
        /// </summary>
        /// <param name="sSignalPath">signal path string</param>
        /// <param name="nso">INavigatorStructure Object</param>
        /// <returns>UUID</returns>
        public Guid GetSignalID(string sSignalPath, IPCMNavigatorStructureObject nso)
        {
            string[] funName;
            int instanceNumber = 0;
            int protocolInstanceNo = 0;
            // Returned unchanged when the short address is empty, when it belongs to a CMT
            // instance, or when no matching signal instance is found.
            Guid signalGUID = Guid.Empty;

            string iecLDName = string.Empty;
            string fromLNClass = string.Empty;

            FunctionBlock funBlockType = null;
            string fbTypeName = string.Empty;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                _cultureName = _langSupport.GetCurrentCulture(nso);

                // On the first call only, the DataHelper is taken from the object type's list by
                // rootGuid$dsoGuid. Unlike InitializeDataHelper, nothing is loaded here if the
                // entry is absent.
                if (_dataObject == null)
                {
                    string dataObjectKey = nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + nso.Dso.GuidValue.ToString();
                    _dataObjectList = (Hashtable)((ICPObjectType)nso.PCMObjectType).GetDataObjectList();
                    _dataObject = (DataHelper)_dataObjectList[dataObjectKey];
                }

                // The interface check runs once per DataHelper. Success is recorded on the helper
                // so later calls skip it, and failure throws localized text 800585.
                if (!_dataObject.IsCheckPCMInterfaces)
                {
                    if (_sharedMethods.CheckPCMInterfaces(nso))
                    {
                        _dataObject.IsCheckPCMInterfaces = true;
                    }
                    else
                    {
                        throw new Exception(_langSupport.GetMessages("800585", _cultureName));
                    }
                }

                if (_sclDataServer == null)
                {
                    _sclDataServer = nso.Kernel.GetServiceTool("SCLDataServer") as IPCMSCLDataServer;
                }

                // Builds <IED GUID>.<SCL access point>.<sSignalPath>, the path handed to the SCL
                // data server to get a short address.
                StringBuilder signalPath = new StringBuilder(nso.Dso.GuidValue.ToString());
                signalPath.Append(".").Append(_dataObject.SCLAccessPoint).Append(".").Append(sSignalPath);

                string address = _sclDataServer.GetShortAddress(signalPath.ToString());

                // A null or empty address means the signal is unknown, and Guid.Empty is returned.
                if (!string.IsNullOrEmpty(address))
                {
                    //A signal mapped to a CMT instance has no instance number
                    if (!address.Contains("-1,-1,-1"))
                    {
                        // For an address ending in /LD1.CLS.2.A.B.C,x, the last segment yields LD
                        // name LD1, LN class CLS and protocol instance 2. Further down it yields
                        // the object OID A.B.C, with the sixth part cut at its first comma. With
                        // fewer than six dot-separated parts the parsing throws and the catch
                        // handles it.
                        string completeAddress = address.Split('/')[address.Split('/').Length - 1].ToString();
                        iecLDName = completeAddress.Split('.')[0].ToString();
                        fromLNClass = completeAddress.Split('.')[1].ToString();
                        protocolInstanceNo = Convert.ToInt32(completeAddress.Split('.')[2]);
                        // The logical device's cycle time is needed only for the fallback function
                        // name lookup below.
                        double cycleTime = _dataObject.LookUpCycleTime(iecLDName);
                        // The instance-number map is keyed LD.LNClass.instance, e.g. LD1.CLS.2.
                        // Its value is split on dots: part 1 is the function block type name and
                        // part 2 the PCM instance number, so a value p.T.5 gives type T and
                        // instance 5.
                        if (_dataObject.GetPCMInstanceNumber.Contains(iecLDName + "." + fromLNClass + "." + protocolInstanceNo))
                        {
                            fbTypeName = _dataObject.GetPCMInstanceNumber[iecLDName + "." + fromLNClass + "." + protocolInstanceNo].ToString().Split('.')[1].ToString();
                            instanceNumber = Convert.ToInt32(_dataObject.GetPCMInstanceNumber[iecLDName + "." + fromLNClass + "." + protocolInstanceNo].ToString().Split('.')[2]);
                            funBlockType = (FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(fbTypeName.ToString());
                        }
                        else
                        {
                            // Without a mapping, the function name comes from LN class, cycle time
                            // and protocol instance. Its first entry names the function block
                            // type, and the protocol instance number serves as the instance
                            // number.
                            funName = _dataObject.LookUpFunName(fromLNClass, cycleTime, protocolInstanceNo);
                            funBlockType = (FunctionBlock)_dataObject.LookUpFunctionBlockTypeFromTypeData(funName[0]);
                            instanceNumber = protocolInstanceNo;
                        }

                        ISignalType[] signalTypeDescriptors = funBlockType.SignalTypeDescriptors;


                        StringBuilder signalObjOId = new StringBuilder();
                        // Rejoins address parts 3, 4 and 5 as the OID to match against the type's
                        // signal descriptors.
                        signalObjOId.Append(completeAddress.Split('.')[3]).Append(".").Append(completeAddress.Split('.')[4]).Append(".").Append(completeAddress.Split('.')[5].Split(',')[0]);

                        SignalType typeSignalType = null;

                        // The foreach casts each descriptor to this assembly's Signal type. The
                        // first descriptor whose SignalObjOid matches, ignoring case under
                        // invariant rules, is kept.
                        foreach (SignalType signalType in signalTypeDescriptors)
                        {
                            if (signalType.SignalObjOid.Equals(signalObjOId.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                typeSignalType = signalType;
                                break;
                            }
                        }

                        if (_cds == null)
                        {
                            _cds = nso.Kernel.GetServiceTool("ConfigurationDataServer")
                                        as IPCMConfigurationDataServer;


                        }

                        // Searches the configured function blocks of that type for the resolved
                        // instance number, then scans that block's signals of the descriptor's
                        // direction for the same type object ID. The first match returns its
                        // object ID, and the finally block still restores the culture.
                        IFunctionBlock[] arrFunctionBlockInstances = _cds.LookupFunctionBlocksOfType(nso, funBlockType);
                        foreach (IFunctionBlock funBlk in arrFunctionBlockInstances)
                        {
                            if (funBlk.InstanceNumber == instanceNumber)
                            {
                                foreach (ISignal signal in funBlk.GetSignals(typeSignalType.Direction))
                                {
                                    if (typeSignalType.TypeObjectId == signal.GetTypeDescriptor().TypeObjectId)
                                    {
                                        return signal.ObjectId;
                                    }

                                }
                            }

                        }
                    }

                }

            }
            catch (Exception ex)
            {
                Log.Write(ex.Message + " GetSignalID Failed!", SeverityLevel.Error, nso.Caption);
                // Wrapped as a PCMToolException of category Error with localized text 100080
                // appended.
                throw new PCMToolException(ex.Message + _langSupport.GetMessages("100080", _cultureName), Category.Error);
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }

            }

            return signalGUID;
        }

        /// <summary>
        /// Used to find the Protocol Support for an Ied
        /// </summary>
        /// <param name="nso">INavigatorStructure Object</param>
        /// <returns> Returns the List of CMTProtocolEnum </returns>
        public CMTProtocolEnum[] GetSupportedProtocolsForIed(IPCMNavigatorStructureObject nso)
        {
            // Null, not an empty array, when the device has no instance of the CMT support
            // function block type.
            CMTProtocolEnum[] arrProtocol = null;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // Loads or initializes the DataHelper on first use, so CMTSupportedProtoCols is
                // available below.
                if (_dataObject == null)
                {
                    InitializeDataHelper(nso);
                }

                string executionFilePath = _sharedMethods.GetLocation(nso, CPFileType.ConfigurationData);

                //Get the DevFC for CMT Support
                string fc = _cmtFacade.GetParamValue(executionFilePath, "CMT.DNP30");

                // Fetched on each call here rather than cached in _cds.
                IPCMConfigurationDataServer cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;

                IIED iedObject = cds.GetRootIEDObject(nso);

                //Call CDS API's to get the FB type of the device FC
                IFunctionBlockType fbType = cds.GetCDSTypeSystem(nso).LookupFBTypeDescriptor(fc);

                // CMT support is decided by whether any function block of this type is configured
                // for the IED.
                IFunctionBlock[] fbInstances = cds.LookupFunctionBlocksOfType(nso, fbType);

                //if fbInstances is greater than Zero, then CMT Support is available for the Device
                if (fbInstances != null && fbInstances.Length > 0)
                {
                    // Each supported protocol entry must hold an integer, converted and cast to
                    // CMTProtocolEnum in the same order; entries 1 and 3 yield enum values 1 and
                    // 3. A non-numeric entry throws FormatException and reaches the catch.
                    string[] supportedProtocols = ((CMTSupportedProtocols)_dataObject.CMTSupportedProtoCols).ProtoCols;

                    arrProtocol = new CMTProtocolEnum[supportedProtocols.Length];

                    for (int i = 0; i < supportedProtocols.Length; i++)
                    {
                        arrProtocol.SetValue((CMTProtocolEnum)Convert.ToInt32(supportedProtocols[i].ToString()), i);
                    }
                }
            }

            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, nso.Caption);
                // Rethrows with only the message; the original exception type and stack are
                // written to the log above but not carried on.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }

            }

            return arrProtocol;
        }

        /// <summary>
        /// This method checks for Ied configurations with IEC61580 object model.
        /// </summary>
        /// <param name="nso">INavigatorStructure Object</param>
        /// <returns>Always false</returns>
        public bool IsIedInternallyIec61850Modelled(IPCMNavigatorStructureObject nso)
        {
            return false;
        }

        /// <summary>
        /// Gets the LNs for the given Function; not supported, always returns null.
        /// </summary>
        /// <param name="sFuctionID">Function ID</param>
        /// <param name="nso">INavigatorStructure Object</param>
        public object[] GetLNsForFunction(Guid sFuctionID, IPCMNavigatorStructureObject nso)
        {
            return null;
        }

        /// <summary>
        /// This method checks for the Ied last modification.
        /// </summary>
        /// <param name="nso">INavigatorStructure Object</param>
        /// <returns>Returns the date and time of configuration time stamp</returns>
        public DateTime ConfigurationTimeStamp(IPCMNavigatorStructureObject nso)
        {
            try
            {
                // Direct cast, so a service tool of another type throws InvalidCastException,
                // which the empty catch swallows.
                IPCMConfigurationDataServer cds = (IPCMConfigurationDataServer)nso.Kernel.GetServiceTool("ConfigurationDataServer");
                IIED iedObject = cds.GetRootIEDObject(nso);
                // DateTime.MinValue counts as not set and falls through to the fallback.
                if (iedObject.LastModification != DateTime.MinValue) return iedObject.LastModification;

            }
            catch { }
            // Fallback for an unset timestamp or any exception: the current local time. The
            // invariant culture argument has no effect when the value is already a DateTime.
            return Convert.ToDateTime(System.DateTime.Now, CultureInfo.InvariantCulture);
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Finds the IED's DataHelper in the object type's Hashtable. If it is absent or its type
        /// data is not loaded, it asks the object type for its CDS type data, runs
        /// InitializeTypeData and reads the entry again. The object type is cast to both
        /// ICPObjectType and IPCMCDSTypeDataBroker, so it must implement both.
        /// </summary>
        private void InitializeDataHelper(IPCMNavigatorStructureObject iedNso)
        {
            // Key format: project root GUID, '$', IED GUID, the same key GetSignalID builds.
            string dataObjectKey = iedNso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + iedNso.Dso.GuidValue.ToString();
            _dataObjectList = (Hashtable)((ICPObjectType)iedNso.PCMObjectType).GetDataObjectList();
            _dataObject = (DataHelper)_dataObjectList[dataObjectKey];
            if (_dataObject == null)
            {
                IPCMCDSTypeData cdsTypeData = ((DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.IPCMCDSTypeDataBroker)iedNso.PCMObjectType).
                                                          GetCDSTypeData(iedNso);
                cdsTypeData.InitializeTypeData(iedNso);
                // Re-read after initialization, so the field holds whatever helper is stored under
                // this key at that point; if nothing is stored it stays null.
                _dataObject = (DataHelper)_dataObjectList[dataObjectKey];
            }
            else if (!(_dataObject.IsTypeDataLoaded))
            {
                IPCMCDSTypeData cdsTypeData = ((DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.IPCMCDSTypeDataBroker)iedNso.PCMObjectType).
                                                         GetCDSTypeData(iedNso);
                cdsTypeData.InitializeTypeData(iedNso);
                _dataObject = (DataHelper)_dataObjectList[dataObjectKey];
            }
        }

        /// <summary>
        /// Turns the child rule rows of one MappingRules row into RuleStructEx values by copying
        /// each recognised column by its caption. It returns null when the row has no child rules.
        /// </summary>
        private RuleStructEx[] GetRuleStructs(DataRow drRuleStyle, bool hasFCTable)
        {
            RuleStructEx[] ruleStructEx = null;

            // MappingRules_Rule follows the DataSet naming of a nested relation: parent table,
            // underscore, child table.
            DataRow[] ruleRows = drRuleStyle.GetChildRows("MappingRules_Rule");

            if (ruleRows.Length != 0)
            {
                ruleStructEx = new RuleStructEx[ruleRows.Length];

                // All child rows share one table, so the first row's columns serve for every row.
                // Columns with other captions fall to the default case and are ignored.
                DataColumnCollection columns = ruleRows[0].Table.Columns;

                for (int iLoopLength = 0; iLoopLength < ruleRows.Length; iLoopLength++)
                {
                    DataRow ruleRow = ruleRows[iLoopLength];

                    RuleStructEx rule = new RuleStructEx();

                    foreach (DataColumn column in columns)
                    {
                        switch (column.Caption)
                        {
                            case "ObjectTypeName":
                                // Values go through ToString, so a DBNull cell becomes an empty
                                // string rather than null.
                                rule.ObjectTypeName = ruleRow[column.Caption].ToString();
                                break;
                            case "LNClass":
                                rule.LnClass = ruleRow[column.Caption].ToString();
                                break;
                            case "LNInst":
                                rule.LnInst = ruleRow[column.Caption].ToString();
                                break;
                            case "LNPrefix":
                                rule.LnPrefix = ruleRow[column.Caption].ToString();
                                break;
                            case "LNType":
                                rule.LNType = ruleRow[column.Caption].ToString();
                                break;
                            case "CDC":
                                rule.CDC = ruleRow[column.Caption].ToString();
                                break;
                            case "DAName":
                                rule.DAName = ruleRow[column.Caption].ToString();
                                break;
                            case "DAType":
                                rule.DAType = ruleRow[column.Caption].ToString();
                                break;
                            case "DOName":
                                rule.DoName = ruleRow[column.Caption].ToString();
                                break;
                            case "DONameInversion":
                                // An empty value leaves the flag at its default. Otherwise the
                                // text must read true or false in any letter case, or
                                // Convert.ToBoolean throws FormatException and the whole GetRules
                                // call fails.
                                if (ruleRow[column.Caption].ToString() != string.Empty)
                                    rule.DoNameInversion = Convert.ToBoolean(ruleRow[column.Caption].ToString());
                                break;
                            case "LNNameInversion":
                                if (ruleRow[column.Caption].ToString() != string.Empty)
                                    rule.LNInversion = Convert.ToBoolean(ruleRow[column.Caption].ToString());
                                break;
                            case "FunctionName":
                                rule.FunctionName = ruleRow[column.Caption].ToString();
                                break;
                            case "FunctionType":
                                rule.FunctionType = ruleRow[column.Caption].ToString();
                                break;
                            case "SignalName":
                                rule.SignalName = ruleRow[column.Caption].ToString();
                                break;
                            case "SignalType":
                                rule.SignalType = ruleRow[column.Caption].ToString();
                                break;
                            case "ChannelName":
                                rule.ChannelName = ruleRow[column.Caption].ToString();
                                break;
                            case "ChannelType":
                                rule.ChannelType = ruleRow[column.Caption].ToString();
                                break;
                            case "HardwareName":
                                rule.HardwareName = ruleRow[column.Caption].ToString();
                                break;
                            case "HardwareType":
                                rule.HardwareType = ruleRow[column.Caption].ToString();
                                break;
                            case "Description":
                                rule.Description = ruleRow[column.Caption].ToString();
                                break;
                            case "Caption":
                                rule.Caption = ruleRow[column.Caption].ToString();
                                break;
                            case "ObjectPreConfigValues":
                                // Comma-separated list in which empty entries become null: a,,b
                                // gives a, null, b, and an empty cell gives a single null entry.
                                string strPreConfigValues = ruleRow[column.Caption].ToString();
                                string[] arrpropPreconfValues = strPreConfigValues.Split(',');
                                string[] tmpArrpropPreconfValues = new string[arrpropPreconfValues.Length];
                                //For converting null string to null
                                for (int iLoop = 0; iLoop < arrpropPreconfValues.Length; iLoop++)
                                {
                                    string value = arrpropPreconfValues.GetValue(iLoop).ToString();
                                    if (value == string.Empty)
                                        tmpArrpropPreconfValues.SetValue(null, iLoop);
                                    else
                                        tmpArrpropPreconfValues.SetValue(value, iLoop);
                                }
                                rule.ObjectPropPreconfValues = tmpArrpropPreconfValues;
                                break;
                            case "Direction":
                                rule.Direction = ruleRow[column.Caption].ToString();
                                break;
                            case "FunctionGUID":
                                // An empty cell maps to Guid.Empty. Any other text must be in a
                                // valid GUID format, or the Guid constructor throws
                                // FormatException and the whole GetRules call fails.
                                if (string.IsNullOrEmpty(ruleRow[column.Caption].ToString()))
                                {
                                    rule.FunctionGUID = Guid.Empty;
                                }
                                else
                                {
                                    rule.FunctionGUID = new Guid(ruleRow[column.Caption].ToString());
                                }
                                break;
                            case "SignalGUID":
                                if (string.IsNullOrEmpty(ruleRow[column.Caption].ToString()))
                                {
                                    rule.SignalGUID = Guid.Empty;
                                }
                                else
                                {
                                    rule.SignalGUID = new Guid(ruleRow[column.Caption].ToString());
                                }
                                break;
                            case "HardwareGUID":
                                if (string.IsNullOrEmpty(ruleRow[column.Caption].ToString()))
                                {
                                    rule.HardwareGUID = Guid.Empty;
                                }
                                else
                                {
                                    rule.HardwareGUID = new Guid(ruleRow[column.Caption].ToString());
                                }
                                break;
                            case "ChannelGUID":
                                if (string.IsNullOrEmpty(ruleRow[column.Caption].ToString()))
                                {
                                    rule.ChannelGUID = Guid.Empty;
                                }
                                else
                                {
                                    rule.ChannelGUID = new Guid(ruleRow[column.Caption].ToString());
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    // Functional constraints hang under the rule through the
                    // Rule_FunctionalContraints relation.
                    DataRow[] rowFCs = ruleRow.GetChildRows("Rule_FunctionalContraints");
                    foreach (DataRow dr in rowFCs)
                    {
                        string[] arrFC = null;

                        // With an FC table, the codes are nested rows and the first column of each
                        // is taken. Without it, a single FC value sits in a column of the
                        // constraint row.
                        if (hasFCTable)
                        {
                            DataRow[] dataRow = dr.GetChildRows("FunctionalContraints_FC");
                            arrFC = new string[dataRow.Length];

                            for (int iLoop = 0; iLoop < dataRow.Length; iLoop++)
                            {
                                DataRow drFC = dataRow[iLoop];

                                arrFC.SetValue(drFC[0].ToString(), iLoop);
                            }

                        }
                        else
                        {
                            // When there is no FC column either, arrFC stays null and the rule's
                            // constraints are set to null.
                            if (dr.Table.Columns.Contains("FC"))
                            {
                                arrFC = new string[rowFCs.Length];

                                arrFC.SetValue(dr["FC"].ToString(), 0);

                            }
                        }

                        // Assigned inside the loop, so with several constraint rows the array
                        // built from the last row is kept.
                        rule.FunctionalConstraints = arrFC;

                    }
                    // A rule with no constraint rows keeps whatever RuleStructEx holds for
                    // FunctionalConstraints after construction.
                    ruleStructEx.SetValue(rule, iLoopLength);
                }
            }

            return ruleStructEx;
        }

        /// <summary>
        /// Reads the MappingRules row's value column as an integer and casts it to RuleStyleEnum
        /// without a range check. A value of 2 becomes enum value 2 whether or not that value is
        /// named.
        /// </summary>
        private RuleStyleEnum GetRuleType(DataRow drRuleStyle)
        {
            // First value of Rule Type
            int intRuleStyleVal = Convert.ToInt32(drRuleStyle["value"]);
            return (RuleStyleEnum)(intRuleStyleVal);
        }

        /// <summary>
        /// Saves the current thread culture by name into _setCulture and switches the thread to the
        /// invariant culture, which is the CultureInfo with an empty name. Callers restore the
        /// saved culture in their finally blocks. Copying by name builds a new CultureInfo rather
        /// than keeping the thread's instance.
        /// </summary>
        private void ResetCulture()
        {
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// Maps a FilePath value to a location under the product common bin folder:
        /// SchemaDefinitions/cmtrules.xsd for the schema, CMT for the rules folder, and
        /// ProtocolDefinitions for protocol definitions. Any other value yields an empty string.
        /// </summary>
        private string GetLocation(IPCMNavigatorStructureObject nso, FilePath pathName)
        {
            string location = string.Empty;
            string binLoc = string.Empty;
            string schemaFilepath = string.Empty;
            string rulesFolderPath = string.Empty;
            string commonBinPath = string.Empty;
            string protoFolderPath = string.Empty;

            try
            {
                // Resolved first for every path kind, so a failure here is logged and rethrown
                // even when the value matches no case.
                commonBinPath = _sharedMethods.GetLocation(nso, CPFileType.ProductCommonBin);

                switch (pathName)
                {
                    case FilePath.CMTSchemaFilePath:
                        schemaFilepath = commonBinPath + Path.DirectorySeparatorChar.ToString() + "SchemaDefinitions"
                                            + Path.DirectorySeparatorChar.ToString() + "cmtrules.xsd";
                        location = schemaFilepath;
                        break;
                    case FilePath.CMTRulesFolderPath:
                        rulesFolderPath = commonBinPath + Path.DirectorySeparatorChar + "CMT";
                        location = rulesFolderPath;
                        break;
                    case FilePath.ProtocolDefinitionsFolderPath:
                        protoFolderPath = commonBinPath + Path.DirectorySeparatorChar + "ProtocolDefinitions";
                        location = protoFolderPath;

                        break;
                    default:
                        break;

                }

            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, nso.Caption);
                // Rethrows a plain Exception whose message is the original's full ToString text,
                // including its type and stack trace.
                throw new Exception(ex.ToString());
            }

            return location;
        }

        /// <summary>
        /// Private selector for GetLocation; each member maps to one path under the common bin
        /// folder.
        /// </summary>
        private enum FilePath
        {
            CMTSchemaFilePath,
            CMTRulesFolderPath,
            ProtocolDefinitionsFolderPath,
        };

        #endregion

    }
}
