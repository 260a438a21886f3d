/*
 * Walks every task, program unit and function block of an application and writes its settings
 * through the configuration facade: visibility overrides for blocks and signals, program-unit
 * category rows, and one connection row per input wired to another block's output or to a hardware
 * channel. Object addresses take the form appId.funcOID.instance, where appId comes from GetAppID
 * and the instance number is remapped through dataHelperObject.GetIEDInstanceNumber when a mapping
 * exists. When newfilterInfo has entries, each block whose type is known must be listed there, or
 * the walk stops with an exception. Filter addresses met along the way are appended to the shared
 * filterObjAttrOid string. A per-block flag, set by the connection checks on inputs and outputs,
 * decides the final program-unit row.
 */
using System;
using System.Linq;
using System.IO;

using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Utilities.Helper;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;

using DRAVEVIO.PCM.CP.TypeData.Classes;

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        /// <summary>
        /// Processes blocks in task, unit and block order, so facade writes follow that order. An
        /// exception from the filter check leaves every earlier write in place and skips all
        /// remaining blocks.
        /// </summary>
        private void WriteConnections(string iedDescFilePath, IApplication appl, IPCMNavigatorStructureObject nso)
        {
            double cycleTime;
            string appId;
            string funcOID;
            int IEDInstNumber;
            string outputAttrOId;
            string inputInstanceInputAr;
            Type connectedObjInterface;
            IConnectableObject[] targetConnectedObjs;
            FunctionBlock FbType;
            string inputAttrOID;
            int ipInstanceNumber;
            string nso_OID;
            string[] funcOIDArray;
            IFunctionBlock funcBlck;
            string filterOID;
            // Holds one quoted filter address with a trailing comma, such as 'A.F.3.X', ready to
            // append to filterObjAttrOid.
            string targetConnectedObjsInfo = string.Empty;
            string targetConnectedObjsAttrOid;
            string fixedInstanceVisibilityInfo;
            // Set true once any input or output of the current block is found wired to a signal or
            // channel. It is reset for each block and read at the end to choose the unit row.
            bool IsVisibleObjConnected = false;
            // Program-unit category code for the current block. It is 1 for blocks in the marked
            // unit and is changed to 3 or 2 at the end when no visible connection was found.
            int fixedPOUFBCount;
            bool isFBFixed = false;
            foreach (ITask task in appl.Tasks)
            {
                foreach (IProgramOrganizationalUnit unit in task.POUs)
                {
                    fixedPOUFBCount = 0;
                    foreach (IFunctionBlock funcBlk in unit.FunctionBlocks)
                    {
                        // Also reset for each block, so a code of 3 or 2 left by the previous
                        // block never carries over.
                        fixedPOUFBCount = 0;
                        // Blocks of the unit whose name matches this identifier (compared without
                        // case) get code 1, and a unit row is written for them before their
                        // signals are processed.
                        if (unit.Name.Equals("21aa82fc-e737-4e55-9221-b3abbd8f3659", StringComparison.InvariantCultureIgnoreCase))
                        { fixedPOUFBCount = 1; }
                        IsVisibleObjConnected = false;
                        // Fixed instances always get their visibility written; other blocks get it
                        // only when it differs from their type's default, as checked below.
                        isFBFixed = IsFixedInstance(funcBlk);
                        // The appId and type set here are used for the block's own rows. Later
                        // lines reassign them from connected blocks or hardware modules.
                        appId = GetAppID(task.CycleTimeMs, funcBlk.InstanceNumber, funcBlk.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                        FbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcBlk.GetTypeDescriptor().Name);
                        if (isFBFixed)
                        {
                            // The key is appId.TypeName.InstanceNumber. For example, "A.TypeX.5"
                            // mapped to 7 gives IED number 7, while an unmapped key keeps the
                            // block's own 5. The same lookup is repeated wherever an IED number is
                            // needed.
                            if (!dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber))
                                IEDInstNumber = funcBlk.InstanceNumber;
                            else
                                IEDInstNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber].ToString());
                            // The block address uses the type's FuncOID, not its name, together
                            // with the IED number: appId "A", FuncOID "F" and IED 7 give "A.F.7".
                            fixedInstanceVisibilityInfo = appId + "." + FbType.FuncOID + "." + IEDInstNumber;
                            appConfigFacade.WriteVisibility(fixedInstanceVisibilityInfo, Convert.ToInt32(funcBlk.Visibility), FbType.Type);
                        }
                        else
                        {
                            // The override is written only when the instance's visibility differs
                            // from its type descriptor's, so blocks left at the default produce no
                            // row.
                            if (funcBlk.Visibility != funcBlk.GetTypeDescriptor().Visibility)
                            {
                                if (!dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber))
                                    IEDInstNumber = funcBlk.InstanceNumber;
                                else
                                    IEDInstNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber].ToString());
                                fixedInstanceVisibilityInfo = appId + "." + FbType.FuncOID + "." + IEDInstNumber;
                                appConfigFacade.WriteVisibility(fixedInstanceVisibilityInfo, Convert.ToInt32(funcBlk.Visibility), FbType.Type);
                            }
                        }
                        int instanceNumber;
                        // Same remapping as above. The instanceOID built from it addresses the
                        // block in the unit rows written here and at the end.
                        if (!dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber))
                        {
                            instanceNumber = funcBlk.InstanceNumber;
                        }
                        else
                        {
                            instanceNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber].ToString());
                        }
                        // IED instance number along with cycle time  as  app Id is added  because  same fixed instance will be displayed in the App id category in IEC

                        string instanceOID = appId + "." + FbType.FuncOID + "." + instanceNumber;

                        if (fixedPOUFBCount == 1)
                        {
                            // Code 1 is written now and may be raised to 3 through UpdatePOUInfo
                            // at the end of this block, so this write must come first.
                            appConfigFacade.WritePOUInfo(appId, fixedPOUFBCount, instanceOID, FbType.Type);
                        }
                        #region To check whether FB Type id available in IED description file
                        //......................To check whether FB Type id available in IED description file ....................
                        if (newfilterInfo.Count > 0)
                        {
                            // The filter check runs only when newfilterInfo has entries; with an
                            // empty dictionary every block passes.
                            appId = GetAppID(task.CycleTimeMs, funcBlk.InstanceNumber, funcBlk.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                            if (!dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber))
                                IEDInstNumber = funcBlk.InstanceNumber;
                            else
                                IEDInstNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber].ToString());
                            string FuncBlockType = funcBlk.GetTypeDescriptor().Name;
                            bool IEDInstNumberProsent = true;
                            // A type missing from typeIdFBnameDict only logs a warning and passes.
                            // A known type needs an entry keyed appId + "*" + its mapped name, and
                            // that entry must contain the IED number as text.
                            if (typeIdFBnameDict.ContainsKey(FuncBlockType))
                            {
                                if (newfilterInfo.ContainsKey(appId.Trim()+"*"+typeIdFBnameDict[FuncBlockType]))
                                {
                                    // For example, appId "A" and mapped name "N" look up key
                                    // "A*N"; if that value does not contain "7", the block is
                                    // rejected.
                                    if (!newfilterInfo[appId.Trim() + "*" + typeIdFBnameDict[FuncBlockType]].Contains(IEDInstNumber.ToString().Trim()))
                                    {
                                        IEDInstNumberProsent = false;

                                    }
                                }
                                else
                                {
                                    IEDInstNumberProsent = false;
                                }
                            }
                            else
                            {
                                Log.Write("Function Block " + FuncBlockType + " Type Id is not present in the IED description File", SeverityLevel.Warn);
                            }

                            if (!IEDInstNumberProsent)
                            {
                                // The exception carries the localized message for code 100520,
                                // plus the type name and the block's own instance number (not the
                                // remapped one). It ends this method's walk.
                                throw (new Exception(langSupport.GetMessages("100520", cultureName) + " " + funcBlk.GetTypeDescriptor().Name + " : " + funcBlk.InstanceNumber.ToString()));
                            }
                        }
                        #endregion

                        // Inputs are handled before outputs because the input pass writes
                        // connection rows and may set the flag, which lets the output pass skip
                        // its own check.
                        foreach (ISignal signals in funcBlk.GetSignals(Direction.INPUT))
                        {
                            //To check if input signal is connected and also other signal connected to it is a visible object
                            if (signals.IsConnected())
                            {
                                // Targets are checked first. Sources are read only when
                                // GetTargetObjects returns null, not when it returns an empty
                                // array.
                                targetConnectedObjs = signals.GetTargetObjects();

                                if (targetConnectedObjs != null)
                                {
                                    // One signal or channel among the objects is enough; other
                                    // connectable objects leave the flag untouched.
                                    foreach (IConnectableObject obj in targetConnectedObjs)
                                    {
                                        if ((obj is ISignal) || (obj is IChannel))
                                        {
                                            IsVisibleObjConnected = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    targetConnectedObjs = signals.GetSourceObjects();
                                    if (targetConnectedObjs != null)
                                    {
                                        foreach (IConnectableObject obj in targetConnectedObjs)
                                        {
                                            if ((obj is ISignal) || (obj is IChannel))
                                            {
                                                IsVisibleObjConnected = true;
                                                break;
                                            }
                                            else
                                            {
                                                // In the source fallback, a non-visible object leaves
                                                // the flag as it is, so a match found for an earlier
                                                // input of this block is kept.
                                            }
                                        }
                                    }
                                }
                                // Values for the receiving block are recomputed for each input,
                                // because the connection loop below overwrites appId, FbType and
                                // IEDInstNumber with those of the connected object.
                                cycleTime = task.CycleTimeMs;
                                appId = GetAppID(cycleTime, funcBlk.InstanceNumber, funcBlk.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                FbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcBlk.GetTypeDescriptor().Name);
                                if (!dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber))
                                    IEDInstNumber = funcBlk.InstanceNumber;
                                else
                                    IEDInstNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber].ToString());
                                funcOID = FbType.FuncOID;

                                inputAttrOID = GetAttrbOidFromTypeData(FbType, signals.GetTypeDescriptor().TypeObjectId, Direction.INPUT);
                                // The input address appends the attribute OID: "A.F.7" with
                                // attribute "I.4" gives "A.F.7.I.4". The row written below splits
                                // this on dots, so it relies on appId and funcOID holding no dots
                                // and on the fifth part being the line number.
                                inputInstanceInputAr = appId + "." + funcOID + "." + IEDInstNumber + "." + inputAttrOID;
                                filterOID = FbType.FilterId;
                                // A receiving block with a filter is recorded only once in
                                // filterObjAttrOid, because the Contains test compares the whole
                                // quoted entry.
                                targetConnectedObjsInfo = "'" + appId + "." + funcOID + "." + IEDInstNumber + "." + filterOID + "',";
                                // A connected input's visibility is written at its full input
                                // address when it differs from the type default.
                                if (signals.Visibility != signals.GetTypeDescriptor().Visibility)
                                {
                                    fixedInstanceVisibilityInfo = inputInstanceInputAr;
                                    appConfigFacade.WriteVisibility(fixedInstanceVisibilityInfo, Convert.ToInt32(signals.Visibility), FbType.Type);
                                }
                                if (filterOID != "")
                                {
                                    if (!filterObjAttrOid.Contains(targetConnectedObjsInfo))
                                    {
                                        filterObjAttrOid = filterObjAttrOid + targetConnectedObjsInfo;
                                    }
                                }
                                // Only target objects produce connection rows; sources found above
                                // can set the flag but write nothing.
                                targetConnectedObjs = signals.GetTargetObjects();
                                if (targetConnectedObjs != null)
                                {
                                    foreach (IConnectableObject obj in targetConnectedObjs)
                                    {
                                        // Only signals and channels carry a connection. The
                                        // ISignal interface is looked up by name. Anything
                                        // that does not expose it is handled as a hardware
                                        // channel.
                                        if (!(obj is ISignal) && !(obj is IChannel))
                                            continue;
                                        // The source address uses the connected block's own task
                                        // cycle time, not the receiving task's. Objects whose type
                                        // implements the named interface take this branch, and the
                                        // rest are cast to IChannel.
                                        connectedObjInterface = obj.GetType().GetInterface("ISignal");
                                        if (connectedObjInterface != null)
                                        {
                                            // The source is described by the connected block's
                                            // task cycle time, type, remapped IED number and
                                            // OUTPUT attribute OID.
                                            funcBlck = ((ISignal)obj).FBlock;
                                            cycleTime = funcBlck.POU.Task.CycleTimeMs;
                                            appId = GetAppID(cycleTime, funcBlck.InstanceNumber, funcBlck.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                            FbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcBlck.GetTypeDescriptor().Name);
                                            if (!dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + funcBlck.GetTypeDescriptor().Name + "." + funcBlck.InstanceNumber))
                                                IEDInstNumber = funcBlck.InstanceNumber;
                                            else
                                                IEDInstNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + funcBlck.GetTypeDescriptor().Name + "." + funcBlck.InstanceNumber].ToString());
                                            funcOID = FbType.FuncOID;

                                            targetConnectedObjsAttrOid = GetAttrbOidFromTypeData(FbType, ((ISignal)obj).GetTypeDescriptor().TypeObjectId, Direction.OUTPUT);
                                            ipInstanceNumber = Convert.ToInt32(targetConnectedObjsAttrOid.Split('.')[1]);
                                            // nso_OID is the source object's address,
                                            // appId.funcOID.IED; the output attribute OID is
                                            // appended to it when the row is built.
                                            nso_OID = appId + "." + funcOID + "." + IEDInstNumber;
                                            filterOID = FbType.FilterId;
                                            targetConnectedObjsInfo = "'" + appId + "." + funcOID + "." + IEDInstNumber + "." + filterOID + "',";
                                            if (filterOID != "")
                                            {
                                                if (!filterObjAttrOid.Contains(targetConnectedObjsInfo))
                                                {
                                                    filterObjAttrOid = filterObjAttrOid + targetConnectedObjsInfo;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For a channel, the hardware module takes the place
                                            // of a block: the cycle time comes from the module,
                                            // and its slot identifier is both the GetAppID input
                                            // and the instance number.
                                            IHardwareModule hwModule = ((IChannel)obj).HWModule;
                                            cycleTime = GetCycleTimeFromHwModule(hwModule);
                                            appId = GetAppID(cycleTime, hwModule.SlotIdentifier, hwModule.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                            funcOIDArray = dataHelperObject.LookUpFunOIds(hwModule.GetTypeDescriptor().Name);
                                            // A module type mapped to several function OIDs needs
                                            // the channel's type id to pick one, and that call
                                            // also supplies the filter OID.
                                            if (funcOIDArray.Length > 1)
                                            {
                                                funcOID = LookUpActualFunOIDAndFilterOid(funcOIDArray, hwModule.GetTypeDescriptor().Name, ((IChannel)obj).GetTypeDescriptor().TypeObjectId.ToString(), out filterOID);
                                            }
                                            else
                                            {
                                                // With a single function OID, the filter comes from
                                                // the first associated function block type of the
                                                // module; the loop stops after one.
                                                funcOID = funcOIDArray[0];
                                                HardwareModule _hardwareblock = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(hwModule.GetTypeDescriptor().Name);
                                                IFunctionBlockType[] functionblocktype = _hardwareblock.AssociatedFunctionBlocks;
                                                foreach (FunctionBlock ftblock in functionblocktype)
                                                {
                                                    filterOID = ftblock.FilterId;
                                                    break;
                                                }
                                            }
                                            IEDInstNumber = hwModule.SlotIdentifier;
                                            // The hardware overload of the attribute lookup takes
                                            // the module type name and a trailing true argument
                                            // instead of a FunctionBlock type.
                                            targetConnectedObjsAttrOid = GetAttrbOidFromTypeData(hwModule.GetTypeDescriptor().Name, ((IChannel)obj).GetTypeDescriptor().TypeObjectId, Direction.OUTPUT, true);
                                            ipInstanceNumber = Convert.ToInt32(targetConnectedObjsAttrOid.Split('.')[1]);
                                            nso_OID = appId + "." + funcOID + "." + IEDInstNumber;
                                            targetConnectedObjsInfo = "'" + appId + "." + funcOID + "." + IEDInstNumber + "." + filterOID + "',";
                                            if (filterOID != "")
                                            {
                                                if (!filterObjAttrOid.Contains(targetConnectedObjsInfo))
                                                {
                                                    filterObjAttrOid = filterObjAttrOid + targetConnectedObjsInfo;
                                                }
                                            }
                                        }
                                        // A row holds the receiving block and its input line, with
                                        // the output's address "nso_OID.attrOid" as its source, as
                                        // the read takes it. It is written only when the input has
                                        // no basic connection.
                                        string[] inputParts = inputInstanceInputAr.Split('.');
                                        string inputObjOid = inputParts[0] + "." + inputParts[1] + "." + inputParts[2];
                                        outputAttrOId = nso_OID + "." + targetConnectedObjsAttrOid;
                                        // BasicConnectionExist is asked about "A.F.7.4". If a
                                        // connection is already held there, no row is written;
                                        // each connected object of the input is tested this way.
                                        if (!BasicConnectionExist(inputObjOid + "." + inputParts[4]))
                                        {
                                            appConfigFacade.WriteConnections(inputObjOid, Convert.ToInt32(inputParts[4]), outputAttrOId);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An unconnected input produces no connection row. Only a
                                // visibility override is written, at appId.funcOID.IED plus the
                                // input attribute OID.
                                cycleTime = task.CycleTimeMs;
                                if (signals.Visibility != signals.GetTypeDescriptor().Visibility)
                                {
                                    appId = GetAppID(cycleTime, funcBlk.InstanceNumber, funcBlk.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                    FbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcBlk.GetTypeDescriptor().Name);
                                    funcOID = FbType.FuncOID;

                                    outputAttrOId = GetAttrbOidFromTypeData(FbType, signals.GetTypeDescriptor().TypeObjectId, Direction.INPUT);

                                    if (!dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber))
                                        IEDInstNumber = funcBlk.InstanceNumber;
                                    else
                                        IEDInstNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber].ToString());
                                    fixedInstanceVisibilityInfo = appId + "." + funcOID + "." + IEDInstNumber + "." + outputAttrOId;
                                    appConfigFacade.WriteVisibility(fixedInstanceVisibilityInfo, Convert.ToInt32(signals.Visibility), FbType.Type);
                                }
                            }
                        }

                        // Output visibility is written whether or not the output is connected; the
                        // connection check here runs only when no input has already set the flag.
                        foreach (ISignal signals in funcBlk.GetSignals(Direction.OUTPUT))
                        {
                            if (!IsVisibleObjConnected)
                            {
                                targetConnectedObjs = signals.GetTargetObjects();

                                if (targetConnectedObjs != null)
                                {
                                    foreach (IConnectableObject obj in targetConnectedObjs)
                                    {
                                        if ((obj is ISignal) || (obj is IChannel))
                                        {
                                            IsVisibleObjConnected = true;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    targetConnectedObjs = signals.GetSourceObjects();
                                    if (targetConnectedObjs != null)
                                    {
                                        foreach (IConnectableObject obj in targetConnectedObjs)
                                        {
                                            if ((obj is ISignal) || (obj is IChannel))
                                            {
                                                IsVisibleObjConnected = true;
                                                break;
                                            }
                                            else
                                            {
                                                // This reset only matters between objects in the
                                                // same list, since the check is entered with the
                                                // flag false and stops at the first match.
                                                IsVisibleObjConnected = false;
                                            }
                                        }
                                    }
                                }
                            }
                            // The output address is the block address plus the OUTPUT attribute
                            // OID for this signal's type id.
                            if (signals.Visibility != signals.GetTypeDescriptor().Visibility)
                            {
                                cycleTime = task.CycleTimeMs;
                                appId = GetAppID(cycleTime, funcBlk.InstanceNumber, funcBlk.GetTypeDescriptor().TypeObjectId, dataHelperObject);
                                FbType = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcBlk.GetTypeDescriptor().Name);
                                funcOID = FbType.FuncOID;
                                outputAttrOId = GetAttrbOidFromTypeData(FbType, signals.GetTypeDescriptor().TypeObjectId, Direction.OUTPUT);
                                if (!dataHelperObject.GetIEDInstanceNumber.Contains(appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber))
                                    IEDInstNumber = funcBlk.InstanceNumber;
                                else
                                    IEDInstNumber = Convert.ToInt32(dataHelperObject.GetIEDInstanceNumber[appId + "." + funcBlk.GetTypeDescriptor().Name + "." + funcBlk.InstanceNumber].ToString());
                                fixedInstanceVisibilityInfo = appId + "." + funcOID + "." + IEDInstNumber + "." + outputAttrOId;
                                appConfigFacade.WriteVisibility(fixedInstanceVisibilityInfo, Convert.ToInt32(signals.Visibility), FbType.Type);
                            }
                        }

                        // When this runs, appId and FbType still belong to this block: they are
                        // reassigned to a connected object only for signal or channel targets,
                        // which also set the flag.
                        if (!IsVisibleObjConnected)
                        {
                            if (fixedPOUFBCount == 1)
                            {
                                // A marked-unit block with no visible connection has its earlier
                                // code 1 row updated to 3.
                                fixedPOUFBCount = 3;
                                appConfigFacade.UpdatePOUInfo(fixedPOUFBCount, instanceOID, FbType.Type);
                            }
                            else
                            {
                                fixedPOUFBCount = 2;
                                // Other blocks with no visible connection get a code 2 row only
                                // when bit 0 of their type's visibility is set: visibility 3 gives
                                // 3 & 1 = 1 and writes, while 2 gives 0 and writes nothing.
                                if (((int)FbType.Visibility & 1) == 1)
                                {
                                    appConfigFacade.WritePOUInfo(appId, fixedPOUFBCount, instanceOID, FbType.Type);
                                }
                            }
                        }
                    }                    
                }
            }
        }
    }
}
