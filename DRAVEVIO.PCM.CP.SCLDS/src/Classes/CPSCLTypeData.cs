/*
 * Maps a device's function blocks and signals to and from IEC 61850 SCL structures: it builds
 * access-point, LDevice, LN and data-set definitions, writes instance values into SCL files, and
 * converts signals to short addresses of the form APPID.funcOID.instance.signalOID,extra and back
 * again. GetLNDefinitions fills shared fields (htInstaceFunction, deviceDefinitions, deviceDefLD0,
 * ln0Type, lnTypeId) that GetDataSetLNDefinitions then reads, so the two are meant to run in that
 * order for the same function. Type data comes from a helper object held in dataObject, while
 * conn-pack, ACT, AutoConnect and function description files are read as DataSets or XML through
 * the SCL facade. Most public methods switch the thread to the invariant culture on entry and
 * restore the saved culture in finally. They report failures as log entries and tool messages
 * before rethrowing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using static DRAVEVIO.PCM.CP.Core.Classes.SCL61850Type;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.SCLDS.Classes;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.SCLHandlerCommon;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using System;
using System.Xml;
using System.Xml.XPath;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using DRAVEVIO.PCM.PCMInterfaces.Data.SCLDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.IEC61850Interfaces;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using ABBSCLAddressBuilder;
using ABBSCLExport_V1_0;
using ABBSCLLoader_v1_0;
using ABBSCLMODEL_V1_0;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
    public partial class CPSCLTypeData : ISCLTypeData_v3,ISCLTypeData_v2,ISCLTypeData,ISCLTypeData_v4, ISCLTypeData_v5, ISCLTypeData_v6, ISCLTypeData_v9, ISCLTypeData_v8, ISCLTypeData_v7
    {
        #region private class fields
        
        /// <summary>
        /// Culture saved by ResetCulture before the thread is switched to the invariant culture;
        /// every finally block that finds it non-null puts it back on the thread. Once set it is
        /// never cleared, so a later method that did not call ResetCulture still restores this
        /// saved culture in its finally.
        /// </summary>
        private CultureInfo setCulture;
        /// <summary>
        /// Last LDeviceDefinition built by GetLNDefinitions, overwritten for each LDevice in loop
        /// order. GetDataSetLNDefinitions reads its Inst and searches its LogicalNodes for the
        /// LLN0-type node that receives the data sets.
        /// </summary>
        private LDeviceDefinition deviceDefinitions;
        /// <summary>
        /// Fallback definition for data-set mapping. It is the LDevice with empty Inst, or the LD0
        /// device holding an LLN0-type node, or, when neither has turned up, the definition
        /// GetTerminalIDDef builds from the terminal-ID block. It is kept across calls and only
        /// ever replaced, never cleared.
        /// </summary>
        private LDeviceDefinition deviceDefLD0;
        /// <summary>
        /// Set once in the constructor; used to read conn-pack, ACT and AutoConnect XML sections
        /// into DataSets and to look up conn-pack parameter values.
        /// </summary>
        private ICPSCLFacade sclFacade;
        private readonly CommonHelper utilityMethods = new CommonHelper();
        /// <summary>
        /// Type-data helper loaded for the IED by InitializeDataHelper, or assigned directly by
        /// GetConnectableObject and GetSCLDataAttributes. Function block types, instance-number
        /// maps, APPIDs, cycle times and LN type files are all looked up through it.
        /// </summary>
        private DataHelper dataObject = null;
        /// <summary>
        /// Becomes true once InitializeDataHelper gets a non-null helper and is not set back to
        /// false anywhere here. Methods that test it skip reloading, and GetLNTypeSCL,
        /// GetDataSetLNDefinitions and GetLNInstanceValSCL return early while it is false.
        /// </summary>
        private bool isDataObject = false;
        /// <summary>
        /// Per-signal flag read by DOFinder to skip the remaining DO instances; DOFinder resets it
        /// to false before each DODA signal.
        /// </summary>
        private bool isDescAdded = false;
        /// <summary>
        /// Index into the current signal's dot-split path during the ParseDO recursion. 0 names the
        /// DO, and each step into a DOInstance or DAStructInstance child moves it on by one
        /// segment. DOFinder resets it per signal and uses it to name the failing segment in
        /// warnings.
        /// </summary>
        private int doSplitCounter = 0;
        /// <summary>
        /// Maps LogicalNode.LNIndex to the LNDefinition built for it. It is recreated at the start
        /// of each GetLNDefinitions call and also filled by GetTerminalIDDef.
        /// GetDataSetLNDefinitions resolves each FCDA's lnIndex through it, so FCDAs only link to
        /// LNs of the most recent GetLNDefinitions run.
        /// </summary>
        Hashtable htInstaceFunction = null;
        /// <summary>
        /// LN0Type of the last LDevice seen. While it is empty, GetDataSetLNDefinitions first runs
        /// GetLNDefinitions to fill the shared definitions; afterwards it keeps its value for the
        /// life of the object.
        /// </summary>
        private string ln0Type = string.Empty;
        /// <summary>
        /// LNType of the first logical node ever seen. It is only assigned while empty, so later
        /// functions keep the first value. It becomes the TypeID of the data-set holder
        /// LNDefinition.
        /// </summary>
        private string lnTypeId = string.Empty;
        /// <summary>
        /// Document number read by GetMICSDocNo during GetLNInstanceValSCL.
        /// </summary>
        private string micsDocNo = string.Empty;
        /// <summary>
        /// Function block type name used for nodes that carry a FuncRef. It is read from the
        /// conn-pack element SCL.LPHDInfo, defaults to PRODINF, and is loaded lazily while empty.
        /// </summary>
        private string lphdNode = string.Empty;
        /// <summary>
        /// Function block type name searched for when no LD0 definition exists yet. It is read from
        /// the conn-pack element SCL.LLN0Info and defaults to TERMINALID.
        /// </summary>
        private string terminalIDNode = string.Empty;
        /// <summary>
        /// Caption of the current navigator object, attached to log entries and tool messages; each
        /// public entry point overwrites it.
        /// </summary>
        private string iedCaption = string.Empty;
        private NativeLangSupport langSupport = new NativeLangSupport();
        /// <summary>
        /// Address segment captured by GetDAIInstanceInfo when it handles the DAI named in the
        /// first TimeMapping DAValue row; ModifyShortAddress writes it into later DAIs of the same
        /// CDC. It persists across calls, so the timestamp DAI has to be handled before the DAIs
        /// whose addresses it updates.
        /// </summary>
        private string valueToBeUpdatedForTimeStamp = string.Empty;
        #endregion

        /// <summary>
        /// Second message source, used only for the failure message of GetConnectableObject.
        /// </summary>
        private readonly NativeLangSupport _langSupport = new NativeLangSupport();

        #region Constructor
        /// <summary>
        /// Resolves the subsystem facade factory from the five class and assembly entries
        /// configured under SubSystemFacade, and keeps its SCL facade for all later XML reads.
        /// </summary>
        public CPSCLTypeData()
        {
            string[] facadeDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory facadeFactory =
                new SubSystemFacade().SelectSubSystemFacadeFactory(facadeDetails[0], facadeDetails[1],
                    facadeDetails[2], facadeDetails[3], facadeDetails[4]);
            sclFacade = facadeFactory.GetSCLFacade();
        }
        #endregion

        #region Methods

        #region ISCLTypeData
        /// <summary>
        /// Returns the list of Definitions for each LN this IED contains
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="function"></param>
        /// <returns></returns>
        public virtual List<IAccessPointDefinition> GetLNDefinitions(IPCMNavigatorStructureObject nso, IFunctionBlock function)
        {
            // ResetCulture runs only when the thread is not already invariant (empty culture
            // name), so it never saves the invariant culture over a real one; the finally block
            // restores the saved culture.
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }

            FunctionBlock functionBlock = null;
            iedCaption = nso.Caption;
            // A fresh table on every call, so the LNIndex-to-definition map describes only this
            // function when its data sets are mapped afterwards.
            htInstaceFunction = new Hashtable();
            // Stays 0 until this call has captured an LD0 definition, either from an LD0 device or
            // from the terminal-ID block. After that, later LD0 devices no longer qualify through
            // the LD0 branch.
            int i = 0;
            List<IAccessPointDefinition> accessPointDefinitions = new List<IAccessPointDefinition>();
            try
            {
                string accessPointName = string.Empty;
                // functionBlock is still null here, so the data helper is reloaded on every call;
                // when loading yields nothing, the empty list is returned.
                if (functionBlock == null)
                {
                    InitializeDataHelper(nso);
                    if (isDataObject == false)
                    {
                        return accessPointDefinitions;
                    }
                }

                // Block names are read from the conn pack once; they are needed below when
                // searching for the terminal-ID block.
                if (string.IsNullOrEmpty(lphdNode) || string.IsNullOrEmpty(terminalIDNode))
                    GetProductInfoAndTerminalIDblocknames(nso);
                functionBlock =
                    (FunctionBlock)
                        dataObject.LookUpFunctionBlockTypeFromTypeData(function.GetTypeDescriptor().TypeObjectId);
                accessPointName = dataObject.SCLAccessPoint;
                List<LDevice> logicalDevices = functionBlock.LDevice;
                if (logicalDevices.Count > 0)
                {
                    AccessPointServerDefinition accessPointDefinition = new AccessPointServerDefinition();
                    accessPointDefinition.Name = accessPointName;
                    List<ILDeviceDefinition> ldeviceDefinitions = new List<ILDeviceDefinition>();
                    foreach (LDevice logicalDevice in logicalDevices)
                    {
                        LDeviceDefinition ldeviceDefinition = new LDeviceDefinition();
                        if (string.IsNullOrEmpty(logicalDevice.Inst))
                        {
                            ln0Type = logicalDevice.LN0Type;
                        }
                        // Empty and LD0 instances are used unchanged. Any other instance gets the
                        // function instance number as a suffix, after an existing '_' suffix is
                        // removed. For example, Inst CTRL_1 in function instance 3 becomes CTRL
                        // and then CTRL_3. The new value is also written back to the LDevice
                        // object. A name that itself contains '_' loses its last part the same
                        // way.
                        if (string.IsNullOrEmpty(logicalDevice.Inst) || logicalDevice.Inst.Equals("LD0"))
                        {
                            ldeviceDefinition.Inst = logicalDevice.Inst;
                        }
                        else if (logicalDevice.Inst != string.Empty && logicalDevice.Inst != "LD0")
                        {
                            // Set instance for each LLN0
                            if (logicalDevice.Inst.Contains("_"))
                            {
                                logicalDevice.Inst = logicalDevice.Inst.Remove(logicalDevice.Inst.LastIndexOf("_"));
                            }
                            logicalDevice.Inst = logicalDevice.Inst + "_" + function.InstanceNumber.ToString();
                            ldeviceDefinition.Inst = logicalDevice.Inst;
                            
                        }

                        ldeviceDefinition.LN0Type = logicalDevice.LN0Type;
                        // Assigned for every device, so after the loop ln0Type holds the LN0Type
                        // of the last LDevice.
                        ln0Type = logicalDevice.LN0Type;
                        ldeviceDefinition.AccessPoint = accessPointDefinition;
                        List<ILNDefinition> lnDefinitions = new List<ILNDefinition>();
                        foreach (LogicalNode logicalNode in logicalDevice.LogicalNodes)
                        {
                            LNDefinition lnDefinition = new LNDefinition();
                            if (string.IsNullOrEmpty(lnTypeId))
                            {
                                lnTypeId = logicalNode.LNType;
                            }
                            lnDefinition.Description = logicalNode.LNDesc;
                            // With several LNs in the device, each takes its own LNInst, or 1 when
                            // that is empty; a lone LN takes the function's instance number. For
                            // example, two LNs with LNInst empty and 2 get instances 1 and 2,
                            // while a single LN in function instance 4 gets 4. A non-numeric
                            // LNInst makes Convert.ToInt32 throw, which is logged and rethrown
                            // below.
                            if (logicalDevice.LogicalNodes.Count > 1)
                            {
                                if (string.IsNullOrEmpty(logicalNode.LNInst))
                                {
                                    lnDefinition.Instance = 1;
                                }
                                else
                                {
                                    lnDefinition.Instance = Convert.ToInt32(logicalNode.LNInst);
                                }
                            }
                            else
                            {
                                lnDefinition.Instance = function.InstanceNumber;
                            }
                            lnDefinition.FuncRef = logicalNode.FuncRef;
                            lnDefinition.LDInst = ldeviceDefinition;
                            lnDefinition.Prefix = logicalNode.LNPrefix;
                            lnDefinition.TypeID = logicalNode.LNType;
                            lnDefinition.AccessPoint = accessPointDefinition;
                            lnDefinitions.Add(lnDefinition);
                            // Hashtable is used when the data set mapping has to be done.
                            // Key of the hashtable is the index in the logical node.
                            // Value of the hashtable is the Object of LNDefinition associated with it.
                            if (!htInstaceFunction.ContainsKey(logicalNode.LNIndex))
                            {
                                // Only the first LN per LNIndex is stored. A later LN with the
                                // same index is still listed, but data-set FCDAs cannot reach it.
                                htInstaceFunction.Add(logicalNode.LNIndex, lnDefinition);
                            }
                        }
                        ldeviceDefinition.LogicalNodes = lnDefinitions;
                        // Store all the LDevices for which the data has to be created. This is the LDevice definition for each LD.
                        ldeviceDefinitions.Add(ldeviceDefinition);
                        // This is the same as the LDevice definition for the logical devices other than LD0, 
                        // We store LD0 separately as the data set mapping should happen for LD0
                        // This LDeviceDefinition is used for the creation of the data set mapping if the LD0 is not present.
                        deviceDefinitions = ldeviceDefinition;

                        int foundIndex = -1;
                        // Position of the first logical node whose LNType contains LLN0, or -1
                        // when there is none.
                        foundIndex = FindLNIndexOfLLN0(logicalDevice.LogicalNodes);
                        // If the LDevice has instance assigned as LD0 then store this definition as LD0 object
                        if (string.IsNullOrEmpty(logicalDevice.Inst) || (logicalDevice.Inst.Equals("LD0") && foundIndex >= 0) && i == 0) 
                        {
                            deviceDefLD0 = deviceDefinitions;
                            i = 1;
                        }
                        else
                        {
                            // This search runs only while no LD0 definition exists, including one
                            // from earlier calls. It looks through the function blocks of the root
                            // IED's first application for instance 1 of the terminal-ID block
                            // type, whose definition becomes deviceDefLD0. The search repeats for
                            // each later device until a definition is found.
                            if (deviceDefLD0 == null)
                            {
                                // Checking if solution file has terminalID Block
                                IPCMConfigurationDataServer iPCMConfigurationDataServer =
                                    nso.Kernel.GetServiceTool("ConfigurationDataServer") as
                                        IPCMConfigurationDataServer;
                                // Only Applications[0] is searched; the root IED object is fetched
                                // a second time for its function list.
                                IApplication application = iPCMConfigurationDataServer.GetRootIEDObject(nso).Applications[0];
                                IFunctionBlock[] functionBlocks = iPCMConfigurationDataServer.GetRootIEDObject(nso).GetFunctions(application);
                                foreach (IFunctionBlock instance in functionBlocks)
                                {
                                    if (instance.GetTypeDescriptor().Name.Equals(terminalIDNode) && instance.InstanceNumber == 1)
                                    {
                                        // GetTerminalIDDef reloads the data helper and adds the
                                        // terminal-ID LNs to htInstaceFunction, so data sets can
                                        // reference those LNs as well.
                                        deviceDefLD0 = GetTerminalIDDef(nso, instance);
                                        if (deviceDefLD0 != null)
                                        {
                                            i = 1;
                                        }
                                        break;
                                    }
                                }
                                
                            }
                        }
                    }
                    accessPointDefinition.LogicalDevices = ldeviceDefinitions;
                    accessPointDefinitions.Add(accessPointDefinition);
                }
            }
            catch (Exception exc)
            {
                // Failures are logged, shown as a tool error message for this IED and rethrown
                // unchanged to the caller.
                Log.Write(exc, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return accessPointDefinitions;
        }


        /// <summary>
        /// Maps an LN type id to its type-definition SCL file in the SCLTypeDefinitions subfolder
        /// of the SCL folder, using the file name dataObject.LNTypeFileList holds for that type. It
        /// returns null for an unknown type and while no helper is loaded, because it does not load
        /// one itself. The file's existence is not checked.
        /// </summary>
        public virtual FileInfo GetLNTypeSCL(IPCMNavigatorStructureObject nso, string lnType)
        {
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }
            FileInfo lnTypeSCLFile = null;
            iedCaption = nso.Caption;
            try
            {
                if (isDataObject == false)
                    return lnTypeSCLFile;

                if (dataObject.LNTypeFileList.ContainsKey(lnType))
                {

                    lnTypeSCLFile =
                        new FileInfo(utilityMethods.GetLocation(nso, CPFileType.SCLFolder) +
                                     Path.DirectorySeparatorChar +
                                     "SCLTypeDefinitions" + Path.DirectorySeparatorChar +
                                     dataObject.LNTypeFileList[lnType].ToString());
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return lnTypeSCLFile;
        }
        #region DataSetMapping

        /// <summary>
        /// Builds an access point with a single LDevice definition named LD0, whose LLN0-type node
        /// carries every data set of the function type's LD0. Each FCDA entry is linked to the
        /// LNDefinition that htInstaceFunction holds for its lnIndex, so the shared state from
        /// GetLNDefinitions must belong to the same function. Returns an empty list when no helper
        /// is loaded or LD0 has no data sets.
        /// </summary>
        public virtual List<IAccessPointDefinition> GetDataSetLNDefinitions(IPCMNavigatorStructureObject nso, IFunctionBlock function)
        {
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }
            if (string.IsNullOrEmpty(ln0Type))
            {
                // Only triggered while ln0Type is empty, which is the first use on this object;
                // afterwards the definitions left by the caller's most recent GetLNDefinitions
                // call are reused.
                GetLNDefinitions(nso,function);
            }
            
            iedCaption = nso.Caption;
            List<IAccessPointDefinition> accessPointDefinitions = new List<IAccessPointDefinition>();
            try
            {
                if (isDataObject == false)
                    return accessPointDefinitions;

                FunctionBlock functionBlock =
                     (FunctionBlock)
                         dataObject.LookUpFunctionBlockTypeFromTypeData(function.GetTypeDescriptor().TypeObjectId);
                string accessPointName = dataObject.SCLAccessPoint;
                
                // Get all the datasets from LD0 for creating a LNDefinition.
                LD0 lD0 = functionBlock.LD0;
                if (lD0.GetDataSets.Count > 0)
                {
                    AccessPointServerDefinition accessPointDefinition = new AccessPointServerDefinition();
                    accessPointDefinition.Name = accessPointName;
                    List<ILDeviceDefinition> ldeviceDefinitions = new List<ILDeviceDefinition>();
                    LDeviceDefinition ldeviceDefinition = new LDeviceDefinition();
                    // The instance chosen here is overwritten with LD0 once the data sets are
                    // built, so the definition always ends up named LD0.
                    if (lD0.Name != string.Empty && lD0.Name != "LD0")
                    {
                        ldeviceDefinition.Inst = deviceDefinitions.Inst;
                    }
                    else
                    {
                        ldeviceDefinition.Inst = lD0.Name;
                    }
                    ldeviceDefinition.AccessPoint = accessPointDefinition;
                    ldeviceDefinition.LN0Type = ln0Type;

                    List<LNDefinition> lnDefinitions = new List<LNDefinition>();
                    // Temporary holder for the data-set list; only its DataSets list is used, and
                    // it is copied onto an existing LLN0-type definition below.
                    LNDefinition lnDefinition = new LNDefinition();
                    lnDefinition.AccessPoint = accessPointDefinition;
                    lnDefinition.LDInst = ldeviceDefinition;
                    lnDefinition.Instance = 1;
                    lnDefinition.TypeID = lnTypeId;
                    List<IDataSetDefinition> daSetDefinitions = new List<IDataSetDefinition>();
                    foreach (DataSets dataSet in lD0.GetDataSets)
                    {
                        DataSetDefinition dataSetDefn = new DataSetDefinition();
                        dataSetDefn.Name = dataSet.dsName;
                        dataSetDefn.Description = dataSet.dsDesc;
                        List<IFCDAEntryDefinition> fCDAs = new List<IFCDAEntryDefinition>();
                        foreach (FCDA fCDA in dataSet.GetFCDAList)
                        {
                            // FCDAs whose lnIndex is not in the table are left out of the data
                            // set. dataSetDefn.LN ends up as the LN of the last matched FCDA, and
                            // Ix is always -1 here.
                            if (htInstaceFunction.ContainsKey(fCDA.lnIndex))
                            {
                                LNDefinition foundDOLNDefn =
                                    (LNDefinition) htInstaceFunction[fCDA.lnIndex];
                                FCDAEntryDefinition fEntryDefn = new FCDAEntryDefinition();
                                fEntryDefn.DAName = fCDA.daName;
                                fEntryDefn.DataSet = dataSetDefn;
                                fEntryDefn.DOName = fCDA.doName;
                                fEntryDefn.FC = fCDA.fc;
                                fEntryDefn.Ix = -1;
                                fEntryDefn.LNDefinition = foundDOLNDefn;
                                fCDAs.Add(fEntryDefn);
                                dataSetDefn.LN = foundDOLNDefn;
                            }
                        }
                        dataSetDefn.FCDAEntries = fCDAs;
                        daSetDefinitions.Add(dataSetDefn);
                    }
                    lnDefinition.DataSets = daSetDefinitions;
                    ldeviceDefinition.Inst = "LD0";
                    int foundIndex = -1;
                    foundIndex = FindLNIndexOfLLN0(deviceDefinitions.LogicalNodes);
                    // The LLN0-type node of the last built LDevice definition is preferred;
                    // otherwise the one in deviceDefLD0 is used. The data sets are attached to
                    // that existing LNDefinition, so the same object also appears in the result of
                    // GetLNDefinitions. When deviceDefLD0 has none either, the LD0 definition is
                    // added without logical nodes.
                    if (foundIndex >= 0)
                    {
                        ((LNDefinition)deviceDefinitions.LogicalNodes[foundIndex]).DataSets = lnDefinition.DataSets;
                        ldeviceDefinition.LogicalNodes = deviceDefinitions.LogicalNodes;
                    }
                    else
                    {
                        int foundIndexLd0 = -1;
                        foundIndexLd0 = FindLNIndexOfLLN0(deviceDefLD0.LogicalNodes);
                        if (foundIndexLd0 >= 0)
                        {
                            ((LNDefinition)deviceDefLD0.LogicalNodes[foundIndexLd0]).DataSets = lnDefinition.DataSets;
                            ldeviceDefinition.LogicalNodes = deviceDefLD0.LogicalNodes;
                        }
                    }
                    ldeviceDefinitions.Add(ldeviceDefinition);
                    accessPointDefinition.LogicalDevices = ldeviceDefinitions;
                    accessPointDefinitions.Add(accessPointDefinition);
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return accessPointDefinitions;
        }
        #endregion
        /// <summary>
        /// Fills instance values into the function's SCL. The file is imported into a COM SCL
        /// model, SetInstanceValSCL matches each LDevice's logical nodes against the model's LN
        /// instances, and the model is exported to SCLInstanceVal.scl in the SCLDataServerTemp
        /// folder under the PCM data location. Returns functionSCL unchanged while no helper is
        /// loaded, null when the type has no LDevices, and otherwise the exported file.
        /// </summary>
        public virtual FileInfo GetLNInstanceValSCL(IPCMNavigatorStructureObject nso, IFunctionBlock function,
            FileInfo functionSCL)
        {
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }
            FileInfo lnInstanceValSCLFile = null;
            iedCaption = nso.Caption;
            // TypeDefinitions, not SCLTypeDefinitions, holds the function description files that
            // are read later when parameter defaults are resolved.
            string typeDefinitionFolderLocation = utilityMethods.GetLocation(nso, CPFileType.SCLFolder) +Path.DirectorySeparatorChar + "TypeDefinitions";
            SCLExportClass sCLExportClass = new SCLExportClass();
            SCLLoaderClass loader = new SCLLoaderClass();
            SCLModelClass sCLModel = new SCLModelClass();
            string functionOid = string.Empty;
            try
            {
                if (isDataObject == false)
                    return functionSCL;

                FunctionBlock functionBlock =
                    (FunctionBlock) dataObject.LookUpFunctionBlockTypeFromTypeData(function.GetTypeDescriptor().TypeObjectId);
                List<LDevice> ldevices = functionBlock.LDevice;
                
                if (string.IsNullOrEmpty(lphdNode) || string.IsNullOrEmpty(terminalIDNode))
                {
                    GetProductInfoAndTerminalIDblocknames(nso);
                }

                // The address prefix is appId.FuncOID.IEDinstance., where the PCM instance number
                // is translated to the IED one. For example, APPID A1, FuncOID F and PCM instance
                // 2 mapped to IED instance 5 give A1.F.5. with a trailing dot, ready for a
                // signal's object OID.
                string appId = GetAPPID(function.POU.Task.CycleTimeMs,function.InstanceNumber,function.GetTypeDescriptor().TypeObjectId,false);
                StringBuilder functionAttribRelation = new StringBuilder(appId);
                functionAttribRelation.Append('.').Append(functionBlock.FuncOID).Append('.').Append(TranslateToIEDInstanceNo(appId, functionBlock.Name, function.InstanceNumber)).Append('.');
                functionOid = functionAttribRelation.ToString();
                // Stored in the micsDocNo field; this method does not read it further.
                micsDocNo = GetMICSDocNo(nso);

                if (ldevices.Count > 0)
                {
                    loader.Model = sCLModel;
                    loader.ImportFile((functionSCL.FullName));
                    foreach (LDevice logicalDevice in ldevices)
                    {
                        SetInstanceValSCL(logicalDevice.LogicalNodes, logicalDevice.Inst, sCLModel,
                            typeDefinitionFolderLocation, functionBlock.Name, functionOid, nso);
                    }

                    if (!Directory.Exists(nso.Kernel.PCMDataLocation + "SCLDataServerTemp"))
                    {
                        Directory.CreateDirectory((nso.Kernel.PCMDataLocation + "SCLDataServerTemp"));
                    }

                    // Every call uses this same fixed path, so each export overwrites the previous
                    // SCLInstanceVal.scl.
                    string filePath = nso.Kernel.PCMDataLocation + "SCLDataServerTemp\\SCLInstanceVal.scl";
                    lnInstanceValSCLFile =
                        new FileInfo(filePath);
                    sCLExportClass.model = sCLModel;
                    sCLExportClass.Export(filePath);
                    // Refresh makes the FileInfo reflect the file just written, so Exists and
                    // Length are current for the caller.
                    lnInstanceValSCLFile.Refresh();
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (loader != null && Marshal.IsComObject(loader))
                {
                    Marshal.ReleaseComObject(loader);
                }
                if (sCLModel != null && Marshal.IsComObject(sCLModel))
                {
                    Marshal.ReleaseComObject(sCLModel);
                }
                if (sCLExportClass != null && Marshal.IsComObject(sCLExportClass))
                {
                    Marshal.ReleaseComObject(sCLExportClass);
                }
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return lnInstanceValSCLFile;
        }

        /// <summary>
        /// Returns the mini ICD file named by the conn-pack parameter Release.MiniICDFile, located
        /// directly in the SCL folder. The FileInfo is built without checking that the file exists,
        /// and no data helper is needed.
        /// </summary>
        public virtual FileInfo GetIEDServicesSCL(IPCMNavigatorStructureObject nso)
        {
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }
            FileInfo iedServicesSCLFile = null;
            iedCaption = nso.Caption;
            try
            {
                string miniICDFileName =
                    sclFacade.GetConnPackParamName(utilityMethods.GetLocation(nso,CPFileType.ACT),
                                                  "Release.MiniICDFile");

                iedServicesSCLFile =
                    new FileInfo(utilityMethods.GetLocation(nso, CPFileType.SCLFolder) +
                                 Path.DirectorySeparatorChar +
                                 miniICDFileName);
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return iedServicesSCLFile;
        }

        /// <summary>
        /// Resolves an internal address back to a signal instance. The last '/' segment is read as
        /// appId.funcOID.instance.a.b.c,gooseApp,gooseIns. For example, X/A1.F.3.P.Q.R,G1,2 gives
        /// appId A1, funcOID F, IED instance 3, signal OID P.Q.R and goose input G1,2. The signal
        /// type is matched on OID plus goose input, then on OID alone. The IED instance is
        /// translated to a PCM instance, and the matching block instance's signal with the same
        /// type id is returned.
        /// </summary>
        public virtual ISignal GetSignal(IPCMNavigatorStructureObject nso, string internalAddress,IApplication application)
        {
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }
            iedCaption = nso.Caption;
            try
            {
                // An empty address, or one containing -1,-1,-1, is treated as unassigned and
                // yields null, as does an address without any '.'.
                if (string.IsNullOrEmpty(internalAddress) || internalAddress.Contains("-1,-1,-1"))
                {
                    return null;
                }

                //if string not in expected input format return null
                if (!(internalAddress.Split('.').Length > 1))
                {
                    return null;
                }
                // The helper is loaded only when missing; an already loaded helper is reused as it
                // is.
                if (isDataObject == false) InitializeDataHelper(nso);
                string lastNDXAtrisValue = internalAddress.Split('/')[internalAddress.Split('/').Length - 1].ToString();
                string appId = lastNDXAtrisValue.Split('.')[0].ToString();
                string funcName = lastNDXAtrisValue.Split('.')[1].ToString();
                int instNumber = Convert.ToInt32(lastNDXAtrisValue.Split('.')[2]);
                // Split(',') needs at least two commas in the last segment; with fewer, the
                // indexing throws, and the exception is logged and rethrown.
                string goSubscribedApp = lastNDXAtrisValue.Split(',')[1];
                string goSubscribedIns = lastNDXAtrisValue.Split(',')[2];

                //Get Name of function from appId, cycletime and instanceId
                double miniCycle = dataObject.LookUpCycleTime(appId);
                string[] funName = dataObject.LookUpFunName(funcName, miniCycle, instNumber);
                FunctionBlock functionBlock =
                        (FunctionBlock)
                            dataObject.LookUpFunctionBlockTypeFromTypeData(funName[0]);


                int ins = TranslateToPCMInstanceNo(appId, funcName, instNumber);
                ISignalType[] signaltypeDescriptors = functionBlock.SignalTypeDescriptors;
                // Rebuilds the signal OID from the fourth to sixth dot parts, cutting the sixth at
                // its first comma: P.Q.R,G1,2 contributes P, Q and R.
                StringBuilder signalAttribRelation = new StringBuilder(lastNDXAtrisValue.Split('.')[3]).Append(".").Append(lastNDXAtrisValue.Split('.')[4]).Append(".").Append(lastNDXAtrisValue.Split('.')[5].Split(',')[0]);
                Signal signal=null;
                foreach (ISignalType signalType in signaltypeDescriptors)
                {
                    Signal s = (Signal)signalType;
                    if (s.SignalObjOid.Equals(signalAttribRelation.ToString()) &&
                        s.GooseInput.Equals(goSubscribedApp + "," + goSubscribedIns))
                    {
                        signal = s;
                        break;
                    }
                }

                //In case above condition is not satisfied above(i.e Distinct OUTPUT signals mapping is not present) then go for mapping with all OpType available
                if (signal == null)
                {
                    //Getting distinct signal type
                    foreach (ISignalType signalType in signaltypeDescriptors)
                    {
                        Signal s = (Signal)signalType;
                        if (s.SignalObjOid.Equals(signalAttribRelation.ToString()))
                        {
                            signal = s;
                            break;
                        }
                    }
                }

                if (signal == null)
                {
                    return null;
                }

                //get block instances and then match signal type guid
                IPCMConfigurationDataServer iPCMConfigurationDataServer =
                    nso.Kernel.GetServiceTool("ConfigurationDataServer") as
                        IPCMConfigurationDataServer;
                
                // All instances of the type in the configuration data are searched for the PCM
                // instance number. The first signal in the matching direction with the same type
                // id is returned.
                IFunctionBlock[] foundFunctionBlocks = iPCMConfigurationDataServer.LookupFunctionBlocksOfType(nso, functionBlock);
                if (foundFunctionBlocks != null)
                {
                    foreach (IFunctionBlock funBlock in foundFunctionBlocks)
                    {
                        if (ins == funBlock.InstanceNumber)
                        {
                            foreach (ISignal blockSignal in funBlock.GetSignals(signal.Direction))
                            {
                                if (signal.TypeObjectId == blockSignal.GetTypeDescriptor().TypeObjectId)
                                {
                                    return blockSignal;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // No instances of the type were found: a configuration warning built from
                    // localized texts names the address and the type, and null is returned after
                    // the finally block.
                    PCMToolMessage msg = new PCMToolMessage(
                        langSupport.GetMessages("900801", langSupport.GetCurrentCulture(nso)) + internalAddress +
                        langSupport.GetMessages("900802", langSupport.GetCurrentCulture(nso)) +
                        functionBlock.Name + langSupport.GetMessages("900803", langSupport.GetCurrentCulture(nso)),
                        Category.ConfigWarning, "", iedCaption);
                }
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error,iedCaption);
                new PCMToolMessage(ex.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return null;
            
        }
        /// <summary>
        /// Builds the internal address of a signal: the prefix appId.FuncOID.IEDinstance. followed
        /// by the signal type's object OID and its goose input. For example, prefix A1.F.3., OID
        /// P.Q.R and goose input G1,2 give A1.F.3.P.Q.R,G1,2, which GetSignal parses back. An empty
        /// goose input gives A1.F.3.P.Q.R,, and an unmatched signal type gives A1.F.3.,,. The type
        /// is found by the descriptor's Name, while the APPID lookup uses the type id.
        /// </summary>
        public virtual string GetInternalAddress(IPCMNavigatorStructureObject nso, ISignal signal,string gooseInfo)
        {
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }
            string internalAddress = string.Empty;
            iedCaption = nso.Caption;
            try
            {
                if (isDataObject == false) InitializeDataHelper(nso);
                FunctionBlock functionBlock =
                    (FunctionBlock) dataObject.LookUpFunctionBlockTypeFromTypeData(signal.FBlock.GetTypeDescriptor().Name);
                string appId = GetAPPID(signal.FBlock.POU.Task.CycleTimeMs, signal.FBlock.InstanceNumber,
                    signal.FBlock.GetTypeDescriptor().TypeObjectId, false);
                StringBuilder signalAttribRelation = new StringBuilder(appId);
                signalAttribRelation.Append(".").Append(functionBlock.FuncOID).Append(".").Append(TranslateToIEDInstanceNo(appId,functionBlock.Name,signal.FBlock.InstanceNumber)).Append(".");
                bool isMatch = false;
                // Only signal types of the signal's own direction are compared, by type id; the
                // first match wins.
                foreach (ISignalType signalType in functionBlock.GetSignalTypeDescriptors(signal.GetTypeDescriptor().Direction))
                {
                    Signal s = (Signal) signalType;
                    if (signal.GetTypeDescriptor().TypeObjectId == s.TypeObjectId)
                    {
                        signalAttribRelation.Append(s.SignalObjOid);
                        if (string.IsNullOrEmpty(s.GooseInput))
                            signalAttribRelation.Append(",,");
                        else signalAttribRelation.Append("," + s.GooseInput);
                        isMatch = true;
                        break;
                    }
                }

                if (!isMatch)
                    signalAttribRelation.Append(",,");
                internalAddress = signalAttribRelation.ToString();
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return internalAddress;
        }

        #endregion
        #region Temporary methods

        /// <summary>
        /// Loads the helper for the IED through CommonHelper. isDataObject is set only when the
        /// result is non-null; failures are logged, reported and rethrown.
        /// </summary>
        private void InitializeDataHelper(IPCMNavigatorStructureObject nso)
        {
            try
            {
                dataObject = utilityMethods.InitializeDataHelper(nso);
                if (!Equals(dataObject, null)) isDataObject = true;
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Error,iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
        }


        /// <summary>
        /// Walks every IED, server access point, LDevice and LN instance of the loaded SCL model.
        /// For each function LN that matches an LN instance, it hands the instance's DO instances
        /// to DOFinder together with the DODA signals and address prefix to apply. An LPHD node
        /// with a FuncRef takes the LPHD block's signals and prefix, once per call. An LN without
        /// FuncRef uses its own signals. Any other FuncRef uses the signals of the type whose
        /// definition file equals it.
        /// </summary>
        private void SetInstanceValSCL(List<LogicalNode> logicalNodes, string ldInst, SCLModelClass sclModel,
            string typeDefinitionFolderLocation, string functionBlockName, string functionOid,
            IPCMNavigatorStructureObject nso)
        {
            FunctionBlock functionBlock= null;
            LogicalNode lphdNodeObject = null;
            string lphdFunctionName = string.Empty;
            // Kept so that functionBlockName can be put back after a FuncRef branch has borrowed
            // another type's name.
            string backupFunctionName = functionBlockName;
            // Set after the first LPHD branch, so later LPHD matches in this call fall through to
            // the other branches.
            bool isLphdNodeMapped = false;
            //Loop to obtain each IED instance.
            for (int i = 1; i <= sclModel.IEDs.Count; i++)
            {
                //Loop to obtain each AccessPoint instance.
                for (int j = 1; j <= sclModel.IEDs.get_IED(i).AccessPoints.Count; j++)
                {
                    // Only server access points hold LDevices to be filled.
                    if (sclModel.IEDs.get_IED(i).AccessPoints.get_AccessPoint(j).IsServer)
                    {
                        SCLAccessPoint accessPoint = (SCLAccessPoint)sclModel.IEDs.get_IED(i).AccessPoints.get_AccessPoint(j);
                        //Loop to obtain each LDevice instance.
                        for (int k = 1; k <= accessPoint.LDevices.Count; k++)
                        {
                            string inst = accessPoint.LDevices.get_LDevice(k).Inst;
                            //Loop to obtain each LN instance.
                            for (int l = 1; l <= accessPoint.LDevices.get_LDevice(k).LNInstances.Count; l++)
                            {
                                SCLLN lnInstance = accessPoint.LDevices.get_LDevice(k).LNInstances.get_LNInstance(l);
                                foreach (LogicalNode logicalNodeFromFunction in logicalNodes)
                                {
                                    //Incoming logical node from function definition. Do a comparison with the logical node in the scl file.
                                    if (lnInstance.LNType.Name.Equals(logicalNodeFromFunction.LNType) && lnInstance.Inst.ToString().Equals(logicalNodeFromFunction.LNInst) || (lnInstance.LNType.Name.Equals(logicalNodeFromFunction.LNType) && inst.Equals("LD0")) || lnInstance.LNType.Name.Contains("LPHD") && !inst.Equals("LD0"))
                                    {
                                        //Condition to check if LPHD is not mapped to a LogicalNode of 61850 function
                                        //If not mapped then get the LPHD function from the Configuration pack and get the DOInstance values for the same.
                                        //If mapped with the 61850 LogicalNode then handle it as usual by the below else block.
                                        if ((!string.IsNullOrEmpty(logicalNodeFromFunction.FuncRef)) &&
                                            logicalNodeFromFunction.LNClass.Equals("LPHD") && !isLphdNodeMapped)
                                        {
                                            // LPHD branch: the address prefix is rebuilt from the
                                            // LPHD block's own cycle time, instance and APPID, and
                                            // its first LN's signals are written. functionOid and
                                            // functionBlockName are then put back for the
                                            // remaining nodes.
                                            functionBlockName = lphdNode;
                                            functionBlock = (FunctionBlock)
                                                dataObject.LookUpFunctionBlockTypeFromTypeData(functionBlockName);
                                            Guid guidValue;
                                            int instanceNumber;
                                            double cycleTime = GetLPHDCycleTime(nso, lphdNode, out instanceNumber,out guidValue);
                                            string appId = GetAPPID(cycleTime, instanceNumber, guidValue, false);
                                            StringBuilder functionAttribRelation = new StringBuilder(appId);
                                            functionAttribRelation.Append('.').Append(functionBlock.FuncOID).Append('.').Append(TranslateToIEDInstanceNo(appId, functionBlock.Name, instanceNumber)).Append('.');
                                            // lphdFunctionName temporarily holds the caller's
                                            // prefix, not a name, so the prefix can be restored
                                            // after DOFinder.
                                            lphdFunctionName = functionOid;
                                            functionOid = functionAttribRelation.ToString();
                                            lphdNodeObject = functionBlock.LDevice[0].LogicalNodes[0];
                                            DOFinder(lnInstance.DOInstances, lphdNodeObject.DODASignalList,
                                                typeDefinitionFolderLocation, functionBlockName, functionOid, nso);
                                            if (!string.IsNullOrEmpty(lphdFunctionName))
                                            {
                                                functionOid = lphdFunctionName;
                                            }
                                            functionBlockName = backupFunctionName;
                                            functionBlock =
                                                (FunctionBlock)
                                                    dataObject.LookUpFunctionBlockTypeFromTypeData(functionBlockName);
                                            isLphdNodeMapped = true;
                                        }
                                        else if (string.IsNullOrEmpty(logicalNodeFromFunction.FuncRef))
                                        {
                                            DOFinder(lnInstance.DOInstances, logicalNodeFromFunction.DODASignalList,
                                                typeDefinitionFolderLocation, functionBlockName, functionOid, nso);
                                        }
                                        else
                                        {
                                            // Get the FB Names for the REF
                                            if (!logicalNodeFromFunction.LNClass.Equals("LPHD"))
                                            {
                                                // Searches the loaded function types for one whose
                                                // definition file name equals the FuncRef, ignoring
                                                // case, and takes its key as the type name. If none
                                                // matches, functionBlockName keeps its current
                                                // value.
                                                foreach (DictionaryEntry dictionaryEntry in
                                                    dataObject.SetFunctionBlockTypes)
                                                    {
                                                    if (
                                                        ((FunctionBlock) dictionaryEntry.Value).FbDefFileName.Equals(
                                                            logicalNodeFromFunction.FuncRef,
                                                            StringComparison.InvariantCultureIgnoreCase))
                                                    {
                                                        functionBlockName = dictionaryEntry.Key.ToString();
                                                        break;
                                                    }
                                                }
                                                if (!string.IsNullOrEmpty(functionBlockName))
                                                {
                                                    functionBlock =
                                                        (FunctionBlock)
                                                            dataObject.LookUpFunctionBlockTypeFromTypeData(
                                                                functionBlockName);
                                                    lphdNodeObject = functionBlock.LDevice[0].LogicalNodes[0];
                                                    DOFinder(lnInstance.DOInstances, lphdNodeObject.DODASignalList,
                                                        typeDefinitionFolderLocation, functionBlockName, functionOid, nso);
                                                    functionBlockName = backupFunctionName;
                                                }
                                                else
                                                {
                                                    // An empty name leaves the FuncRef unresolved: a
                                                    // warning naming the LN prefix and class is shown,
                                                    // and the LN gets no values.
                                                    new PCMToolMessage(
                                                        langSupport.GetMessages("900781", langSupport.GetCurrentCulture(nso)) +
                                                        logicalNodeFromFunction.LNPrefix +
                                                        logicalNodeFromFunction.LNClass +
                                                        langSupport.GetMessages("900782", langSupport.GetCurrentCulture(nso)), Category.Warning, "",iedCaption);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every DO instance is first passed to ParseAllDO. Then each DODA signal path is split on
        /// '.', the DO instance whose name equals the first segment is found, and ParseDO descends
        /// the path from there. A failure on one signal is logged and reported as a warning naming
        /// the segment reached and the full path. The loop then continues with the next instance
        /// and signal.
        /// </summary>
        private void DOFinder(SCLDOInstances doInstances, List<DODASignal> doDASignalList, string typeDefinitionFolderLocation,
            string functionBlockName, string functionOid, IPCMNavigatorStructureObject nso)
        {
            string[] doDASplitter = null;
            for (int i = 1; i <= doInstances.Count; i++)
            {
                ISCLElement sclElement = doInstances.get_DOInstance(i) as ISCLElement;
                ParseAllDO(sclElement);
            }
            foreach (DODASignal doDAGlobalSig in doDASignalList)
            {
                doDASplitter = doDAGlobalSig.Path.Split(new char[] {'.'});
                // Per-signal state is reset before searching; doSplitCounter must start at 0 for
                // the path walk in ParseDO.
                isDescAdded = false;
                doSplitCounter = 0;
                for (int i = 1; i <= doInstances.Count; i++)
                {
                    if (isDescAdded)
                        continue;
                    ISCLElement sclElement = doInstances.get_DOInstance(i) as ISCLElement;
                    if (doDASplitter.GetValue(0).ToString().Equals(sclElement.Name))
                    {
                        try
                        {
                            ParseDO(sclElement, typeDefinitionFolderLocation, functionBlockName, doDAGlobalSig,
                                functionOid, doDASplitter, nso);
                        }
                        catch (Exception ex)
                        {
                            Log.Write(ex, SeverityLevel.Error);
                            new PCMToolMessage(
                                langSupport.GetMessages("900783", langSupport.GetCurrentCulture(nso)) + doDASplitter.GetValue(doSplitCounter).ToString() +
                                langSupport.GetMessages("900784", langSupport.GetCurrentCulture(nso)) + doDAGlobalSig.Path,
                                Category.Warning, "",iedCaption);
                            continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursive walk along one signal path. When the element's name equals the last path
        /// segment, SetDescAndSAddress is called for it. Otherwise a DOInstance or DAStructInstance
        /// advances doSplitCounter and recurses into the child named by the next segment; other
        /// element types end the walk without output. For example, path Pos.stVal starts at DO Pos,
        /// which is not the last segment, so the counter goes to 1 and child stVal is visited.
        /// </summary>
        private void ParseDO(ISCLElement sclElement, string typeDefinitionFolderLocation, string functionBlockName,
            DODASignal doDAGlobalSig, string functionAttribOid, string[] doDASplitter, IPCMNavigatorStructureObject nso)
        {
            // A new address builder is created at each recursion level and released in finally,
            // whether or not that level used it.
            SCLAddressBuilderClass sclAddressBuilderClass = new SCLAddressBuilderClass();
            try
            {
                if (doDASplitter[doDASplitter.Length - 1].ToString().Equals(sclElement.Name))
                {
                    SetDescAndSAddress(sclElement, typeDefinitionFolderLocation, functionBlockName, doDAGlobalSig,
                        functionAttribOid, sclAddressBuilderClass, nso);
                }
                else
                {
                    switch (sclElement.ElementType)
                    {
                        case "DOInstance":
                            doSplitCounter = doSplitCounter + 1;
                            ParseDO(((ISCLDOInstance) sclElement).get_DInstance(doDASplitter.GetValue(doSplitCounter).ToString()), typeDefinitionFolderLocation,
                                functionBlockName, doDAGlobalSig, functionAttribOid, doDASplitter, nso);
                            break;
                        case "DAStructInstance":
                            doSplitCounter = doSplitCounter + 1;
                            ParseDO(((ISCLDAStructInstance) sclElement).get_DInstance(doDASplitter.GetValue(doSplitCounter).ToString()),
                                typeDefinitionFolderLocation,
                                functionBlockName, doDAGlobalSig, functionAttribOid, doDASplitter, nso);
                            break;
                    }
                }
            }
            finally
            {
                if (Marshal.IsComObject(sclAddressBuilderClass))
                    Marshal.ReleaseComObject(sclAddressBuilderClass);
            }
        }

        /// <summary>
        /// Reads the IEDVersion section of the ACT file and returns the micsDocNo column of the
        /// first row of the first table; with no rows the indexing throws.
        /// </summary>
        private string GetMICSDocNo(IPCMNavigatorStructureObject nso)
        {
            string micsDocNumber = string.Empty;
            string filePath = string.Empty;

            using (DataSet connpackDataset = sclFacade.ReadXMLFile(utilityMethods.GetLocation(nso, CPFileType.ACT), "IEDVersion"))
            {
                micsDocNumber = connpackDataset.Tables[0].Rows[0]["micsDocNo"].ToString();
            }
            return micsDocNumber;
        }
        #endregion

        /// <summary>
        /// Saves the current culture by name and switches the thread to the invariant culture, the
        /// culture with an empty name, so parsing and formatting do not depend on the user's
        /// locale. Callers restore the saved culture in finally.
        /// </summary>
        private void ResetCulture()
        {
            setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// Looks up appId.blockName.pcmInstance in the helper's IED instance map and returns the
        /// stored number; an absent key keeps the PCM number. For example, key A1.F.2 stored as 5
        /// returns 5, while A1.F.7 with no entry returns 7.
        /// </summary>
        private int TranslateToIEDInstanceNo(string appId, string blockName, int pcmInstanceNo)
        {
            if (dataObject.GetIEDInstanceNumber.Contains(appId + "." + blockName + "." + pcmInstanceNo))
            {
                return Convert.ToInt32(dataObject.GetIEDInstanceNumber[appId + "." + blockName + "." + pcmInstanceNo].ToString());
            }
            else
            {
                return pcmInstanceNo;
            }
        }

        /// <summary>
        /// Method to convert the instanceNumber from IED instance number to PCM instance number
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="funcOID"></param>
        /// <param name="iedInstanceNo"></param>
        /// <returns></returns>
        private int TranslateToPCMInstanceNo(string appId, string funcOID, int iedInstanceNo)
        {
            if (dataObject.GetPCMInstanceNumber.Contains(appId + "." + funcOID + "." + iedInstanceNo))
            {
                return Convert.ToInt32(
                    dataObject.GetPCMInstanceNumber[appId + "." + funcOID + "." + iedInstanceNo].ToString().Split('.')[2]);
            }
            else
            {
                return iedInstanceNo;
            }
        }

        /// <summary>
        /// Index of the first definition whose TypeID contains LLN0, as a case-sensitive substring,
        /// or -1 when there is none, including for an empty list. Every element must be an
        /// LNDefinition because of the cast.
        /// </summary>
        private int FindLNIndexOfLLN0(List<ILNDefinition> lndefns)
        {
            int foundIndex = 0;
            string lnTyp = string.Empty;
            bool foundLLN0 = false;
            List<ILNDefinition>.Enumerator enumerator = lndefns.GetEnumerator();

            while (enumerator.MoveNext())
            {
                LNDefinition current = (LNDefinition) enumerator.Current;
                lnTyp = current.TypeID;
                foundLLN0 = lnTyp.Contains("LLN0");
                if (foundLLN0)
                {
                    break;
                }
                foundIndex++;
            }
            if (foundLLN0)
            {
                return foundIndex;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Same search over raw logical nodes by LNType: types A, B_LLN0 and C give 1, and no match
        /// gives -1.
        /// </summary>
        private int FindLNIndexOfLLN0(List<LogicalNode> logicalnodes)
        {
            int foundIndex = 0;
            string lnTyp = string.Empty;
            bool foundLLN0 = false;
            List<LogicalNode>.Enumerator enumerator = logicalnodes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                LogicalNode current = enumerator.Current;
                lnTyp = current.LNType;
                foundLLN0 = lnTyp.Contains("LLN0");
                if (foundLLN0)
                {
                    break;
                }
                foundIndex++;
            }
            if (foundLLN0)
            {
                return foundIndex;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Builds an LDeviceDefinition for another function block, the terminal-ID block, much as
        /// GetLNDefinitions does, with three differences. Instances other than empty or LD0 are not
        /// set, an LN with empty LNInst gets instance -1, and only the last LDevice's definition is
        /// returned, or null when there are none. Its LNs are still added to htInstaceFunction,
        /// which must already exist. The access point object is not added to any list.
        /// </summary>
        private LDeviceDefinition GetTerminalIDDef(IPCMNavigatorStructureObject nso, IFunctionBlock function)
        {
            LDeviceDefinition deviceDef = null;

            FunctionBlock functionBlock = null;
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }

            List<IAccessPointDefinition> accessPointDefinitions = new List<IAccessPointDefinition>();
            try
            {
                string accessPointName = string.Empty;
                // functionBlock is null here, so the data helper is always reloaded.
                if (functionBlock == null)
                {
                    InitializeDataHelper(nso);
                }

                functionBlock = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(function.GetTypeDescriptor().TypeObjectId);
                accessPointName = dataObject.SCLAccessPoint;
                List<LDevice> logicalDevices = functionBlock.LDevice;
                if (logicalDevices.Count > 0)
                {
                    AccessPointServerDefinition accessPointDefinition = new AccessPointServerDefinition();
                    accessPointDefinition.Name = accessPointName;
                    foreach (LDevice logicalDevice in logicalDevices)
                    {
                        deviceDef = new LDeviceDefinition();
                        if (string.IsNullOrEmpty(logicalDevice.Inst))
                        {
                            ln0Type = logicalDevice.LN0Type;
                        }
                        if (string.IsNullOrEmpty(logicalDevice.Inst) || logicalDevice.Inst.ToString().Equals("LD0"))
                        {
                            deviceDef.Inst = logicalDevice.Inst;
                        }
                        deviceDef.LN0Type = logicalDevice.LN0Type;
                        ln0Type = logicalDevice.LN0Type;
                        deviceDef.AccessPoint = accessPointDefinition;
                        List<ILNDefinition> lnDefinitions = new List<ILNDefinition>();
                        foreach (LogicalNode logicalNode in logicalDevice.LogicalNodes)
                        {
                            LNDefinition lnDefinition = new LNDefinition();
                            if (string.IsNullOrEmpty(lnTypeId))
                            {
                                lnTypeId = logicalNode.LNType;
                            }
                            lnDefinition.Description = logicalNode.LNDesc;
                                if (string.IsNullOrEmpty(logicalNode.LNInst))
                                {
                                    lnDefinition.Instance = -1;
                                }
                                else
                                {
                                    lnDefinition.Instance = Convert.ToInt32(logicalNode.LNInst);
                                }
                            lnDefinition.FuncRef = logicalNode.FuncRef;
                            lnDefinition.LDInst = deviceDef;
                            lnDefinition.Prefix = logicalNode.LNPrefix;
                            lnDefinition.TypeID = logicalNode.LNType;
                            lnDefinition.AccessPoint = accessPointDefinition;
                            lnDefinitions.Add(lnDefinition);
                            // Hashtable is used when the data set mapping has to be done.
                            // Key of the hashtable is the index in the logical node.
                            // Value of the hashtable is the Object of LNDefinition associated with it.
                            if (!htInstaceFunction.ContainsKey(logicalNode.LNIndex))
                            {
                                htInstaceFunction.Add(logicalNode.LNIndex, lnDefinition);
                            }
                        }
                        deviceDef.LogicalNodes = lnDefinitions;
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return deviceDef;
        }

        /// <summary>
        /// Reads the ConnPack section of the ACT file and takes the Value of the Element rows named
        /// SCL.LPHDInfo and SCL.LLN0Info. When a row is missing, it falls back to PRODINF or
        /// TERMINALID. A missing Element table makes the read throw, and the exception is passed
        /// on.
        /// </summary>
        private void GetProductInfoAndTerminalIDblocknames(IPCMNavigatorStructureObject nso)
        {
            try
            {
                string connPackPath = utilityMethods.GetLocation(nso, CPFileType.ACT);
                using (DataSet myDataSet = sclFacade.ReadXMLFile(utilityMethods.GetLocation(nso, CPFileType.ACT), "ConnPack"))
                {
                    if (myDataSet.Tables["Element"].Select("Name='SCL.LPHDInfo'").Length != 0)
                        lphdNode = myDataSet.Tables["Element"].Select("Name='SCL.LPHDInfo'")[0]["Value"].ToString();
                    else
                    {
                        lphdNode = "PRODINF";
                    }
                    if (myDataSet.Tables["Element"].Select("Name='SCL.LLN0Info'").Length != 0)
                        terminalIDNode =
                            myDataSet.Tables["Element"].Select("Name='SCL.LLN0Info'")[0]["Value"].ToString();
                    else
                    {
                        terminalIDNode = "TERMINALID";
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns false only when a helper is loaded and the type found by the block's Name has a
        /// FuncOID containing vctr or VCTR; mixed case such as Vctr does not match. A null signal,
        /// an unloaded helper or an unknown type all give true, and the helper is not loaded here.
        /// </summary>
        public virtual bool HasInternalAddress(ISignal signal)
        {
            FunctionBlock functionBlock = null;
            if (signal != null && dataObject != null)
            {
                functionBlock =
                    (FunctionBlock) dataObject.LookUpFunctionBlockTypeFromTypeData(signal.FBlock.Name);
                if (functionBlock != null)
                {
                    if (functionBlock.FuncOID.Contains("vctr") || functionBlock.FuncOID.Contains("VCTR"))
                    {
                        return false;
                    }
                    else
                        return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Method to find the needed APPID from AppId.xml
        /// </summary>
        /// <param name="cycleTime"></param>
        /// <param name="instanceNo"></param>
        /// <returns></returns>
        private string GetAPPID(double cycleTime, int instanceNo, Guid fnTypeGuid, bool isHwModule)
        {
            string appId = string.Empty;
            bool isAPPIDFound = false;
            CreationRule creationRuleForAPPId = null;
            FunctionBlock fnBlock = null;
            try
            {
                if (dataObject.LookUpAppId(cycleTime, ref appId))
                {
                    return appId;
                }
                else
                {
                    if (isHwModule)
                        return appId;
                }
                fnBlock = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(fnTypeGuid);
                foreach (IFBCreationRule iFCreationRule in fnBlock.GetCreationRules())
                {
                    // Cycle times are compared as doubles with exact equality, so 3.0 matches 3
                    // but a value off by rounding does not.
                    if (iFCreationRule.CycleTimeMs == cycleTime)
                    {
                        foreach (PIDFnInstance pIDFnInstance in iFCreationRule.GetPIDInstanceList())
                        {
                            if (pIDFnInstance.InstanceNumber == instanceNo)
                            {
                                creationRuleForAPPId = (CreationRule)iFCreationRule;
                                appId = creationRuleForAPPId.APPID;
                                isAPPIDFound = true;
                                break;
                            }
                        }
                    }
                    if (isAPPIDFound)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(ex.Message, Category.Error, "", iedCaption);
                throw;    
            }
            return appId;
        }

        /// <summary>
        /// Method to get the LPHD cyucletime and the instance
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="lphdFunctionName"></param>
        /// <param name="instanceNumber"></param>
        /// <param name="guidValue"></param>
        /// <returns></returns>
        private double GetLPHDCycleTime(IPCMNavigatorStructureObject nso, string lphdFunctionName, out int instanceNumber, out Guid guidValue)
        {
            try
            {
                string miniicd_path = utilityMethods.GetLocation(nso, CPFileType.ACT);
                IPCMConfigurationDataServer cd = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                cd.GetRootIEDObject(nso);
                IFunctionBlockType functionBlockType = cd.GetCDSTypeSystem(nso).LookupFBTypeDescriptor(lphdFunctionName);
                IFunctionBlock[] functionBlock  = cd.LookupFunctionBlocksOfType(nso, functionBlockType);
                if (functionBlock != null)
                {
                    instanceNumber = functionBlock[0].InstanceNumber;
                    guidValue = functionBlock[0].GetTypeDescriptor().TypeObjectId;
                    return functionBlock[0].POU.Task.CycleTimeMs;
                }
                instanceNumber = functionBlockType.GetCreationRules()[0].GetPIDInstanceList()[0].InstanceNumber;
                guidValue = functionBlockType.TypeObjectId;
                return functionBlockType.GetCreationRules()[0].CycleTimeMs;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, nso.Caption);
                throw;
            }
        }

        /// <summary>
        /// Method to get the corresponding cycle time for the functionName passed
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="functionName"></param>
        /// <param name="instanceNumber"></param>
        /// <param name="guidValue"></param>
        /// <returns></returns>
        private double GetCycleTime(IPCMNavigatorStructureObject nso, string functionName,out int instanceNumber, out Guid guidValue)
        {
            try
            {
                string miniicd_path = utilityMethods.GetLocation(nso, CPFileType.ACT);
                IPCMConfigurationDataServer cd = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                cd.GetRootIEDObject(nso);
                IFunctionBlockType functionBlockType = cd.GetCDSTypeSystem(nso).LookupFBTypeDescriptor(new Guid(functionName));
                IFunctionBlock[] functionBlock = cd.LookupFunctionBlocksOfType(nso, functionBlockType);
                if (functionBlock != null)
                {
                    instanceNumber = functionBlock[0].InstanceNumber;
                    guidValue = functionBlock[0].GetTypeDescriptor().TypeObjectId;
                    return functionBlock[0].POU.Task.CycleTimeMs;
                }
                instanceNumber = functionBlockType.GetCreationRules()[0].GetPIDInstanceList()[0].InstanceNumber;
                guidValue = functionBlockType.TypeObjectId;
                return functionBlockType.GetCreationRules()[0].CycleTimeMs;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, nso.Caption);
                throw;
            }
        }


        /// <summary>
        /// This method will read the miniicd file pass in the parameter,
        /// item marked as it updates NodeId and Address attribute value with
        /// IP address used from connectivity server.
        /// </summary>
        /// <param name="miniicd"></param>
        /// <param name="ipadr"></param>
        private bool FindNodeAndReplaceIP(string miniicd, string ipadr, IPCMNavigatorStructureObject iedNso)
        {
            bool returnValue = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(miniicd);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                // SCL elements live in the default SCL namespace, so the XPath expressions need a
                // prefix bound to it; DefaultNS is that prefix.
                ns.AddNamespace("DefaultNS", "http://www.iec.ch/61850/2003/SCL");
                XmlNode ipNode = doc.DocumentElement.SelectSingleNode("//DefaultNS:Communication/DefaultNS:SubNetwork/DefaultNS:ConnectedAP/DefaultNS:Address/DefaultNS:P[@type='IP']",ns);
                if (ipNode != null)
                {
                    ipNode.InnerText = ipadr;
                }
                //Updating the IED desc in mini icd file 
                //with actual device name in PCM IED
                XmlNode iedNode = doc.DocumentElement.SelectSingleNode("//DefaultNS:IED", ns);
                if (iedNode != null && !string.IsNullOrEmpty(iedNso.Caption))
                {
                    if (iedNode.Attributes["desc"] != null)
                    {
                        iedNode.Attributes["desc"].Value = iedNso.Caption;
                    }
                }
                doc.Save(miniicd);
                returnValue = true;
            }
            catch (Exception miniIcdException)
            {
                Log.Write(miniIcdException.Message, SeverityLevel.Error, iedNso.Caption);
                new PCMToolException(miniIcdException.Message, Category.Error);
            }
            return returnValue;
        }

        /// <summary>
        /// Looks up the basic types offered for a data attribute of a CDC in the AutoConnect file.
        /// The CDC row found by Name gives CDC_Id; the DAValue rows with that CDC_Id and Name equal
        /// to daName give DAValue_Id values. Each DAEntry row of those DAValues contributes its
        /// bType when that names a member of IEC61850DataType; other names are skipped. Returns
        /// null rather than an empty array when nothing is found.
        /// </summary>
        public virtual IEC61850DataType[] GetAutoConnectTypes(IPCMNavigatorStructureObject nso, string daName, string cdc)
        {
            iedCaption = nso.Caption;
            List<IEC61850DataType> autoConnBType = new List<IEC61850DataType>();
            try
            {
                string autoConnectFileName;
                autoConnectFileName = GetAutoConnectFileName(nso);

                using (DataSet autoConectSourceDataset = sclFacade.ReadXMLFile(autoConnectFileName, "AutoConnect"))
                {
                    if (autoConectSourceDataset != null)
                        if (autoConectSourceDataset.Tables.Contains("CDC") &&
                            (autoConectSourceDataset.Tables["CDC"].Select("Name='" + EscapeFilterValue(cdc) + "'").Length) != 0)
                        {
                            string cdcId = autoConectSourceDataset.Tables["CDC"].Select("Name='" + EscapeFilterValue(cdc) + "'")[0]["CDC_Id"].ToString();
                            if (autoConectSourceDataset.Tables.Contains("DAValue") &&
                                (autoConectSourceDataset.Tables["DAValue"].Select("Name='" + EscapeFilterValue(daName) + "' AND CDC_Id='" + cdcId + "'").Length != 0))
                            {
                                DataRow[] daValue = autoConectSourceDataset.Tables["DAValue"].Select("Name='" + EscapeFilterValue(daName) + "' AND CDC_Id='" + cdcId + "'");
                                foreach (DataRow dr in daValue)
                                {
                                    if (autoConectSourceDataset.Tables.Contains("DAEntry") &&
                                        (autoConectSourceDataset.Tables["DAEntry"].Select("DAValue_Id='" + dr["DAValue_Id"].ToString() + "'").Length != 0))
                                    {
                                        DataRow[] daEntry = autoConectSourceDataset.Tables["DAEntry"].Select("DAValue_Id='" + dr["DAValue_Id"].ToString() + "'");
                                        foreach (DataRow daEntryRow in daEntry)
                                        {
                                            // Enum.IsDefined checks the name case-sensitively, so
                                            // Enum.Parse below never receives an undefined name.
                                            if (Enum.IsDefined(typeof(IEC61850DataType), daEntryRow["bType"].ToString()))
                                            {
                                                autoConnBType.Add((IEC61850DataType)Enum.Parse(typeof(IEC61850DataType), daEntryRow["bType"].ToString()));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                }
                if (autoConnBType.Count > 0)
                {
                    return autoConnBType.ToArray();
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exc)
            {
                Log.Write("CPSCLTypeData-->GetAutoConnectTypes: " + exc.Message, SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Builds an internal address for auto-connection: the prefix appId.FuncOID.IEDinstance.,
        /// the signal type's object OID, a comma, and then the DMCDQualifier of the first DAEntry
        /// for this CDC whose first column equals basicType's name. For example, prefix A1.F.3.,
        /// OID P.Q.R and qualifier q give A1.F.3.P.Q.R,q. Without a qualifier the result ends with
        /// the comma. The data helper is reloaded on every call.
        /// </summary>
        public virtual string GetInternalAddress(IPCMNavigatorStructureObject nso, ISignal signal, IEC61850DataType basicType, string cdc)
        {
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
                ResetCulture();
            }
            iedCaption = nso.Caption;
            InitializeDataHelper(nso);
            string retVal = string.Empty;
            try
            {
                FunctionBlock functionBlock =
                    (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(signal.FBlock.GetTypeDescriptor().Name);
                string appId = GetAPPID(signal.FBlock.POU.Task.CycleTimeMs, signal.FBlock.InstanceNumber,
                    signal.FBlock.GetTypeDescriptor().TypeObjectId, false);
                StringBuilder signalAttribRelation = new StringBuilder(appId);
                signalAttribRelation.Append(".").Append(functionBlock.FuncOID).Append(".").Append(TranslateToIEDInstanceNo(appId, functionBlock.Name, signal.FBlock.InstanceNumber)).Append(".");
                string autoConnectFile = string.Empty;
                string dchgData = string.Empty;
                string dataSignal = string.Empty;
                string daiName = string.Empty;
                autoConnectFile = GetAutoConnectFileName(nso);
                using (DataSet autoConnectdataset = sclFacade.ReadXMLFile(autoConnectFile, "AutoConnect"))
                {
                    // Nested scans over CDC, DAValue and DAEntry rows; the breaks stop all three
                    // loops as soon as a qualifier is found. The DAValue name is not checked here,
                    // unlike in the overload that takes daName.
                    foreach (DataRow autoConnectDataRow in autoConnectdataset.Tables["CDC"].Rows)
                    {
                        if (autoConnectDataRow["Name"].ToString().Equals(cdc))
                        {
                            foreach (DataRow dr in autoConnectdataset.Tables["DAValue"].Rows)
                            {
                                foreach (DataRow daEntryRow in autoConnectdataset.Tables["DAEntry"].Rows)
                                {
                                    // The first DAEntry row under a DAValue of this CDC whose
                                    // first column equals the basic type is taken.
                                    if (daEntryRow[0].ToString().Equals(basicType.ToString()) && autoConnectDataRow[1].ToString() == cdc
                                        && dr["CDC_Id"].ToString() == autoConnectDataRow["CDC_Id"].ToString()
                                        && daEntryRow["DAValue_Id"].ToString() == dr["DAValue_Id"].ToString())
                                    {
                                        daiName = daEntryRow["DMCDQualifier"].ToString();
                                        break;
                                    }
                                }
                                if (!string.IsNullOrEmpty(daiName))
                                    break;
                            }
                            if (!string.IsNullOrEmpty(daiName))
                                break;
                        }
                    }
                }
                // Signal types of the same direction are compared by type id; without a match the
                // OID part stays empty.
                foreach (ISignalType signalType in functionBlock.GetSignalTypeDescriptors(signal.GetTypeDescriptor().Direction))
                {
                    Signal s = (Signal)signalType;
                    if (signal.GetTypeDescriptor().TypeObjectId == s.TypeObjectId)
                    {
                        dchgData = s.SignalObjOid;
                        break;
                    }
                }

                retVal = signalAttribRelation.ToString() + dchgData + "," + daiName;
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the FBDetail section of a function description file in the given folder. Only when
        /// some Signal row's ShortAddr contains PARAM are the Parameter rows read, mapping
        /// AttribOID to DefaultValue; otherwise the dictionary stays empty and a warning is logged.
        /// A missing file throws FileNotFoundException, which is reported and rethrown. A duplicate
        /// AttribOID makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> GetAttribOidAndAssociatedDefaultValueForMappedParameter(string functionBlockDescriptionFilename, string typeDefinitionFolderLocation)
        {
            string typeDefinitionFileFullName = string.Empty;
            Dictionary<string, string> attribOidAndValues;
            try
            {
                typeDefinitionFileFullName = typeDefinitionFolderLocation + Path.DirectorySeparatorChar + functionBlockDescriptionFilename;
                if (File.Exists(typeDefinitionFileFullName))
                {
                    bool isAnyParameterMapped = false;
                    attribOidAndValues = new Dictionary<string, string>();
                    using (DataSet dset = sclFacade.ReadXMLFile(typeDefinitionFileFullName, "FBDetail"))
                    {
                        if (dset.Tables.Contains("Signal"))
                        {
                            foreach (DataRow primitiveData in dset.Tables["Signal"].Rows)
                            {
                                // One mapped parameter is enough to enable reading all Parameter
                                // rows.
                                if (primitiveData["ShortAddr"].ToString().Contains("PARAM"))
                                {
                                    isAnyParameterMapped = true;
                                    break;
                                }
                            }
                            //parameter will be considered only if it is mapped to an IEC61850 parameter
                            if (isAnyParameterMapped)
                            {
                                //Available only in function description file created by Xml generator version 4.0 onwards
                                if (dset.Tables.Contains("FBParameters"))
                                {
                                    sclFacade.ReadXMLFile(typeDefinitionFileFullName, "FBParameters");
                                    if (dset.Tables.Contains("Parameter"))
                                    {
                                        foreach (DataRow attribData in dset.Tables["Parameter"].Rows)
                                        {
                                            attribOidAndValues.Add(attribData["AttribOID"].ToString(), attribData["DefaultValue"].ToString());
                                        }
                                    }
                                    else
                                    {
                                        Log.Write("There are no Parameters present for " + functionBlockDescriptionFilename, SeverityLevel.Warning, iedCaption);
                                    }
                                }
                                else
                                {
                                    Log.Write("There are no Parameters present for " + functionBlockDescriptionFilename, SeverityLevel.Warning, iedCaption);
                                    new PCMToolMessage("There are no Parameters present for " + functionBlockDescriptionFilename, Category.ConfigWarning, "", iedCaption);
                                }
                            }
                            else
                            {
                                Log.Write("No Parameters that are mapped to IEC61850 parameters present for " + functionBlockDescriptionFilename, SeverityLevel.Warning, iedCaption);
                            }
                        }
                    }
                }
                //raise an exception if the file does not exist
                else
                {
                    throw new FileNotFoundException();
                }
            }
            catch (Exception exc)
            {
                new PCMToolMessage(exc.Message, Category.Error, "", iedCaption);
                throw;
            }
            return attribOidAndValues;
        }
        /// <summary>
        /// Combines the mapped parameters with every signal type's object OID and default value.
        /// Parameters are added first, so on a shared key the parameter default is kept and the
        /// signal is skipped.
        /// </summary>
        private Dictionary<string, string> GetAllMappedParamsAndSignals(FunctionBlock functionBlock, string typeDefinitionFolderLocation)
        {
            Dictionary<string, string> attribOidAndValues = GetAttribOidAndAssociatedDefaultValueForMappedParameter(functionBlock.FbDefFileName, typeDefinitionFolderLocation);
            foreach (ISignalType item in functionBlock.SignalTypeDescriptors)
            {
                Signal signal = (Signal)item;
                //the below adds up the OUT signals into the parameter info,though the signals do not have defaultValues, adding it with a null so that only the relationOid is compared further down.
                if (!attribOidAndValues.ContainsKey(signal.SignalObjOid))
                    attribOidAndValues.Add(signal.SignalObjOid, signal.DefaultValue);
            }
            return attribOidAndValues;
        }

        /// <summary>
        /// Finds the text for an enum ordinal in an LN type's definition file. The EnumType row
        /// whose id equals element gives EnumType_Id. The EnumVal row with that EnumType_Id and ord
        /// equal to the number then gives EnumVal_Text; for example, ord 3 returns the text of the
        /// EnumVal with ord 3 in that type. Returns an empty string when either lookup fails.
        /// </summary>
        private string FindEnumValueFromTypeDataFile(string LNFileName, int mappedAttributeIDValue, string element, IPCMNavigatorStructureObject nso)
        {
            DataSet datasetObj = null;
            string enumValText = string.Empty;
            string enumVal_EnumType_Id = string.Empty;
            //Reading Enumeration values from LN TypeDefinition file
            //Reading the ENUM value corresponding to the Ordinality that is being mapped for the data attribute under process.
            string filePath = utilityMethods.GetLocation(nso, CPFileType.SCLFolder) +
                              Path.DirectorySeparatorChar + "SCLTypeDefinitions" + Path.DirectorySeparatorChar +
                              dataObject.LNTypeFileList[LNFileName].ToString();
            datasetObj = sclFacade.ReadXMLFile(filePath, "DataTypeTemplates");

            enumValText = string.Empty;
            enumVal_EnumType_Id = string.Empty;

            foreach (DataRow dataRow in datasetObj.Tables["EnumType"].Rows)
            {
                if (dataRow["id"].ToString().Equals(element))
                {
                    enumVal_EnumType_Id = dataRow["EnumType_Id"].ToString();
                    break;
                }
            }

            foreach (DataRow dataRow in datasetObj.Tables["EnumVal"].Rows)
            {
                if (dataRow["EnumType_Id"].ToString().Equals((enumVal_EnumType_Id.ToString()), StringComparison.InvariantCultureIgnoreCase))
                    if (dataRow["ord"].ToString().Equals((mappedAttributeIDValue.ToString()), StringComparison.InvariantCultureIgnoreCase))
                    {
                        enumValText = dataRow["EnumVal_Text"].ToString();
                        break;
                    }
            }
            return enumValText;
        }


        /// <summary>
        /// Reads the TimeMapping section of the AutoConnect file. Any failure, including a missing
        /// conn-pack entry, produces a configuration warning and a log entry and returns null;
        /// GetDAIInstanceInfo checks for that null before updating short addresses.
        /// </summary>
        private DataSet FetchTimeMappingsFromAutoConnectFile(IPCMNavigatorStructureObject nso)
        {
            DataSet autoConnectDataset = null;
            try
            {
                string autoConnectFileName = string.Empty;
                autoConnectFileName = GetAutoConnectFileName(nso);
                autoConnectDataset = sclFacade.ReadXMLFile(autoConnectFileName, "TimeMapping");
            }
            catch
            {
                new PCMToolMessage(langSupport.GetMessages("900789", langSupport.GetCurrentCulture(nso)),
                    Category.ConfigWarning, "", nso.Caption);
                Log.Write("TimeMapping Node is not present in the AutoConnectXML file", SeverityLevel.Error);
            }
            return autoConnectDataset;
        }


        #region AutoConnect file and time mapping helpers
        /// <summary>
        /// Method to return the full file name (with full path) of the AutoConnect xml file
        /// </summary>
        /// <param name="nso"></param>
        /// <returns></returns>
        private string GetAutoConnectFileName(IPCMNavigatorStructureObject nso)
        {
            // The conn-pack element Release.AutoConnectAttributes gives the file name, which is
            // placed in the SCLTypeDefinitions subfolder of the SCL folder. Without that element
            // an exception is thrown; the file's existence is not checked.
            string autoConnectFileName;
            using (
                DataSet dsetConnectivtyServerpack =
                    sclFacade.ReadXMLFile(utilityMethods.GetLocation(nso, CPFileType.ACT), "ConnPack")
                )
            {
                if (dsetConnectivtyServerpack.Tables["Element"].Select("Name='Release.AutoConnectAttributes'").Length != 0)
                    autoConnectFileName =
                        dsetConnectivtyServerpack.Tables["Element"].Select(
                            "Name='Release.AutoConnectAttributes'")[0]["Value"].ToString();
                else
                {
                    throw
                        new Exception("Auto Connect Attribute parameter not present in IED Description file");
                }
            }
            autoConnectFileName = utilityMethods.GetLocation(nso, CPFileType.SCLFolder) + Path.DirectorySeparatorChar +
                                  "SCLTypeDefinitions" + Path.DirectorySeparatorChar + autoConnectFileName;
            return autoConnectFileName;
        }

        /// <summary>
        /// Replaces the fifth '/' segment with the saved timestamp value and rejoins the parts,
        /// always starting with '/'. For example, parts (empty), a, b, c, d, e with saved value T
        /// become /a/b/c/T/e: the empty first part produces a lone '/', and the Equals check keeps
        /// it from doubling. Without a saved value an empty string is returned, and fewer than five
        /// parts throw.
        /// </summary>
        private string ModifyShortAddress(string[] oldAddressArray)
        {
            string newAddress = string.Empty;
            if (!string.IsNullOrEmpty(valueToBeUpdatedForTimeStamp))
            {
                oldAddressArray[4] = valueToBeUpdatedForTimeStamp;
                foreach (string value in oldAddressArray)
                {
                    if (newAddress.Equals("/"))
                        newAddress += value;
                    else
                        newAddress = newAddress + "/" + value;
                }
            }
            return newAddress;
        }

        /// <summary>
        /// Method which does nothing but checks where the CDC is present in the autoConnect file in the 
        /// TimeMapping, extract the  child daEntries and returns true or false
        /// </summary>
        /// <param name="CDC"></param>
        /// <param name="autoConnectFileName"></param>
        /// <param name="daiList"></param>
        /// <returns></returns>
        private bool CheckIfUpdateOfSAddressRequired(string CDC, string autoConnectFileName, IList<string> daiList)
        {
            bool isCdcPresent = false;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(autoConnectFileName);
            XPathNavigator xNav = xmlDoc.CreateNavigator();
            string xPath = @"//TimeMapping/CDC[@Name=" + ToXPathLiteral(CDC) + "]";
            XPathNodeIterator xIter = xNav.Select(xPath);
            if (xIter.Count > 0)
            {
                //Fetch all the DAEntries into xIter
                xPath = @"//TimeMapping/CDC[@Name=" + ToXPathLiteral(CDC) + "]/DAEntry";
                xIter = xNav.Select(xPath);
                xIter.MoveNext();
                xIter.Current.MoveToFirstChild();
                do
                {
                    daiList.Add(xIter.Current.GetAttribute("Name", ""));
                } while (xIter.Current.MoveToNext());
                isCdcPresent = true;
            }
            return isCdcPresent;
        }

        /// <summary>
        /// Doubles single quotes so the value stays one string literal in a DataTable.Select
        /// filter: a'b becomes a''b. Null is returned unchanged.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// XPath 1.0 string literals have no escape character, so the quote style is chosen from
        /// the content. A value without an apostrophe gets single quotes, a value without a double
        /// quote gets double quotes, and a value with both is split with concat. For example, it's
        /// "x" becomes concat('it',"'",'s "x"'). Null becomes an empty literal.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
                return "''";
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
        #endregion

        #region ISCLTypeData_v4 Members

        /// <summary>
        /// The explicit v4 members adapt connectable objects to the signal-based methods; an object
        /// that is not an ISignal becomes null through the as cast.
        /// </summary>
        IConnectableObject ISCLTypeData_v4.GetConnectableObject(IPCMNavigatorStructureObject nso,
            string IntAddr, IApplication application)
        {
            return GetSignal(nso, IntAddr, application) as IConnectableObject;
        }

        string ISCLTypeData_v4.GetInternalAddress(IPCMNavigatorStructureObject nso, IConnectableObject conn,string gooseInfo)
        {
            return GetInternalAddress(nso, conn as ISignal,gooseInfo);
        }

        /// <summary>
        /// A non-signal object passes null here, for which HasInternalAddress returns true.
        /// </summary>
        bool ISCLTypeData_v4.HasInternalAddress(IConnectableObject conn)
        {
           return HasInternalAddress(conn as ISignal);
        }
        #endregion

        /// <summary>
        /// Always reports that no LNode was generated.
        /// </summary>
        public bool AutoGenerateLNode(IPCMNavigatorStructureObject iedNso, IPCMNavigatorStructureObject cdsNso)
        {
            return false;
        }

        #region ISCLTypeData_v5 Members

        string ISCLTypeData_v5.GetInternalAddress(IPCMNavigatorStructureObject nso, ISignal signal, IEC61850DataType basicType, string cdc, string daName)
        {
            InitializeDataHelper(nso);

            FunctionBlock functionBlock =
                (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(signal.FBlock.GetTypeDescriptor().Name);
            string appId = GetAPPID(signal.FBlock.POU.Task.CycleTimeMs, signal.FBlock.InstanceNumber,
                signal.FBlock.GetTypeDescriptor().TypeObjectId, false);
            StringBuilder signalAttribRelation = new StringBuilder(appId);
            signalAttribRelation.Append(".").Append(functionBlock.FuncOID).Append(".").Append(TranslateToIEDInstanceNo(appId, functionBlock.Name, signal.FBlock.InstanceNumber)).Append(".");
            string autoConnectFile = string.Empty;
            string dchgData = string.Empty;
            string dataSignal = string.Empty;
            string daiName = string.Empty;
            XPathNavigator xNav;
            string xPath = string.Empty;
            XPathNodeIterator xIter;
            autoConnectFile = GetAutoConnectFileName(nso);

            XmlDocument autoConnectxmlDoc = new XmlDocument();
            autoConnectxmlDoc.XmlResolver = null;
            autoConnectxmlDoc.Load(autoConnectFile);
            xNav = autoConnectxmlDoc.CreateNavigator();
            xPath = @"//Mappings";
            xIter = xNav.Select(xPath);
            if (xIter.Count == 0)
            {
                return GetInternalAddress(nso, signal, basicType, cdc);
            }

            xPath = @"//AutoConnect/CDC[@Name=" + ToXPathLiteral(cdc) + @"]/DAValue[@Name=" + ToXPathLiteral(daName) + @"]/DAEntry";
            xIter = xNav.Select(xPath);
            while (xIter.MoveNext())
            {
                if (xIter.Current.GetAttribute("bType", "").Equals(basicType.ToString()))
                {
                    daiName = xIter.Current.GetAttribute("DMCDQualifier", "");
                    break;
                }
            }

            foreach (ISignalType signalType in functionBlock.GetSignalTypeDescriptors(signal.GetTypeDescriptor().Direction))
            {
                Signal s = (Signal)signalType;
                if (signal.GetTypeDescriptor().TypeObjectId == s.TypeObjectId)
                {
                    dchgData = s.SignalObjOid;
                    break;
                }
            }

            return signalAttribRelation.ToString() + dchgData + "," + daiName;
        }

        /// <summary>
        /// Climbs the parent chain until an object of type IED is reached. Any exception on the
        /// way, such as running past the root, returns the starting object instead.
        /// </summary>
        private IPCMNavigatorStructureObject GetIedNso(IPCMNavigatorStructureObject nso)
        {
            IPCMNavigatorStructureObject iedNso = null;
            try
            {
                iedNso = nso;

                while (!iedNso.PCMObjectType.Type.Equals(DataStructureObjectType.IED))
                {
                    iedNso = iedNso.GetParent();
                }
            }
            catch (Exception)
            {
                iedNso = nso;

            }
            return iedNso;
        }

        /// <summary>
        /// Sets a default value for a CF data attribute from the function description. The short
        /// address's last '/' segment, cut at its first comma, gives dot parts 3 to 5 as the
        /// attribute OID: X/A1.F.3.P.Q.R,G1,2 gives P.Q.R. When that OID is a mapped parameter or
        /// signal, non-enum types take its default string directly. VisString255 and Enum treat the
        /// default as an ordinal and take the enum text found in the function's LN type files.
        /// Otherwise sDAValue is left unchanged, as it is for -1,-1,-1.
        /// </summary>
        private void SetDefaultValueForDataAttributeIfFCEqualsToCF(string daName, string shortAddress, string bType, string typeDefinitionFolderLocation,
                            string funtionBlockName, IPCMNavigatorStructureObject nso, ref string sDAValue)
        {

            string sDAIShortAddress = shortAddress.Split('/')[shortAddress.Split('/').Length - 1].ToString();

            //if string not in expected input format return null
            if (sDAIShortAddress.Equals("-1,-1,-1"))
            {
                return;
            }

            string[] splitArrForSdaIAddress = sDAIShortAddress.Split(',');
            //To extract only the ParameterOID and discard the old INDEX part, which would be modified by the app engg.

            string[] addressParts = splitArrForSdaIAddress[0].Split('.');
            string attribOID = addressParts[3] + "." + addressParts[4] + "." + addressParts[5];

            FunctionBlock functionBlock = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(funtionBlockName);
            //This dictionary will contain both the mapped signals and mapped parameters
            Dictionary<string, string> mappedParamsAndSignals = GetAllMappedParamsAndSignals(functionBlock,typeDefinitionFolderLocation);
            if (mappedParamsAndSignals.Count > 0)
            {
                //It will be executed only if the data attribute is mapped to a parameter, if it is a signal then it has to be
                //updated based on certain logic checks which would be to see if it is part of the dataSetDefinition.
                if (mappedParamsAndSignals.ContainsKey(attribOID))
                {
                    // The type names are compared without regard to case.
                    if (!(bType.Equals("VisString255", StringComparison.InvariantCultureIgnoreCase) || bType.Equals("Enum", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        sDAValue = mappedParamsAndSignals[attribOID].ToString();
                    }
                    else
                    {
                        string enumFound = string.Empty;
                        List<LDevice> logicalDevices = functionBlock.LDevice;
                        int attribOIDTypeValue = Convert.ToInt32(mappedParamsAndSignals[attribOID].ToString());
                        // break only leaves the inner LN loop, so a match in a later LDevice
                        // overwrites one found earlier.
                        for (int i = 0; i < logicalDevices.Count; i++)
                        {
                            for (int j = 0; j < logicalDevices[i].LogicalNodes.Count; j++)
                            {
                                enumFound = FindEnumValueFromTypeDataFile(logicalDevices[i].LogicalNodes[j].LNType, attribOIDTypeValue, daName, nso);
                                if (!string.IsNullOrEmpty(enumFound))
                                {
                                    sDAValue = enumFound;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region ISCLTypeData_v6 Members

        /// <summary>
        /// Always allows automatic short-address generation.
        /// </summary>
        public virtual bool AllowAutoSAddrGeneration(IFunctionBlock Function, IPCMNavigatorStructureObject nsoFunction)
        {
            return true;
        }

        /// <summary>
        /// Produces the description, short address and value of one DAI. sPath is split on '.':
        /// part 1 is the LD instance, part 2 the LN name with trailing digits as its instance, and
        /// parts 3 onward the path inside the LN. For example, IED1.LD0.ABC2.Pos.stVal gives LD
        /// LD0, LN ABC with instance 2, path Pos.stVal and DAI name stVal. The matching DAInstance
        /// signal gives the description and address; the TimeMapping and CF default steps may then
        /// change both. It uses the data helper loaded by an earlier call.
        /// </summary>
        public virtual void GetDAIInstanceInfo(string sPath, string sFC, string sValue, string sDAAddr, string sSAddr, 
                string sCDC, string sBType, IFunctionBlock Function, IPCMNavigatorStructureObject nsoFunction, 
                out string sDAIDesc, out string sDAIsAddr, out string sDAIValue)
        {
            string sDAIPath = string.Empty;
            string[] splitarraySDAI = sPath.Split(new char[] { '.' });
            sDAIDesc = null;
            sDAIsAddr = null;
            sDAIValue = null;
            string appId = string.Empty;
            int ins = 0;
            string functionAttribOid = string.Empty;
            string lnNode = string.Empty;
            StringBuilder functionAttribRelation = null;
            string logicalDevice = string.Empty;
            string lnPrefixClass = string.Empty;
            bool isIEDSignalMatched = false;
            string typeDefinitionFolderLocation = string.Empty;
            List<DODASignal> logicalNodeForAttr = null;
            char[] charinst = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            string lninst = string.Empty;
            char[] totalasciichar = null;
            string functionBlockName = string.Empty;
            IPCMNavigatorStructureObject iedNso = null;
            #region Time mapping declarations
            //Changes for retrieving timeMapping from AutoConnectXML file
            IList<string> listOfDAIs = new List<string>();
            string autoConnectFileName = string.Empty;
            DataSet tmDataset = null;
            #endregion
            try
            {
                iedNso = GetIedNso(nsoFunction);
                // A value of $ is replaced with the document number from the ACT file; a CF
                // default found later overrides it.
                if (sValue.Equals("$"))
                {
                    sDAIValue = GetMICSDocNo(iedNso);
                }

                autoConnectFileName = GetAutoConnectFileName(iedNso);
                // The TimeMapping data set is null when it cannot be read; the address update
                // below checks for that.
                tmDataset = FetchTimeMappingsFromAutoConnectFile(iedNso);
                typeDefinitionFolderLocation = utilityMethods.GetLocation(iedNso, CPFileType.SCLFolder) + Path.DirectorySeparatorChar + "TypeDefinitions";
                FunctionBlock functionBlock =
                    (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(Function.GetTypeDescriptor().TypeObjectId);
                functionBlockName = functionBlock.Name;
                appId = GetAPPID(Function.POU.Task.CycleTimeMs, Function.InstanceNumber, Function.GetTypeDescriptor().TypeObjectId, false);
                ins = TranslateToIEDInstanceNo(appId, functionBlock.Name, Function.InstanceNumber);
                functionAttribRelation = new StringBuilder(appId);
                functionAttribRelation.Append(".").Append(functionBlock.FuncOID).Append(".").Append(ins).Append(".");
                // Joins parts 3 onward with dots; the trailing dot is removed further down.
                for (int i = 3; i < splitarraySDAI.Length; i++)
                    {
                     
                        //To form the logicaldevice.lnprefix and class
                        sDAIPath = sDAIPath + splitarraySDAI[i] + ".";
                    
                }
                string daiName = splitarraySDAI[splitarraySDAI.Length - 1];
                
                logicalDevice = sPath.Split(new char[] { '.' })[1];
                lnNode = sPath.Split(new char[] { '.' })[2];

                totalasciichar = lnNode.ToCharArray();

                // Collects the trailing digits from the right, so ABC12 gives instance 12. LLN0
                // keeps its full name, because its 0 is not trimmed off.
                for (int i = totalasciichar.Length - 1; i >= 0; i--)
                {
                    if (char.IsDigit(totalasciichar[i]))
                    {
                        lninst = totalasciichar[i] + lninst;
                    }
                    else
                    {
                        break;
                    }
                }
                if (!lnNode.Equals("LLN0"))
                {
                    lnNode = lnNode.TrimEnd(charinst);
                }
                sDAIPath = sDAIPath.Remove(sDAIPath.LastIndexOf('.'));
               
                List<LDevice> ldevices = functionBlock.LDevice;

                if (ldevices.Count > 0)
                {
                    foreach (LDevice logicalDevice1 in ldevices)
                    {
                        if (logicalDevice.Equals(logicalDevice1.Inst))
                        {
                            foreach (LogicalNode logicalNodeFromFunction in logicalDevice1.LogicalNodes)
                            {
                                // An LN matches by prefix plus class, and then either has no
                                // LNInst, which matches any instance, or has an LNInst equal to
                                // the trailing digits taken from the path.
                                if (lnNode.Equals(logicalNodeFromFunction.LNPrefix + logicalNodeFromFunction.LNClass) && 
                                    logicalNodeFromFunction.LNInst.Equals(string.Empty) ||
                                    (lnNode.Equals(logicalNodeFromFunction.LNPrefix + logicalNodeFromFunction.LNClass) && 
                                    !logicalNodeFromFunction.LNInst.Equals(string.Empty) && 
                                    lninst.Equals(logicalNodeFromFunction.LNInst)))
                                {
                                    // A node with a FuncRef takes its signals from the first LN of
                                    // the LPHD block type, and the address prefix is rebuilt from
                                    // that block's cycle time, instance and APPID.
                                    if (!string.IsNullOrEmpty(logicalNodeFromFunction.FuncRef))
                                    {
                                        if (string.IsNullOrEmpty(lphdNode))
                                        {
                                            GetProductInfoAndTerminalIDblocknames(iedNso);
                                        }

                                        FunctionBlock fBlock = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(lphdNode);
                                        functionBlockName = fBlock.Name;
                                        Guid guidValue;
                                        int instanceNumber;
                                        double cycleTime = GetLPHDCycleTime(iedNso, lphdNode, out instanceNumber, out guidValue);
                                        appId = GetAPPID(cycleTime, instanceNumber, guidValue, false);
                                        ins = TranslateToIEDInstanceNo(appId, fBlock.Name, instanceNumber);
                                        functionAttribRelation = new StringBuilder(appId);
                                        functionAttribRelation.Append('.').Append(fBlock.FuncOID).Append('.').Append(ins).Append('.');
                                        LogicalNode lphdLogicalNode = fBlock.LDevice[0].LogicalNodes[0];
                                        logicalNodeForAttr = lphdLogicalNode.DODASignalList;
                                    }
                                    else
                                    {
                                        logicalNodeForAttr = logicalNodeFromFunction.DODASignalList;
                                    }
                                    foreach (DODASignal doDASignal in logicalNodeForAttr)
                                    {
                                        if (doDASignal.ElementType.Equals("DAInstance") &&
                                            sDAIPath.Equals(doDASignal.Path))
                                        {
                                            sDAIDesc = doDASignal.Desc;
                                            isIEDSignalMatched = true;
                                            #region Short address of the matched data attribute
                                            //DAI(data attribute node's sAddr should have the signal.DMCDR part of it) will be modified only if 
                                            //there exists a signal that is present 
                                            if (!doDASignal.SAddress.Equals(string.Empty))
                                            {
                                                // The address becomes sDAAddr followed by the prefix
                                                // and the signal's SAddress: prefix A1.F.3. with
                                                // SAddress P.Q.R appends A1.F.3.P.Q.R. Without an
                                                // SAddress, the given sSAddr is appended unchanged.
                                                functionAttribRelation.Append(doDASignal.SAddress);
                                                //in terms of the dataAttribName exists
                                                sDAIsAddr = sDAAddr + functionAttribRelation.ToString();
                                            }
                                            else
                                            {
                                                sDAIsAddr = sDAAddr + sSAddr;
                                            }
                                            #endregion
                                            break;
                                        }
                                    }

                                }
                                if (isIEDSignalMatched)
                                    break;
                            }
                        }
                        if (isIEDSignalMatched)
                            break;
                    }
                }
                // Without a matching signal, the incoming sDAAddr and sSAddr are simply joined.
                if (!isIEDSignalMatched)
                    sDAIsAddr = sDAAddr + sSAddr;

                #region Timestamp OID in the short address
                // daiList receives the DAI names under this CDC's TimeMapping entry; true means
                // the CDC has such an entry.
                bool updateOfSAddrReq = CheckIfUpdateOfSAddressRequired(sCDC, autoConnectFileName, listOfDAIs);

                //if CheckIfListOfDAIsHasDataAttribute returns true, means this data attribute matches one of the 
                //attribute in the dataset def.
                if (updateOfSAddrReq && tmDataset != null)
                {
                    string[] newAddress = sDAIsAddr.Split(new char[] { '/' });
                    //The first condition is to check if any attributes are mapped in the mapping file, just in
                    //case if no attribute is mapped for 
                    //FULL function lib, there will not be a dataset defined,so to avoid NullPointerException
                    //this condition
                    if (tmDataset.Tables.Count > 0 && tmDataset.Tables[0].Rows.Count > 0)
                    {
                        // The first DAValue row names the timestamp DAI. For that DAI, the eighth
                        // '/' segment, cut at its first comma, is saved. For other listed DAIs of
                        // the CDC, the fifth segment is replaced with the saved value through
                        // ModifyShortAddress. So the timestamp DAI must be processed first, and
                        // its address needs at least eight segments.
                        if (tmDataset.Tables["DAValue"].Rows[0].ItemArray[0] != null)
                        {
                            if (daiName.Equals(tmDataset.Tables["DAValue"].Rows[0].ItemArray[0].ToString()))
                            {
                                valueToBeUpdatedForTimeStamp = newAddress[7].Split(new char[] { ',' })[0];
                            }
                            else
                            {
                                if (listOfDAIs.Contains(daiName))
                                {
                                    sDAIsAddr = ModifyShortAddress(newAddress);
                                }
                            }
                        }
                        else
                            Log.Write("AutoConnect xml file doesn't contain Time Mappings of the signals, short address will not be updated with TimestampOid", SeverityLevel.Error);
                    }
                }
                else
                    Log.Write("AutoConnect xml file doesn't contain Time Mappings of the signals, short address will not be updated with TimestampOid", SeverityLevel.Error);
                #endregion                
                // Only configuration (CF) attributes get a default from the function description;
                // an empty result keeps the current value.
                if (sFC.Equals("CF"))
                {
                    string valueToBeUpdatedForDA = string.Empty;

                    // sDAIPath is passed as the data attribute name, so the enum lookup uses the
                    // full path inside the LN.
                    SetDefaultValueForDataAttributeIfFCEqualsToCF(sDAIPath, sDAIsAddr, sBType, typeDefinitionFolderLocation, functionBlockName, iedNso, ref valueToBeUpdatedForDA);
                    if (!valueToBeUpdatedForDA.Equals(string.Empty))
                    {
                        sDAIValue = valueToBeUpdatedForDA;
                    }

                }
            }
            catch (Exception exc)
            {
                throw;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Returns the description of the DOInstance signal whose path equals the part of sPath
        /// after the LN name. LD, LN name and instance are matched as in GetDAIInstanceInfo, and
        /// nodes with a FuncRef look in the first LN of the LPHD block type instead. Returns an
        /// empty string when nothing matches; the data helper must already be loaded.
        /// </summary>
        public virtual string GetDOIDesc(string sPath, IFunctionBlock Function, IPCMNavigatorStructureObject nsoFunction)
        {
            string sDOIDesc = string.Empty;
            string[] splitarraySDAI = sPath.Split(new char[] { '.' });
            string sDAIPath = string.Empty;
            string logicalDevice = string.Empty;
            string lnNode = string.Empty;
            bool isIEDSignalMatched = false;
            char[] charinst = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            List<DODASignal> logicalNodeForAttr = null;
            string lninst = string.Empty;
            char[] totalasciichar = null;

            try
            {
                for (int i = 3; i < splitarraySDAI.Length; i++)
                {
                    sDAIPath = sDAIPath + splitarraySDAI[i] + ".";
                }

                logicalDevice = sPath.Split(new char[] { '.' })[1];
                lnNode = sPath.Split(new char[] { '.' })[2];

                totalasciichar = lnNode.ToCharArray();

                // Same trailing-digit split as in GetDAIInstanceInfo: ABC12 gives LN ABC and
                // instance 12.
                for (int i = totalasciichar.Length - 1; i >= 0; i--)
                {
                    if (char.IsDigit(totalasciichar[i]))
                    {
                        lninst = totalasciichar[i] + lninst;
                    }
                    else
                    {
                        break;
                    }
                }
                if (!lnNode.Equals("LLN0"))
                {
                    lnNode = lnNode.TrimEnd(charinst);
                }
                sDAIPath = sDAIPath.Remove(sDAIPath.LastIndexOf('.'));

                FunctionBlock functionBlock =
                    (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(Function.GetTypeDescriptor().TypeObjectId);
                //get all the ldevices from the function object
                List<LDevice> ldevices = functionBlock.LDevice;

                if (ldevices.Count > 0)
                {
                    //get the logicaldevice instance from the functionsObject
                    foreach (LDevice logicalDevice1 in ldevices)
                    {
                        if (logicalDevice.Equals(logicalDevice1.Inst))
                        {
                            //get the ln instance from the functionsObject
                            foreach (LogicalNode logicalNodeFromFunction in logicalDevice1.LogicalNodes)
                            {
                                if (lnNode.Equals(logicalNodeFromFunction.LNPrefix + logicalNodeFromFunction.LNClass) && logicalNodeFromFunction.LNInst.Equals(string.Empty) ||
                                    (lnNode.Equals(logicalNodeFromFunction.LNPrefix + logicalNodeFromFunction.LNClass) && !logicalNodeFromFunction.LNInst.Equals(string.Empty) && lninst.Equals(logicalNodeFromFunction.LNInst)))
                                {
                                    if (!logicalNodeFromFunction.FuncRef.Equals(string.Empty))
                                    {
                                        IPCMNavigatorStructureObject iedNso1 = GetIedNso(nsoFunction);
                                        // The LPHD block name is read from the enclosing IED's
                                        // conn pack when it is not yet known.
                                        if (string.IsNullOrEmpty(lphdNode))
                                            //LPHD:if LPHD its name is changed from PRODINF to something else).
                                        {
                                            GetProductInfoAndTerminalIDblocknames(iedNso1);
                                        }

                                        FunctionBlock fBlock = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(lphdNode);
                                        LogicalNode lphdLogicalNode = fBlock.LDevice[0].LogicalNodes[0];
                                        logicalNodeForAttr = lphdLogicalNode.DODASignalList;
                                    }
                                    else
                                    {
                                        logicalNodeForAttr = logicalNodeFromFunction.DODASignalList;
                                    }
                                    foreach (DODASignal doDASignal in logicalNodeForAttr)
                                    {
                                        if (doDASignal.ElementType.Equals("DOInstance") &&
                                            sDAIPath.Equals(doDASignal.Path))
                                        {
                                            sDOIDesc = doDASignal.Desc;
                                            isIEDSignalMatched = true;
                                            break;
                                        }
                                    }

                                }
                                if (isIEDSignalMatched)
                                    break;
                            }
                        }
                        if (isIEDSignalMatched)
                            break;
                    }
                }
                return sDOIDesc;
            }
            catch (Exception exc)
            {
                throw;
            }
            finally
            {
            }

        }

        /// <summary>
        /// Same lookup as GetDOIDesc, but it matches signals of element type DAInstance, so it
        /// returns the description of a data attribute or structure path, or empty when none
        /// matches.
        /// </summary>
        public virtual string GetSDIDesc(string sPath, IFunctionBlock Function, IPCMNavigatorStructureObject nsoFunction)
        {
            string sSDIDesc = string.Empty;
            string[] splitarraySDAI = sPath.Split(new char[] { '.' });
            string sDAIPath = string.Empty;
            string logicalDevice = string.Empty;
            string lnNode = string.Empty;
            bool isIEDSignalMatched = false;
            char[] charinst = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            string lninst = string.Empty;
            List<DODASignal> logicalNodeForAttr = null;
            char[] totalasciichar = null;

            try
            {
                for (int i = 3; i < splitarraySDAI.Length; i++)
                {
                    sDAIPath = sDAIPath + splitarraySDAI[i] + ".";
                }

                logicalDevice = sPath.Split(new char[] { '.' })[1];
                lnNode = sPath.Split(new char[] { '.' })[2];

                totalasciichar = lnNode.ToCharArray();

                for (int i = totalasciichar.Length - 1; i >= 0; i--)
                {
                    if (char.IsDigit(totalasciichar[i]))
                    {
                        lninst = totalasciichar[i] + lninst;
                    }
                    else
                    {
                        break;
                    }
                }
                if (!lnNode.Equals("LLN0"))
                {
                    lnNode = lnNode.TrimEnd(charinst);
                }
                sDAIPath = sDAIPath.Remove(sDAIPath.LastIndexOf('.'));

                FunctionBlock functionBlock =
                    (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(Function.GetTypeDescriptor().TypeObjectId);
                //get all the ldevices from the function object
                List<LDevice> ldevices = functionBlock.LDevice;

                if (ldevices.Count > 0)
                {
                    //get the logicaldevice instance from the functionsObject
                    foreach (LDevice logicalDevice1 in ldevices)
                    {
                        if (logicalDevice.Equals(logicalDevice1.Inst))
                        {
                            //get the ln instance from the functionsObject
                            foreach (LogicalNode logicalNodeFromFunction in logicalDevice1.LogicalNodes)
                            {
                                if (lnNode.Equals(logicalNodeFromFunction.LNPrefix + logicalNodeFromFunction.LNClass) && logicalNodeFromFunction.LNInst.Equals(string.Empty) ||
                                    (lnNode.Equals(logicalNodeFromFunction.LNPrefix + logicalNodeFromFunction.LNClass) && !logicalNodeFromFunction.LNInst.Equals(string.Empty) && lninst.Equals(logicalNodeFromFunction.LNInst)))
                                {
                                    if (!logicalNodeFromFunction.FuncRef.Equals(string.Empty))
                                    {
                                        IPCMNavigatorStructureObject iedNso1 = GetIedNso(nsoFunction);
                                        if (string.IsNullOrEmpty(lphdNode))
                                        {
                                            GetProductInfoAndTerminalIDblocknames(iedNso1);
                                        }

                                        FunctionBlock fBlock = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(lphdNode);
                                        LogicalNode lphdLogicalNode = fBlock.LDevice[0].LogicalNodes[0];
                                        logicalNodeForAttr = lphdLogicalNode.DODASignalList;
                                    }
                                    else
                                    {
                                        logicalNodeForAttr = logicalNodeFromFunction.DODASignalList;
                                    }
                                    foreach (DODASignal doDASignal in logicalNodeForAttr)
                                    {
                                        if (doDASignal.ElementType.Equals("DAInstance") &&
                                            sDAIPath.Equals(doDASignal.Path))
                                        {
                                            sSDIDesc = doDASignal.Desc;
                                            isIEDSignalMatched = true;
                                            break;
                                        }
                                    }

                                }
                                if (isIEDSignalMatched)
                                    break;
                            }
                        }
                        if (isIEDSignalMatched)
                            break;
                    }
                }
                return sSDIDesc;
            }
            catch (Exception exc)
            {
                throw;
            }
            finally
            {
            }
        }
        #endregion


        #region ISCLTypeData_v8 Members
        /// <summary>
        /// Sampled-value addresses are not produced; always returns null.
        /// </summary>
        public virtual string GetSampledValueInternalAddress(IPCMNavigatorStructureObject nso, IConnectableObject conn, string sampledValueInfo)
        { 
            return null;
        }
        #endregion

        #region ISCLTypeData_v9 Members

        /// <summary>
        /// Migration start and end need no work here.
        /// </summary>
        public void BeginSCLMigration(IPCMNavigatorStructureObject iedNso, SCLVersion version)
        {
        }
        public void EndSCLMigration(IPCMNavigatorStructureObject iedNso, SCLVersion version)
        {
        }
        /// <summary>
        /// Copies the IED's mini ICD file to the temp folder and patches the copy with the IED's IP
        /// property and caption. Only the IEC61850 version sets a path; for any other version the
        /// path stays empty, the existence check fails and null is returned. Every failure,
        /// including a missing file, is caught and turns into null.
        /// </summary>
        public FileInfo GetMiniICDFile(IPCMNavigatorStructureObject iedNso, SCLVersion version)
        {
            string currentCulture = string.Empty;
            FileInfo miniICDFile = null;
            string iedIpAddress = string.Empty;
            string miniicd_path = string.Empty;
            string[] array = null;
            string temp_miniicd_path = string.Empty;
            string temp_miniicd_name = string.Empty;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                currentCulture = langSupport.GetCurrentCulture(iedNso);
                // The IP comes from the IED's data object; without that property the copy is
                // returned unpatched.
                if (iedNso.Dso.HasProperty("IP"))
                {
                    iedIpAddress = iedNso.Dso.GetPropertyValue("IP").ToString();
                }
                if (version == SCLVersion.IEC61850)
                {
                    miniicd_path = utilityMethods.GetLocation(iedNso, CPFileType.MiniICD);
                }
                if (File.Exists(miniicd_path))
                {
                    temp_miniicd_path = utilityMethods.GetTempFolder(iedNso);
                    // Splits on both the backslash and the platform separator to take the bare
                    // file name.
                    array = miniicd_path.Split('\\', Path.DirectorySeparatorChar);
                    temp_miniicd_name = temp_miniicd_path + Path.DirectorySeparatorChar + array.GetValue(array.Length - 1);
                    // The copy overwrites any earlier one, and its attributes are reset to Normal
                    // so that a read-only source does not block saving the patched copy.
                    File.Copy(miniicd_path, temp_miniicd_name, true);
                    File.SetAttributes(temp_miniicd_name, FileAttributes.Normal);
                    // A patch failure is only logged inside FindNodeAndReplaceIP, and the copy is
                    // still returned.
                    if (!string.IsNullOrEmpty(iedIpAddress))
                        FindNodeAndReplaceIP(temp_miniicd_name, iedIpAddress, iedNso);
                    miniICDFile = new FileInfo(temp_miniicd_name);
                }
                else
                {
                    Log.Write(langSupport.GetMessages("100827", currentCulture) + " : " + miniicd_path, SeverityLevel.Info);
                    throw new FileNotFoundException(langSupport.GetMessages("100827", currentCulture) + " : " + miniicd_path);
                }
            }
            catch (Exception exc)
            {
                miniICDFile = null;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            return miniICDFile;
        }
        /// <summary>
        /// No editions are reported; always returns null.
        /// </summary>
        public List<string> GetSupportedSCLEditions(IPCMNavigatorStructureObject nso)
        {
            return null;
        }
        #endregion

        #region ISCLTypeData_v7 Members

        /// <summary>
        /// Resolves a short address to a signal instance. The last '/' segment must have at least
        /// six dot parts before its first comma: parts 0 to 2 give APPID, funcOID and IED instance,
        /// and parts 3 to 5 the signal OID. The OID is matched case-insensitively across the
        /// candidate types, and the IED instance is mapped to a PCM instance through the ACT
        /// creation rules. The matching block instance's signal of the same type is returned; an
        /// empty or -1,-1,-1 address returns null.
        /// </summary>
        public IConnectableObject GetConnectableObject(IPCMNavigatorStructureObject iedNso,string sclDataAttribute, string shortAddress)
        {
            string currentCulture = string.Empty;
            int actInstance = 0;
            int instanceNumber = 0;
            string appIdVal = string.Empty;
            string funcOID = string.Empty;
            FunctionBlock functionBlock = null;
            string[] functionList = null;
            Signal signal = null;
            string functionBlockName = string.Empty;
            ISignalType[] signaltypeDescriptors = null;
            IConnectableObject signalIdObject = null;
            IPCMConfigurationDataServer iPCMConfigurationDataServer = null;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                currentCulture = langSupport.GetCurrentCulture(iedNso);
                // The helper is reloaded on every call, without setting isDataObject.
                dataObject = utilityMethods.InitializeDataHelper(iedNso);
                if (!string.IsNullOrEmpty(shortAddress) && !shortAddress.Contains("-1,-1,-1"))
                {
                    string INDX = shortAddress.Split('/')[shortAddress.Split('/').Length - 1].ToString();

                    //if string not in expected input format return null
                    if (!(INDX.Split(',')[0].Split('.').Length >= 6))
                    {
                        Log.Write("sAddr value format is not DRAVEVIO standard format: " + shortAddress, SeverityLevel.Info);
                        return null;
                    }

                    appIdVal = INDX.Split('.')[0].ToString();
                    funcOID = INDX.Split('.')[1].ToString();
                    instanceNumber = Convert.ToInt32(INDX.Split('.')[2]);

                    double cycleTime = dataObject.LookUpCycleTime(appIdVal);
                    functionList = dataObject.LookUpFunName(funcOID, cycleTime, instanceNumber);

                    string[] splitAttritube = INDX.Split('.');
                    StringBuilder signalAttribRelation = new StringBuilder();
                    signalAttribRelation.Append(splitAttritube[3]).Append(".").Append(splitAttritube[4]).Append(".").Append(
                        splitAttritube[5].Split(',')[0]);

                    foreach (string function in functionList)
                    {
                        functionBlock = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(function);

                        signaltypeDescriptors = functionBlock.SignalTypeDescriptors;
                        //Getting signal type
                        foreach (ISignalType signalType in signaltypeDescriptors)
                        {
                            Signal s = (Signal)signalType;
                            if (s.SignalObjOid.Equals(signalAttribRelation.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                signal = s;
                                functionBlockName = function;
                                break;
                            }
                        }
                        if (signal != null)
                            break;
                    }

                    if (functionBlockName != string.Empty)
                    {
                        // The ACT entry for the found type name is read. Its CreationRule rows
                        // with the same cycle time map IED instances to PCM instances by position:
                        // InstanceNumber 1,2,3 with PCMInstanceNumber 4,5,6 maps IED instance 2 to
                        // 5. Without a match, actInstance stays 0.
                        DataSet actackDataset = sclFacade.ReadXMLFile(utilityMethods.GetLocation(iedNso, CPFileType.ACT), "ACT//FBList/FBName[@Name='" + functionBlockName + "']");
                        if (actackDataset != null)
                        {
                            for (int i = 0; i < actackDataset.Tables["CreationRule"].Rows.Count; i++)
                            {
                                DataRow dr = actackDataset.Tables["CreationRule"].Rows[i];
                                // The CycleTime text is parsed under the invariant culture set on
                                // entry, so a decimal point is read the same way on every machine.
                                if (cycleTime.Equals(Convert.ToDouble(dr["CycleTime"].ToString())))
                                {
                                    string instanceValues = dr["InstanceNumber"].ToString();
                                    string PCMinstanceValues = dr["PCMInstanceNumber"].ToString();

                                    string[] splitInstances = PCMinstanceValues.Split(',');
                                    string[] splitActInstances = instanceValues.Split(',');
                                    for (int j = 0; j < splitActInstances.Length; j++)
                                    {
                                        if (splitActInstances[j].ToString().Equals(INDX.Split('.')[2].ToString()))
                                        {
                                            actInstance = int.Parse(splitInstances[j].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //get signal object
                    if (signal != null)
                    {

                        
                        if (iPCMConfigurationDataServer == null)
                        {
                            iPCMConfigurationDataServer = iedNso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                        }

                        IFunctionBlock[] foundFunctionBlocks = iPCMConfigurationDataServer.LookupFunctionBlocksOfType(iedNso, functionBlock);
                        if (foundFunctionBlocks != null)
                        {
                            foreach (IFunctionBlock funBlock in foundFunctionBlocks)
                            {
                                if (actInstance == funBlock.InstanceNumber)
                                {
                                    // There is no break here, so when several signals share the
                                    // type id, the last one wins.
                                    foreach (ISignal blockSignal in funBlock.GetSignals(signal.Direction))
                                    {
                                        if (signal.TypeObjectId == blockSignal.GetTypeDescriptor().TypeObjectId)
                                        {
                                            signalIdObject = blockSignal as IConnectableObject;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged and rethrown as a PCMToolException that appends a localized
                // message to the original text.
                Log.Write(exc.Message + " GetSignalID Failed!", SeverityLevel.Error, iedNso.Caption);
                throw new PCMToolException(exc.Message + "." + _langSupport.GetMessages("100080", currentCulture), Category.Error);
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }

            }
            return signalIdObject;
        }

        /// <summary>
        /// Hardware-module LN definitions are not provided; always returns null.
        /// </summary>
        public List<IAccessPointDefinition> GetLNDefinitions(IPCMNavigatorStructureObject iedNso,    IHardwareModule hwModule)
        {
            return null;
        }
        #endregion

        #region ISCLTypeData_v9 Members
        /// <summary>
        /// No IED name base is provided; always returns null.
        /// </summary>
        public string GetIEDNameBase(IPCMNavigatorStructureObject nsoIED)
        {
            return null;
        }
        #endregion
        #region ISCLTypeData_v9 Members


        /// <summary>
        /// Finds the SCL primitive data attributes mapped to a signal. The function type's
        /// PrimitiveDataAttributes entry for the signal's internal type name lists dictionaries
        /// with LD, LNPrefix, LNClass and Path. Each is turned into LD and LN instance names and
        /// resolved through the SCL data server down to a primitive attribute. Returns null when
        /// the signal name has no entry, and otherwise a list that may be empty. The data helper is
        /// reloaded on every call.
        /// </summary>
        public List<IPCMSCLPrimitiveDAType> GetSCLDataAttributes(IPCMNavigatorStructureObject iedNso, IConnectableObject connObject)
        {
            List<IPCMSCLPrimitiveDAType> primitiveDataAttributesList = null;
            string currentCulture = string.Empty;
            IPCMSCLPrimitiveDAType primitiveDataAttribute = null;
            string ldInstName = string.Empty;
            string lnName = string.Empty;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                currentCulture = langSupport.GetCurrentCulture(iedNso);
                dataObject = utilityMethods.InitializeDataHelper(iedNso);

                FunctionBlock functionBlock =
                    (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(
                        ((ISignal)connObject).FBlock.GetTypeDescriptor().TypeObjectId);
                //This is the signal name
                string name = ((ISignal)connObject).GetTypeDescriptor().InternalTypeName;
                if (functionBlock.PrimitiveDataAttributes.ContainsKey(name))
                {
                    primitiveDataAttributesList = new List<IPCMSCLPrimitiveDAType>();
                    IPCMSCLObjects_v4 sclObjects = iedNso.Kernel.GetServiceTool("SCLDataServer") as IPCMSCLObjects_v4;
                    string functionInstance = ((ISignal) connObject).FBlock.InstanceNumber.ToString();
                    List<LDevice> ldeviceListFromFunction = functionBlock.LDevice;
                    //Getting the hardcoded valued of the access point from the X/XML
                    string sclAccessPoint = dataObject.SCLAccessPoint;
                    //The arraylist is obtained from the functionBlock that contains the list of Hashtables.
                    foreach (Dictionary<string, string> dictionary in functionBlock.PrimitiveDataAttributes[name])
                    {
                        ldInstName = dictionary["LD"];
                        // CreationRules InstanceNumber is appended if the LDevice is not LD0.
                        LDevice logicalDeviceFromDefinition = null;
                        foreach (LDevice pcmLDevice in ldeviceListFromFunction)
                        {
                            LDevice createdLDevice = pcmLDevice;
                           
                            // The type's LDevice Inst is stripped of its '_' suffix in place
                            // before it is compared with the dictionary's LD name, so a suffix
                            // added by GetLNDefinitions does not prevent the match.
                            if (createdLDevice.Inst.Contains("_"))
                            {
                                createdLDevice.Inst = createdLDevice.Inst.Remove(pcmLDevice.Inst.LastIndexOf("_"));
                            }
                                
                            // LD0, BBS and BBT keep their names; any other device gets the
                            // function instance as a suffix, so CTRL in instance 3 becomes CTRL_3.
                            // When no device matches, the dictionary's LD name is used as it is.
                            if(createdLDevice.Inst.Equals(ldInstName))
                            {
                                logicalDeviceFromDefinition = createdLDevice;
                                if(createdLDevice.Inst.Equals("LD0"))
                                {
                                    ldInstName = createdLDevice.Inst;
                                    break;    
                                }
                                else if (!createdLDevice.Inst.Equals("BBS") && !createdLDevice.Inst.Equals("BBT"))
                                    ldInstName = createdLDevice.Inst + "_" + functionInstance;
                                else
                                    ldInstName = createdLDevice.Inst;
                                break;
                            }
                        }
                        lnName = dictionary["LNPrefix"] + dictionary["LNClass"];
                        //This condn is to append the instance number to the non LLN0 nodes.
                        if (!lnName.Equals("LLN0"))
                        {
                            // Every LN except LLN0 gets the function instance: prefix P, class ABC
                            // and instance 3 give PABC3.
                            lnName = lnName + functionInstance;
                        }

                        IPCMSCLIED sclIED = sclObjects.GetIED(iedNso);
                        IPCMSCLAccessPoint sclAccessPointObject = null;
                        if (sclIED != null)
                        {
                            // The access point named by the helper's SCLAccessPoint must have a
                            // server child; otherwise this dictionary adds nothing.
                            sclAccessPointObject = sclIED.GetAccessPoint(sclAccessPoint);
                            IPCMSCLSERVER sclServer = sclAccessPointObject.ChildElement as IPCMSCLSERVER;
                            if (sclServer != null)
                            {
                                IPCMSCLLD sclLDevice = sclServer.GetLD(ldInstName);
                                if (sclLDevice != null)
                                {
                                    IPCMSCLLN sclLNode = sclLDevice.GetLN(lnName);
                                    if (sclLNode != null)
                                    {
                                        //the functionBlocks path from the config pack is to be used to get the particular primitive data attribute (this can be a child of a complexdataAttribute too)
                                        int index = 0;
                                        // The path is walked one segment at a time: composed CDCs
                                        // are descended first, then the data attribute and any
                                        // composed attributes below it. For example, Pos.stVal
                                        // with a plain CDC Pos reads attribute stVal directly.
                                        // Only a primitive result is added.
                                        string[] splits = dictionary["Path"].ToString().Split('.');
                                        IPCMSCLCDC sclCDC = sclLNode.GetData(splits[index++]);
                                        while (sclCDC is IPCMSCLComposedCDC)
                                        {
                                            sclCDC = ((IPCMSCLComposedCDC)sclCDC).GetData(splits[index++]);
                                        }
                                        IPCMSCLDAType sclDAType = sclCDC.GetDataAttribute(splits[index++]);
                                        while (sclDAType is IPCMSCLComposedDAType)
                                        {
                                            sclDAType = ((IPCMSCLComposedDAType)sclDAType).GetAttribute(splits[index++]);
                                        }
                                        primitiveDataAttribute = sclDAType as IPCMSCLPrimitiveDAType;
                                        if (primitiveDataAttribute != null)
                                        {
                                            primitiveDataAttributesList.Add(primitiveDataAttribute);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Failed to find the mapped 61850 Data Attributes due to:" + ex.Message, SeverityLevel.Error,
                    iedNso.Caption);
                throw;
            }
            finally
            {
                //Resetting the culture
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }

            }
            return primitiveDataAttributesList;
        }


        #endregion
        #endregion

    }
}
