/*
 * Copies worksheet layout and user-defined names between the PCM application model and the target
 * IED, using appConfigFacade for the IED side and dataHelperObject for type lookups and
 * instance-number remapping. Every object is addressed by a composite key,
 * "appId.FuncOID.instance", which user-defined names extend with ".attrOID". The write path and
 * the read path must build this key the same way, or rows read back will not match any object.
 * WriteWorkSheetInfo and ReadWorkSheetInfo handle sheets and the blocks on them. GetAllUDNFromPCM
 * builds the key-to-name map that the UDN write and compare methods use, while
 * ReadUserDefinedNamesFromTargetIED builds key-to-GUID maps and sets names read from the IED.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.TypeData.AbstractClasses;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        #region Private Members

        /// <summary>
        /// To Write Work Sheet Information To Target IED
        /// </summary>
        /// <param name="appl"></param>
        /// <returns></returns>
        private bool WriteWorkSheetInfo(IApplication appl)
        {
            bool returnFlag = false;
            int iedInstanceNumber;
            string iedKey = string.Empty;
            string fbkey = string.Empty;


            // To Delete worksheet Information 
            bool deleteStatus = appConfigFacade.DeleteWorksheetInfo();

            // DeleteWorksheetInfo is called before this loop, so the rows written here follow that
            // deletion. Each sheet then writes one info row followed by one object row per
            // function block on it.
            foreach (IWorksheet_v2 worksheet in appl.Worksheets)
            {
                // The sheet's WorksheetOrder is stored as its id. ReadWorkSheetInfo restores
                // WorksheetOrder from the WorksheetId column and recreates the sheet from the Name
                // column.
                appConfigFacade.WriteWorkSheetInfo(worksheet.WorksheetOrder, worksheet.ObjectId.ToString(), worksheet.Name);


                foreach (IFunctionBlock fb in worksheet.FunctionBlocks)
                {
                    // The appId is built from the block's task cycle time, its instance number and
                    // its type object id. ReadWorkSheetInfo and the UDN methods build it from the
                    // same three inputs, so the keys produced on each side can match.
                    iedKey = GetAppID(fb.POU.Task.CycleTimeMs, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, dataHelperObject);

                    //To get FuncOID
                    FunctionBlock functionblock = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().Name);

                    // The remap table is keyed by "appId.TypeName.InstanceNumber". When it holds
                    // an entry, that value replaces the PCM instance number in the key. Example:
                    // appId "X", type name "T" and instance 2 give the lookup key "X.T.2". If the
                    // table maps that to 5, fbkey becomes "X.<FuncOID>.5". Without an entry, fbkey
                    // becomes "X.<FuncOID>.2".
                    if (dataHelperObject.GetIEDInstanceNumber.Contains(iedKey + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber))
                    {
                        // The stored value is converted through its string form. A value that is
                        // not an integer string makes Convert.ToInt32 throw FormatException.
                        iedInstanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[iedKey + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber].ToString());
                    }
                    else
                    {
                        iedInstanceNumber = fb.InstanceNumber;
                    }

                    // This is the same format that ReadWorkSheetInfo compares against each row's
                    // ObjOid column. The middle segment is the type's FuncOID, not the type name
                    // used in the remap lookup.
                    fbkey = iedKey + "." + functionblock.FuncOID + "." + iedInstanceNumber;
                    // functionblock.Type is stored with the key. The read side requires it to
                    // match the TypeIndex column before it reconnects a block.
                    appConfigFacade.WriteWorkSheetObject(worksheet.WorksheetOrder, fbkey, functionblock.Type);
                }
            }
            return returnFlag;
        }
        /// <summary>
        /// To Read Work Sheet Information From Target IED
        /// </summary>
        /// <param name="appl"></param>
        /// <returns></returns>
        private bool ReadWorkSheetInfo(IApplication appl, IPCMNavigatorStructureObject nso)
        {
            bool returnFlag = false;
            DataRow[] wsdRows = null;
            DataRow[] wsRows = null;
            int iedInstanceNumber;
            string appId = string.Empty;
            string objOid = string.Empty;
            IFunctionBlock matchedfb = null;
            IWorksheet_v2 workSheet2 = null;
            IConnectableObject connectable = null;

            // To Read workSheet Info
            wsdRows = appConfigFacade.ReadWorkSheetInfo();

            // To Read WorkSheetObject Info
            wsRows = appConfigFacade.ReadWorkSheetObject();

            bool isBasicSheetPresent = false;
            bool isDefaultSheetExists = false;
            bool defaultWSConnect = false;

            // All matching below works against this single array of the application's blocks,
            // taken from the root IED for this navigator object.
            IFunctionBlock[] fbs = cds.GetRootIEDObject(nso).GetFunctions(appl);
            bool isDefaultSheetPassDone = false;
            // Only the sheet at index 0 is removed before the sheets read from the IED are
            // created. Any other existing sheets are left in place.
            appl.RemoveWorksheet(appl.Worksheets[0]);

            // This pre-scan checks every info row first. The default flag must be known before any
            // sheet is created in the loop below.
            foreach (DataRow drWsRows in wsdRows)
            {
                // A row whose first column reads "0" marks that a default sheet was stored.
                if (drWsRows[0].ToString().Equals("0")) // Default Sheet Exists
                {
                    isDefaultSheetExists = true; // Set Flag to True
                }
            }

            foreach (DataRow drWsd in wsdRows)
            {
                // Sheets are created in the order the rows were read. Each sheet's order comes
                // from the WorksheetId column, not from its position.
                workSheet2 = (IWorksheet_v2)appl.CreateWorksheet(drWsd["Name"].ToString());
                workSheet2.WorksheetOrder = Convert.ToInt32(drWsd["WorksheetId"].ToString());

                // IsDefault is set here only when a "0" row was found. Otherwise a default may
                // still be chosen later from the blocks that get matched.
                if (isDefaultSheetExists)
                {
                    if (workSheet2.WorksheetOrder == 0)
                    {
                        workSheet2.IsDefault = true;
                    }
                }

                // The cast gives null for a sheet that is not an IConnectableObject. The
                // row-matching test below checks for that null before connecting.
                connectable = workSheet2 as IConnectableObject;
                // Row selection goes through the table of the first object row; when no worksheet
                // object row was read, the sheet gets no rows.
                DataRow[] dataRows = wsRows.Length > 0 ? wsRows[0].Table.Select("WorksheetId = " + workSheet2.WorksheetOrder.ToString()) : new DataRow[0];

                // A sheet without rows still gets one pass, so the default sheet receives its fixed functions.
                foreach (DataRow dr in (dataRows.Length > 0 ? dataRows : new DataRow[] { null }))
                {
                    // Every block in fbs is tested against the current row. The break after a
                    // match means one object row connects at most one block.
                    foreach (IFunctionBlock fbInApp in fbs)
                    {
                        if (workSheet2.WorksheetOrder == 0)
                        {
                            // isDefaultSheetPassDone becomes true after the first object row is processed, so
                            // this block that connects fixed system functions to sheet 0 runs at
                            // most once per read, even if sheet 0 has many object rows.
                            if (!isDefaultSheetPassDone)
                            {
                                // This scans all of fbs, independent of the fbInApp that triggered
                                // the pass. It collects the fixed instances of system functions
                                // for the default sheet.
                                foreach (IFunctionBlock fbdefault in fbs)
                                {
                                    foreach (IFBCreationRule creationRule in fbdefault.GetTypeDescriptor().GetCreationRules())
                                    {
                                        foreach (PIDFnInstance pIDFnInstance in creationRule.GetPIDInstanceList())
                                        {
                                            // A block qualifies when the creation rule lists it as
                                            // a fixed instance, its type is a system function, and
                                            // its Visibility lacks the vExternal bit.
                                            if (pIDFnInstance.FixedInstance && fbdefault.GetTypeDescriptor().IsSystemFunction && !((eCDSObjectVisibility.vExternal) == (fbdefault.GetTypeDescriptor().Visibility & eCDSObjectVisibility.vExternal)))
                                            {
                                                // The key is built exactly as in WriteWorkSheetInfo,
                                                // so it can be compared with the stored ObjOid
                                                // values of sheet 0.
                                                appId = GetAppID(fbdefault.POU.Task.CycleTimeMs, fbdefault.InstanceNumber, fbdefault.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                                FunctionBlock functionblock = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fbdefault.GetTypeDescriptor().Name);

                                                if (dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + fbdefault.GetTypeDescriptor().Name + "." + fbdefault.InstanceNumber))
                                                {
                                                    iedInstanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + fbdefault.GetTypeDescriptor().Name + "." + fbdefault.InstanceNumber].ToString());
                                                }
                                                else
                                                {
                                                    iedInstanceNumber = fbdefault.InstanceNumber;
                                                }

                                                objOid = (appId + "." + functionblock.FuncOID + "." + (iedInstanceNumber));
                                                defaultWSConnect = false;

                                                // If any row of sheet 0 already names this block, it
                                                // is skipped here, because the normal row match
                                                // below will connect it. When sheet 0 had no rows,
                                                // dataRows is empty, this stays false, and the block
                                                // is connected here.
                                                foreach (DataRow dr1 in dataRows)
                                                {
                                                    if (dr1["ObjOid"].ToString().Equals(objOid, StringComparison.InvariantCultureIgnoreCase))
                                                    {
                                                        defaultWSConnect = true;
                                                        break;
                                                    }
                                                }
                                                if (!defaultWSConnect)
                                                {
                                                    matchedfb = fbdefault;
                                                    IConnectableObject function = matchedfb as IConnectableObject;
                                                    // Connects the block to sheet 0 directly, without
                                                    // requiring a stored row for it.
                                                    connectable.Connect(function);
                                                    Log.Write("The FB " + fbdefault.Name + " is associated with the worksheet " + workSheet2.Name, SeverityLevel.Info, iedCaption);

                                                    ///// To Update New PoU
                                                    foreach (ITask task in appl.Tasks)
                                                    {
                                                        // The block moves into the first POU of each task
                                                        // whose cycle time equals its current task's cycle
                                                        // time.
                                                        if (task.CycleTimeMs == fbdefault.POU.Task.CycleTimeMs)
                                                        {
                                                            fbdefault.Move(task.POUs[0]);
                                                        }
                                                    }
                                                    // Marks the pass as done as soon as at least one
                                                    // fixed block has been connected.
                                                    isDefaultSheetPassDone = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Set here as well, so the default-sheet pass is skipped for every later
                            // row of the default sheet whether or not any block qualified.
                            isDefaultSheetPassDone = true;
                        }

                        // The key is rebuilt for each pair of row and block, with the same
                        // remapping as the write side.
                        appId = GetAppID(fbInApp.POU.Task.CycleTimeMs, fbInApp.InstanceNumber, fbInApp.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                        FunctionBlock fb = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fbInApp.GetTypeDescriptor().Name);

                        if (dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + fbInApp.GetTypeDescriptor().Name + "." + fbInApp.InstanceNumber))
                        {
                            iedInstanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + fbInApp.GetTypeDescriptor().Name + "." + fbInApp.InstanceNumber].ToString());
                        }
                        else
                        {
                            iedInstanceNumber = fbInApp.InstanceNumber;
                        }

                        objOid = (appId + "." + fb.FuncOID + "." + (iedInstanceNumber));

                        // dr is null only on the placeholder pass for a sheet without rows, so
                        // nothing matches there. A match needs both ObjOid and TypeIndex to agree,
                        // ignoring case. TypeIndex is compared with the string form of the type's
                        // Type.
                        if (connectable != null && dr != null &&
                            dr["ObjOid"].ToString().Equals(objOid, StringComparison.InvariantCultureIgnoreCase) &&
                            dr["TypeIndex"].ToString().Equals(fb.Type.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            matchedfb = fbInApp;
                            IConnectableObject function = matchedfb as IConnectableObject;
                            connectable.Connect(function);

                            // When no "0" row was stored, the first sheet that gets a non-external
                            // system function is promoted to default and renumbered to 0.
                            // isBasicSheetPresent stops any later sheet from being promoted too.
                            if (!isDefaultSheetExists)
                            {
                                if (!isBasicSheetPresent)
                                {
                                    if (fbInApp.GetTypeDescriptor().IsSystemFunction)
                                    {
                                        if (!((eCDSObjectVisibility.vExternal) == (fbInApp.GetTypeDescriptor().Visibility & eCDSObjectVisibility.vExternal)))
                                        {
                                            workSheet2.IsDefault = true;
                                            workSheet2.WorksheetOrder = 0;
                                            isBasicSheetPresent = true;
                                        }
                                    }
                                }
                            }
                            // Stops scanning blocks for this row once one has been connected.
                            break;
                        }
                    }
                }
            }
            return returnFlag;
        }
        /// <summary>
        /// GetAllUDNFromPCM
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="currentCDS"></param>
        /// <param name="currentIIED"></param>
        private Dictionary<string, string> GetAllUDNFromPCM(IPCMNavigatorStructureObject nso, IPCMConfigurationDataServer currentCDS, IIED currentIIED)
        {
            string appId = string.Empty;
            string funcOid = string.Empty;
            string hwOid = string.Empty;
            string udnAttrOid = string.Empty;
            string attOId = string.Empty;
            string udnName = string.Empty;
            // Maps "appId.funcOid.hwOid.udnAttrOid" to the name currently held in PCM. When two
            // objects produce the same key, the first one added is kept.
            Dictionary<string, string> udnDict = new Dictionary<string, string>();


            #region Get UDN For Hardware

            //get all hwModules
            if (currentIIED.Housing != null)
            {
                HardwareModule hwType = null;
                // Input channels of each hardware module are collected. Their name attribute comes
                // from the module's type data, not from the channel itself.
                foreach (IHardwareModule hwModule in currentIIED.Housing.HardwareModules)
                {
                    //To call th native method of LookUpHardwareBlockTypeFromTypeData and get the ICDSTypeDescriptor object.
                    hwType = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(hwModule.GetTypeDescriptor().Name);

                    // For hardware, the slot identifier takes the place of the instance number.
                    // The cycle time is derived from the module by GetCycleTimeFromHwModule.
                    appId = GetAppID(GetCycleTimeFromHwModule(hwModule), hwModule.SlotIdentifier, hwModule.GetTypeDescriptor().TypeObjectId, dataHelperObject);

                    if (hwModule.GetTypeDescriptor().IsNameEditable)
                    {
                    }
                    // Only input channels with editable names produce entries.
                    foreach (IChannel channel in hwModule.GetChannels(Direction.Input))
                    {
                        if (channel.GetTypeDescriptor().IsNameEditable)
                        {
                            // The channel's type descriptor is found by matching TypeObjectId. The
                            // search stops at the first match.
                            foreach (IChannelType chTypeDescriptor in hwType.ChannelTypeDescriptors)
                            {
                                Channel channelType = (Channel)chTypeDescriptor;
                                if (channelType.TypeObjectId == channel.GetTypeDescriptor().TypeObjectId)
                                {
                                    funcOid = channelType.AssociatedFuncOID;
                                    udnAttrOid = channelType.UserDefinedNameAttrOID;
                                    // The slot identifier becomes the third key segment. Example:
                                    // appId "X", AssociatedFuncOID "F", slot 3 and attribute OID
                                    // "U" give the key "X.F.3.U".
                                    hwOid = hwModule.SlotIdentifier.ToString();
                                    udnName = channel.Name;
                                    attOId = appId + "." + funcOid + "." + hwOid + "." + udnAttrOid;

                                    if (!udnDict.ContainsKey(attOId))
                                    {
                                        udnDict.Add(attOId, udnName);
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            #region fb udn


            FunctionBlock fbType = null;
            IUserDefinedNameType defaultUDN = null;
            // Walks every application, task and POU of the IED. The appId uses the cycle time of
            // the enclosing task.
            foreach (IApplication app in currentIIED.Applications)
            {
                foreach (ITask task in app.Tasks)
                {
                    foreach (IProgramOrganizationalUnit pou in task.POUs)
                    {
                        foreach (IFunctionBlock fb in pou.FunctionBlocks)
                        {
                            appId = GetAppID(task.CycleTimeMs, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                            fbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().Name);
                            funcOid = fbType.FuncOID;
                            // Uses the same instance remap as the worksheet methods, but keeps the
                            // value as a string without converting it.
                            if (dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber))
                            {
                                hwOid = dataHelperObject.GetIEDInstanceNumber[appId + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber].ToString();
                            }
                            else
                            {
                                hwOid = fb.InstanceNumber.ToString();
                            }
                            // A block with an editable name gets a key ending in its type's
                            // FNUserDefinedNameOID. Its input signals share the same prefix but
                            // end in their own attribute OID.
                            if (fb.GetTypeDescriptor().IsNameEditable)
                            {
                                udnAttrOid = fbType.FNUserDefinedNameOID;
                                udnName = fb.Name;
                                attOId = appId + "." + funcOid + "." + hwOid + "." + udnAttrOid;

                                if (!udnDict.ContainsKey(attOId))
                                {
                                    udnDict.Add(attOId, udnName);
                                }
                            }
                            foreach (ISignal signal in fb.GetSignals(Direction.Input))
                            {
                                if (signal.GetTypeDescriptor().IsNameEditable)
                                {
                                    // The signal's descriptor must be an ISignalType_v2. Its
                                    // UserDefinedNameRef selects the name type that supplies the
                                    // attribute OID, and any other descriptor type makes the cast
                                    // throw InvalidCastException.
                                    defaultUDN = (IUserDefinedNameType)currentCDS.GetCDSTypeSystem(nso).LookupUserDefinedNameTypeDescriptor(((ISignalType_v2)signal.GetTypeDescriptor()).UserDefinedNameRef);
                                    udnAttrOid = defaultUDN.AttribOID;
                                    udnName = signal.Name;
                                    attOId = appId + "." + funcOid + "." + hwOid + "." + udnAttrOid;

                                    if (!udnDict.ContainsKey(attOId))
                                    {
                                        udnDict.Add(attOId, udnName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            return udnDict;
        }
        /// <summary>
        /// WriteUserDefinedNamesToTargetIED
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="currentCDS"></param>
        /// <param name="currentIIED"></param>
        private void WriteUserDefinedNamesToTargetIED(IPCMNavigatorStructureObject nso, IPCMConfigurationDataServer currentCDS, IIED currentIIED)
        {
            string udnName = string.Empty;

            Dictionary<string, string> udnDict = new Dictionary<string, string>();

            // Gets the full key-to-name map from the PCM model, built from hardware channels and
            // function blocks.
            udnDict = GetAllUDNFromPCM(nso, currentCDS, currentIIED);

            foreach (KeyValuePair<string, string> udnKvp in udnDict)
            {
                udnName = string.Empty;

                udnName = udnKvp.Value;

                // Each name is written on its own. A failed write creates a PCMToolMessage with
                // Category.Error, and the loop continues with the remaining keys.
                if (!appConfigFacade.SetUserDefinedName(udnKvp.Key, udnName))
                {
                    new PCMToolMessage("Unable to Write User Defined Name for ObjAttrOid : " + udnKvp.Key, Category.Error, "", this.iedCaption);
                }
            }
        }
        /// <summary>
        /// CompareUDNBetweenIEDAndPCM
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="currentCDS"></param>
        /// <param name="currentIIED"></param>
        private bool CompareUDNBetweenIEDAndPCM(IPCMNavigatorStructureObject nso, IPCMConfigurationDataServer currentCDS, IIED currentIIED)
        {

            string udnNameFromIED = string.Empty;
            Dictionary<string, string> udnDictonaryFromPCM = new Dictionary<string, string>();

            // Builds the PCM side of the comparison with the same key construction used for
            // writing.
            udnDictonaryFromPCM = GetAllUDNFromPCM(nso, currentCDS, currentIIED);

            foreach (KeyValuePair<string, string> udnKvp in udnDictonaryFromPCM)
            {
                udnNameFromIED = string.Empty;
                // Each key is read separately from the IED through GetUDNFromIED.
                udnNameFromIED = appConfigFacade.GetUDNFromIED(udnKvp.Key);

                // The comparison is ordinal and case-sensitive. It returns true at the first
                // difference, and false when all names agree or there are no keys at all.
                if (!udnNameFromIED.Equals(udnKvp.Value.ToString())) // Comparing UDN IED and UDN PCM
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// ReadUserDefinedNamesFromTargetIED
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="currentCDS"></param>
        /// <param name="emptyApplication"></param>
        private void ReadUserDefinedNamesFromTargetIED(IPCMNavigatorStructureObject nso, IPCMConfigurationDataServer currentCDS, IApplication emptyApplication)
        {
            IIED currentIIED = null;

            List<Guid> guidValueList = null;
            string appId = string.Empty;
            string funcOid = string.Empty;

            // Stores the caption in the shared iedCaption field, which the error messages below
            // use.
            iedCaption = nso.Caption;

            string hwOid = string.Empty;
            string udnAttrOid = string.Empty;
            string attOId = string.Empty;

            // Hardware channels and block input signals go into a map from each key to a list of
            // GUIDs, so one stored name can rename several objects. Block names use a map from
            // each key to a single GUID, and the first block with a given key is kept.
            Dictionary<string, List<Guid>> udnHwDictonary = new Dictionary<string, List<Guid>>();
            Dictionary<string, Guid> udnFbDictonary = new Dictionary<string, Guid>();

            // The hardware part walks the root IED's housing. The block part below walks only
            // emptyApplication.
            currentIIED = currentCDS.GetRootIEDObject(nso);

            #region Get UDN For Hardware

            //get all hwModules
            if (currentIIED.Housing != null)
            {
                HardwareModule hwType = null;
                foreach (IHardwareModule hwModule in currentIIED.Housing.HardwareModules)
                {
                    //To call th native method of LookUpHardwareBlockTypeFromTypeData and get the ICDSTypeDescriptor object.
                    hwType = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(hwModule.GetTypeDescriptor().Name);

                    appId = GetAppID(GetCycleTimeFromHwModule(hwModule), hwModule.SlotIdentifier, hwModule.GetTypeDescriptor().TypeObjectId, dataHelperObject);

                    if (hwModule.GetTypeDescriptor().IsNameEditable)
                    {
                    }
                    foreach (IChannel channel in hwModule.GetChannels(Direction.Input))
                    {
                        if (channel.GetTypeDescriptor().IsNameEditable)
                        {
                            foreach (IChannelType chTypeDescriptor in hwType.ChannelTypeDescriptors)
                            {
                                Channel channelType = (Channel)chTypeDescriptor;
                                if (channelType.TypeObjectId == channel.GetTypeDescriptor().TypeObjectId)
                                {
                                    funcOid = channelType.AssociatedFuncOID;
                                    udnAttrOid = channelType.UserDefinedNameAttrOID;
                                    hwOid = hwModule.SlotIdentifier.ToString();

                                    attOId = appId + "." + funcOid + "." + hwOid + "." + udnAttrOid;

                                    if (!udnHwDictonary.ContainsKey(attOId))
                                    {
                                        guidValueList = new List<Guid>();
                                        guidValueList.Add(channel.ObjectId);
                                        udnHwDictonary.Add(attOId, guidValueList);
                                    }
                                    else
                                    {
                                        // A repeated key adds this channel to the existing list,
                                        // so it later receives the same name.
                                        udnHwDictonary[attOId].Add(channel.ObjectId);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region fb udn

            FunctionBlock fbType = null;
            IUserDefinedNameType defaultUDN = null;
            // Unlike GetAllUDNFromPCM, only the passed application's tasks are scanned.
            foreach (ITask task in emptyApplication.Tasks)
            {
                foreach (IProgramOrganizationalUnit pou in task.POUs)
                {
                    foreach (IFunctionBlock fb in pou.FunctionBlocks)
                    {
                        // The key is built exactly as in GetAllUDNFromPCM, so names written from
                        // PCM are found again here.
                        appId = GetAppID(task.CycleTimeMs, fb.InstanceNumber, fb.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                        fbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.GetTypeDescriptor().Name);
                        funcOid = fbType.FuncOID;
                        if (dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber))
                        {
                            hwOid = dataHelperObject.GetIEDInstanceNumber[appId + "." + fb.GetTypeDescriptor().Name + "." + fb.InstanceNumber].ToString();
                        }
                        else
                        {
                            hwOid = fb.InstanceNumber.ToString();
                        }
                        if (fb.GetTypeDescriptor().IsNameEditable)
                        {
                            udnAttrOid = fbType.FNUserDefinedNameOID;
                            attOId = appId + "." + funcOid + "." + hwOid + "." + udnAttrOid;

                            if (!udnFbDictonary.ContainsKey(attOId))
                            {
                                udnFbDictonary.Add(attOId, fb.ObjectId);
                            }
                        }
                        foreach (ISignal signal in fb.GetSignals(Direction.Input))
                        {
                            if (signal.GetTypeDescriptor().IsNameEditable)
                            {
                                defaultUDN = (IUserDefinedNameType)currentCDS.GetCDSTypeSystem(nso).LookupUserDefinedNameTypeDescriptor(((ISignalType_v2)signal.GetTypeDescriptor()).UserDefinedNameRef);
                                udnAttrOid = defaultUDN.AttribOID;
                                attOId = appId + "." + funcOid + "." + hwOid + "." + udnAttrOid;

                                // Signal GUIDs share the list map with channel GUIDs. The apply
                                // loop below tells them apart by their runtime type.
                                if (!udnHwDictonary.ContainsKey(attOId))
                                {
                                    guidValueList = new List<Guid>();
                                    guidValueList.Add(signal.ObjectId);
                                    udnHwDictonary.Add(attOId, guidValueList);
                                }
                                else
                                {
                                    udnHwDictonary[attOId].Add(signal.ObjectId);
                                }
                            }
                        }
                    }
                }
            }
            #endregion


            ICDSObject cdsObj = null;

            string udnName = null;

            IFunctionBlock fb2 = null;
            IHardwareModule hm = null;
            ISignal signal2 = null;
            IChannel channel2 = null;

            foreach (KeyValuePair<string, Guid> kvp in udnFbDictonary)
            {
                cdsObj = null;
                fb2 = null;
                hm = null;

                udnName = null;

                // GetUserDefinedName returning null is treated as a failed read. The key is then
                // reported, and no object is renamed.
                udnName = appConfigFacade.GetUserDefinedName(kvp.Key);

                if (udnName == null)
                {
                    new PCMToolMessage("Unable to Read User Defined Name for ObjAttrOid : " + kvp.Key, Category.Error, "", this.iedCaption);
                }
                else
                {
                    // The GUID is resolved through the CDS. The name is applied to a function
                    // block if it is one, otherwise to a hardware module, and otherwise an error
                    // message is created.
                    cdsObj = currentCDS.LookupCDSObject(nso, kvp.Value);

                    fb2 = cdsObj as IFunctionBlock;
                    if (fb2 != null)
                    {
                        fb2.Name = udnName;
                    }
                    else
                    {
                        hm = cdsObj as IHardwareModule;
                        if (hm != null)
                        {
                            hm.Name = udnName;
                        }
                        else
                        {
                            new PCMToolMessage("Unable to get IFunctionBlock/IHardwareModule Object from CDS for GUID : " + kvp.Value.ToString(), Category.Error, "", this.iedCaption);
                        }
                    }
                }
            }

            signal2 = null;
            channel2 = null;

            udnName = null;

            // Every GUID listed under a key gets the same name, which is read once for that key.
            foreach (KeyValuePair<string, List<Guid>> kvp in udnHwDictonary)
            {
                udnName = null;

                udnName = appConfigFacade.GetUserDefinedName(kvp.Key);

                if (udnName == null)
                {
                    new PCMToolMessage("Unable to Read User Defined Name for ObjAttrOid : " + kvp.Key, Category.Error, "", this.iedCaption);
                }
                else
                {
                    // The list is copied with ToArray before the loop, and each GUID is resolved
                    // and renamed in turn.
                    foreach (Guid itemGuid in kvp.Value.ToArray())
                    {
                        cdsObj = null;
                        signal2 = null;
                        channel2 = null;

                        cdsObj = currentCDS.LookupCDSObject(nso, itemGuid);

                        // A signal is tried first and a channel second. A GUID that resolves to
                        // neither is reported with its value.
                        signal2 = cdsObj as ISignal;
                        if (signal2 != null)
                        {
                            signal2.Name = udnName;
                        }
                        else
                        {
                            channel2 = cdsObj as IChannel;
                            if (channel2 != null)
                            {
                                channel2.Name = udnName;
                            }
                            else
                            {
                                new PCMToolMessage("Unable to get ISignal/IChannel Object from CDS for GUID : " + itemGuid.ToString(), Category.Error, "", this.iedCaption);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
