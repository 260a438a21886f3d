/*
 * Keeps an IED's configuration in step with its hardware and display. FinalizeConfigurationUpdate
 * rebuilds the two filter dictionaries stored on the IED navigator object. Keys have the forms
 * "AppID*typeId" and "flag*AppID*typeId". It first strips the instances of function blocks tied to
 * any hardware or display order option, then adds back those of the modules and display actually
 * present, and finally reloads type data. ReadHWModuleConfigurationFromIED picks a connection
 * route, builds housing and display objects and, during an IED compare, rebuilds the display
 * pages, containers, nodes and links. SetConnectableObjectForIEDCompare attaches each node to a
 * function block signal. The methods share appConfigFacade, _cpGDEFacade, dataHelperObject,
 * iedCaption and _isEndSessionNeeded.
 */
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.VALBERIX.Classes;
using DRAVEVIO.PCM.CP.Utilities;
using Helper = DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    /// <summary>
    /// Adds the v3 dispatcher operations on top of ConfigurationDispatcher, which supplies the
    /// facades, helpers and caption fields used throughout.
    /// </summary>
    public class ConfigurationDispatcherv3 : ConfigurationDispatcher, IPCMConfigurationDispatcher_v3
    {
        #region  User Defined Members
        /// <summary>
        /// Decides whether the cleanup paths call EndSession on both facades.
        /// ReadHWModuleConfigurationFromIED resets it to true on every call and clears it only on
        /// the IED-command-supported connection route, where the session is left open.
        /// </summary>
        private bool _isEndSessionNeeded = true;
        #endregion

        #region Interface Members
        public ConfigurationDispatcherv3() : base() { }

        /// <summary>
        /// Returns true after both dictionaries are written back and type data is reloaded. Any
        /// exception is logged, shown as a tool message and rethrown unchanged, so callers never
        /// see false from this method.
        /// </summary>
        public override bool FinalizeConfigurationUpdate(IPCMNavigatorStructureObject iedNso)
        {
            // The `as` casts give null when the property holds another type. The first use inside
            // the try then throws, and that goes through the logging catch. Both dictionaries are
            // changed in place and stored back at the end.
            Dictionary<string, List<string>> FilterInfo = iedNso.Dso.GetPropertyValue("FilterInfo") as Dictionary<string, List<string>>;
            Dictionary<string, List<string>> FilterInfoWithFlagNames = iedNso.Dso.GetPropertyValue("FilterInfoWithFlagNames") as Dictionary<string, List<string>>;
            Dictionary<string, string> FBTypeIdList;
            // FBTypeIds maps a function block name, as it appears in the Name column of the
            // order-option rows, to the type id used as the second part of every filter key. Names
            // missing from it are only logged in each phase below.
            Dictionary<string, string> FBTypeIds = appConfigFacade.GetFBTypeIds(sharedMethods.GetLocation(iedNso, Helper.CPFileType.Config), out FBTypeIdList);
            // Reverse index from "AppID*typeId" to the flag names that occur with it, compared
            // case-insensitively. Example: the flag-keyed entry "F1*A2*T3" puts "F1" into the list
            // under "A2*T3". Later phases use this to find every flagged key that shares an AppID
            // and type.
            Dictionary<string, List<string>> FilterInfoWithFlagNameForHwUnchecked = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);

            try
            {
                foreach (string key in FilterInfoWithFlagNames.Keys)
                {
                    string[] flgAppFb = key.Split('*');
                    // Keys with fewer than three '*' parts, such as the single-part "$" display
                    // entry written at the end of this method, are skipped. Parts after the third
                    // are ignored. The same flag can enter a list twice if two keys differ only in
                    // surrounding spaces.
                    if (flgAppFb.Length >= 3)
                    {
                        if (FilterInfoWithFlagNameForHwUnchecked.ContainsKey(flgAppFb[1].Trim() + "*" + flgAppFb[2].Trim()))
                            FilterInfoWithFlagNameForHwUnchecked[flgAppFb[1].Trim() + "*" + flgAppFb[2].Trim()].Add(flgAppFb[0].Trim());
                        else
                        {
                            List<string> flgList = new List<string>();
                            flgList.Add(flgAppFb[0].Trim());
                            FilterInfoWithFlagNameForHwUnchecked.Add(flgAppFb[1].Trim() + "*" + flgAppFb[2].Trim(), flgList);
                        }
                    }
                }


                // Path of the IED description file, the same location passed to GetFBTypeIds
                // above. Every order-option query below reads from it.
                string osDes = sharedMethods.GetLocation(iedNso, Helper.CPFileType.Config);
                //removing HW
                DataSet dsXMLNodes = appConfigFacade.GetAssociatedBlocks(osDes, "//OrderOptions/HW/FSEL/HWName");

                // Removal phase for hardware: every function block associated with any hardware
                // option loses its instances in both dictionaries. Only the instances of installed
                // modules are then restored in the adding phase, so instances of absent hardware
                // disappear.
                if (dsXMLNodes.Tables["FBName"] != null)
                {
                    foreach (DataRow dr in dsXMLNodes.Tables["FBName"].Rows)
                    {
                        if (FBTypeIds.ContainsKey(dr["Name"].ToString()))
                        {
                            // InstanceNumber holds a comma-separated list, e.g. "1,2" gives
                            // ["1","2"]. Only the whole string is trimmed, so an entry is compared
                            // to the stored instance strings with any inner spaces it carries.
                            string[] instanceArray = dr["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // Unflagged filter key, e.g. AppID "A2" with a type id "T3" gives
                            // "A2*T3".
                            if (FilterInfo.ContainsKey(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]))
                            {
                                foreach (string inst in instanceArray)
                                {
                                    if (FilterInfo[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]].Contains(inst))
                                    {
                                        FilterInfo[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]].Remove(inst);
                                    }
                                }

                                // A key whose list becomes empty is dropped entirely. A later
                                // adding phase then takes the branch that creates a fresh list
                                // instead of appending.
                                if (FilterInfo[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]].Count == 0)
                                    FilterInfo.Remove(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]);

                            }

                            // Repeats the removal for each flagged variant "flag*AppID*typeId" of
                            // the same block, using the reverse index built above.
                            if (FilterInfoWithFlagNameForHwUnchecked.ContainsKey(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]))
                            {
                                foreach (string flgKey in FilterInfoWithFlagNameForHwUnchecked[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]])
                                {
                                    string flgName = flgKey + "*" + dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()];

                                    if (FilterInfoWithFlagNames.ContainsKey(flgName))
                                    {
                                        foreach (string inst in instanceArray)
                                        {
                                            if (FilterInfoWithFlagNames[flgName].Contains(inst))
                                            {
                                                FilterInfoWithFlagNames[flgName].Remove(inst);
                                            }
                                        }
                                        // Same rule as the unflagged dictionary: an emptied
                                        // flagged key is removed so later phases recreate it.
                                        if (FilterInfoWithFlagNames[flgName].Count == 0)
                                            FilterInfoWithFlagNames.Remove(flgName);
                                    }
                                }
                            }



                        }
                        else
                        {
                            // Blocks whose names have no type id are left untouched in both
                            // dictionaries. Processing continues with the next row.
                            Log.Write("Function Block " + dr["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Information);
                        }
                    }
                }

                // The `as` cast yields null if the service is missing, and the next call then
                // throws into the catch below.
                IPCMConfigurationDataServer cds = iedNso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;

                IIED ied = cds.GetRootIEDObject(iedNso);

                //adding HW
                dsXMLNodes = appConfigFacade.GetAssociatedBlocks(osDes, "//OrderOptions/HW/FSEL");
                // Adding phase for hardware: for each installed module, the HWName row whose Name
                // equals the module's type descriptor name is found. The FBName rows linked to it
                // through HWName_Id are then put back into the dictionaries.
                foreach (IHardwareModule hw in ied.Housing.HardwareModules)
                {

                    // The dataset is fetched once before the loop and queried per module. A module
                    // with no matching HWName row contributes nothing.
                    if (dsXMLNodes.Tables["HWName"] != null)
                    {
                        // Only the first matching HWName row, drFSEL[0], supplies the HWName_Id
                        // used to find the associated blocks.
                        DataRow[] drFSEL = dsXMLNodes.Tables["HWName"].Select("Name='" + hw.GetTypeDescriptor().Name + "'");
                        if (drFSEL != null && drFSEL.Length > 0)
                        {
                            if (dsXMLNodes.Tables["FBName"] != null)
                            {
                                DataRow[] drAssFBs = dsXMLNodes.Tables["FBName"].Select("HWName_Id='" + drFSEL[0]["HWName_Id"] + "'");
                                if (drAssFBs.Length > 0)
                                {
                                    // The option's FSEL name is looked up lazily, at most once per
                                    // module. It is only needed when a block has no known flag.
                                    string strFSELName = string.Empty;
                                    foreach (DataRow drFB in drAssFBs)
                                    {
                                        if (FBTypeIds.ContainsKey(drFB["Name"].ToString()))
                                        {
                                            string[] instanceArray = drFB["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            // Existing lists get only the missing instances, so
                                            // repeated rows do not create duplicates.
                                            if (FilterInfo.ContainsKey(drFB["AppID"].ToString() + "*" + FBTypeIds[drFB["Name"].ToString()]))
                                            {
                                                foreach (string inst in instanceArray)
                                                {
                                                    if (!FilterInfo[drFB["AppID"].ToString() + "*" + FBTypeIds[drFB["Name"].ToString()]].Contains(inst))
                                                    {
                                                        FilterInfo[drFB["AppID"].ToString() + "*" + FBTypeIds[drFB["Name"].ToString()]].Add(inst);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // No entry yet, for example because the removal
                                                // phase emptied and dropped it, so a new list is
                                                // built from the split instances.
                                                List<string> fbList = new List<string>();
                                                fbList.AddRange(drFB["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                FilterInfo.Add(drFB["AppID"].ToString() + "*" + FBTypeIds[drFB["Name"].ToString()], fbList);
                                            }

                                            // When the block already appears under one or more
                                            // flags, its instances are restored under each of
                                            // those flagged keys. Otherwise the module's FSEL name
                                            // becomes the flag in the else branch.
                                            if (FilterInfoWithFlagNameForHwUnchecked.ContainsKey(drFB["AppID"].ToString() + "*" + FBTypeIds[drFB["Name"].ToString()]))
                                            {
                                                foreach (string flgKey in FilterInfoWithFlagNameForHwUnchecked[drFB["AppID"].ToString() + "*" + FBTypeIds[drFB["Name"].ToString()]])
                                                {
                                                    string flgName = flgKey + "*" + drFB["AppID"].ToString() + "*" + FBTypeIds[drFB["Name"].ToString()];

                                                    if (FilterInfoWithFlagNames.ContainsKey(flgName))
                                                    {
                                                        foreach (string inst in instanceArray)
                                                        {
                                                            if (!FilterInfoWithFlagNames[flgName].Contains(inst))
                                                            {
                                                                FilterInfoWithFlagNames[flgName].Add(inst);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        List<string> fbList = new List<string>();
                                                        fbList.AddRange(instanceArray);
                                                        FilterInfoWithFlagNames.Add(flgName, fbList);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (strFSELName == string.Empty)
                                                {
                                                    // Resolves the flag through two lookups: the HWName
                                                    // row matching the module's type name, then the FSEL
                                                    // row whose FSEL_Id matches it, whose Name is used.
                                                    // Example: FSEL "F" gives the key "F*A2*T3". A
                                                    // missing row makes an index access throw, which
                                                    // goes to the catch.
                                                    DataSet dsFSEL = appConfigFacade.GetXMLNodes(osDes, "OrderOptions/HW");
                                                    DataRow[] drHWName = dsFSEL.Tables["HWName"].Select("Name='" + hw.GetTypeDescriptor().Name + "'");
                                                    strFSELName = dsFSEL.Tables["FSEL"].Select("FSEL_Id='" + drHWName[0]["FSEL_Id"].ToString() + "'")[0]["Name"].ToString();
                                                }
                                                List<string> fbList = new List<string>();
                                                fbList.AddRange(instanceArray);
                                                // An existing flag key gets the missing instances
                                                // appended. For example, this happens when two
                                                // associated rows resolve to the same AppID and type.
                                                string fselFlgName = strFSELName + "*" + drFB["AppID"].ToString() + "*" + FBTypeIds[drFB["Name"].ToString()];
                                                if (FilterInfoWithFlagNames.ContainsKey(fselFlgName))
                                                {
                                                    foreach (string inst in instanceArray)
                                                    {
                                                        if (!FilterInfoWithFlagNames[fselFlgName].Contains(inst))
                                                            FilterInfoWithFlagNames[fselFlgName].Add(inst);
                                                    }
                                                }
                                                else
                                                    FilterInfoWithFlagNames.Add(fselFlgName, fbList);
                                            }



                                        }
                                        else
                                        {
                                            Log.Write("Function Block " + drFB["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Information);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //removing Display
                dsXMLNodes = appConfigFacade.GetAssociatedBlocks(osDes, "//OrderOptions/Display");

                // Removal phase for the display, mirroring the hardware removal: every function
                // block tied to any display option loses its instances in both dictionaries before
                // the current display's blocks are added back.
                foreach (DataRow dr in dsXMLNodes.Tables["FBName"].Rows)
                {
                    if (FBTypeIds.ContainsKey(dr["Name"].ToString()))
                    {
                        // Same comma split as the hardware rows. The trailing comma in the
                        // separator array adds no separator.
                        string[] instanceArray = dr["InstanceNumber"].ToString().Trim().Split(new char[] { ',', }, StringSplitOptions.RemoveEmptyEntries);
                        if (FilterInfo.ContainsKey(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]))
                        {
                            foreach (string inst in instanceArray)
                            {
                                if (FilterInfo[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]].Contains(inst))
                                {
                                    FilterInfo[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]].Remove(inst);
                                }
                            }
                            if (FilterInfo[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]].Count == 0)
                                FilterInfo.Remove(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]);
                        }

                        // Flagged variants are stripped too, using the reverse index, and emptied
                        // flagged keys are dropped below.
                        if (FilterInfoWithFlagNameForHwUnchecked.ContainsKey(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]))
                        {
                            foreach (string flgKey in FilterInfoWithFlagNameForHwUnchecked[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]])
                            {
                                string flgName = flgKey + "*" + dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()];

                                if (FilterInfoWithFlagNames.ContainsKey(flgName))
                                {
                                    foreach (string inst in instanceArray)
                                    {
                                        if (FilterInfoWithFlagNames.ContainsKey(flgName))
                                        {
                                            if (FilterInfoWithFlagNames[flgName].Contains(inst))
                                            {
                                                FilterInfoWithFlagNames[flgName].Remove(inst);
                                            }
                                        }
                                    }
                                    if (FilterInfoWithFlagNames[flgName].Count == 0)
                                        FilterInfoWithFlagNames.Remove(flgName);
                                }
                            }
                        }
                    }
                    else
                    {
                        Log.Write("Function Block " + dr["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Information);
                    }
                }

                // Holds the Value of the DisplayName row matching the IED's display type. It stays
                // empty when there is no display, which later removes the "$" entry.
                string disName = string.Empty;
                if (ied.LHMIDisplay != null)
                {
                    // This still reads the Display dataset loaded for the removal phase. The order
                    // matters, because the next statement replaces dsXMLNodes with the blocks of
                    // this display only. dr[0] throws if no DisplayName row matches.
                    DataRow[] dr = dsXMLNodes.Tables["DisplayName"].Select("Name='" + ied.LHMIDisplay.GetTypeDescriptor().Name + "'");
                    disName = dr[0]["Value"].ToString();
                    // XPath narrows the query to the Flag entries whose DisplayName Name attribute
                    // equals the current display type.
                    dsXMLNodes = appConfigFacade.GetAssociatedBlocks(osDes, "//OrderOptions/Display/Flag/DisplayName[@Name='" + ied.LHMIDisplay.GetTypeDescriptor().Name + "']");
                }
                else
                {
                    // Null marks that there is no display, so the display adding phase below is
                    // skipped.
                    dsXMLNodes = null;
                }
                if (dsXMLNodes != null && dsXMLNodes.Tables["FBName"] != null)
                {
                    // Resolved lazily, at most once: the Name of the first Flag row under the
                    // Display option. Blocks with no known flag are filed under it.
                    string defaultFlag = string.Empty;
                    foreach (DataRow dr in dsXMLNodes.Tables["FBName"].Rows)
                    {
                        if (FBTypeIds.ContainsKey(dr["Name"].ToString()))
                        {
                            string[] instanceArray = dr["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // Same merge rule as the hardware phase: add the missing instances to
                            // an existing list, or create the list.
                            if (FilterInfo.ContainsKey(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]))
                            {
                                foreach (string inst in instanceArray)
                                {
                                    if (!FilterInfo[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]].Contains(inst))
                                    {
                                        FilterInfo[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]].Add(inst);
                                    }
                                }
                            }
                            else
                            {
                                List<string> fbList = new List<string>();
                                fbList.AddRange(dr["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                FilterInfo.Add(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()], fbList);
                            }

                            // Blocks already seen under a flag are restored under every such
                            // flagged key. Unknown ones fall back to the default flag.
                            if (FilterInfoWithFlagNameForHwUnchecked.ContainsKey(dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]))
                            {
                                foreach (string flgKey in FilterInfoWithFlagNameForHwUnchecked[dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()]])
                                {
                                    string flgName = flgKey + "*" + dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()];

                                    if (FilterInfoWithFlagNames.ContainsKey(flgName))
                                    {
                                        foreach (string inst in instanceArray)
                                        {
                                            if (!FilterInfoWithFlagNames[flgName].Contains(inst))
                                            {
                                                FilterInfoWithFlagNames[flgName].Add(inst);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> fbList = new List<string>();
                                        fbList.AddRange(instanceArray);
                                        FilterInfoWithFlagNames.Add(flgName, fbList);
                                    }
                                }
                            }
                            else
                            {
                                if (defaultFlag == string.Empty)
                                {
                                    DataSet dsFSEL = appConfigFacade.GetXMLNodes(osDes, "IEDDescription/OrderOptions/Display");
                                    defaultFlag = dsFSEL.Tables["Flag"].Rows[0]["Name"].ToString();
                                }

                                List<string> fbList = new List<string>();
                                fbList.AddRange(instanceArray);
                                // Dictionary.Add throws ArgumentException if this default-flag key
                                // is already present, for example when two rows resolve to the
                                // same AppID and type id.
                                FilterInfoWithFlagNames.Add(defaultFlag + "*" + dr["AppID"].ToString() + "*" + FBTypeIds[dr["Name"].ToString()], fbList);
                            }
                        }
                        else
                        {
                            Log.Write("Function Block " + dr["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Information);
                        }
                    }
                }

                // Only when the connection-pack configuration enables display changes is the
                // DisplayInfoAvailable property set. Otherwise it is left as it was.
                if (GetDisplayChangeSupported(iedNso) == true)
                {
                    // Short-circuit evaluation keeps the cast from running when there is no
                    // display. The cast throws InvalidCastException if the descriptor does not
                    // implement IDisplayType_v3.
                    if (ied.LHMIDisplay == null || ((IDisplayType_v3)ied.LHMIDisplay.GetTypeDescriptor()).IsNoDisplay)
                    {
                        iedNso.Dso.SetPropertyValue("DisplayInfoAvailable", false);
                        // The two message objects are constructed with texts 100459 and 100456 and
                        // are not stored.
                        new PCMToolMessage(langSupport.GetMessages("100459", cultureName), Category.Information, string.Empty, iedNso.Caption);
                        new PCMToolMessage(langSupport.GetMessages("100456", cultureName), Category.Information, string.Empty, iedNso.Caption);
                    }
                    else
                        iedNso.Dso.SetPropertyValue("DisplayInfoAvailable", true);
                }

                // The "$" entry carries the display name as a one-element list. The same list
                // instance is stored in both dictionaries. Without a display name, "$" is removed
                // from both.
                if (disName != string.Empty)
                {
                    List<string> flNames = new List<string>();
                    flNames.Add(disName.ToString());
                    if (FilterInfo.ContainsKey("$"))
                        FilterInfo["$"] = flNames;
                    else
                        FilterInfo.Add("$", flNames);

                    if (FilterInfoWithFlagNames.ContainsKey("$"))
                        FilterInfoWithFlagNames["$"] = flNames;
                    else
                        FilterInfoWithFlagNames.Add("$", flNames);
                }
                else
                {
                    if (FilterInfo.ContainsKey("$"))
                        FilterInfo.Remove("$");
                    if (FilterInfoWithFlagNames.ContainsKey("$"))
                        FilterInfoWithFlagNames.Remove("$");
                }
                // Both dictionaries are stored back before ReLoadTypeData, so the reload sees the
                // filtered instances.
                iedNso.Dso.SetPropertyValue("FilterInfo", FilterInfo);
                iedNso.Dso.SetPropertyValue("FilterInfoWithFlagNames", FilterInfoWithFlagNames);

                Log.Write("FilterInfo converted from string to dictionary and assigned into nso.dso", SeverityLevel.Trace, iedNso.Caption);
                ((IPCMConfigurationDataServer_v2)cds).ReLoadTypeData(iedNso);

                return true;
            }
            catch (Exception e)
            {
                Log.Write(e, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(e.Message, Category.Error, string.Empty, iedCaption);
                // A bare throw keeps the original exception and stack for the caller.
                throw;
            }

        }

        /// <summary>
        /// Reads the HWT.IsDisplayChangeSupported element from the connection-pack configuration
        /// file. It returns false when the path is empty, without logging. Any lookup or conversion
        /// failure is logged and also returns false. It also sets iedCaption as a side effect.
        /// </summary>
        public bool GetDisplayChangeSupported(IPCMNavigatorStructureObject nso)
        {
            bool isDisplayChangeSupported = false;
            iedCaption = nso.Caption;
            string filePath = sharedMethods.GetLocation(nso, Helper.CPFileType.ConnPackConfigFile);
            if (!string.IsNullOrEmpty(filePath))
            {
                try
                {
                    DataSet versionDataSet = appConfigFacade.GetXMLNodes(filePath, "ConnPackConfig/ConnPack");
                    // Takes the Value of the first Element row named HWT.IsDisplayChangeSupported.
                    // Convert.ToBoolean accepts "true" or "False" in any case, but a value such as
                    // "1" throws FormatException and ends up as false in the catch.
                    isDisplayChangeSupported = Convert.ToBoolean(versionDataSet.Tables["Element"].Select("Name='HWT.IsDisplayChangeSupported'")[0]["Value"]);
                }
                catch (Exception)
                {
                    Log.Write("Failed to load HWT.IsDisplayChangeSupported from ConnPackConfigV13.xml", SeverityLevel.Error, iedCaption);
                }
            }
            return isDisplayChangeSupported;
        }

        /// <summary>
        /// Read HW Module(s) configuration from target IED.
        /// </summary>
        /// <param name="IedNSO">The IED NSO.</param>
        /// <param name="IedHousing">The target IED's Housing object.</param>
        /// <param name="IedDisplay">The target IED's Display object.</param>
        /// <returns>
        /// if the function returns true, then the associated IIEDHousing object and IIEDDisplay object are addded to the IIED object
        /// </returns>
        public virtual bool ReadHWModuleConfigurationFromIED(IPCMNavigatorStructureObject IedNSO, ref IHousing IedHousing, ref IDisplay IedDisplay)
        {
            // dSResult becomes true only when both the housing and the display are built. A failed
            // IED version check leaves it false without throwing.
            bool dSResult = false;
            bool housingResult = false;
            bool displayResult = false;
            // Fresh output objects are assigned at once. Because they are ref parameters, the
            // finally block's nulling is visible to the caller even when an exception propagates.
            IedHousing = new CPHousing();
            IedDisplay = new CPDisplay();

            DataRow[] dsSymbolAttr = null;
            DataRow[] dsAttrGrpAttr = null;
            DataRow[] dsPageAttr = null;
            DataRow[] dsContAttr = null;
            DataRow[] dsSymLineAttr = null;
            DataRow[] dsSldString = null;
            DataRow[] dsMeasurand = null;

            DataTable dtAppSignal = new DataTable();
            IPCMConfigurationDataServer cds = null;
            // Maps each display NodeId to its first node. After all pages are read, it resolves
            // the endpoints of symbol lines.
            Hashtable lookUpSymId = new Hashtable();
            IDisplayPage[] displayPages = null;
            IDisplayContainer[] displayContainers = null;
            IDisplayNode[] displayNodes = null;
            IDisplayNode fromNode, toNode;
            IDisplayNodeType nodeType;
            Application appl = null;
            string osDescPath = string.Empty;
            string configPath = string.Empty;
            string typeDescPath = string.Empty;
            bool isConnected = false;

            try
            {
                // The field outlives a call, so it is reset here before the connection route
                // decides whether sessions must be ended.
                _isEndSessionNeeded = true;
                // Paired with the finally block, which restores the thread culture from setCulture
                // when that is not null.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                    ResetCulture();
                //Set the Language Specific 
                cultureName = langSupport.GetCurrentCulture(IedNSO);

                //To store Current iedCaption
                iedCaption = IedNSO.Caption;


                // A pending cancel aborts before any connection is opened. The general catch below
                // still runs its cleanup.
                if (Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write("Transaction rollbacked, reading HW Module(s) from IED is cancelled", SeverityLevel.Error, iedCaption);
                    throw new Exception(langSupport.GetMessages("900675", cultureName));
                }

                // Assigned before the IP check. Failures before this point leave it at an earlier
                // or null value, which is why the general catch tests it for null.
                dataHelperObject = sharedMethods.InitializeDataHelper(IedNSO);

                ipAddress = IedNSO.Dso.GetPropertyValue("IP").ToString();
                if (dataHelperObject.IsvalidIp(ipAddress))
                {
                    if (sharedMethods.CheckIEDInterfaces(IedNSO, dataHelperObject))
                    {
                        // In common read/write mode or during an IED compare, the existing common
                        // connection is reused and no session is opened here. The later
                        // end-of-read cleanup is also skipped for these modes.
                        if (Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCommonRWEnabled")) || (IedNSO.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                        {
                            appConfigFacade.Connection = dataHelperObject.CPDACommonRWObject.Connection;
                            _cpGDEFacade.Connection = dataHelperObject.CPDACommonRWObject.Connection;
                        }
                        else
                        {
                            // Connection route when the IED supports commands. In order of
                            // preference: an existing authority connection, an existing Vardata
                            // database connection with a new transaction, or a new Vardata session
                            // followed by a transaction.
                            if (dataHelperObject.IsIEDCommandSupported)
                            {
                                // Cleared so that cleanup only cancels transactions and leaves the
                                // session to its owner.
                                _isEndSessionNeeded = false;
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    _cpGDEFacade.Connection = appConfigFacade.Connection;
                                    isConnected = true;
                                }
                                else
                                {
                                    if (dataHelperObject.VardataDBConnection != null)
                                    {
                                        appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                        _cpGDEFacade.Connection = appConfigFacade.Connection;
                                        appConfigFacade.BeginTransaction();
                                        isConnected = true;
                                    }
                                    else
                                    {
                                        // isConnected reflects whether the session started. The
                                        // connection and transaction setup follow regardless, and
                                        // the check below throws if it failed.
                                        isConnected = dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                        appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                        _cpGDEFacade.Connection = appConfigFacade.Connection;
                                        appConfigFacade.BeginTransaction();// Start transaction in Vardata
                                    }
                                }

                            }
                            else
                            {
                                // Route without IED command support: reuse the authority
                                // connection, or open a session through appConfigFacade and share
                                // its connection with _cpGDEFacade.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    _cpGDEFacade.Connection = appConfigFacade.Connection;
                                    isConnected = true;
                                }
                                else
                                {
                                    isConnected = appConfigFacade.BeginSession(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);
                                    _cpGDEFacade.Connection = appConfigFacade.Connection;
                                }
                            }

                            // Also re-checks the cancel flag, since cancellation can be requested
                            // while the connection is being opened.
                            if (!isConnected || Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCancelOperation")))//To notify whether the IED is successfully connected
                            {
                                Log.Write("Failed to connect to IED", SeverityLevel.Error, iedCaption);
                                throw new Exception(langSupport.GetMessages("100014", cultureName));
                            }
                        }
                        Log.Write("Checking the IEDVersion...", SeverityLevel.Trace, iedCaption);
                        // When the version check fails, no configuration is read. The else-if
                        // branch below only cleans up, so the method returns false with both
                        // outputs nulled.
                        if (sharedMethods.CheckIEDVersion(IedNSO, appConfigFacade.Connection, dataHelperObject, false))
                        {
                            cds = IedNSO.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;

                            // HWModulesforIEDCompare maps a hardware module to the Guid of its
                            // application. Each listed module is removed from that application's
                            // housing before the IED's configuration is read.
                            if (dataHelperObject.HWModulesforIEDCompare != null)
                            {
                                foreach (object key in dataHelperObject.HWModulesforIEDCompare.Keys)
                                {
                                    IIED iedobj = cds.GetRootIEDObject(IedNSO);
                                    IApplication appobj = iedobj.GetApplication((Guid)dataHelperObject.HWModulesforIEDCompare[key]);
                                    appobj.IED.Housing.RemoveHardwareModule((IHardwareModule)key);
                                }
                            }
                            // Housing, housing type and display are built before cleanup. Their
                            // results are checked only after the sessions are closed, so a failure
                            // still releases the connection before throwing.
                            housingResult = CreateHousingConfiguration(IedNSO, IedHousing, true);
                            CreateHousingType(IedNSO, IedHousing);
                            displayResult = CreateDisplayConfiguration(IedNSO, IedDisplay);

                            //read appl configuration only incase of IED compare
                            if (!Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCommonRWEnabled")) && (IedNSO.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                            {
                                // During an IED compare, the first row's ParamValue picks the
                                // symbol library: "0" selects Symbols10 and any other value
                                // Symbols08. No rows gives a warning message and leaves the
                                // library unset.
                                dsSymbolAttr = _cpGDEFacade.ReadSymbolLibraryAttributesUsingODBC(); 
                                osDescPath = sharedMethods.GetLocation(IedNSO, Helper.CPFileType.Config);
                                configPath = sharedMethods.GetLocation(IedNSO, Helper.CPFileType.TypeDataPath);
                                // Attribute-group type file path, built from the type data folder
                                // and the file name configured under Release.AttributeGroupFile.
                                typeDescPath = configPath + "\\" + _cpGDEFacade.GetFileName(osDescPath, "Release.AttributeGroupFile");
                                dtAppSignal = _cpGDEFacade.GetAttributeTypeData(typeDescPath);

                                if (dsSymbolAttr.Length == 0)
                                {
                                    Log.Write(langSupport.GetMessages("100056", "en-US"), SeverityLevel.Error, iedCaption);
                                    new PCMToolMessage(langSupport.GetMessages("100056", cultureName), Category.Warning, string.Empty, iedCaption);
                                }
                                else if (dsSymbolAttr[0]["ParamValue"].ToString().Equals("0", StringComparison.InvariantCultureIgnoreCase))
                                    IedDisplay.SymbolLibrary = LHMISymbolLibrary.Symbols10;
                                else
                                    IedDisplay.SymbolLibrary = LHMISymbolLibrary.Symbols08;

                                // Scratch application that collects the tasks, POUs and function
                                // blocks created while display nodes are connected to signals.
                                appl = new Application();
                                dsPageAttr = _cpGDEFacade.ReadPageAttributesUsingODBC();  // read all the Pages
                                displayPages = new DisplayPage[dsPageAttr.Length];
                                dsAttrGrpAttr = _cpGDEFacade.ReadAttributeGroupAttributesUsingODBC(); // read all AttributeGroups

                                // Node types file whose EnumNode rows map a symbol type Index to a
                                // TypeId Guid, used to set each node's ObjectId.
                                string nodeTypesPath = configPath + "\\TypeDefinitions\\" + _cpGDEFacade.GetFileName(osDescPath, "Release.NodeTypesFile");
                                DataSet nodesFile = _cpGDEFacade.GetDataSet(nodeTypesPath, "EnumDefinition");
                                for (int pageCnt = 0; pageCnt < dsPageAttr.Length; pageCnt++)
                                {
                                    // Each page is created with its stored page type, then gets
                                    // its id and caption. The caption text and font are set only
                                    // when a matching string row exists.
                                    displayPages[pageCnt] = IedDisplay.CreatePage(Convert.ToInt32(dsPageAttr[pageCnt]["pageType"]));  // create new page
                                    displayPages[pageCnt].PageId = Convert.ToInt32(dsPageAttr[pageCnt]["PageId"]);   //page id
                                    displayPages[pageCnt].PageCaption.CaptionId = Convert.ToInt32(dsPageAttr[pageCnt]["CaptionStrId"]); // page caption string Id
                                    dsSldString = _cpGDEFacade.ReadSldStringAttributesUsingODBC(displayPages[pageCnt].PageCaption.CaptionId.ToString());
                                    if (dsSldString.Length > 0)
                                    {
                                        displayPages[pageCnt].PageCaption.Text = dsSldString[0]["Str"].ToString(); // page caption value
                                        displayPages[pageCnt].PageCaption.FontId = Convert.ToInt32(dsSldString[0]["FontId"]);
                                    }

                                    dsContAttr = _cpGDEFacade.ReadContainerAttributesUsingODBC(displayPages[pageCnt].PageId.ToString()); // get page containers
                                    // The container array is reallocated only for pages that have
                                    // containers. For an empty page the loop below does not run.
                                    if (dsContAttr.Length > 0)
                                        displayContainers = new DisplayContainer[dsContAttr.Length];
                                    for (int containterCnt = 0; containterCnt < dsContAttr.Length; containterCnt++)
                                    {
                                        displayContainers[containterCnt] = displayPages[pageCnt].CreateContainer();
                                        displayContainers[containterCnt].ContainerId = Convert.ToInt32(dsContAttr[containterCnt]["ContId"]);
                                        displayContainers[containterCnt].Height = Convert.ToInt32(dsContAttr[containterCnt]["Height"]);
                                        displayContainers[containterCnt].Width = Convert.ToInt32(dsContAttr[containterCnt]["Width"]);
                                        displayContainers[containterCnt].XPos = Convert.ToInt32(dsContAttr[containterCnt]["XPos"]);
                                        displayContainers[containterCnt].YPos = Convert.ToInt32(dsContAttr[containterCnt]["YPos"]);
                                        displayContainers[containterCnt].Caption.CaptionId = Convert.ToInt32(dsContAttr[containterCnt]["CaptionStrId"]);
                                        dsSldString = _cpGDEFacade.ReadSldStringAttributesUsingODBC(displayContainers[containterCnt].Caption.CaptionId.ToString());
                                        if (dsSldString.Length > 0)
                                        {
                                            displayContainers[containterCnt].Caption.Text = dsSldString[0]["Str"].ToString();
                                            displayContainers[containterCnt].Caption.FontId = Convert.ToInt32(dsSldString[0]["FontId"]);
                                        }
                                        // dsSymbolAttr is reused here for the container's symbols.
                                        // Its earlier symbol-library rows are no longer needed.
                                        dsSymbolAttr = _cpGDEFacade.ReadSymbolAttributesUsingODBC(displayContainers[containterCnt].ContainerId.ToString());
                                        if (dsSymbolAttr.Length > 0)
                                            displayNodes = new DisplayNode[dsSymbolAttr.Length];
                                        for (int symbolCnt = 0; symbolCnt < dsSymbolAttr.Length; symbolCnt++)
                                        {
                                            cds = IedNSO.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                                            // The stored SymType integer is cast to LHMINodeType
                                            // to look up the node type descriptor used to create
                                            // the node.
                                            nodeType = cds.GetCDSTypeSystem(IedNSO).LookupDNodeTypeDescriptor((LHMINodeType)Convert.ToInt32(dsSymbolAttr[symbolCnt]["SymType"]));
                                            displayNodes[symbolCnt] = displayContainers[containterCnt].CreateNode(nodeType);
                                            displayNodes[symbolCnt].NodeId = Convert.ToInt32(dsSymbolAttr[symbolCnt]["SymId"]); //SymId
                                            displayNodes[symbolCnt].XPos = Convert.ToInt32(dsSymbolAttr[symbolCnt]["XPos"]); //XPos
                                            displayNodes[symbolCnt].YPos = Convert.ToInt32(dsSymbolAttr[symbolCnt]["YPos"]); //YPos
                                            displayNodes[symbolCnt].SymbolOrientation = (LHMISymbolOrientation)Convert.ToInt32(dsSymbolAttr[symbolCnt]["SymOrientation"]);  //symbol orientation
                                            displayNodes[symbolCnt].SymbolSize = Convert.ToInt32(dsSymbolAttr[symbolCnt]["SymSize"]); //symbol size
                                            displayNodes[symbolCnt].Caption.XPos = Convert.ToInt32(dsSymbolAttr[symbolCnt]["LabelXPos"]); //LabelXPos
                                            displayNodes[symbolCnt].Caption.YPos = Convert.ToInt32(dsSymbolAttr[symbolCnt]["LabelYPos"]); //LabelYPos
                                            displayNodes[symbolCnt].TabOrder = Convert.ToInt32(dsSymbolAttr[symbolCnt]["SortIdx"]);  //SortIdx
                                            displayNodes[symbolCnt].Caption.CaptionId = Convert.ToInt32(dsSymbolAttr[symbolCnt]["LabelStrId"]); //label caption string Id
                                            // Unit and format captions default to id 0 and are
                                            // filled in only when a measurand row exists for the
                                            // node.
                                            displayNodes[symbolCnt].UnitCaption.CaptionId = 0;
                                            displayNodes[symbolCnt].FormatCaption.CaptionId = 0;
                                            dsSldString = _cpGDEFacade.ReadSldStringAttributesUsingODBC(displayNodes[symbolCnt].Caption.CaptionId.ToString());
                                            if (dsSldString.Length > 0)
                                            {
                                                displayNodes[symbolCnt].Caption.Text = dsSldString[0]["Str"].ToString(); //labe caption value
                                                displayNodes[symbolCnt].Caption.FontId = Convert.ToInt32(dsSldString[0]["FontId"]);
                                            }
                                            // ObjectId comes from the first EnumNode row whose
                                            // Index text equals the SymType text. With no match,
                                            // ObjectId is left as the node had it.
                                            if (nodesFile.Tables.Contains("EnumNode"))
                                            {
                                                foreach (DataRow dr in nodesFile.Tables["EnumNode"].Rows)
                                                {
                                                    if (dr["Index"].ToString() == dsSymbolAttr[symbolCnt]["SymType"].ToString())
                                                    {
                                                        ((DisplayNode)displayNodes[symbolCnt]).ObjectId = new Guid(dr["TypeId"].ToString());
                                                        break;
                                                    }
                                                }
                                            }
                                            // Connects the node to the matching function block
                                            // signal in the scratch application. The boolean
                                            // result is not used.
                                            SetConnectableObjectForIEDCompare(dsAttrGrpAttr, displayNodes[symbolCnt], appl, Convert.ToInt64(dsSymbolAttr[symbolCnt]["attrGrpId"]));
                                           
                                            dsMeasurand = _cpGDEFacade.ReadMeasurandAttributesUsingODBC(displayNodes[symbolCnt].NodeId.ToString()); //SymId
                                            if (dsMeasurand.Length > 0)
                                            {
                                                // ScaleFactorStr is parsed with the thread's current
                                                // culture, which decides whether "0.5" or "0,5" is
                                                // read as one half.
                                                displayNodes[symbolCnt].ScaleFactor = (float)Convert.ToDouble(dsMeasurand[0]["ScaleFactorStr"]);  // scalefactor
                                                displayNodes[symbolCnt].FormatCaption.XPos = Convert.ToInt32(dsMeasurand[0]["ValueXPos"]);  //value string xpos
                                                displayNodes[symbolCnt].FormatCaption.YPos = Convert.ToInt32(dsMeasurand[0]["ValueYPos"]); //value string ypos
                                                displayNodes[symbolCnt].UnitCaption.CaptionId = Convert.ToInt32(dsMeasurand[0]["UnitStrId"]); //unit string id
                                                dsSldString = _cpGDEFacade.ReadSldStringAttributesUsingODBC(displayNodes[symbolCnt].UnitCaption.CaptionId.ToString());
                                                if (dsSldString.Length > 0)
                                                {
                                                    displayNodes[symbolCnt].UnitCaption.Text = dsSldString[0]["Str"].ToString(); //unit string value
                                                    displayNodes[symbolCnt].UnitCaption.FontId = Convert.ToInt32(dsSldString[0]["FontId"]);
                                                }
                                                displayNodes[symbolCnt].FormatCaption.CaptionId = Convert.ToInt32(dsMeasurand[0]["FormatStrId"]); //format string id
                                                dsSldString = _cpGDEFacade.ReadSldStringAttributesUsingODBC(displayNodes[symbolCnt].FormatCaption.CaptionId.ToString());
                                                if (dsSldString.Length > 0)
                                                {
                                                    displayNodes[symbolCnt].FormatCaption.Text = dsSldString[0]["Str"].ToString(); //format string value
                                                    displayNodes[symbolCnt].FormatCaption.FontId = Convert.ToInt32(dsSldString[0]["FontId"]);
                                                }
                                            }
                                            // The first node with a given NodeId wins, and later
                                            // duplicates are not reachable for linking.
                                            if (!lookUpSymId.ContainsKey(displayNodes[symbolCnt].NodeId))
                                                lookUpSymId.Add(displayNodes[symbolCnt].NodeId, displayNodes[symbolCnt]);
                                        }
                                    }
                                }
                                //Reading SymbolLine Attributes
                                if (lookUpSymId.Count > 0)
                                {
                                    // Links are built only after every page is read, so a line may
                                    // point to a node on any page. A ToSymId with no node gives
                                    // null from the Hashtable indexer.
                                    foreach (int symID in lookUpSymId.Keys)
                                    {
                                        dsSymLineAttr = _cpGDEFacade.ReadSymbolLineAttributesUsingODBC(symID.ToString());  // get linesId
                                        fromNode = (DisplayNode)lookUpSymId[symID]; // reterive the node based on sym id
                                        for (int lineCnt = 0; lineCnt < dsSymLineAttr.Length; lineCnt++)
                                        {
                                            toNode = (DisplayNode)lookUpSymId[Convert.ToInt32(dsSymLineAttr[lineCnt]["ToSymId"])];// reterive the node based on sym id
                                            fromNode.CreateLink(toNode, Convert.ToInt32(dsSymLineAttr[lineCnt]["FromXPos"]), Convert.ToInt32(dsSymLineAttr[lineCnt]["FromYPos"]),
                                            Convert.ToInt32(dsSymLineAttr[lineCnt]["ToXPos"]), Convert.ToInt32(dsSymLineAttr[lineCnt]["ToYPos"]), Convert.ToInt32(dsSymLineAttr[lineCnt]["Width"]));
                                        }
                                    }
                                }
                            }
                            // Normal-mode cleanup: transactions are cancelled rather than
                            // committed, since this only reads. Sessions are ended unless the
                            // command-supported route owns them, and the IED interaction timestamp
                            // is updated.
                            if (!Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCommonRWEnabled")) && (!IedNSO.Dso.HasProperty("IsIEDCompareStarted") || !Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                            {
                                appConfigFacade.CancelTransaction();
                                if (_isEndSessionNeeded)  //False refers ARTP session is connected to IED
                                    appConfigFacade.EndSession();

                                _cpGDEFacade.CancelTransaction();
                                if (_isEndSessionNeeded)
                                    _cpGDEFacade.EndSession();
                                sharedMethods.UpdateIEDInteractionTimeStamp(IedNSO, dataHelperObject.IsIEDCommandSupported, dataHelperObject.DefaultUid, "900866");

                            }
                            // Thrown after cleanup with message 900809. The finally block then
                            // nulls IedHousing.
                            if (!housingResult)
                            {
                                Log.Write("Unable to get Housing Configuration from the Target IED", SeverityLevel.Error, iedCaption);
                                throw new Exception(langSupport.GetMessages("900809", cultureName));
                            }

                            // Thrown after cleanup with message 900810. The finally block then
                            // nulls IedDisplay.
                            if (!displayResult)
                            {
                                Log.Write("Unable to get Display Configuration from the Target IED", SeverityLevel.Error, iedCaption);
                                throw new Exception(langSupport.GetMessages("900810", cultureName));
                            }

                            if (housingResult && displayResult)
                                dSResult = true;
                         }
                        else if (!Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCommonRWEnabled")) && (!IedNSO.Dso.HasProperty("IsIEDCompareStarted") || !Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                        {
                            // Version check failed in normal mode: release the transactions and,
                            // when owned, the sessions, then return false.
                            appConfigFacade.CancelTransaction();
                            if (_isEndSessionNeeded)
                                appConfigFacade.EndSession();

                            _cpGDEFacade.CancelTransaction();
                            if (_isEndSessionNeeded)
                                _cpGDEFacade.EndSession();
                        }
                    }
                    else
                        throw new Exception(langSupport.GetMessages("800587", cultureName));
                }
                else
                {
                    //IED IP Address is InValid
                    Log.Write("IED IP Address is not Valid", SeverityLevel.Error, iedCaption);
                    // An invalid IP aborts before any connection is opened.
                    throw new Exception(langSupport.GetMessages("100016", cultureName));
                }

            }
            catch (Core.Classes.TechKeyMismatchException e)
            {
                // This catch's condition differs from the normal cleanup: it runs when common
                // read/write is off or a compare has started. Sessions end only if
                // _isEndSessionNeeded is true.
                if (!Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCommonRWEnabled")) || (IedNSO.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    _cpGDEFacade.CancelTransaction();
                    if (_isEndSessionNeeded)//False refers ARTP session is connected to IED
                    {
                        appConfigFacade.EndSession();
                        _cpGDEFacade.EndSession();
                    }

                }
                // The user is told to resynchronise technical keys through message 900594, then
                // the exception propagates.
                Log.Write(e, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Message, string.Empty, iedCaption);
                Log.Write("Please use \"Set Technical Key\" utility to synchronize the Technical Keys.", SeverityLevel.Trace, iedCaption);
                throw e;
            }
            catch (Core.Classes.IEDVersionMismatchException e)
            {
                // On a version mismatch, command-supported IEDs have all database sessions ended
                // and session management cleared. Both facades then end their sessions without
                // consulting _isEndSessionNeeded.
                if (!Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCommonRWEnabled")) || (IedNSO.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    if (dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(IedNSO);
                    }
                    appConfigFacade.EndSession(); // End the Session
                    _cpGDEFacade.CancelTransaction();
                    _cpGDEFacade.EndSession();

                }
                Log.Write(e, SeverityLevel.Error, iedCaption);
                new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Message, string.Empty, iedCaption);
                Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.Trace, iedCaption);
                throw e;
            }
            catch (System.Exception e)
            {
                if (!Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsCommonRWEnabled")) || (IedNSO.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(IedNSO.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                {
                    appConfigFacade.CancelTransaction();
                    // dataHelperObject can still be null here when the failure came before it was
                    // initialised.
                    if (dataHelperObject != null && dataHelperObject.IsIEDCommandSupported)
                    {
                        dataHelperObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(IedNSO);
                    }
                    appConfigFacade.EndSession();
                    _cpGDEFacade.CancelTransaction();
                    _cpGDEFacade.EndSession();

                }
                Log.Write(e, SeverityLevel.Error, iedCaption);
                throw e;
            }
            finally
            {
                // Callers receive null for any part that was not built, whether the method returns
                // or throws.
                if (!housingResult)
                    IedHousing = null;
                if (!displayResult)
                    IedDisplay = null;
                if (setCulture != null)
                    Thread.CurrentThread.CurrentCulture = setCulture;
            }
            // Reached only when no exception escaped. False means the version check failed.
            return dSResult;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Set the Connectable Object.
        /// </summary>
        /// <param name="attrgrpRows">The AttributeGroup Parameters.</param>
        /// <param name="displayNode">A IDisplayNode instance.</param>
        /// <param name="appl">An IApplication instance.</param>
        /// <param name="attGrpId">AttributeGroupId.</param>
        /// <returns>True, if object is connected
        /// else false.</returns>

        private bool SetConnectableObjectForIEDCompare(DataRow[] attrgrpRows, IDisplayNode displayNode, Application appl, long attGrpId)
        {
            // Returns true once the display node is connected to a signal. It returns false if no
            // attribute-group row matches attGrpId or no signal's attribute id matches.
            bool rtnBool = false;
            string cObj = string.Empty;
            string fnObj = string.Empty;
            int iedInstNo = 0;
            int instNo = 0;
            string[] fnNames;
            string funcName = string.Empty;
            string attributeObj = string.Empty;
            string signalAttributeObj = string.Empty;
            Direction signalDirection = Direction.InputAndOutput;
            bool isHardwareModule = false;
            double cycleTimes;
            bool taskExists = false;
            bool POUexits = false;
            string POUName = "Default";
            IProgramOrganizationalUnit pouReference = null;
            ITask taskReference = null;

            try
            {
                // Rows match on the attrGrpId text. compOIDStr is split on '.', e.g. "12.34.2"
                // gives component "12", function "34" and IED instance 2. Fewer than three parts
                // throw IndexOutOfRangeException, which is wrapped by the catch.
                foreach (DataRow dr in attrgrpRows)
                {
                    if (dr["attrGrpId"].ToString().Equals(attGrpId.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        cObj = dr["compOIDStr"].ToString().Split('.')[0];
                        fnObj = dr["compOIDStr"].ToString().Split('.')[1];
                        iedInstNo = Convert.ToInt32(dr["compOIDStr"].ToString().Split('.')[2]);
                        // The PCM instance number starts equal to the IED instance number and is
                        // remapped below only when a correction entry exists.
                        instNo = Convert.ToInt32(dr["compOIDStr"].ToString().Split('.')[2]);
                        attributeObj = dr["attrOIDStr"].ToString();
                        // The first '.' part of attrOIDStr sets the direction: "in" gives Input,
                        // "out" gives Output, and anything else keeps InputAndOutput.
                        if (attributeObj.Split('.')[0].ToString().Equals("in", StringComparison.InvariantCultureIgnoreCase))
                            signalDirection = Direction.Input;
                        else if (attributeObj.Split('.')[0].ToString().Equals("out", StringComparison.InvariantCultureIgnoreCase))
                            signalDirection = Direction.Output;

                        //Lookup for cytime in the type data for the given component Id.
                        cycleTimes = dataHelperObject.LookUpCycleTime(cObj);

                        // Check for application tasks
                        foreach (ITask tk in appl.Tasks)
                        {
                            // A task is reused when its cycle time exactly equals the component's
                            // looked-up cycle time. Otherwise one named after that cycle time is
                            // created.
                            if (tk.CycleTimeMs == cycleTimes)
                            {
                                taskReference = tk;
                                taskExists = true;
                                break;
                            }

                        }
                        if (!taskExists)
                            taskReference = appl.CreateTask(cycleTimes.ToString());

                        //Check for Task POUNames 
                        foreach (IProgramOrganizationalUnit pou in taskReference.POUs)
                        {
                            // Function blocks always go into a POU named "Default", matched
                            // case-insensitively and created if absent.
                            if (pou.Name.Equals(POUName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                pouReference = pou;
                                POUexits = true;
                                break;
                            }
                        }
                        if (!POUexits)
                            pouReference = taskReference.CreatePOU(POUName);

                        // When the function object maps to several block names, GetActualFbName
                        // picks one using the attribute id and direction. An empty result makes
                        // fnNames[0] throw.
                        fnNames = dataHelperObject.LookUpFunName(fnObj, cycleTimes, iedInstNo);

                        if (fnNames.Length > 1)
                        {
                            funcName = GetActualFbName(attributeObj, fnNames, signalDirection, appl, ref isHardwareModule, iedInstNo, new Dictionary<string, bool>());
                        }
                        else
                            funcName = fnNames[0];
                        // The block is created inside the chosen POU with its type from the type
                        // data. The same type is looked up again to read its name.
                        CPFunctionBlock fb = (CPFunctionBlock)pouReference.CreateFunctionBlock((IFunctionBlockType)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcName));
                        IFunctionBlockType fbtypeinstance = (IFunctionBlockType)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(funcName);

                        //To set instance number based on function module instance numbering logic when instance number corrections are been done
                        if (dataHelperObject.GetPCMInstanceNumber.Contains(cObj + "." + fnObj + "." + iedInstNo))
                        {
                            // instNumb and IEDInstanceNumb hold '+'-separated "cycle:inst,inst"
                            // groups, and the loop never examines the last group. Example:
                            // instNumb "5:1,2+" and IEDInstanceNumb "5:3,4+" with cycle time 5 and
                            // IED instance 4 match at position 1, giving instNo 2.
                            DataRow[] lookupRowForInstanceNumb = dataHelperObject.SetLookUpDataTable.Select("funcOid='" + fnObj + "' AND fnName='" + funcName + "'");
                            bool instNumbFound = false;
                            if (lookupRowForInstanceNumb != null && lookupRowForInstanceNumb.Length > 0)
                            {
                                string[] pcmInstanceList = lookupRowForInstanceNumb[0]["instNumb"].ToString().Split('+');
                                string[] iedInstanceList = lookupRowForInstanceNumb[0]["IEDInstanceNumb"].ToString().Split('+');

                                for (int elementCnt = 0; elementCnt < pcmInstanceList.Length - 1; elementCnt++)
                                {
                                    if (cycleTimes.Equals(Convert.ToDouble(pcmInstanceList[elementCnt].Split(':')[0].ToString())))
                                    {
                                        for (int innerElementCnt = 0; innerElementCnt < pcmInstanceList[elementCnt].Split(':')[1].ToString().Split(',').Length; innerElementCnt++)
                                        {
                                            if (Convert.ToInt32(iedInstanceList[elementCnt].Split(':')[1].Split(',')[innerElementCnt].ToString()) == iedInstNo)
                                            {
                                                instNo = Convert.ToInt32(pcmInstanceList[elementCnt].Split(':')[1].Split(',')[innerElementCnt].ToString());
                                                instNumbFound = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (instNumbFound)
                                        break;
                                }
                            }
                        }

                        // Name, corrected instance number and the execution order for that
                        // instance and cycle time are set before signals are matched.
                        fb.Name = fbtypeinstance.Name;
                        fb.InstanceNumber = instNo;
                        fb.ExecutionOrder = GetExecutionOrder(fbtypeinstance, instNo, cycleTimes);
                        DRAVEVIO.PCM.CP.TypeData.Classes.FunctionBlock fbType = (DRAVEVIO.PCM.CP.TypeData.Classes.FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(fb.Name);
                        // Only signals of the resolved direction are compared. The first whose
                        // attribute id equals attrOIDStr, ignoring case, is connected to the node,
                        // and the method returns at once.
                        foreach (ISignal sig in fb.GetSignals(signalDirection))
                        {
                            signalAttributeObj = GetAttrbOidFromTypeData(fbType, sig.GetTypeDescriptor().TypeObjectId, signalDirection);

                            if (signalAttributeObj.Equals(attributeObj, StringComparison.InvariantCultureIgnoreCase))
                            {
                                ISignal retFBSig = (FbSignal)sig;
                                IConnectableObject obj = (ConnectableObject)displayNode;
                                obj.Connect(retFBSig);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception that carries only the original message.
                Log.Write(e, SeverityLevel.Error, iedCaption);
                throw new Exception(e.Message);
            }
            // Still false here: no row matched attGrpId, or no signal's attribute id matched.
            return rtnBool;
        }
        #endregion
    }
}
