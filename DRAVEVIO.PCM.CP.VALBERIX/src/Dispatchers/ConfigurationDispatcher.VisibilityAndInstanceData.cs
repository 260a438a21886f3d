/*
 * Carries per-instance display data between an IED application model and the tool. Function block
 * and output-signal visibility is collected into a DataTable keyed by application, function and
 * instance OIDs. It is later applied back onto blocks from the visibleInfo rows, falling back to
 * type defaults. GetAppID and IsFixedInstance both resolve a block's creation rule by task cycle
 * time and instance number. Composite function block instances are rebuilt from an XML file that
 * is fetched from the IED as a zip over FTP and unzipped into a temp folder, and they are written
 * out through the app-configuration facade together with their worksheet link. Placeholder
 * hardware modules are added to the housing for installed hardware that is not already present,
 * and recorded for IED comparison, using shared fields such as dataHelperObject, appConfigFacade
 * and visibleInfo.
 */
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Utilities;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Communication.ICommunicationManager;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Xml;
using System.Linq;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Common.FTPClient;

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    /// <summary>
    /// This class implementation is used to dispatch the Instance data for CFB 
    /// after configuring in CFB worksheet.
    /// </summary>
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        #region Set visible ,map tasks with BB cycletime , update installed hw to empraguration app , Create Dummy Module for IED compare ,
        /// <summary>
        /// Whenever the Task cycled time are updated. The PCM visibility of functionblock will have override value as
        /// mixed was coming from IED. so even after writing to IED also the Visibility value of functionblock will be
        /// mixed. Changed the logic to make it IEC value when its task cycletime is there in IED and to Animation value
        /// when its task cycletime is not there in IED.
        /// </summary>
        /// <param name="emptyApp">Application object of IED</param>
        /// <param name="nso">Network topology context object</param>
        private void SetVisibility(IApplication emptyApp, IPCMNavigatorStructureObject nso)
        {
            string appOID = string.Empty;
            ArrayList listOfTasks = new ArrayList();
            int instanceNumber = 0;
            string oidCombination = string.Empty;
            string visibility = string.Empty;
            
            bool fixedInstance = false;
            // Walks every function block of every POU of every task and rebuilds its OID key. When
            // a stored visibility row exists for the block, that row is applied. Otherwise the
            // block gets its type's visibility. Output signals only change when a stored row
            // exists for them.
            foreach (ITask task in emptyApp.Tasks)
            {
                foreach (IProgramOrganizationalUnit pou in task.POUs)
                {
                    foreach (IFunctionBlock fb in pou.FunctionBlocks)
                    {
                        // fixedInstance decides below whether the Visible flag is removed from the
                        // type default.
                        fixedInstance = IsFixedInstance(fb);

                        // appOID is an empty string when no creation rule of the block's type
                        // matches this task's cycle time and instance number, and the keys built
                        // below then begin with a dot.
                        appOID = GetAppID(task.CycleTimeMs, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                        // fbTypeData supplies the FuncOID and Type used in the lookup keys and the
                        // default Visibility; it is looked up here by the type descriptor's name.
                        FunctionBlock fbTypeData = (FunctionBlock) dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().Name);

                        //For FB to check whether instance number has
                        //been changed in the config dispatcher section
                        if (dataHelperObject.GetIEDInstanceNumber.Contains(appOID + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber))
                        {
                            // The key joins appOID, type name and instance number, for example
                            // "A1.T.3"; when present, the stored value replaces the block's own
                            // instance number in the OID below.
                            instanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appOID + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber].ToString());
                        }
                        else
                        {
                            instanceNumber = fb.InstanceNumber;
                        }

                        // Block key is appOID.FuncOID.instance, for example "A1.F7.2";
                        // GetPCMVisibility builds the same shape but with the block's own instance
                        // number and no remapping.
                        oidCombination = appOID + "." + fbTypeData.FuncOID + "." + instanceNumber;
                        visibility = string.Empty;
                        // Integer form of PCMDataVisibility.Visible, subtracted from the type
                        // default for fixed instances.
                        int visibleValue = Convert.ToInt32(PCMDataVisibility.Visible);
                        int visibilityValue = 0;

                        // visibleInfo is a DataRow array; only its first row's Table is queried,
                        // so the search covers that whole table rather than just the rows held in
                        // the array.
                        if (visibleInfo != null && visibleInfo.Length > 0)
                        {
                            // The filter matches both Oid and TypeIndex, and when several rows
                            // match only the first one's FlagBits is used.
                            DataRow[] visibilityMatch = visibleInfo[0].Table.Select("Oid='" + oidCombination + "'" + "And TypeIndex =" + fbTypeData.Type + "");
                            if (visibilityMatch.Length > 0)
                            {
                                visibility = visibilityMatch[0]["FlagBits"].ToString();
                            }
                        }
                        // A stored FlagBits value always takes precedence over the type default.
                        if (!string.IsNullOrEmpty(visibility))
                        {
                            fb.Visibility = (PCMDataVisibility) Convert.ToInt32(visibility);
                        }
                        else
                        {
                            if (fixedInstance)
                            {
                                // For a fixed instance, the Visible value is removed only when bit
                                // 0 of the type default is set. For example, with a type value of
                                // 5 and a Visible value of 1 the block gets 4, and a type value of
                                // 4 is kept as is.
                                if ((Convert.ToInt32(fbTypeData.Visibility) & 1) == 1)
                                {
                                    visibilityValue = Convert.ToInt32(fbTypeData.Visibility);
                                    visibilityValue = visibilityValue - visibleValue;
                                    
                                }
                                else 
                                {
                                    visibilityValue = Convert.ToInt32(fbTypeData.Visibility);
                                }
                            }
                            else
                            {
                                visibilityValue = Convert.ToInt32(fbTypeData.Visibility);
                            }
                            // The integer is cast straight to the enum, so combined flag values
                            // are kept as they are.
                            fb.Visibility = (PCMDataVisibility) visibilityValue;
                        }
                        IEnumerable<ISignal> signalsList;
                        // Only output signals are considered, here and in GetPCMVisibility.
                        signalsList = fb.GetSignals(Direction.Output);
                        foreach (ISignal signal in signalsList)
                        {
                            // The signal key extends the block key with the signal's attribute
                            // OID, for example "A1.F7.2.S4".
                            oidCombination = appOID + "." + fbTypeData.FuncOID + "." + instanceNumber + "." +
                                             GetSignalAttrOID(signal.GetTypeDescriptor().TypeObjectId, fbTypeData);
                            if (visibleInfo != null && visibleInfo.Length > 0)
                            {
                                DataRow[] visibilityMatch = visibleInfo[0].Table.Select("Oid='" + oidCombination + "'" + "And TypeIndex =" + fbTypeData.Type + "");
                                if (visibilityMatch.Length > 0)
                                {
                                    visibility = visibilityMatch[0]["FlagBits"].ToString();
                                    // Signals without a matching row keep their current
                                    // visibility, unlike blocks, which fall back to the type
                                    // default.
                                    signal.Visibility = (PCMDataVisibility)Convert.ToInt32(visibility);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method returns the PCM visibility details for the application
        /// </summary>
        /// <param name="emptyApp">Empty application where the data has to be created</param>
        /// <returns>List of OIDs of elements with visibility mixed</returns>
        private DataTable GetPCMVisibility(IApplication emptyApp)
        {
            FunctionBlock fbTypeData;
            // Columns.Add with only a name creates string columns, so FlagBits and TypeIndex are
            // stored as text; these are the same three columns SetVisibility filters on in
            // visibleInfo.
            DataTable visibleDetails = new DataTable();
            visibleDetails.Columns.Add("Oid");
            visibleDetails.Columns.Add("FlagBits");
            visibleDetails.Columns.Add("TypeIndex");

            DataRow dataRow;
            bool fixedInstance = false;
            foreach (ITask task in emptyApp.Tasks)
            {
                foreach (IProgramOrganizationalUnit pou in task.POUs)
                {
                    foreach (IFunctionBlock fb in pou.FunctionBlocks)
                    {
                        fixedInstance = IsFixedInstance(fb);
                        // The type is looked up here by GUID, and its FuncOID forms the middle
                        // part of the OID.
                        fbTypeData = (FunctionBlock) dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().TypeObjectId);
                        string appOID = GetAppID(task.CycleTimeMs, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                        // fbOID uses the block's own instance number and is reused as the prefix
                        // for signal keys.
                        string fbOID = appOID + "." + fbTypeData.FuncOID + "." + fb.InstanceNumber;
                        string signalOID = string.Empty;
                        // A fixed instance is recorded even when it equals the type default.
                        // Without a row, SetVisibility would give a fixed instance its type
                        // default minus the Visible flag.
                        if (fixedInstance)
                        {
                            dataRow = visibleDetails.NewRow();
                            dataRow[0] = appOID + "." + fbTypeData.FuncOID + "." + fb.InstanceNumber;
                            dataRow[1] = Convert.ToInt32(fb.Visibility);
                            dataRow[2] = fb.GetTypeDescriptor().Type;
                            visibleDetails.Rows.Add(dataRow);
                        }
                        else
                        {
                            // Non-fixed blocks get a row only when their visibility differs from
                            // their type's visibility.
                            if (fb.Visibility != fb.GetTypeDescriptor().Visibility)
                            {
                                dataRow = visibleDetails.NewRow();
                                dataRow[0] = appOID + "." + fbTypeData.FuncOID + "." + fb.InstanceNumber;
                                dataRow[1] = Convert.ToInt32(fb.Visibility);
                                dataRow[2] = fb.GetTypeDescriptor().Type;
                                visibleDetails.Rows.Add(dataRow);    
                            }
                        }
                        
                        IEnumerable<ISignal> signalsList;
                        
                        signalsList = fb.GetSignals(Direction.Output);
                        foreach (ISignal signal in signalsList)
                        {
                            signalOID = string.Empty;
                            // A signal gets a row only when it differs from its type default;
                            // TypeIndex is still the block's type, matching the TypeIndex filter
                            // SetVisibility uses for signals.
                            if(signal.Visibility != signal.GetTypeDescriptor().Visibility)
                            {
                                signalOID = GetSignalAttrOID(signal.GetTypeDescriptor().TypeObjectId, fbTypeData);
                                dataRow = visibleDetails.NewRow();
                                dataRow[0] = fbOID + "." + signalOID;
                                dataRow[1] = Convert.ToInt32(signal.Visibility);
                                dataRow[2] = fb.GetTypeDescriptor().Type;
                                visibleDetails.Rows.Add(dataRow);
                            }
                        }
                    }
                }
            }
            // The table is empty when there are no fixed instances and no block or signal differs
            // from its type.
            return visibleDetails;
        }

        private bool IsFixedInstance(IFunctionBlock functionBlock)
        {
            // The first creation rule whose cycle time equals the block's task cycle time and that
            // lists the block's instance number decides the result. The result is false for a null
            // block, a block with no matching rule, or an instance that is not listed. The block
            // must be reachable through POU.Task.
            if (functionBlock != null)
            {

                IFunctionBlockType functionType = functionBlock.GetTypeDescriptor();
                IFBCreationRule[] creationRuleList = functionType.GetCreationRules();

                foreach (IFBCreationRule creationRule in creationRuleList)
                {
                    // Cycle times are doubles compared for exact equality.
                    if (creationRule.CycleTimeMs == functionBlock.POU.Task.CycleTimeMs)
                    {
                        PIDFnInstance[] pidInstancesList = creationRule.GetPIDInstanceList();
                        foreach (PIDFnInstance pidData in pidInstancesList)
                        {
                            if (pidData.InstanceNumber == functionBlock.InstanceNumber)
                                return pidData.FixedInstance;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This function returns the number of worksheet installed in the given IED
        /// </summary>
        /// <returns>int</returns>
        private int GetWorksheetCount()
        {
            DataRow[] dRow;
            int setCount = 0;
            // The result is the number of worksheet rows read, or 0 when the facade returns null.
            dRow = appConfigFacade.ReadWorkSheetInfo();
            
            if (dRow != null)
                setCount = dRow.Length;
           
            return setCount;
        }

        /// <summary>
        /// Calling this method to Create Dummy Modules for IED compare
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="emptyApp"></param>
        private void CreateDummyHardwareModuleforIEDCompare(IPCMNavigatorStructureObject nso, IApplication emptyApp)
        {
            try
            {
                string filePath = string.Empty;
                string variantSuffix = string.Empty;
                string hwModuleTypeIndex = string.Empty;
                string nextModuleIED = string.Empty;

                IHardwareModule hardwareModule = null;
                IHardwareModule hwModule;

                List<string> hwTypelist = new List<string>();

                // The configuration data server is taken from the kernel and used below to reach
                // the CDS type system for module type lookups.
                var configServiceTool =
                nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;

                // filePath is the IED description file, which is queried below once per installed
                // module.
                filePath = sharedMethods.GetLocation(nso, CPFileType.DescFile);
                // Modules already in the housing are keyed by type name plus slot, for example "T"
                // in slot 3 gives "T3"; a new module is skipped when its type name plus linked
                // slot is already in this list.
                foreach (IHardwareModule hwMod in emptyApp.IED.Housing.HardwareModules)
                {
                    hwTypelist.Add(hwMod.GetTypeDescriptor().Name + hwMod.SlotIdentifier.ToString());
                }

                // Each returned row provides ObjAttrOid, the FSEL identifier, and ParamValue, the
                // selected hardware value.
                DataRow[] HWModuleMatches = appConfigFacade.GetInstalledHWNames();

                #region Create Dummy HWModule

                //for each hwmodule read the installed HWName from the app.
                foreach (DataRow HWModuleRow in HWModuleMatches)
                {
                    DataSet hwModuleInfo = null;
                    string fselId = string.Empty;
                    string paramId = string.Empty;
                    string linkId = string.Empty;
                    fselId = HWModuleRow["ObjAttrOid"].ToString();
                    try
                    {
                        // The XPath selects the FSEL element with that name under OrderOptions/HW,
                        // and any failure in the query skips this installed module.
                        hwModuleInfo = appConfigFacade.GetXMLNodes(filePath, "OrderOptions/HW/FSEL[@Name='" + fselId + "']");
                    }
                    catch
                    {
                        //though this is handled the below logic also will not throw any error moreover no value is added
                        //into hwModuleInfo so this might not be a problem. but for safty csake have handled.
                        continue;
                    }

                    // The HWName row whose Value equals ParamValue, ignoring case, gives the type
                    // index. paramId and linkId stay empty when no row matches.
                    foreach (DataRow dw in hwModuleInfo.Tables["HWName"].Rows)
                    {
                        if (dw["Value"].ToString().Equals(HWModuleRow["ParamValue"].ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            hwModuleTypeIndex = dw["Name"].ToString();
                            // For example, fselId "X.FSEL.0.Value" with ParamValue "A" gives
                            // paramId "X.PARAM.0.Value" and linkId "X.CFG.A.LINK".
                            paramId = fselId.Replace("FSEL", "PARAM");
                            linkId = fselId.Replace("FSEL.0.Value", "CFG." + HWModuleRow["ParamValue"] + ".LINK");
                            break;
                        }
                    }

                    // Exactly one parameter row is expected. More than one aborts with a localized
                    // error, and none skips this module without creating anything.
                    DataRow[] paramDetals = appConfigFacade.GetInstalledHWInfo(paramId);
                    if (paramDetals.Length > 1)
                    {
                        throw new Exception(langSupport.GetMessages("900680", cultureName));
                    }
                    if (paramDetals.Length == 0)
                    {
                        // No parameter row for this installed module, so no placeholder is created.
                        continue;
                    }
                    string variant = paramDetals[0]["ParamValue"].ToString();
                    // The variant text is split on 'p' and the part after the first 'p' is kept,
                    // for example "Ap2" gives "2".
                    string[] variantParts = variant.Split('p');
                    variantSuffix = variantParts[1];

                    // More than one link row aborts with a localized error. The third
                    // dot-separated part of the link value is the slot, for example "a.b.4.c"
                    // gives "4".
                    DataRow[] linkDetals = appConfigFacade.GetInstalledHWInfo(linkId);
                    if (linkDetals.Length > 1)
                    {
                        throw new Exception(langSupport.GetMessages("900681", cultureName));
                    }
                    string[] linkParts = linkDetals[0]["ParamValue"].ToString().Split('.');
                    nextModuleIED = linkParts[2];

                    IHardwareModuleType hwModuleTypeObj = null;

                    // The type is resolved by index in the CDS type system first, and by name
                    // without regard to case only if that returns null.
                    hwModuleTypeObj = configServiceTool.GetCDSTypeSystem(nso).LookupHwModTypeDescriptor(hwModuleTypeIndex);
                    if (hwModuleTypeObj == null)
                    {
                        //lookup the module by name if the typeid is not found in cds type system.
                        foreach (IHardwareModuleType iType in configServiceTool.GetCDSTypeSystem(nso).TypeData.HardwareModuleTypes.Values)
                        {
                            if (iType.Name.Equals(hwModuleTypeIndex, StringComparison.InvariantCultureIgnoreCase))
                            {
                                hwModuleTypeObj = iType;
                                break;
                            }
                        }
                    }

                    if (hwModuleTypeObj != null)
                    {
                        // No module is created when a module of the same type name already
                        // occupies the linked slot.
                        if (!hwTypelist.Contains(hwModuleTypeObj.Name + nextModuleIED))
                        {
                            hwModule = emptyApp.IED.Housing.CreateHardwareModule(hwModuleTypeObj);
                            // With VariantName "V", type name "T" and slot "4", the name is "V"
                            // when the parameter value equals "V" and "V_4" otherwise, and
                            // ModuleIdentifier is "T 4".
                            if (variant.Equals(hwModuleTypeObj.VariantName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                hwModule.Name = hwModuleTypeObj.VariantName;
                            }
                            else
                            {
                                hwModule.Name = hwModuleTypeObj.VariantName + "_" + nextModuleIED;
                            }
                            // Convert.ToInt32 throws a FormatException if the slot text is not
                            // numeric.
                            hwModule.SlotIdentifier = Convert.ToInt32(nextModuleIED);
                            hwModule.ModuleIdentifier = hwModuleTypeObj.Name + " " + nextModuleIED;

                            // Each created module is registered once, mapped to the application's
                            // ObjectId, for the later IED comparison.
                            if (!dataHelperObject.HWModulesforIEDCompare.ContainsKey(hwModule))
                            {
                                dataHelperObject.HWModulesforIEDCompare.Add(hwModule, emptyApp.ObjectId);
                            }
                            if (hwModule != null)
                            {
                                hardwareModule = hwModule;
                            }
                        }
                    }
                    else
                    {
                        // An unresolvable type stops the remaining rows with a message prefixed by
                        // the type index.
                        throw new Exception(hwModuleTypeIndex + langSupport.GetMessages("900682", cultureName));
                    }
                }

                #endregion
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, keeping its original stack trace.
                throw;
            }
        }
         
        #endregion

        #region

        private string GetAppID(double cycleTime, int instanceNumber, Guid typeId, DataHelper dataHelperObject)
        {
            // The type GUID is resolved as a hardware module type first and as a function block
            // type only when that lookup returns null. In either case, the APPID of the first
            // creation rule matching both cycle time and instance number is returned.
            var appOID = string.Empty;
            try
            {
                // When a hardware type is found but no rule matches, the function block types are
                // not searched and the empty string is returned.
                var hwType = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(typeId);
                if (hwType != null)
                {
                    foreach (var rule in hwType.GetCreationRules())
                    {
                        // Cycle times are compared with exact double equality, so 10.0 matches
                        // only 10.0.
                        if (rule.CycleTimeMs.Equals(cycleTime))
                        {
                            foreach (var fbInstance in rule.GetPIDInstanceList())
                            {
                                var fbInstNumber = fbInstance.InstanceNumber;
                                if (fbInstNumber.Equals(instanceNumber))
                                {
                                    // APPID is read from the concrete CreationRule class, so the
                                    // rule must be of that class.
                                    return ((DRAVEVIO.PCM.CP.TypeData.Classes.CreationRule)rule).APPID;
                                }
                            }
                        }

                    }
                }
                else
                {
                    var fBType = (FunctionBlock) dataHelperObject.LookUpFunctionBlockTypeFromTypeData(typeId);
                    if (fBType != null)
                    {
                        foreach (var rule in fBType.GetCreationRules())
                        {
                            if (rule.CycleTimeMs.Equals(cycleTime))
                            {
                                foreach (var fbInstance in rule.GetPIDInstanceList())
                                {
                                    var fbInstNumber = fbInstance.InstanceNumber;
                                    if (fbInstNumber.Equals(instanceNumber))
                                    {
                                        return ((DRAVEVIO.PCM.CP.TypeData.Classes.CreationRule) rule).APPID;
                                    }
                                }
                            }

                        }
                    }
                }
                // An empty string means no matching rule and instance was found.
                return appOID;
            }
            catch (Exception ex)
            {
                // Lookup or cast failures are logged and rethrown to the caller.
                Log.Write(ex.Message, SeverityLevel.Error);
                throw;
            }
        }

        private void ReadCFBInstanceDataFromIED(IPCMNavigatorStructureObject nso, string tempFolder, IApplication emptyApp)
        {
            string instanceDataFile = string.Empty;

            // This file name must match the one CheckFileExistanceinIED checks for after
            // unzipping.
            instanceDataFile = tempFolder + Path.DirectorySeparatorChar + "CFBInstanceData.xml";

            DataSet dsACTTask = null;
            DataTable tableACTTask = null;
            Dictionary<string, IWorksheet_v2> worksheetList = null;
            try
            {
                // CheckFileExistanceinIED downloads and unzips actgraphical.zip. It also returns
                // true when the FTP layer reports "file not found"; in that case the XML is
                // absent, GetACTGraphicalInfo returns null and no CFB is created.
                if (emptyApp != null && CheckFileExistanceinIED(nso, tempFolder, "actgraphical.zip"))
                {
                    // Only the CFBConfiguration element is loaded, and its nested elements become
                    // related tables in the DataSet.
                    dsACTTask = GetACTGraphicalInfo(instanceDataFile, "CFBConfiguration");

                    if (dsACTTask != null)
                    {
                        tableACTTask = dsACTTask.Tables["CompositeFunctionBlock"];
                        if (tableACTTask != null && tableACTTask.Rows.Count > 0)
                        {
                            string typeID = string.Empty;
                            string cfbName = string.Empty;
                            object Visibility = string.Empty;
                            string instanceId = string.Empty;
                            string associatedWSName = string.Empty;
                            string associatedWSOrder = string.Empty;

                            // Worksheets are keyed by their order as text so they can be matched
                            // with AssociatedWorkSheetOrder; for duplicate orders the first
                            // worksheet is kept.
                            worksheetList = new Dictionary<string, IWorksheet_v2>();
                            foreach (IWorksheet_v2 ws in emptyApp.Worksheets)
                            {
                                if (!worksheetList.ContainsKey(ws.WorksheetOrder.ToString()))
                                {
                                    worksheetList.Add(ws.WorksheetOrder.ToString(), ws);
                                }
                            }

                            foreach (DataRow dr in tableACTTask.Rows)
                            {
                                typeID = dr["TypeID"].ToString();
                                cfbName = dr["Name"].ToString();
                                Visibility = dr["Visibility"];
                                instanceId = dr["InstanceID"].ToString();
                                associatedWSName = dr["AssociatedWorkSheetName"].ToString();
                                associatedWSOrder = dr["AssociatedWorkSheetOrder"].ToString();

                                // Rows missing a type, name or instance id are skipped silently.
                                if (!string.IsNullOrEmpty(typeID) && !string.IsNullOrEmpty(cfbName) &&
                                    Visibility != null && !string.IsNullOrEmpty(instanceId))
                                {
                                    // new Guid throws a FormatException for a malformed
                                    // InstanceID, which ends up in the general catch below.
                                    var cfb = (ICompositeFunctionBlock_v2)emptyApp.CreateCFB(cfbName, typeID);
                                    cfb.InstanceId = new Guid(instanceId);
                                    cfb.Visibility = (PCMDataVisibility)Convert.ToInt32(Visibility);

                                    //Composite Function Block Element's creation
                                    //Get the elements
                                    Dictionary<Guid, string> dicElements = new Dictionary<Guid, string>();
                                    // ReadXml names the relation for nested elements parent_child,
                                    // so the Element children of each CompositeFunctionBlock are
                                    // reached through "CompositeFunctionBlock_Element".
                                    DataRow[] dataRow = dr.GetChildRows("CompositeFunctionBlock_Element");
                                    foreach (DataRow dRow in dataRow)
                                    {
                                        string inImageName = dRow["Name"].ToString();
                                        Guid typeid = new Guid(dRow["TypeID"].ToString());
                                        // Elements are keyed by type GUID, so two elements with
                                        // the same TypeID make Dictionary.Add throw.
                                        dicElements.Add(typeid, inImageName);
                                    }
                                    cfb.Elements = dicElements;
                                    // The worksheet is connected as the source of the CFB.
                                    // WriteCFBInstanceDataToIED finds the worksheet in the same
                                    // way, through GetSourceObjects.
                                    if (worksheetList != null && worksheetList.Count > 0)
                                    {
                                        if (worksheetList.ContainsKey(associatedWSOrder))
                                        {
                                            var ws = worksheetList[associatedWSOrder];
                                            var source = ws as IConnectableObject;
                                            var target = cfb as IConnectableObject;
                                            source.Connect(target);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (IedOfflineException)
            {
                // An offline IED is rethrown with a localized message instead of the original one.
                throw new IedOfflineException(langSupport.GetMessages("100504", cultureName), SeverityLevel.Error);
            }
            catch (Exception ex)
            {
                Log.Write(ex.Source + ":" + ex.Message + ":" + ex.StackTrace, SeverityLevel.Error,iedCaption);
                throw;
            }
            finally
            {
                // The extracted XML is deleted on success and on failure, so a later read whose
                // download yields no file cannot pick up this one.
                if (File.Exists(instanceDataFile))
                {
                    File.Delete(instanceDataFile);
                }

                if (worksheetList != null)
                {
                    worksheetList.Clear();
                    worksheetList = null;
                }
            }
        }

        /// <summary>
        /// This method reads the ACT file from the input graphicalFile
        /// </summary>
        /// <param name="graphicalFile">ACT file path</param>
        /// <param name="value">XML NODE key</param>
        /// <returns>DataSet</returns>
        public DataSet GetACTGraphicalInfo(string graphicalFile, string value)
        {
            DataSet ds = new DataSet(); //Dataset for storing the task detials
            XmlReader xmlFile = null;
            string xmlString = string.Empty;
            StringReader stringReader = null;

            try
            {
                // A missing file gives null, which callers can tell apart from an empty DataSet.
                if (!File.Exists(graphicalFile))
                {
                    return null;
                }
                //Reads the task defination from the act file.
                XmlTextReader textReader = new XmlTextReader(new FileStream(graphicalFile, FileMode.Open, FileAccess.Read));
                // With no XmlResolver, external DTDs and entities referenced by the file are not
                // fetched.
                textReader.XmlResolver = null;
                using (xmlFile = textReader)
                {
                    while (xmlFile.Read())
                    {
                        // Every element with the requested name is loaded, and several matches are
                        // merged into the same DataSet.
                        if ((xmlFile.NodeType == XmlNodeType.Element) && (xmlFile.Name == value))
                        {
                            // ReadOuterXml returns the element with all its children and moves the
                            // reader past it.
                            xmlString = xmlFile.ReadOuterXml();
                            if (xmlString != string.Empty)
                            {
                                stringReader = new StringReader(xmlString);
                                if (stringReader != null)
                                {
                                    //Loads the read task in the dataset
                                    ds.ReadXml(stringReader);
                                }
                            }
                        }
                    }
                }
                return ds;
            }// end of try block
            catch (Exception)
            {
                // Any read or parse error is swallowed and the DataSet is returned with whatever
                // was loaded before the error.
                return ds;
            }//End of catch block
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }

                if (xmlFile != null)
                {
                    xmlFile.Close();
                    xmlFile = null;
                }

                if (stringReader != null)
                {
                    stringReader.Close();
                    stringReader = null;
                }
                xmlString = null;
            }//End of finally
        }

        private bool CheckFileExistanceinIED(IPCMNavigatorStructureObject nso, string tempFolder, string zipFileName)
        {

            bool isFileExistinIED = false;
            
            DataSet result = null;
            try
            {
                string dataFile = sharedMethods.GetLocation(nso, CPFileType.DataFile);
                bool isSoftIed = appConfigFacade.IsSoftIED(dataFile);

                // A port of 0 means no port is set yet. It is then read from the Port column of
                // the first FTPInfo row under the FTP node of the description file.
                if (dataHelperObject.FTPPort == 0)
                {
                    string descFile = sharedMethods.GetLocation(nso, CPFileType.DescFile);
                    if (!string.IsNullOrEmpty(descFile))
                    {
                        result = appConfigFacade.GetXMLNodes(descFile, "FTP");
                        if (result != null && result.Tables["FTPInfo"] != null)
                        {
                            dataHelperObject.FTPPort = Convert.ToInt32(result.Tables["FTPInfo"].Rows[0]["Port"]);
                            Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.Debug, nso.Caption);
                        }
                    }
                }

                // The session uses PROD mode unless the IED supports commands, in which case EXE
                // is used.
                var userMode =  SecurityMode.PROD;
                if (dataHelperObject.IsIEDCommandSupported)
                {
                    userMode = SecurityMode.EXE;
                }

                // The zip is fetched from the IED's "Active" location into tempFolder over an FTP
                // session to the ipAddress field using the stored credentials.
                if (newFTP.InitialiseFTPSession(ipAddress, dataHelperObject.FTPPort, dataHelperObject.Uid, dataHelperObject.Pwd, userMode))
                {
                    isFileExistinIED = newFTP.GetFile(zipFileName, "Active", tempFolder);
                }

                // isFileExistinIED is false here when the session could not be started or the
                // download failed.
                if (isFileExistinIED)
                {
                    //Name of the file to be extracted
                    string graphicalInfoFileName = "CFBInstanceData.xml";

                    try
                    {
                        ((CPDAAppConfigFacade)appConfigFacade).UnZipMultipleFiles(tempFolder, zipFileName);
                        // The result is true only when the expected XML was actually extracted;
                        // unzip errors are replaced by a localized message naming the zip.
                        isFileExistinIED = File.Exists(tempFolder + "\\" + graphicalInfoFileName);
                        Log.Write("Graphical data read successfully", SeverityLevel.Information, iedCaption);
                    }
                    catch (Exception)//Unzipping Error
                    {
                        isFileExistinIED = false;
                        throw new Exception(langSupport.GetMessages("670265", cultureName) + " " + zipFileName);
                    }
                }
                else//file not retrived from IED
                {
                    Log.Write("Graphical file not found in the IED", SeverityLevel.Error, iedCaption);
                    // These plain exceptions, like the one above, land in the general catch below,
                    // where they are logged and rethrown.
                    throw new Exception(langSupport.GetMessages("100038", cultureName));
                }
            }
            catch (InvalidOperationException ex)
            {
                // The decision is made on message text. "file not found" counts as success,
                // "Unable to connect" becomes an IedOfflineException, and any other message is
                // rethrown.
                if (ex.Message.Contains("file not found"))
                {
                    isFileExistinIED = true;
                }
                else if (ex.Message.Contains("Unable to connect"))
                {
                    throw new IedOfflineException(langSupport.GetMessages("100504", cultureName), SeverityLevel.Error);
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                isFileExistinIED = false;
                Log.Write(ex.Source + ":" + ex.Message + ":" + ex.StackTrace, SeverityLevel.Error, iedCaption);
                throw;
            }

            // The method returns normally only with the unzip outcome, or with true when the FTP
            // layer reported "file not found".
            return isFileExistinIED;
        }

        #endregion

        /// <summary>
        /// Method to write the Instance data of the given compositefunction block
        /// </summary>
        /// 
        /// <param name="nso">Network Object instance of IedNetworkObject. Provides the network topology context information </param>
        /// <param name="tempFolder">Path of the temp folder where files are stored for processing</param>
        /// <param name="appl">Application which contains the cfb worksheet information</param>
        private void WriteCFBInstanceDataToIED(IPCMNavigatorStructureObject nso, string tempFolder, IApplication appl)
        {
            try
            {
                // Nothing is written when the application is null or has no CFBs.
                if (appl != null && appl.CFBs != null && appl.CFBs.Length > 0)
                {
                    string cfbTypeId = string.Empty;
                    string cfbName = string.Empty;
                    string cfbInstanceId = String.Empty;
                    string worksheetName = String.Empty;
                    string worksheetOrder = string.Empty;
                    //For each of the cfb in the application
                    foreach (ICompositeFunctionBlock_v2 cfb in appl.CFBs)
                    { //Get the type guid .
                        // The base interface supplies the type id, name, visibility and elements,
                        // and the versioned interface supplies InstanceId.
                        cfbTypeId = ((ICompositeFunctionBlock)cfb).CompositeFunctionBlockTypeId;
                        cfbName = ((ICDSObject)cfb).Name;
                        cfbInstanceId = cfb.InstanceId.ToString();
                        worksheetName = String.Empty;
                        worksheetOrder = String.Empty;

                        IConnectableObject[] sourceObjects = ((IConnectableObject)cfb).GetSourceObjects();
                        // If several worksheets are sources of the CFB, the last one found wins;
                        // with none, the worksheet name and order stay empty strings.
                        foreach (IConnectableObject sourceObject in sourceObjects)
                        {
                            if (sourceObject is IWorksheet_v2)
                            {
                                IWorksheet_v2 ws = (IWorksheet_v2)sourceObject;
                                worksheetName = ((ICDSObject)ws).Name;
                                worksheetOrder = ws.WorksheetOrder.ToString();
                            }
                        }
                        ((CPDAAppConfigFacade)appConfigFacade).CreateCFBInstanceData(nso, tempFolder, cfbTypeId, cfbInstanceId, cfbName, Convert.ToInt32(((ICompositeFunctionBlock)cfb).Visibility), worksheetName, worksheetOrder);

                        // One element entry is written per pair, with the type GUID as text and
                        // the element name, under the CFB's type and instance ids; these are the
                        // same values ReadCFBInstanceDataFromIED expects in its rows.
                        foreach (KeyValuePair<Guid, string> keyVal in ((ICompositeFunctionBlock)cfb).Elements)
                        {
                            ((CPDAAppConfigFacade)appConfigFacade).CreateCFBInstanceDataElements(tempFolder, cfbTypeId, cfbInstanceId, keyVal.Key.ToString(),
                                keyVal.Value);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Log.Write(ex.Source + ":" + ex.Message + ":" + ex.StackTrace, SeverityLevel.Error,iedCaption);
                // A tool message with the error text is created before the exception is rethrown.
                new PCMToolMessage(ex.Message, Category.Error, null, iedCaption);
                throw;
            }
        }
    }
}
