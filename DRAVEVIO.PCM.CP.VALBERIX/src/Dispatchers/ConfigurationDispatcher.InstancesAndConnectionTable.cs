/*
 * Places fixed function block instances into an application's tasks and POUs, and resolves
 * application ids, execution orders and type names from the creation rules in the type data. It
 * also flattens the application's wiring into a connections table. Lookups go through
 * dataHelperObject and the CDS type system, and creation rules are matched first by exact cycle
 * time and then by PID instance number. GetConnections fills the shared basicConnections field
 * before its last step, AddBasicConnection, reads it. ResetCulture saves the current culture in
 * setCulture and then switches the thread to the invariant culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using System.Globalization;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using System.Data;
using DRAVEVIO.PCM.CP.TypeData;
using System.Threading;
namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    /// <summary>
    /// Sample ConfigurationDispatcher. Creates the complete IED model.
    /// </summary>
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        #region Misc Functions

        /// <summary>
        /// Gets the execution order for the function block
        /// </summary>
        /// <param name="fb">FB</param>
        /// <param name="instanceNumber">FB Instance Number</param>
        /// <param name="cycleTime">Cycle Time</param>
        /// <returns>Returns Execution Order</returns>
        protected int GetExecutionOrder(IFunctionBlockType fb, int instanceNumber, double cycleTime)
        {
            // Walks the creation rules in the order GetCreationRules returns them. It returns the
            // execution order of the first PID instance whose number matches, under a rule with
            // exactly the given cycle time. Example: with rules for 10 ms and 20 ms, cycleTime 20
            // and instanceNumber 2 give the ExecutionOrder stored for instance 2 under the 20 ms
            // rule; instance 2 under the 10 ms rule is ignored.
            IFBCreationRule[] fBCreationRules;
            int executionOrder = 0;
            // Set to 1 when a match is found. It ends the outer loop and also tells the final
            // check whether to throw.
            int flag = 0;
            fBCreationRules = fb.GetCreationRules();
            foreach (IFBCreationRule rule in fBCreationRules)
            {
                // Cycle times are compared as doubles with ==, so the value passed in must equal
                // the rule's CycleTimeMs exactly.
                if (rule.CycleTimeMs == cycleTime)
                {
                    foreach (PIDFnInstance item in rule.GetPIDInstanceList())
                    {
                        if (item.InstanceNumber == instanceNumber)
                        {
                            executionOrder = item.ExecutionOrder;
                            flag = 1;
                            // This break leaves only the instance loop; the flag check below is
                            // what stops the scan of the remaining rules.
                            break;
                        }
                    }
                }
                if (flag == 1)
                {
                    break;
                }
            }
            // Reached when no rule and instance pair matched, including for a type with no
            // creation rules. The exception text is the block name followed by the localized
            // message 100028 for cultureName.
            if (flag == 0)
            {
                throw new Exception(fb.Name + langSupport.GetMessages("100028", cultureName));
            }
            return executionOrder;
        }

        /// <summary>
        /// Gets the actual FB name added in the engineering tool for the signal
        /// </summary>
        /// <param name="attrOid">Attribute OID</param>
        /// <param name="fnBlockNameArray">Array of FB names</param>
        /// <param name="dir">Direction</param>
        /// <param name="emptyApp">IApppplication</param>
        /// <param name="isHardwareModule">Is Hardware Module</param>
        /// <param name="iedInstanceNo">IED Instance Number</param>
        /// <param name="diagnosticFBs">Diagnostic FBs</param>
        /// <returns>Returns FB name</returns>
        protected string GetActualFbName(string attrOid, string[] fnBlockNameArray, Direction dir, IApplication emptyApp, ref bool isHardwareModule, int iedInstanceNo, Dictionary<string, bool> diagnosticFBs)
        {
            // Resolves which type named in fnBlockNameArray owns the signal attrOid in direction
            // dir. Each name is tried first as a function block type and, only if that lookup
            // returns null, as a hardware module type. Names that are neither are skipped.
            FunctionBlock fbType;
            HardwareModule hwModuleType;
            // Set to 1 only by a hardware module match; function block matches leave it at 0, so
            // the scan continues past them.
            int isFBFound = 0;
            // Reset on every call, so the caller's previous value never carries over.
            isHardwareModule = false;
            string actualFBNameFromAP = string.Empty;
            ArrayList multiFBList = new ArrayList();

            foreach (string fbName in fnBlockNameArray)
            {
                if (isFBFound == 0)
                {
                    fbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fbName);
                    if (fbType != null)
                    {
                        // Every signal of the direction is checked with no break. One type can
                        // therefore be added more than once when several of its signals carry the
                        // same OID; only the first entry is used later.
                        foreach (Signal inputsBooleanInput in fbType.GetSignalTypeDescriptors(dir))
                        {
                            if (inputsBooleanInput.SignalObjOid.Equals(attrOid, StringComparison.InvariantCultureIgnoreCase))
                            {
                                multiFBList.Add(fbType.Name);
                            }
                        }
                    }
                    else
                    {
                        hwModuleType = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(fbName);
                        if (hwModuleType != null)
                        {
                            // A hardware module type counts only if the application's housing
                            // holds a module of that type, with names compared without case.
                            foreach (IHardwareModule hwModule in emptyApp.IED.Housing.HardwareModules)
                            {
                                if (hwModule.GetTypeDescriptor().Name.Equals(hwModuleType.Name, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // The signal is searched in the function blocks associated
                                    // with the module type, but the name returned is the module
                                    // type's own name.
                                    foreach (FunctionBlock AssoFBType in hwModuleType.AssociatedFunctionBlocks)
                                    {
                                        foreach (Signal inputsBooleanInput in AssoFBType.GetSignalTypeDescriptors(dir))
                                        {
                                            if (inputsBooleanInput.SignalObjOid.Equals(attrOid, StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                actualFBNameFromAP = hwModuleType.Name;
                                                isHardwareModule = true;
                                                isFBFound = 1;
                                                break;
                                            }
                                        }
                                        if (isFBFound == 1)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (isFBFound == 1)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Once a hardware module has matched, the remaining names are not examined.
                    break;
                }
            }
            // A function block match takes precedence as the returned name, even if a hardware
            // module matched later in the array. isHardwareModule still reports whether a hardware
            // match occurred. With no match of either kind the result is an empty string.
            if (multiFBList.Count > 0)
            {
                actualFBNameFromAP = multiFBList[0].ToString();
            }
            return actualFBNameFromAP;
        }

        /// <summary>
        /// Gets the app id
        /// </summary>
        /// <param name="cycleTime">Cycle Time</param>
        /// <param name="instanceNo">Instance Number</param>
        /// <param name="fnTypeGuid">Function Guid</param>
        /// <param name="isHwModule">Is Hardware Module</param>
        /// <returns>Returns String AppID</returns>
        private string GetAPPID(double cycleTime, int instanceNo, Guid fnTypeGuid, bool isHwModule)
        {
            // Resolves an application id in three steps. The cycle-time lookup in dataHelperObject
            // wins when it succeeds, and a hardware module gets no further search. Otherwise the
            // id is the APPID of the first creation rule of the type that has the same cycle time
            // and lists the instance number.
            string appID = string.Empty;
            bool isAppIDFound = false;
            CreationRule creRule = null;
            FunctionBlock fbType = null;
            
            if (dataHelperObject.LookUpAppId(cycleTime, ref appID))
            {
                return appID;
            }
            else if (isHwModule)
            {
                // For hardware modules, whatever the failed lookup left in appID is returned as it
                // is.
                return appID;
            }
            else
            {
                // The type is looked up here by its GUID, whereas the other lookups in this file
                // use the type name.
                fbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fnTypeGuid);
                foreach (IFBCreationRule rule1 in fbType.GetCreationRules())
                {
                    if (rule1.CycleTimeMs == cycleTime)
                    {
                        foreach (PIDFnInstance item in rule1.GetPIDInstanceList())
                        {
                            if (item.InstanceNumber == instanceNo)
                            {
                                // The rule is cast to the concrete CreationRule because APPID is
                                // read from that class rather than from IFBCreationRule.
                                creRule = (CreationRule)rule1;
                                appID = creRule.APPID;
                                isAppIDFound = true;
                                break;
                            }
                        }
                    }
                    if (isAppIDFound)
                    {
                        break;
                    }
                }
                // Reached with or without a match; when no rule and instance pair matched, appID
                // still holds what the lookup left in it.
                return appID;
            }
        }

        /// <summary>
        /// Resets the culture
        /// </summary>
        protected void ResetCulture()
        {
            // Saves a new CultureInfo, built from the current culture's name, in setCulture before
            // switching.
            setCulture = new System.Globalization.CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            // An empty name yields the invariant culture. From here on, number and date formatting
            // on this thread no longer depends on the user's regional settings.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(string.Empty);
        }

        /// <summary>
        /// Creates the fixed instance
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <param name="emptyApp">IApplication</param>
        /// <param name="objOid">List of objOid string</param>
        /// <param name="taskPOUList">Instance Number and TaskID dictionary</param>
        private void CreateFixedInstances(IPCMNavigatorStructureObject nso, IApplication emptyApp, System.Collections.Generic.List<string> objOid, Dictionary<double,string> taskPOUList)
        {
            // Scans every function block type in the CDS type system of nso and places each PID
            // instance flagged FixedInstance into the application.
            foreach (IFunctionBlockType fbType in cds.GetCDSTypeSystem(nso).TypeData.FunctionBlockTypes.Values)
            {
                IFBCreationRule[] fbCreationRules = fbType.GetCreationRules();
                foreach (IFBCreationRule creationRule in fbCreationRules)
                {
                    foreach (PIDFnInstance pidfnInstance in creationRule.GetPIDInstanceList())
                    {
                        if (pidfnInstance.FixedInstance)
                        {
                            string appid = GetAppID(creationRule.CycleTimeMs, pidfnInstance.InstanceNumber, fbType.TypeObjectId,dataHelperObject);
                            // The key joins appid, type name and instance number with dots; for
                            // example, appid P, type X and instance 3 give P.X.3.
                            string fixedFBId = appid + "." + fbType.Name + "." + pidfnInstance.InstanceNumber;
                            // objOid is the caller's list of keys already placed. Checking the key
                            // and then adding it keeps a fixed instance from being created twice
                            // across calls that share the list.
                            if (!objOid.Contains(fixedFBId))
                            {
                                CreateFixedInstanceBlock(emptyApp, fbType, creationRule, pidfnInstance, taskPOUList);
                                objOid.Add(fixedFBId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the fixed instance block
        /// </summary>
        /// <param name="app">IApplication</param>
        /// <param name="fbType">IFunctionBlockType</param>
        /// <param name="creationRule">IFBCreationRule</param>
        /// <param name="pidfnInstance">PIDFnInstance</param>
        /// <param name="taskPOUList">Instance Number and TaskID dictionary</param>
        private void CreateFixedInstanceBlock(IApplication app, IFunctionBlockType fbType, IFBCreationRule creationRule, PIDFnInstance pidfnInstance, Dictionary<double, string> taskPOUList)
        {
            // Finds or creates the task for the rule's cycle time and the POU inside it, then adds
            // the function block instance to that POU.
            ITask task = null;
            bool createTask = true;
            string pouName = string.Empty;

            // The POU name comes from the caller's map, keyed by cycle time; cycle times not in
            // the map fall back to a POU named Default.
            if (taskPOUList.ContainsKey(creationRule.CycleTimeMs))
                pouName = taskPOUList[creationRule.CycleTimeMs];
            else
                pouName = "Default";

            // The first task with exactly the same cycle time is reused, so this method never adds
            // a second task for a cycle time already present.
            foreach (ITask tasksInApp in app.Tasks)
            {
                if (tasksInApp.CycleTimeMs == creationRule.CycleTimeMs)
                {
                    createTask = false;
                    task = tasksInApp;
                    break;
                }
            }
            if (createTask)
            {
                // A new task is named after the cycle time rendered as text in the thread's
                // current culture.
                ITask newTask = app.CreateTask(creationRule.CycleTimeMs.ToString());
                newTask.CycleTimeMs = creationRule.CycleTimeMs;
                IProgramOrganizationalUnit newPOU = newTask.CreatePOU(pouName);
                 task = newTask;
            }
            else
            {
                // An existing task with no POUs gets the POU straight away. Otherwise the POU is
                // added only if no POU of that name exists, compared without case.
                if (task.POUs.Length < 1)
                {
                    task.CreatePOU(pouName);
                }
                else
                {
                    bool pouAlreadyPresent = false;
                    foreach (DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData.IProgramOrganizationalUnit iPOUCheck in task.POUs)
                    {
                        if (iPOUCheck.Name.Equals(pouName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            pouAlreadyPresent = true;
                            break;
                        }
                    }
                    if (!pouAlreadyPresent)
                    {
                        task.CreatePOU(pouName);
                    }
                }

            }
            // The block is created in the POU whose name equals pouName under an ordinal,
            // case-sensitive comparison.
            foreach (IProgramOrganizationalUnit pou in task.POUs)
            {
                if(pou.Name.Equals(pouName))
                {
                    IFunctionBlock newFB = pou.CreateFunctionBlock(fbType);
                    // Instance number and execution order are copied from the PID instance of the
                    // creation rule, and the instance takes the type's name.
                    newFB.InstanceNumber = pidfnInstance.InstanceNumber;
                    newFB.ExecutionOrder = pidfnInstance.ExecutionOrder;
                    newFB.Name = fbType.Name;

                    // When GetWorksheetCount reports zero, the new block is connected to the
                    // application's first worksheet, which must then exist.
                    if (GetWorksheetCount() == 0)
                        app.Worksheets[0].Connect(newFB);
                }
            }
        }

        /// <summary>
        /// Gets the type from FB
        /// </summary>
        /// <param name="funcBlockName">FB Name</param>
        /// <param name="nso">INavigatorStructureObject</param>
        /// <returns>Returns type</returns>
        private string GetTypeFromFB(string funcBlockName, IPCMNavigatorStructureObject nso)
        {
            // Returns the type descriptor's Type as text, or null when the CDS type system of nso
            // has no type of that name.
            IFunctionBlockType fbType = cds.GetCDSTypeSystem(nso).LookupFBTypeDescriptor(funcBlockName);
            if (fbType != null)
            {
                return fbType.Type.ToString();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the connections in a datatable
        /// </summary>
        /// <param name="appl">IApplication</param>
        /// <returns>Returns DataTable</returns>
        private DataTable GetConnections(IApplication appl)
        {
            // Builds one row per connection, with columns ObjOid, LineId and SourceOid. First,
            // every connected output signal of every function block in every task is followed to
            // its targets. Then, with the first task only, every connected output channel of every
            // hardware module is followed. Basic connections from the type data are appended last.
            double cycleTime;
            string FunBlockInstanceOid;
            string attOutputOid;
            int instanceNumber;
            string sourceOid;
            List<string> exceptionInstance = new List<string>();
            FunctionBlock fbType;
            string[] funOIDs;
            string funOid;
            Type type;
            IConnectableObject[] ConnectedObjArray;
            string targetSignalOid;
            int linIDStr;
            string ObjOid;
            IHardwareModule hardwareModuleFBFromConnectedChannel;
            IFunctionBlock fbFromConnectedSignal;
            string[] arraySigOid;
            string bcLineId = string.Empty;
            string bcOid = string.Empty;

            DataTable dt = new DataTable("Connections");
            dt.Columns.Add("ObjOid");
            dt.Columns.Add("LineId");
            dt.Columns.Add("SourceOid");
            // The field is filled here and read by AddBasicConnection at the end, so
            // AddBasicConnection depends on this assignment having happened first.
            basicConnections = (BasicConnection[])dataHelperObject.BasicConnections;
            foreach (ITask task in appl.Tasks)
            {
                foreach (IProgramOrganizationalUnit pou in task.POUs)
                {
                    foreach (IFunctionBlock fbInApp in pou.FunctionBlocks)
                    {
                        foreach (ISignal outputsBooleanOutput in fbInApp.GetSignals(Direction.Output))
                        {
                            if (outputsBooleanOutput.IsConnected())
                            {
                                cycleTime = task.CycleTimeMs;
                                // The application id depends on the task's cycle time, the block's
                                // instance number and its type id.
                                FunBlockInstanceOid = GetAppID(cycleTime, fbInApp.InstanceNumber, fbInApp.GetTypeDescriptor().TypeObjectId,dataHelperObject);
                                fbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fbInApp.GetTypeDescriptor().Name);
                                // An instance number stored under the key appid.typename.instance
                                // replaces the block's own number; otherwise the block's own
                                // number is used. For example, a block of type X with instance 2
                                // and appid P is looked up under P.X.2.
                                if (dataHelperObject.GetIEDInstanceNumber.Contains(FunBlockInstanceOid + "." + fbInApp.GetTypeDescriptor().Name + "." + fbInApp.InstanceNumber))
                                {
                                    instanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[FunBlockInstanceOid + "." + fbInApp.GetTypeDescriptor().Name + "." + fbInApp.InstanceNumber].ToString());
                                }
                                else
                                {
                                    instanceNumber = fbInApp.InstanceNumber;
                                }
                                funOid = fbType.FuncOID;
                                attOutputOid = GetAttrbOidFromTypeData(fbType, outputsBooleanOutput.GetTypeDescriptor().TypeObjectId, Direction.Output);
                                // The source is appid.FuncOID.instance.attributeOID, and every row
                                // produced for this output shares it.
                                sourceOid = FunBlockInstanceOid + "." + funOid + "." + instanceNumber + "." + attOutputOid;
                                ConnectedObjArray = outputsBooleanOutput.GetTargetObjects();
                                // A null target array yields no rows for this output.
                                if (ConnectedObjArray != null)
                                {
                                    foreach (IConnectableObject connectedObject in ConnectedObjArray)
                                    {
                                        bcOid = string.Empty;
                                        // Only signals and channels carry a connection. The
                                        // interface is looked up by name; a target exposing no
                                        // ISignal is a channel, handled in the else branch.
                                        if (!(connectedObject is ISignal) && !(connectedObject is IChannel))
                                            continue;
                                        type = connectedObject.GetType().GetInterface("ISignal");
                                        if (type != null)
                                        {
                                            // For a signal target, the cycle time comes from the
                                            // task that holds the target block's POU, so source
                                            // and target may use different application ids.
                                            fbFromConnectedSignal = ((ISignal)connectedObject).FBlock;
                                            cycleTime = ((ISignal)connectedObject).FBlock.POU.Task.CycleTimeMs;
                                            FunBlockInstanceOid = GetAppID(cycleTime, fbFromConnectedSignal.InstanceNumber, fbFromConnectedSignal.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                            fbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fbFromConnectedSignal.GetTypeDescriptor().Name);
                                            if (dataHelperObject.GetIEDInstanceNumber.Contains(FunBlockInstanceOid + "." + fbFromConnectedSignal.GetTypeDescriptor().Name + "." + fbFromConnectedSignal.InstanceNumber))
                                            {
                                                instanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[FunBlockInstanceOid + "." + fbFromConnectedSignal.GetTypeDescriptor().Name + "." + fbFromConnectedSignal.InstanceNumber].ToString());
                                            }
                                            else
                                            {
                                                instanceNumber = fbFromConnectedSignal.InstanceNumber;
                                            }
                                            funOid = fbType.FuncOID;
                                            targetSignalOid = GetAttrbOidFromTypeData(fbType, ((ISignal)connectedObject).GetTypeDescriptor().TypeObjectId, Direction.Input);
                                            // LineId is the second dot-separated part of the
                                            // target's attribute OID, parsed as an integer; for an
                                            // OID of A.7.B it is 7. An OID without a dot, or with
                                            // a non-numeric second part, throws.
                                            linIDStr = Convert.ToInt32(targetSignalOid.Split('.')[1]);
                                            // ObjOid identifies the target block instance by
                                            // appid, FuncOID and instance number, with no
                                            // attribute part.
                                            ObjOid = FunBlockInstanceOid + "." + funOid + "." + instanceNumber;
                                            DataRow row = dt.NewRow();
                                            row["ObjOid"] = ObjOid;
                                            row["LineId"] = linIDStr;
                                            row["SourceOid"] = sourceOid;
                                            dt.Rows.Add(row);
                                        }
                                        else
                                        {
                                            // For a channel target, the module's slot identifier
                                            // serves as the instance number, and the cycle time
                                            // comes from GetCycleTimeFromHwModule rather than from
                                            // a task.
                                            hardwareModuleFBFromConnectedChannel = ((IChannel)connectedObject).HWModule;
                                            cycleTime = GetCycleTimeFromHwModule(hardwareModuleFBFromConnectedChannel);
                                            FunBlockInstanceOid = GetAppID(cycleTime, hardwareModuleFBFromConnectedChannel.SlotIdentifier, hardwareModuleFBFromConnectedChannel.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                            arraySigOid = dataHelperObject.LookUpFunOIds(hardwareModuleFBFromConnectedChannel.GetTypeDescriptor().Name);
                                            // A module type with several function OIDs needs the
                                            // channel's type id to pick the right one, and that
                                            // call also writes a filter OID to bcOid. With a
                                            // single OID it is taken directly, and an empty array
                                            // throws.
                                            if (arraySigOid.Length > 1)
                                            {
                                                funOid = LookUpActualFunOIDAndFilterOid(arraySigOid, hardwareModuleFBFromConnectedChannel.GetTypeDescriptor().Name, ((IChannel)connectedObject).GetTypeDescriptor().TypeObjectId.ToString(), out bcOid);//MULTI-FB
                                            }
                                            else
                                            {
                                                funOid = arraySigOid[0];
                                            }
                                            instanceNumber = hardwareModuleFBFromConnectedChannel.SlotIdentifier;
                                            targetSignalOid = GetAttrbOidFromTypeData(hardwareModuleFBFromConnectedChannel.GetTypeDescriptor().Name, ((IChannel)connectedObject).GetTypeDescriptor().TypeObjectId, Direction.Input, true);
                                            linIDStr = Convert.ToInt32(targetSignalOid.Split('.')[1]);
                                            ObjOid = FunBlockInstanceOid + "." + funOid + "." + instanceNumber;
                                            DataRow row = dt.NewRow();
                                            row["ObjOid"] = ObjOid;
                                            row["LineId"] = linIDStr;
                                            row["SourceOid"] = sourceOid;
                                            dt.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // This loop sits inside the task loop; the hardware connections belong to no task,
                // so they are added with the first task only.
                if (!task.Equals(appl.Tasks[0]))
                {
                    continue;
                }
                // If the application has no tasks, the task loop never runs, so hardware
                // connections are not collected either.
                foreach (IHardwareModule hardwareModuleInApp in appl.IED.Housing.HardwareModules)
                {
                    foreach (IChannel outputChannel in hardwareModuleInApp.GetChannels(Direction.Output))
                    {
                        if (outputChannel.IsConnected())
                        {
                            cycleTime = GetCycleTimeFromHwModule(hardwareModuleInApp);
                            FunBlockInstanceOid = GetAppID(cycleTime, hardwareModuleInApp.SlotIdentifier, hardwareModuleInApp.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                            funOIDs = dataHelperObject.LookUpFunOIds(hardwareModuleInApp.GetTypeDescriptor().Name);
                            if (funOIDs.Length > 1)
                            {
                                funOid = LookUpActualFunOIDAndFilterOid(funOIDs, hardwareModuleInApp.GetTypeDescriptor().Name,outputChannel.GetTypeDescriptor().TypeObjectId.ToString(),out bcOid);//MULTI-FB
                                
                            }
                            else
                            {
                                funOid = funOIDs[0];
                            }
                            instanceNumber = hardwareModuleInApp.SlotIdentifier;
                            attOutputOid = GetAttrbOidFromTypeData(hardwareModuleInApp.GetTypeDescriptor().Name, outputChannel.GetTypeDescriptor().TypeObjectId, Direction.Output, true);

                            // For hardware outputs, the source uses the slot identifier as the
                            // instance number and takes the attribute OID from the module type's
                            // channel.
                            sourceOid = FunBlockInstanceOid + "." + funOid + "." + instanceNumber + "." + attOutputOid;
                            ConnectedObjArray = outputChannel.GetTargetObjects();
                            foreach (IConnectableObject connectedObject in ConnectedObjArray)
                            {
                                bool isFCHWConnection = false;
                                // The target's kind is decided by interface name. ISignal means a
                                // function block input; otherwise IChannel means another module's
                                // channel. A target with neither interface throws.
                                type = connectedObject.GetType().GetInterface("ISignal");

                                if (type == null)
                                {
                                    type = connectedObject.GetType().GetInterface("IChannel");
                                }
                                else
                                {
                                    isFCHWConnection = true;
                                }

                                if (type == null)
                                {
                                    throw new Exception("Channel/Signal not supported");
                                }

                                if (isFCHWConnection)
                                {
                                    // bcOid is cleared for each target so that a filter OID from
                                    // an earlier channel target does not remain.
                                    bcOid = string.Empty;
                                    fbFromConnectedSignal = ((ISignal)connectedObject).FBlock;

                                    cycleTime = ((ISignal)connectedObject).FBlock.POU.Task.CycleTimeMs;
                                    FunBlockInstanceOid = GetAppID(cycleTime, fbFromConnectedSignal.InstanceNumber, fbFromConnectedSignal.GetTypeDescriptor().TypeObjectId,dataHelperObject);
                                    fbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fbFromConnectedSignal.GetTypeDescriptor().Name);
                                    if (dataHelperObject.GetIEDInstanceNumber.Contains(FunBlockInstanceOid + "." + fbFromConnectedSignal.GetTypeDescriptor().Name + "." + fbFromConnectedSignal.InstanceNumber))
                                    {
                                        instanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[FunBlockInstanceOid + "." + fbFromConnectedSignal.GetTypeDescriptor().Name + "." + fbFromConnectedSignal.InstanceNumber].ToString());
                                    }
                                    else
                                    {
                                        instanceNumber = fbFromConnectedSignal.InstanceNumber;
                                    }

                                    targetSignalOid = GetAttrbOidFromTypeData(fbType, ((ISignal)connectedObject).GetTypeDescriptor().TypeObjectId, Direction.Input);
                                    funOid = fbType.FuncOID;

                                    linIDStr = Convert.ToInt32(targetSignalOid.Split('.')[1]);
                                    ObjOid = FunBlockInstanceOid + "." + funOid + "." + instanceNumber;
                                    DataRow row = dt.NewRow();
                                    row["ObjOid"] = ObjOid;
                                    row["LineId"] = linIDStr;
                                    row["SourceOid"] = sourceOid;
                                    dt.Rows.Add(row);
                                }
                                else
                                {
                                    bcOid = string.Empty;
                                    hardwareModuleFBFromConnectedChannel = ((IChannel)connectedObject).HWModule;
                                    cycleTime = GetCycleTimeFromHwModule(hardwareModuleFBFromConnectedChannel);
                                    FunBlockInstanceOid = GetAppID(cycleTime, hardwareModuleFBFromConnectedChannel.SlotIdentifier, hardwareModuleFBFromConnectedChannel.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                    instanceNumber = hardwareModuleFBFromConnectedChannel.SlotIdentifier;
                                    // Here the attribute OID is resolved before the function OID,
                                    // the reverse of the signal branch; both only feed the row
                                    // built below.
                                    targetSignalOid = GetAttrbOidFromTypeData(hardwareModuleFBFromConnectedChannel.GetTypeDescriptor().Name, ((IChannel)connectedObject).GetTypeDescriptor().TypeObjectId, Direction.Input, true);
                                    arraySigOid = dataHelperObject.LookUpFunOIds(hardwareModuleFBFromConnectedChannel.GetTypeDescriptor().Name);
                                    if (arraySigOid.Length > 1)
                                    {
                                        funOid = LookUpActualFunOIDAndFilterOid(arraySigOid, hardwareModuleFBFromConnectedChannel.GetTypeDescriptor().Name, ((IChannel)connectedObject).GetTypeDescriptor().TypeObjectId.ToString(), out bcOid);//MULTI-FB
                                    }
                                    else
                                    {
                                        funOid = arraySigOid[0];
                                    }

                                    linIDStr = Convert.ToInt32(targetSignalOid.Split('.')[1]);
                                    ObjOid = FunBlockInstanceOid + "." + funOid + "." + instanceNumber;
                                    DataRow row = dt.NewRow();
                                    row["ObjOid"] = ObjOid;
                                    row["LineId"] = linIDStr;
                                    row["SourceOid"] = sourceOid;
                                    bool isBasicConnectionAdded = false;
                                    // Only channel-to-channel rows are checked against the table.
                                    // Such a row is added only when no existing row matches it in
                                    // all three columns, compared without case. Rows from the
                                    // signal branches are added without this check, so they can
                                    // repeat.
                                    if (dt.Rows.Count != 0)
                                    {
                                        foreach (DataRow dr in dt.Rows)
                                        {
                                            if (dr["ObjOid"].ToString().Equals(ObjOid, StringComparison.InvariantCultureIgnoreCase) && dr["LineId"].ToString().Equals(linIDStr.ToString(), StringComparison.InvariantCultureIgnoreCase) && dr["SourceOid"].ToString().Equals(sourceOid, StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                isBasicConnectionAdded = true;
                                                break;
                                            }
                                        }
                                        if (!isBasicConnectionAdded)
                                            dt.Rows.Add(row);
                                    }
                                    else
                                        dt.Rows.Add(row);
                                }
                            }
                        }
                    }
                }
            }
            // The rows are added to dt itself, so the return value is not needed here.
            AddBasicConnection(dt);
            return dt;
        }

        /// <summary>
        /// Adds basic connection if any
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns>Returns DataTable</returns>
        private DataTable AddBasicConnection(DataTable dt)
        {
            string[] splits = null;
            // Appends one row per basic connection, without checking for duplicates. The target
            // signal is split on dots: the first three parts form ObjOid, the fifth becomes LineId
            // and the fourth is dropped. For a.b.c.d.5 the row gets ObjOid a.b.c and LineId 5. A
            // target with fewer than five parts throws.
            for (int cntr = 0; cntr < basicConnections.Length; cntr++)
            {
                splits = basicConnections[cntr].TargetSignal.Split('.');
                DataRow row = dt.NewRow();
                row["ObjOid"] = splits[0] + "." + splits[1] + "." + splits[2];
                row["LineId"] = splits[4];
                // The source signal is stored unchanged, unlike the sources composed in
                // GetConnections.
                row["SourceOid"] = basicConnections[cntr].SourceSignal;
                dt.Rows.Add(row);
            }
            // The same table that was passed in is returned, now with the extra rows.
            return dt;
        }

        /// <summary>
        /// Converts the datetime to string
        /// </summary>
        /// <param name="dateTime">DateTime</param>
        /// <returns>Returns Date time string</returns>
        private string ConvertDateTimeToString(DateTime dateTime)
        {
            int month;
            int day;
            int year;
            int hour;
            int minute;
            int second;
            string currentTime = string.Empty;
            try
            {
                month = dateTime.Month;
                day = dateTime.Day;
                year = dateTime.Year;
                hour = dateTime.Hour;
                minute = dateTime.Minute;
                second = dateTime.Second;
                // Fields are joined without padding or culture formatting, month first; minute 5
                // and second 2 appear as 5 and 2, not 05 and 02.
                currentTime = month + "/" + day + "/" + year + " " + hour + ":" + minute + ":" + second;
            }
            catch (Exception)
            {
                // If building the string throws, the DateTime's own ToString in the current
                // culture is used instead.
                currentTime = dateTime.ToString();
            }
            return currentTime;
        }
        #endregion
    }
}
