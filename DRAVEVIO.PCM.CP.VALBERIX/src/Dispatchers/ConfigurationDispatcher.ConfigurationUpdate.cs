/*
 * Rebuilds an IED's function block filter lists from the hardware modules in its housing. It also
 * fills housing, hardware module and display objects from the IED description file that
 * sharedMethods.GetLocation returns for the Config file type. FinalizeConfigurationUpdate removes
 * every function block instance that the order options tie to a hardware name from the FilterInfo
 * and FilterInfoWithFlagNames properties, adds back the instances of modules found in the housing,
 * stores both and asks the configuration data server to reload type data.
 * CreateHousingConfiguration names the housing, through GetHousingTypeName when a dummy housing is
 * requested, and creates hardware modules for the installed hardware entries. CreateHousingType
 * and CreateDisplayConfiguration copy type ids, descriptions and CDS type objects onto a named
 * housing or onto a display named by GetDisplayTypeName. The bool-returning methods return true or
 * throw after logging with iedCaption, so a false result is never returned.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;


using DRAVEVIO.PCM.CP.VALBERIX.Classes;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;

using DRAVEVIO.PCM.PCMInterfaces.Data;

using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

#endregion

namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    /// <summary>
    /// Configuration Dispatcher class
    /// </summary>
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher,IPCMConfigurationDispatcher_v2
    {
        /// <summary>
        /// Finalizes the configuration Update
        /// </summary>
        /// <param name="iedNso">IIED object</param>
        /// <returns></returns>
        public virtual bool FinalizeConfigurationUpdate(IPCMNavigatorStructureObject iedNso)
        {
            
            // Both filter dictionaries are read from the IED object and changed in place. Their
            // keys are "AppID*TypeId" and "Flag*AppID*TypeId", and each value lists instance
            // numbers as strings. A removal pass strips every instance that the order options
            // attach to a hardware name, and an add-back pass restores those of hardware names
            // matched by modules in the housing. The order-option instances left in the filters
            // are therefore those of hardware present in the housing.
            Dictionary<string , List<string>> dictFilterInfo = iedNso.Dso.GetPropertyValue("FilterInfo") as Dictionary<string , List<string>>;
            Dictionary<string, List<string>> dictFilterInfoFlagValues = iedNso.Dso.GetPropertyValue("FilterInfoWithFlagNames") as Dictionary<string, List<string>>;
            string iedDescFilePath;
            Dictionary<string, string> FBTypeMapping;
            // Maps each function block name from the description file to its type id; a row whose
            // name is missing from this map is skipped with a warning in both passes below.
            Dictionary<string, string> FbNameandFBTypeIdMapping = appConfigFacade.GetFBTypeIds(sharedMethods.GetLocation(iedNso, CPFileType.Config), out FBTypeMapping);
            // Groups flag names by their "AppID*TypeId" suffix, compared case-insensitively; e.g.
            // the flag key "F1*A1*T9" adds "F1" to the list under "A1*T9".
            Dictionary<string, List<string>> dictFlagValueFB = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
            try
                {
                    foreach (string strFlagValueKey in dictFilterInfoFlagValues.Keys)
                    {
                        // Only the first three '*'-separated parts are used; keys with fewer parts
                        // are ignored and any extra parts are dropped.
                        string[] strFlagValueFBDetails = strFlagValueKey.Split('*');
                        if (strFlagValueFBDetails.Length >=3)
                        {
                            if (dictFlagValueFB.ContainsKey(strFlagValueFBDetails[1].Trim() + "*" + strFlagValueFBDetails[2].Trim()))
                            {
                                dictFlagValueFB[strFlagValueFBDetails[1].Trim() + "*" + strFlagValueFBDetails[2].Trim()].Add(strFlagValueFBDetails[0].Trim());
                            }
                            else
                            {
                                List<string> strFlagValues = new List<string>();
                                strFlagValues.Add(strFlagValueFBDetails[0].Trim());
                                dictFlagValueFB.Add(strFlagValueFBDetails[1].Trim() + "*" + strFlagValueFBDetails[2].Trim(), strFlagValues);
                            }
                        }
                    }
                    // Removal pass: every FBName row under any FSEL hardware name in the order
                    // options gives an AppID, an FB name and a comma-separated InstanceNumber
                    // list.
                    iedDescFilePath = sharedMethods.GetLocation(iedNso, CPFileType.Config);
                    DataSet FBAssociatedData_Remove = new DataSet();
                    FBAssociatedData_Remove = appConfigFacade.GetAssociatedBlocks(iedDescFilePath, "//OrderOptions/HW/FSEL/HWName");
                    if (FBAssociatedData_Remove.Tables["FBName"] != null)
                    {
                        foreach (DataRow dr in FBAssociatedData_Remove.Tables["FBName"].Rows)
                        {
                            if (FbNameandFBTypeIdMapping.ContainsKey(dr["Name"].ToString()))
                            {
                                // The value is trimmed and empty pieces are dropped, so " 1,2, "
                                // gives "1" and "2".
                                string[] strInstNumbers = dr["InstanceNumber"].ToString().Trim().Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                // Example: with FilterInfo["A1*T9"] = {"1","2","3"} and a row for
                                // AppID A1, an FB mapped to T9 and instances "1,2", the entry
                                // drops to {"3"}.
                                if (dictFilterInfo.ContainsKey(dr["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[dr["Name"].ToString()]))
                                {
                                    foreach (string strInst in strInstNumbers)
                                    {
                                        if (dictFilterInfo[dr["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[dr["Name"].ToString()]].Contains(strInst))
                                        {
                                            dictFilterInfo[dr["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[dr["Name"].ToString()]].Remove(strInst);
                                        }
                                    }
                                    // An entry emptied by the removal is deleted from the
                                    // dictionary rather than left as an empty list.
                                    if (dictFilterInfo[dr["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[dr["Name"].ToString()]].Count == 0)
                                    {
                                        dictFilterInfo.Remove(dr["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[dr["Name"].ToString()]);
                                    }
                                }
                                // The same instances are removed from each flag-qualified entry of
                                // this FB. These entries are found through the flag names grouped
                                // above, and any entry left empty is deleted.
                                if(dictFlagValueFB.ContainsKey(dr["AppID"].ToString()+"*"+ FbNameandFBTypeIdMapping[dr["Name"].ToString()]))
                                {
                                    foreach(string strFlag in dictFlagValueFB[dr["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[dr["Name"].ToString()]])
                                    {
                                        string strFlagValueFBKey = strFlag + "*" + dr["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[dr["Name"].ToString()];
                                        if(dictFilterInfoFlagValues.ContainsKey(strFlagValueFBKey))
                                        {
                                            foreach (string strInst in strInstNumbers)
                                            {
                                                if (dictFilterInfoFlagValues[strFlagValueFBKey].Contains(strInst))
                                                {
                                                    dictFilterInfoFlagValues[strFlagValueFBKey].Remove(strInst);
                                                }
                                            }
                                            if (dictFilterInfoFlagValues[strFlagValueFBKey].Count == 0)
                                            {
                                                dictFilterInfoFlagValues.Remove(strFlagValueFBKey);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Log.Write("Function Block " + dr["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                            }
                        }
                    }
                    // Add-back pass: walks the modules actually present in the root IED's housing.
                    IPCMConfigurationDataServer cds = iedNso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                    IIED currentIED = cds.GetRootIEDObject(iedNso);
                    List<IFunctionBlockType> FuncBlockTypes = null;
                    // This query is read for both its HWName and FBName tables; HWName_Id links
                    // each FBName row to the hardware name it belongs to.
                    FBAssociatedData_Remove = appConfigFacade.GetAssociatedBlocks(iedDescFilePath, "//OrderOptions/HW/FSEL");
                    foreach (IHardwareModule hwModule in currentIED.Housing.HardwareModules)
                    {
                        if (FBAssociatedData_Remove.Tables["HWName"] != null)
                        {
                            // The module's type descriptor name is matched against the hardware
                            // names, and only the first match's HWName_Id is used to find its FB
                            // rows.
                            DataRow[] dr = FBAssociatedData_Remove.Tables["HWName"].Select("Name='" + hwModule.GetTypeDescriptor().Name + "'");
                            if (dr != null && dr.Length != 0)
                            {
                                FuncBlockTypes = new List<IFunctionBlockType>();
                                if (FBAssociatedData_Remove.Tables["FBName"] != null)
                                {
                                    DataRow[] drResult = FBAssociatedData_Remove.Tables["FBName"].Select("HWName_Id='" + dr[0]["HWName_Id"] + "'");
                                    if (drResult.Length != 0)
                                    {
                                        // The FSEL name is resolved at most once per module and
                                        // reused for its later FB rows that have no recorded flag
                                        // names.
                                        string strFSELValue = string.Empty;
                                        foreach (DataRow drow in drResult)
                                        {
                                            if (FbNameandFBTypeIdMapping.ContainsKey(drow["Name"].ToString()))
                                            {
                                                string[] strInstNumbers = drow["InstanceNumber"].ToString().Trim().Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                                // Instances are merged without duplicates, and an FB
                                                // with no entry yet gets one holding all its listed
                                                // instances. Example: {"3"} plus "1,2" gives
                                                // {"3","1","2"}.
                                                if (dictFilterInfo.ContainsKey(drow["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[drow["Name"].ToString()]))
                                                {
                                                    foreach (string strInst in strInstNumbers)
                                                    {
                                                        if (!dictFilterInfo[drow["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[drow["Name"].ToString()]].Contains(strInst))
                                                        {
                                                            dictFilterInfo[drow["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[drow["Name"].ToString()]].Add(strInst);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    List<string> strInstNums = new List<string>();
                                                    strInstNums.AddRange(drow["InstanceNumber"].ToString().Trim().Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                    dictFilterInfo.Add(drow["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[drow["Name"].ToString()], strInstNums);
                                                }
                                                // When flag names were recorded for this FB, each
                                                // flag's entry gets the instances merged in, or a
                                                // new entry is created for that flag.
                                                if (dictFlagValueFB.ContainsKey(drow["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[drow["Name"].ToString()]))
                                                {
                                                    foreach (string strFlag in dictFlagValueFB[drow["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[drow["Name"].ToString()]])
                                                    {
                                                        string strFlagValueFBKey = strFlag + "*" + drow["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[drow["Name"].ToString()];
                                                        if (dictFilterInfoFlagValues.ContainsKey(strFlagValueFBKey))
                                                        {
                                                            foreach (string strInst in strInstNumbers)
                                                            {
                                                                if (!dictFilterInfoFlagValues[strFlagValueFBKey].Contains(strInst))
                                                                {
                                                                    dictFilterInfoFlagValues[strFlagValueFBKey].Add(strInst);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            List<string> strInstNums = new List<string>();
                                                            strInstNums.AddRange(strInstNumbers);
                                                            dictFilterInfoFlagValues.Add(strFlagValueFBKey, strInstNums);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Without recorded flags, the module's own FSEL name
                                                    // serves as the flag. The module's HWName row gives
                                                    // FSEL_Id, and the FSEL row with that id gives the
                                                    // name, making keys such as "Sel*A1*T9". A missing
                                                    // row makes the [0] index throw, which the outer
                                                    // catch reports.
                                                    if (strFSELValue == string.Empty)
                                                    {
                                                        DataSet FBAssociatedData = appConfigFacade.GetXMLNodes(sharedMethods.GetLocation(iedNso, CPFileType.Config), "OrderOptions/HW");
                                                        DataRow[] FSELName = FBAssociatedData.Tables["HWName"].Select("Name='" + hwModule.GetTypeDescriptor().Name + "'");
                                                        strFSELValue = FBAssociatedData.Tables["FSEL"].Select("FSEL_Id='" + FSELName[0]["FSEL_Id"].ToString() + "'")[0]["Name"].ToString();
                                                    }
                                                    List<string> strInstNums = new List<string>();
                                                    strInstNums.AddRange(strInstNumbers);
                                                    // If this key already exists, this module's
                                                    // instances are merged into the existing entry.
                                                    string strFSELFlagKey = strFSELValue + "*" + drow["AppID"].ToString() + "*" + FbNameandFBTypeIdMapping[drow["Name"].ToString()];
                                                    if (dictFilterInfoFlagValues.ContainsKey(strFSELFlagKey))
                                                    {
                                                        foreach (string strInst in strInstNums)
                                                        {
                                                            if (!dictFilterInfoFlagValues[strFSELFlagKey].Contains(strInst))
                                                            {
                                                                dictFilterInfoFlagValues[strFSELFlagKey].Add(strInst);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        dictFilterInfoFlagValues.Add(strFSELFlagKey, strInstNums);
                                                    }
                                                    
                                                }
                                            }
                                            else
                                            {
                                                Log.Write("Function Block " + drow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Both dictionaries are stored back on the object before the type data reload.
                    // The cast to the _v2 interface throws InvalidCastException if the service
                    // does not implement it.
                    iedNso.Dso.SetPropertyValue("FilterInfo", dictFilterInfo);
                    iedNso.Dso.SetPropertyValue("FilterInfoWithFlagNames", dictFilterInfoFlagValues);
                    ((IPCMConfigurationDataServer_v2)cds).ReLoadTypeData(iedNso);
                    return true;
                }
                catch (Exception ex)
                {
                    // Failures are logged with the IED caption and a PCMToolMessage with the
                    // INT_ERR category is created. The exception is then rethrown with "throw;",
                    // which keeps its original stack trace.
                    Log.Write(ex, SeverityLevel.Error, iedCaption);
                    new PCMToolMessage(ex.Message, Category.INT_ERR, string.Empty, iedCaption);
                    throw;
                }
        }

        /// <summary>
        /// This method returns the housing type name from IED description file
        /// </summary>
        /// <param name="iedDescFilePath"></param>
        /// <returns></returns>
        private string GetHousingTypeName(string iedDescFilePath)
        {
            // Each row from GetHousingInfo names a flag (ObjAttrOid) and its chosen value
            // (ParamValue). The Housing Flag nodes with that name are queried, and the Name of the
            // first row in the result's first table whose Value equals ParamValue, ignoring case,
            // is returned.
            string strLocalHousingType = string.Empty;
            DataRow[] HWT = appConfigFacade.GetHousingInfo(iedDescFilePath);
            foreach (DataRow dr in HWT)
            {
                DataSet ds = appConfigFacade.GetXMLNodes(iedDescFilePath, "OrderOptions/Housing/Flag[@Name='" + dr["ObjAttrOid"] + "']");
                foreach (DataRow drow in ds.Tables[0].Rows)
                {
                    if (drow["Value"].ToString().Equals(dr["ParamValue"].ToString(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        strLocalHousingType = drow["Name"].ToString();
                        break;
                    }
                }
                // Stops at the first housing row that yields a name, so later rows are not
                // queried.
                if (!string.IsNullOrEmpty(strLocalHousingType))
                    break;
            }
            // Finding no match is an error: it is logged and an exception with localized message
            // 900679 is thrown, so callers never receive an empty name.
            if (string.IsNullOrEmpty(strLocalHousingType))
            {
                Log.Write("Target IED is not having any Housing Information", SeverityLevel.Error, iedCaption);
                throw new Exception(langSupport.GetMessages("900679", cultureName));
            }
            else
            {
                return strLocalHousingType;
            }
        }

        /// <summary>
        /// This method returns DSP configuration names from IED description file
        /// </summary>
        /// <param name="iedDescFilePath"></param>
        /// <returns></returns>
        protected string GetDisplayTypeName(string iedDescFilePath)
        {
            // Returns the Name of the first DisplayName row whose Value equals the display
            // configuration value exactly, with a case-sensitive comparison.
            string strLocalDisplayType = string.Empty;
            string DSPConfiguration;
            DSPConfiguration = appConfigFacade.GetDispalyConfiguration(iedDescFilePath);
            DataSet ds = appConfigFacade.GetXMLNodes(iedDescFilePath, "OrderOptions/Display");
            DataTable dtDSP = ds.Tables["DisplayName"];
            for (int i = 0; i < dtDSP.Rows.Count; i++)
            {
                if (dtDSP.Rows[i]["Value"].ToString().Equals(DSPConfiguration))
                {
                    strLocalDisplayType = dtDSP.Rows[i]["Name"].ToString();
                    break;
                }
            }
            // Unlike the housing lookup, a missing match is only logged, and an empty string is
            // returned. CreateDisplayConfiguration treats an empty name as no display.
            if (string.IsNullOrEmpty(strLocalDisplayType))
            {
                Log.Write("Target IED is not having any Display Information", SeverityLevel.Error, iedCaption);
            }
            return strLocalDisplayType;
        }

        /// <summary>
        /// This method creates housing configuration in IED description file    
        /// </summary>
        /// <param name="nso">IIED object</param>
        /// <param name="currentHousing">IHousing object</param>
        /// <param name="isDummyHousingReq"></param>
        /// <returns></returns>
        protected bool CreateHousingConfiguration(IPCMNavigatorStructureObject nso, IHousing currentHousing, bool isDummyHousingReq)
        {
            // Adds hardware modules to currentHousing for the installed hardware rows and returns
            // true once every row is handled. Any failure is logged and rethrown as a new
            // Exception carrying only the message, so the original exception type and stack trace
            // are lost.
            bool result = false;
            string iedDescFilePath = string.Empty;
            try
            {
                string slot = string.Empty, hwModuleName = string.Empty, hwVariant = string.Empty;
                iedDescFilePath = sharedMethods.GetLocation(nso, CPFileType.Config);
                // Set housing name
                if (isDummyHousingReq)
                {
                    // GetHousingTypeName throws when no housing flag matches, which aborts the
                    // whole configuration.
                    currentHousing.Name = GetHousingTypeName(iedDescFilePath);
                }
                // Get Hardware Modules applied in Order Options
                DataRow[] drInstalledHW = appConfigFacade.GetInstalledHWNames();
                IPCMConfigurationDataServer cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                foreach (DataRow dsrw in drInstalledHW)
                {
                    DataSet dsFSEL = null;
                    string strFSELFlag = string.Empty, strHwOptionFlag = string.Empty, strPARAMFlag = string.Empty;
                    // Each installed row gives the FSEL flag name (ObjAttrOid) and the chosen
                    // value (ParamValue).
                    strFSELFlag = dsrw["ObjAttrOid"].ToString();
                    try
                    {
                        // A row whose FSEL query throws is skipped rather than aborting the
                        // housing.
                        dsFSEL = appConfigFacade.GetXMLNodes(iedDescFilePath, "OrderOptions/HW/FSEL[@Name='" + strFSELFlag + "']");
                    }
                    catch
                    {
                        continue;
                    }
                    foreach (DataRow drFSEL in dsFSEL.Tables["HWName"].Rows)
                    {
                        // The HWName whose Value matches ParamValue, ignoring case, gives the
                        // module name, and the two related flag names are derived from the FSEL
                        // flag. E.g. the flag "X.FSEL.0.Value" with ParamValue "5" yields
                        // "X.PARAM.0.Value" and "X.CFG.5.LINK".
                        if (drFSEL["Value"].ToString().Equals(dsrw["ParamValue"].ToString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            hwModuleName = drFSEL["Name"].ToString();
                            strPARAMFlag = strFSELFlag.Replace("FSEL", "PARAM");
                            strHwOptionFlag = strFSELFlag.Replace("FSEL.0.Value", "CFG." + dsrw["ParamValue"] + ".LINK");
                            break;
                        }
                    }
                    // Exactly one PARAM row is expected: more than one throws message 900680, and
                    // none makes the [0] index throw.
                    DataRow[] drHWInfoParamFlag = appConfigFacade.GetInstalledHWInfo(strPARAMFlag);
                    if (drHWInfoParamFlag.Length > 1)
                    {
                        throw new Exception(langSupport.GetMessages("900680", cultureName));
                    }
                    // The architecture value is split on 'p' and the second piece is kept, e.g.
                    // "ap2" gives "2"; a value without 'p' makes type[1] throw.
                    string strArchitecture = drHWInfoParamFlag[0]["ParamValue"].ToString();
                    string[] type = strArchitecture.Split('p');
                    slot = type[1];

                    // The CFG link flag follows the same single-row rule, with message 900681.
                    DataRow[] drHWOptionFlagInfo = appConfigFacade.GetInstalledHWInfo(strHwOptionFlag);
                    if (drHWOptionFlagInfo.Length > 1)
                    {
                        throw new Exception(langSupport.GetMessages("900681", cultureName));
                    }
                    // The variant is the third '.'-separated part of the link value, e.g. "a.b.3"
                    // gives "3". It must parse as an integer for SlotIdentifier below.
                    string[] strArrHWOptions = drHWOptionFlagInfo[0]["ParamValue"].ToString().Split('.');
                    hwVariant = strArrHWOptions[2];
                    IHardwareModuleType hwModuleType = null;
                    // The descriptor lookup by exact name is tried first; failing that, all
                    // hardware module type names are scanned, ignoring case.
                    hwModuleType = cds.GetCDSTypeSystem(nso).LookupHwModTypeDescriptor(hwModuleName);
                    if (hwModuleType == null)
                    {
                        foreach (IHardwareModuleType hardwareModuleType in cds.GetCDSTypeSystem(nso).TypeData.HardwareModuleTypes.Values)
                        {
                            if (hardwareModuleType.Name.Equals(hwModuleName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                hwModuleType = hardwareModuleType;
                                break;
                            }
                        }
                    }
                    if (hwModuleType != null)
                    {
                        IHardwareModule hardwareModule = currentHousing.CreateHardwareModule(hwModuleType);
                        // The module takes the bare variant name when the architecture value
                        // equals it, ignoring case. Otherwise it takes the variant name plus "_"
                        // and the variant, e.g. "V_3".
                        if (strArchitecture.Equals(hwModuleType.VariantName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            hardwareModule.Name = hwModuleType.VariantName;
                        }
                        else
                        {
                            hardwareModule.Name = hwModuleType.VariantName + "_" + hwVariant;
                        }

                        // Convert.ToInt32 throws FormatException when the variant is not numeric,
                        // which aborts the housing build.
                        hardwareModule.SlotIdentifier = Convert.ToInt32(hwVariant);
                        hardwareModule.ModuleIdentifier = hwModuleType.Name + " " + hwVariant;
                        // For a dummy housing the module is also linked to its type and back to
                        // the housing. These casts require the created module to be a
                        // CPHardwareModule.
                        if (isDummyHousingReq)
                        {
                            ((CPHardwareModule)hardwareModule).HardwareModuleType = hwModuleType;
                            ((CPHardwareModule)hardwareModule).Housing = currentHousing;
                        }
                    }
                    else
                    {
                        // An unknown module type stops the build, with the module name prefixed to
                        // message 900682.
                        throw new Exception(hwModuleName + langSupport.GetMessages("900682", cultureName));
                    }
                }
                result = true;
                
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, iedCaption);
                throw new Exception(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// This method creates Display configuration in IED description file    
        /// </summary>
        /// <param name="nso">IIED object</param>
        /// <param name="currentDisplay">IDisplay object</param>
        /// <returns></returns>
        protected bool CreateDisplayConfiguration(IPCMNavigatorStructureObject nso, IDisplay currentDisplay)
        {
            // Names the display from the order options, then copies the type id, description and
            // CDS display type from the first matching DisplayType entry of the description file.
            // Returns true unless an exception is rethrown.
            bool result = false;
            string iedDescFilePath = string.Empty;
            try
            {
                iedDescFilePath = sharedMethods.GetLocation(nso, CPFileType.Config);
                // Set display name
                currentDisplay.Name = GetDisplayTypeName(iedDescFilePath);
                // An empty name means the order options have no display, and no type data is
                // looked up.
                if (currentDisplay.Name != String.Empty)
                {
                    DataSet dsIEDDescDsp = new DataSet();
                    dsIEDDescDsp = appConfigFacade.GetXMLNodes(iedDescFilePath, "IEDDescription/DisplayTypes");
                    DataTable dt = dsIEDDescDsp.Tables["DisplayType"];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Names are compared exactly; new Guid throws FormatException when TypeId
                        // is not a GUID string.
                        if (dt.Rows[i]["Name"].ToString().Equals(currentDisplay.Name))
                        {
                            ((CPDisplay)currentDisplay).ObjectId = new Guid(dt.Rows[i]["TypeId"].ToString());
                            currentDisplay.Description = dt.Rows[i]["Description"].ToString();
                            // Get the DSP instances
                            IPCMConfigurationDataServer cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                            // The first CDS display type with the same name is attached; if none
                            // matches, DisplayType is left unchanged.
                            foreach (IDisplayType dspType in cds.GetCDSTypeSystem(nso).TypeData.DisplayTypes.Values)
                            {
                                if (dspType.Name.Equals(currentDisplay.Name))
                                {
                                    ((CPDisplay)currentDisplay).DisplayType = dspType;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    currentDisplay = null;
                }
                result = true;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, iedCaption);
                throw new Exception(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// This method creates housing type in IED description file    
        /// </summary>
        /// <param name="nso">IIED object</param>
        /// <param name="currentHousing">IHousing object</param>
        /// <returns></returns>
        protected bool CreateHousingType(IPCMNavigatorStructureObject nso, IHousing currentHousing)
        {
            // Fills the type id, description and CDS housing type of a housing whose name is
            // already set, using the first matching HousingVariant entry of the description file.
            bool result = false;
            string iedDescFilePath = string.Empty;
            try
            {
                iedDescFilePath = sharedMethods.GetLocation(nso, CPFileType.Config);
                // An empty housing name skips the lookup; the cast requires the housing to be a
                // CPHousing.
                if (((CPHousing) currentHousing).Name != String.Empty)
                {
                    DataSet dsIEDDescHW = new DataSet();
                    dsIEDDescHW = appConfigFacade.GetXMLNodes(iedDescFilePath, "IEDDescription/HWT");
                    DataTable dt = dsIEDDescHW.Tables["HousingVariant"];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The name must match exactly; a TypeId that is not a GUID string makes
                        // new Guid throw FormatException.
                        if (dt.Rows[i]["Name"].ToString().Equals(currentHousing.Name))
                        {
                            
                            ((CPHousing)currentHousing).ObjectId = new Guid(dt.Rows[i]["TypeId"].ToString());

                            currentHousing.Description = dt.Rows[i]["Description"].ToString();

                            // Get the Housing instances
                            IPCMConfigurationDataServer cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                            // Only the first CDS housing type with the same name is attached; with
                            // none, HousingType is left as it was.
                            foreach (IHousingType housing in cds.GetCDSTypeSystem(nso).TypeData.HousingTypes.Values)
                            {
                                if (housing.Name.Equals(currentHousing.Name))
                                {
                                    ((CPHousing)currentHousing).HousingType = housing;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    currentHousing = null;
                }
                result = true;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, iedCaption);
                // Rethrown as a new Exception with only the message, like the other Create
                // methods, so the original type and stack trace are lost.
                throw new Exception(ex.Message);
            }
            return result;
        }
    }
}
