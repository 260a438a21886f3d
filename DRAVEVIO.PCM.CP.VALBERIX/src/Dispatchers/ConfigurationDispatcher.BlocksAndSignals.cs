/*
 * Turns the hardware-to-logic wiring of an application into connection records, and finds or
 * builds the blocks at either end of that wiring. WriteConnectionsBtChannelAndSignal walks each
 * connected output channel and builds dotted keys of the form appID.funcOid.instance.attribute
 * from the type data. It writes one connection per target signal or channel unless
 * BasicConnectionExist finds a matching entry in basicConnections. GetSignalOrChannel and
 * CreateBlock return the signal or channel whose attribute OID matches, and the OID, function-OID
 * and cycle-time helpers supply the key parts. RefreshIED deletes stored connections that no basic
 * connection covers, then clears the POU and visibility caches.
 */
using System;
using System.Data;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        #region Write Methods
        /// <summary>
        /// Writes the BTChannel and BTSignal.
        /// </summary>
        /// <param name="appl">The appl.</param>
        /// <param name="nso">The nso.</param>
        private void WriteConnectionsBtChannelAndSignal(IApplication appl, IPCMNavigatorStructureObject nso)
        {
            // These locals are reassigned for every channel and every target, so a value such as
            // appID or instID describes whichever end of the connection was resolved last.
            double cycleTime;
            string appID;
            string[] funByTypeGuid;
            string funcOid;
            int instID;
            string attrOid;
            string btChannelInfo;
            string btSignalInfo = string.Empty;
            // filterID can carry over from an earlier channel or target when a later branch does
            // not assign it, so its value depends on iteration order.
            string filterID = string.Empty, filterIDTemp = string.Empty;

            foreach (IHardwareModule hw in appl.IED.Housing.HardwareModules)
            {
                // Only output channels are sources here; input channels are reached only as
                // targets of another module's output channel.
                foreach (IChannel btChannel in hw.GetChannels(Direction.Output))
                {
                    if (btChannel.IsConnected())
                    {
                        // The cycle time comes from the module type's creation rules, not from a
                        // task, and GetAppID combines it with the slot and the type id to produce
                        // the application part of every key below.
                        cycleTime = GetCycleTimeFromHwModule(hw);
                        appID = GetAppID(cycleTime, hw.SlotIdentifier, hw.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                        // A hardware type can map to several function OIDs; in that case the
                        // channel's own type id decides which function block the channel belongs
                        // to.
                        funByTypeGuid = dataHelperObject.LookUpFunOIds(hw.GetTypeDescriptor().Name);
                        if (funByTypeGuid.Length > 1)
                        {
                            funcOid = LookUpActualFunOIDAndFilterOid(funByTypeGuid, hw.GetTypeDescriptor().Name, btChannel.GetTypeDescriptor().TypeObjectId.ToString(), out filterIDTemp);
                            filterID = filterIDTemp;
                        }
                        else
                        {
                            // With a single function OID the filter id is taken from the first
                            // associated function block type; this expects LookUpFunOIds to return
                            // at least one entry, otherwise indexing [0] throws.
                            funcOid = funByTypeGuid[0];
                            HardwareModule HwTypeBlock = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(hw.GetTypeDescriptor().Name);
                            IFunctionBlockType[] associatedFunBlockTypes = HwTypeBlock.AssociatedFunctionBlocks;
                            foreach (FunctionBlock functionBlockTypeObject in associatedFunBlockTypes)
                            {
                                filterID = functionBlockTypeObject.FilterId;
                                break;
                            }
                        }
                        // For hardware modules the slot identifier serves as the instance number
                        // in the key.
                        instID = hw.SlotIdentifier;
                        attrOid = GetAttrbOidFromTypeData(hw.GetTypeDescriptor().Name, btChannel.GetTypeDescriptor().TypeObjectId, Direction.Output, true);
                        // Source key, e.g. appID "A", funcOid "F", slot 3, attrOid "X" gives
                        // "A.F.3.X", which is passed unchanged to every connection written for
                        // this channel.
                        btChannelInfo = appID + "." + funcOid + "." + instID + "." + attrOid;
                        // Filter entries are quoted and comma-terminated, e.g. "'A.F.3.Q'," so
                        // that filterObjAttrOid reads as a comma-separated list of quoted strings.
                        filterIDTemp = "'" + appID + "." + funcOid + "." + instID + "." + filterID + "',";
                        // An empty filter id adds nothing, and the Contains check stops the same
                        // entry from being appended twice when several channels share a module.
                        if (filterID != "")
                        {
                            if (!filterObjAttrOid.Contains(filterIDTemp))
                                filterObjAttrOid = filterObjAttrOid + filterIDTemp;
                        }

                        // A connected channel can fan out, so each target becomes its own
                        // connection.
                        IConnectableObject[] targetObjects = btChannel.GetTargetObjects();

                        foreach (IConnectableObject targetObject in targetObjects)
                        {
                            bool isSignal = false;
                            // The target kind is found by interface name through reflection;
                            // ISignal is checked first, so an object that implements both
                            // interfaces is handled as a signal.
                            Type definedType = targetObject.GetType().GetInterface("ISignal");
                            if (definedType == null)
                            {
                                definedType = targetObject.GetType().GetInterface("IChannel");
                            }
                            else
                            {
                                isSignal = true;
                            }
                            // A target that implements neither ISignal nor IChannel stops the
                            // whole write with an exception, and connections already written for
                            // earlier targets remain.
                            if (definedType == null)
                            {
                                throw new Exception("Channel/Signal not supported");
                            }

                            if (isSignal)
                            {
                                IFunctionBlock fb = ((ISignal)targetObject).FBlock;
                                // The target signal's cycle time comes from the task that owns its
                                // block's POU, so the key uses the logic side's task rather than
                                // the hardware's cycle time.
                                cycleTime = ((ISignal)targetObject).FBlock.POU.Task.CycleTimeMs;
                                appID = GetAppID(cycleTime, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                FunctionBlock FBTypeBlock = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().Name);
                                // GetIEDInstanceNumber is keyed by
                                // "appID.typeName.instanceNumber"; when an entry exists its value
                                // replaces the block's own instance number in the key, otherwise
                                // the block's instance number is used.
                                if (dataHelperObject.GetIEDInstanceNumber.Contains(appID + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber))
                                {
                                    instID = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appID + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber].ToString());
                                }
                                else
                                {
                                    instID = fb.InstanceNumber;
                                }

                                // The signal's object OID is looked up by its type id among the
                                // block type's input signal descriptors; an unmatched type yields
                                // an empty string.
                                btSignalInfo = GetAttrbOidFromTypeData(FBTypeBlock, ((ISignal)targetObject).GetTypeDescriptor().TypeObjectId, Direction.Input);
                                funcOid = FBTypeBlock.FuncOID;
                                // The second dot-separated part of the signal OID is the line id;
                                // e.g. "S.7" gives 7, and an OID without a dot makes the index out
                                // of range.
                                int targetInstID = Convert.ToInt32(btSignalInfo.Split('.')[1]);

                                // Target object key without the line id, e.g. "B.G.5";
                                // WriteConnections receives the line id separately.
                                string btSignalCoolie = appID + "." + funcOid + "." + instID;
                                filterID = FBTypeBlock.FilterId;
                                filterIDTemp = "'" + appID + "." + funcOid + "." + instID + "." + filterID + "',";
                                if (filterID != "")
                                {
                                    if (!filterObjAttrOid.Contains(filterIDTemp))
                                        filterObjAttrOid = filterObjAttrOid + filterIDTemp;
                                }
                                // This four-part form, appID.funcOid.instID.lineId, is the shape
                                // BasicConnectionExist compares against.
                                string btSignal = appID + "." + funcOid + "." + instID + "." + targetInstID;
                                // A connection already described by basicConnections is skipped
                                // rather than written again.
                                if (!BasicConnectionExist(btSignal))
                                {
                                    appConfigFacade.WriteConnections(btSignalCoolie, targetInstID, btChannelInfo);
                                }
                            }
                            else
                            {
                                //IF both are chanels. ie one is BTChannel and other one is BIChannel 
                                string hardwareTypeChannelOID = string.Empty;
                                // The channel-to-channel case resolves the receiving module the
                                // same way as the source: cycle time from type data and slot as
                                // instance.
                                IHardwareModule hardwareModule = ((IChannel)targetObject).HWModule;
                                cycleTime = GetCycleTimeFromHwModule(hardwareModule);
                                appID = GetAppID(cycleTime, hardwareModule.SlotIdentifier, hardwareModule.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                HardwareModule hardwareModuleTypeBlock = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(hardwareModule.GetTypeDescriptor().Name);
                                instID = hardwareModule.SlotIdentifier;
                                btSignalInfo = GetAttrbOidFromTypeData(hardwareModule.GetTypeDescriptor().Name, ((IChannel)targetObject).GetTypeDescriptor().TypeObjectId, Direction.Input, true);
                                funByTypeGuid = dataHelperObject.LookUpFunOIds(hardwareModule.GetTypeDescriptor().Name);
                                // The filter id returned here is not appended to filterObjAttrOid;
                                // only the function OID is used on this path.
                                if (funByTypeGuid.Length > 1)
                                {
                                    funcOid = LookUpActualFunOIDAndFilterOid(funByTypeGuid, hardwareModule.GetTypeDescriptor().Name, ((IChannel)targetObject).GetTypeDescriptor().TypeObjectId.ToString(), out filterIDTemp);
                                }
                                else
                                {
                                    funcOid = funByTypeGuid[0];
                                }
                                // As for signals, the line id is the second part of the channel's
                                // attribute OID, so that OID must contain at least one dot.
                                int targetInstID = Convert.ToInt32(btSignalInfo.Split('.')[1]);
                                string btChannelCoolie = appID + "." + funcOid + "." + instID;
                                // Same duplicate check as for signals, so both target kinds share
                                // one key format.
                                string btSignal = appID + "." + funcOid + "." + instID + "." + targetInstID;
                                if (!BasicConnectionExist(btSignal))
                                {
                                    appConfigFacade.WriteConnections(btChannelCoolie, targetInstID, btChannelInfo);
                                }

                            }

                        }
                    }
                }

            }
        }

        /// <summary>
        /// Gets the signal or channel.
        /// </summary>
        /// <param name="blockName">Name of the block.</param>
        /// <param name="cycleTime">The cycle time.</param>
        /// <param name="instId">The inst id.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="attrOid">The attr oid.</param>
        /// <param name="emptyApp">The empty app.</param>
        /// <param name="nso">The nso.</param>
        /// <returns></returns>
        private object GetSignalOrChannel(string blockName, double cycleTime, int instId, Direction direction, string attrOid, IApplication emptyApp, IPCMNavigatorStructureObject nso, string funcOid)
        {
            string getAppID;
            object retValue = null;
            string sAttrOid = string.Empty;
            // Whether blockName names a function block type decides between searching the logic
            // side or the hardware side of the application.
            FunctionBlock fb = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(blockName);
            if (fb != null)
            {
                // Matching on task cycle time means a block with the right name and instance
                // number in a task with a different cycle time is not found.
                foreach (ITask task in emptyApp.Tasks)
                {
                    if (task.CycleTimeMs == cycleTime)
                    {
                        foreach (IProgramOrganizationalUnit pou in task.POUs)
                        {
                            foreach (IFunctionBlock fBlock in pou.FunctionBlocks)
                            {
                                // Block names and attribute OIDs are compared ignoring case, so
                                // "pdif" and "PDIF" both match.
                                if (fBlock.GetTypeDescriptor().Name.Equals(blockName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    if (fBlock.InstanceNumber == instId)
                                    {
                                        foreach (ISignal signal in fBlock.GetSignals(direction))
                                        {
                                            // Each signal of the matching block is mapped to its
                                            // attribute OID and compared with attrOid; the first
                                            // match returns immediately.
                                            sAttrOid = GetAttrbOidFromTypeData(fb, signal.GetTypeDescriptor().TypeObjectId, direction);
                                            if (sAttrOid.Equals(attrOid, StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                retValue = signal;
                                                return retValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Hardware modules are matched by type name and by slot, which plays the role of
                // instance number here.
                foreach (IHardwareModule hw in emptyApp.IED.Housing.HardwareModules)
                {
                    if (hw.GetTypeDescriptor().Name.Equals(blockName, StringComparison.InvariantCultureIgnoreCase) && hw.SlotIdentifier == instId)
                    {
                        foreach (IChannel channel in hw.GetChannels(direction))
                        {
                            sAttrOid = GetAttrbOidFromTypeData(blockName, channel.GetTypeDescriptor().TypeObjectId, direction, true);
                            // The function OID is checked as well because one module type can
                            // expose channels with the same attribute OID under different function
                            // OIDs.
                            string[] funByTypeGuid = dataHelperObject.LookUpFunOIds(hw.GetTypeDescriptor().Name);
                            string FuncOID;
                            if (funByTypeGuid.Length > 1)
                            {
                                FuncOID = LookUpActualFunOIDAndFilterOid(funByTypeGuid, hw.GetTypeDescriptor().Name, channel.GetTypeDescriptor().TypeObjectId.ToString(), out getAppID);
                            }
                            else
                            {
                                FuncOID = funByTypeGuid[0];
                            }
                            // Both the attribute OID and the function OID must match; the filter
                            // id produced on the lookup path is not used.
                            if (sAttrOid.Equals(attrOid, StringComparison.InvariantCultureIgnoreCase) && funcOid.Equals(FuncOID, StringComparison.InvariantCultureIgnoreCase))
                            {
                                retValue = channel;
                                return retValue;
                            }
                        }
                    }
                }
            }
            // Null means no matching block, signal or channel was found; callers must handle that
            // case.
            return retValue;
        }


        /// <summary>
        /// Creates the block.
        /// </summary>
        /// <param name="funcBlockName">Name of the FUNC block.</param>
        /// <param name="cycleTime">The cycle time.</param>
        /// <param name="instId">The inst id.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="attrOid">The attr oid.</param>
        /// <param name="emptyApp">The empty app.</param>
        /// <param name="task">The task.</param>
        /// <param name="nso">The nso.</param>
        /// <param name="pouName">Name of the pou.</param>
        /// <returns></returns>
        private object CreateBlock(string funcBlockName, double cycleTime, int instId, Direction direction, string attrOid, IApplication emptyApp, ITask task, IPCMNavigatorStructureObject nso, string pouName, string funcOid, int iedInstanceNo, String appID)
        {
            object retValue = null;
            bool instanceIdValid = true;
            IHardwareModule hw = null;
            string hwCoolie = string.Empty;
            string sAttrOid = string.Empty;
            string moduleCoolie = string.Empty;
            string channelCoolie = string.Empty;
            IProgramOrganizationalUnit newPOU = null;
            bool isPousAvail = false;
            int execOrderNo = 0;
            // The culture is read first because both error messages below are localised through
            // langSupport.
            cultureName = langSupport.GetCurrentCulture(nso);
            Guid typeBlock;
            IFunctionBlockType fBType = null;
            IHardwareModuleType funcTypeBlock = null;

            // A name that resolves to a function block type is created new; one that resolves to a
            // hardware type is only looked up; any other name throws.
            if (dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcBlockName) is FunctionBlock)
            {
                typeBlock = ((IFunctionBlockType)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcBlockName)).TypeObjectId;
                fBType = this.cds.GetCDSTypeSystem(nso).LookupFBTypeDescriptor(typeBlock);
            }
            else
            {
                if (dataHelperObject.LookUpHardwareBlockTypeFromTypeData(funcBlockName) is HardwareModule)
                {
                    fBType = null;
                }
                else
                {
                    throw new Exception("The FunctionBlock/HardwareModule is not supported.");
                }
            }

            // Hardware modules are never created here: the module must already sit in emptyApp in
            // slot instId, otherwise message 100519 is thrown with the name and slot, e.g.
            // "TYPE_3".
            if (fBType == null)
            {
                typeBlock = ((IHardwareModuleType)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(funcBlockName)).TypeObjectId;
                funcTypeBlock = cds.GetCDSTypeSystem(nso).LookupHwModTypeDescriptor(typeBlock);
                if (funcTypeBlock != null)
                {

                    // instanceIdValid starts true and turns false when a module of this type is
                    // found in slot instId, so true after the loop means the slot is empty.
                    foreach (IHardwareModule hwModule in emptyApp.IED.Housing.HardwareModules)
                    {
                        if (hwModule.GetTypeDescriptor().Name.Equals(funcTypeBlock.Name, StringComparison.InvariantCultureIgnoreCase) && hwModule.SlotIdentifier.ToString().Equals(instId.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            instanceIdValid = false;
                            hw = hwModule;
                            break;
                        }
                    }
                    if (instanceIdValid)
                    {
                        throw new Exception(langSupport.GetMessages("100519", cultureName) + " " + funcTypeBlock.Name + "_" + instId.ToString());
                    }
                    // Same channel matching as GetSignalOrChannel, except the first match breaks
                    // out of the loop instead of returning at once.
                    foreach (IChannel channel in hw.GetChannels(direction))
                    {
                        sAttrOid = GetAttrbOidFromTypeData(hw.GetTypeDescriptor().Name, channel.GetTypeDescriptor().TypeObjectId, direction, true);
                        string[] funByTypeGuid = dataHelperObject.LookUpFunOIds(hw.GetTypeDescriptor().Name);
                        string FuncOID;
                        string hwFilterId;
                        if (funByTypeGuid.Length > 1)
                        {
                            FuncOID = LookUpActualFunOIDAndFilterOid(funByTypeGuid, hw.GetTypeDescriptor().Name, channel.GetTypeDescriptor().TypeObjectId.ToString(), out hwFilterId);
                        }
                        else
                        {
                            FuncOID = funByTypeGuid[0];
                        }
                        if (sAttrOid.Equals(attrOid, StringComparison.InvariantCultureIgnoreCase) && FuncOID.Equals(funcOid, StringComparison.InvariantCultureIgnoreCase))
                        {
                            retValue = channel;
                            break;
                        }
                    }



                }
                else
                {
                    // Reached when the local type data knows the hardware type but the CDS type
                    // system returns no descriptor for its id; the failure is logged and then
                    // thrown.
                    Log.Write("CDS Typedata doesnot have the hardware blocktype: " + funcBlockName, SeverityLevel.Error, iedCaption);
                    throw new Exception(langSupport.GetMessages("100025", cultureName) + funcBlockName);
                }
            }
            else
            {
                // isPouCreate forces a fresh POU once and is then reset, so every later call
                // reuses an existing POU of that name in the task or creates one only when none
                // exists.
                if (!isPouCreate)
                {
                    isPousAvail = true;

                    foreach (IProgramOrganizationalUnit pou in task.POUs)
                    {
                        if (pou.Name.Equals(pouName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            newPOU = pou;
                            isPousAvail = false;
                            break;
                        }
                    }
                    if (isPousAvail)
                    {
                        newPOU = task.CreatePOU(pouName);
                    }


                }
                else
                {
                    newPOU = task.CreatePOU(pouName);
                    isPouCreate = false;
                }
                // The new block takes instId as its instance number; its execution order is
                // derived from the type, instance and cycle time.
                IFunctionBlock newFunctionBlock = newPOU.CreateFunctionBlock(fBType);
                newFunctionBlock.InstanceNumber = instId;
                newFunctionBlock.ExecutionOrder = GetExecutionOrder(fBType, instId, cycleTime);
                newFunctionBlock.Name = fBType.Name;
                IFBCreationRule[] creationRules = fBType.GetCreationRules();
                // Only creation rules with a fixed PID instance change the block's visibility, so
                // the last such instance decides the value.
                foreach (IFBCreationRule rule in creationRules)
                {
                    foreach (PIDFnInstance pidFn in rule.GetPIDInstanceList())
                    {
                        if (pidFn.FixedInstance)
                        {
                            // When the type's visibility is non-zero and bit 0 is set, the integer
                            // value of Headertreatment is subtracted; otherwise the type's
                            // visibility is copied unchanged.
                            int headerProMan = Convert.ToInt32(PCMDataVisibility.Headertreatment);
                            int visibilityValue = Convert.ToInt32(fBType.Visibility);
                            if (((int)fBType.Visibility) != 0)
                                if ((((int)fBType.Visibility) & 1) == 1)
                                {
                                    visibilityValue = Convert.ToInt32(fBType.Visibility);
                                    visibilityValue = visibilityValue - headerProMan;
                                }
                            newFunctionBlock.Visibility = (PCMDataVisibility)(visibilityValue);
                        }
                    }
                }
                // appID is recomputed from the actual task's cycle time and the new block, so the
                // value passed in by the caller is not used in the keys below.
                appID = GetAppID(task.CycleTimeMs, newFunctionBlock.InstanceNumber, newFunctionBlock.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                FunctionBlock functionBlockTypeObject = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(newFunctionBlock.GetTypeDescriptor().Name);

                moduleCoolie = appID + "." + functionBlockTypeObject.FuncOID + "." + newFunctionBlock.InstanceNumber;
                string attribProManaged;
                Direction tranDirection = Direction.Output;
                // Two passes over the new block's signals: the first covers outputs, the second
                // inputs, because tranDirection switches at the end of the first pass.
                for (int index = 0; index < 2; index++)
                {
                    foreach (ISignal signal in newFunctionBlock.GetSignals(tranDirection))
                    {
                        sAttrOid = GetAttrbOidFromTypeData(functionBlockTypeObject, signal.GetTypeDescriptor().TypeObjectId, tranDirection);
                        // The visibility lookup key includes the attribute OID, e.g. "A.F.5.X".
                        moduleCoolie = appID + "." + functionBlockTypeObject.FuncOID + "." + newFunctionBlock.InstanceNumber + "." + sAttrOid;
                        attribProManaged = "";
                        // visibleInfo is a set of rows; only the table of its first row is
                        // queried, and without rows each signal keeps its type's default
                        // visibility.
                        if (visibleInfo != null && visibleInfo.Length > 0)
                        {
                            // DataTable.Select filter on Oid and TypeIndex; when several rows
                            // match, the FlagBits of the first one set the signal's visibility.
                            DataRow[] visRowArray = visibleInfo[0].Table.Select("Oid='" + moduleCoolie + "'And TypeIndex =" + fBType.Type);
                            if (visRowArray.Length != 0)
                            {
                                attribProManaged = visRowArray[0]["FlagBits"].ToString();
                            }
                        }
                        if (!string.IsNullOrEmpty(attribProManaged))
                        {
                            signal.Visibility = (PCMDataVisibility)Convert.ToInt32(attribProManaged);
                        }
                        else
                        {
                            // Without a FlagBits override the signal inherits the visibility
                            // stored on its type descriptor.
                            signal.Visibility = signal.GetTypeDescriptor().Visibility;
                        }
                    }
                    tranDirection = Direction.Input;
                }

                // After visibility is set, the signal in the requested direction whose attribute
                // OID equals attrOid is returned, or null if none matches.
                foreach (ISignal signal in newFunctionBlock.GetSignals(direction))
                {
                    // This goes through the name-based overload, so the function block type is
                    // looked up again by its type name.
                    sAttrOid = GetAttrbOidFromTypeData(newFunctionBlock.GetTypeDescriptor().Name, signal.GetTypeDescriptor().TypeObjectId, direction, false);
                    if (sAttrOid.Equals(attrOid, StringComparison.InvariantCultureIgnoreCase))
                    {
                        retValue = signal;
                        break;
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Gets the attrb oid from type data.
        /// </summary>
        /// <param name="fnBlockName">Name of the fn block.</param>
        /// <param name="signalTypeGuid">The signal type unique id.</param>
        /// <param name="direction">The direction.</param>
        /// <returns></returns>
        private string GetAttrbOidFromTypeData(string fnBlockName, Guid signalTypeGuid, Direction direction, bool isHwModule)
        {
            string Oid = string.Empty;
            // isHwModule selects between function block signal descriptors and hardware channel
            // descriptors; both return the OID of the descriptor whose type id equals
            // signalTypeGuid.
            if (!isHwModule)
            {
                FunctionBlock functionBlockTypeObject = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fnBlockName);
                foreach (ISignalType signalTypeObject in functionBlockTypeObject.GetSignalTypeDescriptors(direction))
                {
                    DRAVEVIO.PCM.CP.TypeData.Classes.Signal signal = (DRAVEVIO.PCM.CP.TypeData.Classes.Signal)signalTypeObject;
                    if (((DRAVEVIO.PCM.CP.TypeData.AbstractClasses.CDSTypeDescriptor)signal).TypeObjectId.Equals(signalTypeGuid))
                    {
                        Oid = signal.SignalObjOid;
                        break;
                    }
                }
            }
            else
            {
                // Hardware channels are searched across all channel descriptors of the type; the
                // direction argument is not used on this path.
                HardwareModule hardwareModuleTypeObject = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(fnBlockName);
                foreach (IChannelType channelTypeObj in hardwareModuleTypeObject.ChannelTypeDescriptors)
                {
                    DRAVEVIO.PCM.CP.TypeData.Classes.Channel channel = (DRAVEVIO.PCM.CP.TypeData.Classes.Channel)channelTypeObj;
                    if (((DRAVEVIO.PCM.CP.TypeData.AbstractClasses.CDSTypeDescriptor)channel).TypeObjectId.Equals(signalTypeGuid))
                    {
                        Oid = channel.AttribOID;
                        break;
                    }
                }
            }
            // An empty string means no descriptor had that type id; callers then compare against
            // an empty OID or split it into one part.
            return Oid;
        }


        /// <summary>
        /// Gets the attrb oid from type data.
        /// </summary>
        /// <param name="fb">The function block type.</param>
        /// <param name="signalTypeGuid">The signal type unique id.</param>
        /// <param name="direction">The direction.</param>
        /// <returns></returns>
        protected string GetAttrbOidFromTypeData(FunctionBlock fb, Guid signalTypeGuid, Direction direction)
        {
            // Same search as the name-based overload but on an already resolved function block
            // type, which avoids a second type-data lookup.
            string Oid = string.Empty;
            foreach (ISignalType signalTypeObject in fb.GetSignalTypeDescriptors(direction))
            {
                DRAVEVIO.PCM.CP.TypeData.Classes.Signal signal = (DRAVEVIO.PCM.CP.TypeData.Classes.Signal)signalTypeObject;
                if (((DRAVEVIO.PCM.CP.TypeData.AbstractClasses.CDSTypeDescriptor)signal).TypeObjectId.Equals(signalTypeGuid))
                {
                    Oid = signal.SignalObjOid;
                    break;
                }
            }
            return Oid;
        }
        /// <summary>
        /// Looks up actual fun oid and filter oid.
        /// </summary>
        /// <param name="funOIDS">The fun OI ds.</param>
        /// <param name="hwName">Name of the hw.</param>
        /// <param name="channelTypeGuid">The channel type unique id.</param>
        /// <param name="hwFilterId">The hw filter id.</param>
        /// <returns></returns>
        private string LookUpActualFunOIDAndFilterOid(string[] funOIDS, string hwName, string channelTypeGuid, out string hwFilterId)
        {
            HardwareModule hwModule = null;
            String FunctionBlockOID = string.Empty;
            int isAvailable = 0;
            hwFilterId = string.Empty;
            // Channel-to-function mapping: a channel belongs to the associated function block type
            // that has a signal descriptor with the channel's type id.
            hwModule = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(hwName);
            foreach (FunctionBlock fblockType in hwModule.AssociatedFunctionBlocks)
            {
                foreach (DRAVEVIO.PCM.CP.TypeData.Classes.Signal signalType in fblockType.SignalTypeDescriptors)
                {
                    // Both ids are compared as strings produced by Guid.ToString, so the caller
                    // must pass a Guid formatted the same way.
                    string signalTypeGuid = Convert.ToString(((DRAVEVIO.PCM.CP.TypeData.AbstractClasses.CDSTypeDescriptor)signalType).TypeObjectId);
                    if (signalTypeGuid.Equals(channelTypeGuid))
                    {
                        FunctionBlockOID = fblockType.FuncOID;
                        hwFilterId = fblockType.FilterId;
                        isAvailable = 1;
                        break;
                    }
                }
                if (isAvailable == 1)
                {
                    break;
                }
            }
            // The first matching block supplies both the function OID and the filter id; with no
            // match both come back as empty strings.
            return FunctionBlockOID;
        }

        /// <summary>
        /// Gets the cycle time from hw module.
        /// </summary>
        /// <param name="hwModule">The hw module.</param>
        /// <returns></returns>
        private double GetCycleTimeFromHwModule(IHardwareModule hwModule)
        {
            double? cycleTime = null;
            IFBCreationRule[] creationRules = null;
            // The cycle time is taken from the hardware type's creation rules, not from any task
            // in the application.
            HardwareModule hardwareModuleTypeObject = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(hwModule.GetTypeDescriptor().Name);
            creationRules = hardwareModuleTypeObject.GetCreationRules();
            // A single creation rule applies to every slot; with several rules the one listing a
            // PID instance equal to the module's slot is used.
            if (creationRules.Length == 1)
            {
                cycleTime = creationRules[0].CycleTimeMs;
            }
            else
            {
                // The break leaves only the inner loop, so if several rules list the same slot the
                // last one visited sets the cycle time.
                foreach (IFBCreationRule rule in creationRules)
                {
                    foreach (PIDFnInstance pidFn in rule.GetPIDInstanceList())
                    {
                        if (pidFn.InstanceNumber == hwModule.SlotIdentifier)
                        {
                            cycleTime = rule.CycleTimeMs;
                            break;
                        }
                    }
                }
            }
            return Convert.ToDouble(cycleTime);
        }
        #endregion

        #region Delete methods
        /// <summary>
        /// Refreshes the IED.
        /// </summary>
        /// <param name="ds">The configured connection rows.</param>
        private void RefreshIED(DataRow[] ds)
        {
            string appID = string.Empty;
            string funOid = string.Empty;
            string fColumn2 = string.Empty;
            string fColumn3 = string.Empty;
            string instID = string.Empty;
            string attrOid = string.Empty;
            string signalAttrOid = string.Empty;
            string positionLinkedAppBayID = string.Empty;
            int iSignalID;
            string sObjOid;
            string smtConnCheck;
            // Each row is one stored connection, identified by its object OID and line id.
            foreach (DataRow dsConfigConnInfo in ds)
            {
                sObjOid = dsConfigConnInfo["ObjOid"].ToString();
                iSignalID = Convert.ToInt32(dsConfigConnInfo["LineId"]);
                // The check key has the same shape as in WriteConnectionsBtChannelAndSignal, e.g.
                // ObjOid "A.F.3" and LineId 7 give "A.F.3.7".
                smtConnCheck = sObjOid + "." + iSignalID;
                if (!BasicConnectionExist(smtConnCheck))
                {
                    // Only connections not covered by basicConnections are deleted, so basic
                    // connections survive the refresh.
                    appConfigFacade.DeleteConnections(sObjOid, iSignalID);
                }
            }
            // The caches are cleared only after every row is processed, and an exception part way
            // through the rows skips the clearing.
            appConfigFacade.ClearPOUInfo();
            appConfigFacade.ClearVisibilityInfo();
        }

        private bool BasicConnectionExist(string smtConnCheck)
        {
            string[] coolie;
            string btSignalCoolie = string.Empty;
            bool retValue = false;
            // Linear search over basicConnections that stops at the first match; an empty array
            // yields false.
            for (int index = 0; index < basicConnections.Length; index++)
            {
                coolie = basicConnections[index].TargetSignal.Split('.');
                // TargetSignal must have at least five dot-separated parts; the fourth is dropped,
                // e.g. "A.F.3.X.7" becomes "A.F.3.7".
                btSignalCoolie = coolie[0] + "." + coolie[1] + "." + coolie[2] + "." + coolie[4];
                // Both sides are upper-cased, so the comparison ignores case.
                if (btSignalCoolie.ToUpper().Equals(smtConnCheck.ToUpper()))
                {
                    retValue = true;
                    break;
                }
            }
            return retValue;
        }
        #endregion
    }
}
