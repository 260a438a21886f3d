/*
 * Migrates an IED node's stored configuration after node migration, behind the ICM migration
 * interfaces. GetCurrentIEDVersion builds the version string from TerminalVersion, adding
 * IEDRevision when several matching XML files exist. It also sets the static _setDescription flag
 * when the stored description still equals the catalogue one, and links hidden fixed system
 * function blocks to the default worksheet. CompleteConfigurationUpdate round-trips the node
 * through SCL export and import, creates missing fixed-instance blocks, refreshes Description
 * (only when flagged), Family and IEDSeries, stores the data and marks IsICMPerformed. The
 * _isConfUpdateComplete flag it sets is what IEDConfigurationMigrationCompleted reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces;
using DRAVEVIO.PCM.SCLHandlerCommon;
using DRAVEVIO.PCM.Tools.ICMInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using Category = DRAVEVIO.PCM.Utility.Logging.Category;

namespace DRAVEVIO.PCM.CP.ConfMigration.Dispatchers
{
    /// <summary>
    /// class implements interface which are tipically used in ICM
    /// </summary>
    public partial class ConfMigrationDispatcher : IIEDConfigurationMigration_V2, IIEDConfigurationMigration_V3
    {
        /// <summary>
        /// Filled in the constructor; its first five entries are passed by position to
        /// SelectSubSystemFacadeFactory, so fewer entries throw IndexOutOfRangeException there.
        /// </summary>
        private string[] _assemblyInfo;
        private ICPSubsystemFacadeFactory _cpSubSystemFactory;
        private ICPConfigMigrationFacade _cpMigrationFacade;
        /// <summary>
        /// Static, so shared by all instances: GetCurrentIEDVersion clears it and sets it when the
        /// stored description equals the catalogue description, and CompleteConfigurationUpdate
        /// reads it and clears it after use.
        /// </summary>
        private static bool _setDescription = false;
        private CommonHelper _sharedMethods = new CommonHelper();
        /// <summary>
        /// Caption of the node currently being processed, used as the source in log entries and
        /// tool messages.
        /// </summary>
        private string _iedCaption = string.Empty;
        private NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Empty until CompleteConfigurationUpdate resolves it once from the first node it sees;
        /// later calls on this instance reuse that culture.
        /// </summary>
        private string _cultureName = String.Empty;
        /// <summary>
        /// Set only at the very end of a CompleteConfigurationUpdate that did not throw; no shown
        /// code resets it, so once true it stays true for this instance.
        /// </summary>
        private bool _isConfUpdateComplete = false;

        /// <summary>
        /// constructor
        /// </summary>
        public ConfMigrationDispatcher()
        {
            _assemblyInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            _cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(_assemblyInfo[0], _assemblyInfo[1], _assemblyInfo[2], _assemblyInfo[3], _assemblyInfo[4]);
            // The migration facade reads properties, file names and XML attributes from the IED
            // file for every method below; if the factory cannot be built, the constructor throws.
            _cpMigrationFacade = _cpSubSystemFactory.GetCPConfigMigrationFacade();
        }

        /// <summary>
        /// This method converts configuration from old to new version after node migration has been performed.
        /// Called after ICM for the end user to start configuring (i.e. after MigrateIEDConfiguration).
        /// </summary>
        /// <param name="nso"></param>
        /// <returns></returns>
        public bool CompleteConfigurationUpdate(IPCMNavigatorStructureObject nso)
        {
            // Any failure is logged against the caption and rethrown with a bare throw, so the
            // caller still sees the original exception and stack.
            try
            {
                _iedCaption = nso.Caption;
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                bool success = false;
                IPCMConfigurationDataServer cds = null;

                // The SCL round-trip runs before fixed blocks are created, so block creation works
                // on the reimported configuration.
                ExportImportSCL(nso);

                // An as-cast gives null when the service is not a configuration data server; the
                // null then fails inside CreateFixedInstanceBlocks and is logged and rethrown.
                cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                // Its dirty flag is not read here; whatever it creates is saved by the Store call
                // further down.
                CreateFixedInstanceBlocks(nso, cds);

                // Set unconditionally, so the method either returns true or throws.
                success = true;

                //Code to update new metadata stuff like Des,Fams and Series
                string cpFilePath = _sharedMethods.GetLocation(nso, CPFileType.IED); //caps file path
                string resourcePath = _cpMigrationFacade.GetFileName(cpFilePath, "Release.LangResourceFile"); // Language
                string fileInProject = _sharedMethods.GetResourceFile(nso);
                // The project's resource file is split into base name and folder to build a lookup
                // used for the localized description.
                NativeLangSupport nl = new NativeLangSupport(Path.GetFileNameWithoutExtension(fileInProject), (Path.GetDirectoryName(fileInProject)));
                //Setting Description only if CustomDescription flag marked true
                if (nso.Dso.HasProperty("Description") && _setDescription)
                {
                    string desc = _cpMigrationFacade.GetProperty(cpFilePath, "Description");
                    string descID = _cpMigrationFacade.GetProperty(cpFilePath, "DescStrId");
                    // Localized text is looked up by DescStrId; when the lookup gives null or
                    // empty, the plain Description from the IED file is used instead.
                    string descval = nl.GetResourceString(descID);

                    if (string.IsNullOrEmpty(descval))
                    {
                        descval = desc;
                    }

                    nso.Dso.SetPropertyValue("Description", descval);
                    _setDescription = false;
                }
                // Family and IEDSeries, unlike Description, are overwritten whenever the node has
                // the property.
                if (nso.Dso.HasProperty("Family"))
                {
                    string family = _cpMigrationFacade.GetProperty(cpFilePath, "Family");
                    nso.Dso.SetPropertyValue("Family", family);
                }
                if (nso.Dso.HasProperty("IEDSeries"))
                {
                    string series = _cpMigrationFacade.GetProperty(cpFilePath, "Series");
                    nso.Dso.SetPropertyValue("IEDSeries", series);
                }
                //Saving data
                cds.Store(nso, new DummyICMTool());

                //flag is made true to indicate nodes are migrated
                //This flag should be used in RA in order to show/hide 'Upgrade' option in NCM context menu                
                if (nso.Dso.HasProperty("IsICMPerformed"))
                    nso.Dso.SetPropertyValue("IsICMPerformed", "true");
                else
                {
                    // The property is created as a string when it is absent, so after this step
                    // the node always carries IsICMPerformed = "true".
                    PropertySpec property = new PropertySpec("IsICMPerformed", typeof(string));
                    nso.Dso.CreatePropertySpec(property);
                    nso.Dso.SetPropertyValue("IsICMPerformed", "true");
                }

                PCMToolMessage pcmMessage = new PCMToolMessage(_langSupport.GetMessages("900798", _cultureName), Category.Information, string.Empty, _iedCaption);

                // InitializeDataHelper may return null, in which case the IED command check is
                // skipped.
                DataHelper dHelper = _sharedMethods.InitializeDataHelper(nso);

                if (null != dHelper)
                {
                    if (dHelper.IsIEDCommandSupported)
                    {
                        PCMToolMessage pcmMessageForCommand = new PCMToolMessage(_langSupport.GetMessages("900913", _cultureName), Category.Warning, string.Empty, _iedCaption);
                    }
                }

                // Reached only after the store and property updates succeed; an exception anywhere
                // above leaves the flag unchanged.
                _isConfUpdateComplete = true;
                return success;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.ErrMsg, _iedCaption);
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns TerminalVersion, or TerminalVersion + "_" + IEDRevision. Example:
        /// TerminalVersion "2.0", IEDRevision "A" and two matching four-part files give "2.0_A";
        /// with one file it returns "2.0". As a side effect it links hidden fixed system blocks to
        /// the default worksheet.
        /// </summary>
        public virtual string GetCurrentIEDVersion(IPCMNavigatorStructureObject nso)
        {
            try
            {
                // Cleared first so a true value left by an earlier node cannot decide this node's
                // description handling.
                _setDescription = false;
                _iedCaption = nso.Caption;
                string iedVersion = string.Empty;
                Dictionary<string, bool> termVersCorLatBFaceConfig = new Dictionary<string, bool>();
                string iedName = string.Empty;
                iedVersion = nso.Dso.GetPropertyValue("TerminalVersion").ToString();
                iedName = nso.Dso.GetPropertyValue("Name").ToString();
                // A name without exactly one underscore gets one appended, e.g. "RET" becomes
                // "RET_" and the pattern "RET__2.0_*.xml", whose matches still split into four
                // parts; "REF_615" stays and gives "REF_615_2.0_*.xml".
                if (iedName.Split('_').Length != 2)
                {
                    iedName = iedName + "_";
                }

                DirectoryInfo dirInfo = new DirectoryInfo(_sharedMethods.GetLocation(nso, CPFileType.UserDefaultLocation));
                // Files are searched in the user default location.
                FileInfo[] fileInfoObjList = dirInfo.GetFiles(iedName + "_" + iedVersion + "_*.xml");

                foreach (FileInfo fileInfo in fileInfoObjList)
                {
                    string[] arrFileInfo = fileInfo.Name.Split('_');
                    // Only names splitting into exactly four parts on '_' are counted, e.g.
                    // "REF_615_2.0_A.xml".
                    if (arrFileInfo.Length == 4)
                    {
                        // The dictionary acts as a counter for the one possible key: the first
                        // counted file adds it as false, and any second file turns it true.
                        if (termVersCorLatBFaceConfig.ContainsKey(iedName + "_" + iedVersion))
                        {
                            termVersCorLatBFaceConfig[iedName + "_" + iedVersion] = true;
                        }
                        else
                        {
                            termVersCorLatBFaceConfig.Add(iedName + "_" + iedVersion, false);
                        }
                    }
                }

                Dictionary<string, bool>.KeyCollection keyColl = termVersCorLatBFaceConfig.Keys;

                foreach (string s in keyColl)
                {
                    // The only key ever added is this same string, so the match decides nothing
                    // beyond whether a file was counted.
                    if (s.Equals(iedName + "_" + iedVersion, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (termVersCorLatBFaceConfig[s])
                        {
                            // The revision is appended only when at least two files were counted,
                            // both properties exist and IEDRevision is non-empty.
                            if (nso.Dso.HasProperty("TerminalVersion") && nso.Dso.HasProperty("IEDRevision"))
                            {
                                if (!string.IsNullOrEmpty(nso.Dso.GetPropertyValue("IEDRevision").ToString()))
                                {
                                    iedVersion = iedVersion + "_" + nso.Dso.GetPropertyValue("IEDRevision").ToString();
                                }
                            }
                        }
                    }
                }

                if (nso.Dso.HasProperty("Description"))
                {
                    string cpFilePath = _sharedMethods.GetLocation(nso, CPFileType.IED);
                    string fileInProject = _sharedMethods.GetResourceFile(nso);
                    NativeLangSupport nl = new NativeLangSupport(Path.GetFileNameWithoutExtension(fileInProject), (Path.GetDirectoryName(fileInProject)));
                    string desc = _cpMigrationFacade.GetProperty(cpFilePath, "Description");
                    string descID = _cpMigrationFacade.GetProperty(cpFilePath, "DescStrId");
                    string descval = nl.GetResourceString(descID);
                    if (string.IsNullOrEmpty(descval))
                    {
                        descval = desc;
                    }
                    // Case-insensitive comparison with the catalogue text, localized or plain; a
                    // match means the description is unchanged, so CompleteConfigurationUpdate may
                    // refresh it.
                    if (nso.Dso.GetPropertyValue("Description").ToString().Equals(descval, StringComparison.InvariantCultureIgnoreCase))
                    {
                        _setDescription = true;
                    }
                }

                IPCMConfigurationDataServer cds = nso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                // Only the first application is examined; an IED with no applications has nothing
                // to relate yet, so the version is returned before CreateFixedInstanceBlocks adds one.
                if (cds.GetRootIEDObject(nso).Applications.Length == 0)
                {
                    return iedVersion;
                }
                // Worksheets and functions are taken from the first application only.
                IWorksheet[] worksheets = cds.GetRootIEDObject(nso).Applications[0].Worksheets;
                IApplication app = cds.GetRootIEDObject(nso).Applications[0];
                IFunctionBlock[] functions = cds.GetRootIEDObject(nso).GetFunctions(app);

                List<string> blocksNameList;

                foreach (IWorksheet worksheet in worksheets)
                {
                    if (worksheet.IsDefault)
                    {
                        IFunctionBlock[] instancesOnWs = worksheet.FunctionBlocks;
                        blocksNameList = new List<string>();
                        foreach (IFunctionBlock instanceOnWs in instancesOnWs)
                        {
                            // Blocks already on the worksheet are keyed as "Name-InstanceNumber",
                            // e.g. "TCSM-1", for the membership test below.
                            blocksNameList.Add(instanceOnWs.Name + "-" + instanceOnWs.InstanceNumber);
                        }

                        foreach (IFunctionBlock function in functions)
                        {
                            foreach (IFBCreationRule rule in function.GetTypeDescriptor().GetCreationRules())
                            {
                                foreach (PIDFnInstance fnInstance in rule.GetPIDInstanceList())
                                {
                                    // A function is linked when it is not yet on the default
                                    // worksheet, its type has a fixed-instance rule, and it is a
                                    // system function without the Basic visibility bit.
                                    if (!blocksNameList.Contains(function.Name + "-" + function.InstanceNumber))
                                    {
                                        if (fnInstance.FixedInstance)
                                        {
                                            if (function.GetTypeDescriptor().IsSystemFunction && !((function.GetTypeDescriptor().Visibility & PCMDataVisibility.Basic) == PCMDataVisibility.Basic))
                                            {
                                                IConnectableObject pObj, obj;
                                                // Above for loop is added to relate the system function block to respective cycletime and worksheet because, in old CAPS instance element was not having
                                                // any visibility property and cyletime property, so after migration you wont find the instance block on diagram, which was existing in old CAPS.
                                                pObj = worksheet as IConnectableObject;
                                                obj = function as IConnectableObject;
                                                pObj.Connect(obj);
                                                // The function moves to the first POU of the first
                                                // task whose cycle time equals that of its current
                                                // task; with no such task it stays where it is.
                                                foreach (ITask task in app.Tasks)
                                                {
                                                    if (task.CycleTimeMs == function.POU.Task.CycleTimeMs)
                                                    {
                                                        function.Move(task.POUs[0]);
                                                        break;
                                                    }
                                                }
                                                Log.Write(function.Name + " - has been related with Worksheet: " + worksheet.Name, SeverityLevel.Debug, nso.Caption);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return iedVersion;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.ErrMsg, _iedCaption);
                throw;
            }
        }

        /// <summary>
        /// Overwrites Description with the first row of the ObjectType table from the IED file; a
        /// missing table or an empty table throws.
        /// </summary>
        private void ReloadObjectTypeProperties(IPCMNavigatorStructureObject nso)
        {
            //Reloading of load properties which are not available
            if (nso.Dso.HasProperty("Description"))
            {
                DataSet ds = null;

                ds = _cpMigrationFacade.GetObjectTypeDetails(_sharedMethods.GetLocation(nso, CPFileType.IED));
                nso.Dso.SetPropertyValue("Description", ds.Tables["ObjectType"].Rows[0]["Description"].ToString());
            }
        }

        /// <summary>
        /// Exports the node as SCL to a temporary file, copies the Services node and selected IED
        /// attributes from the mini ICD file into it, and imports it back into the same node.
        /// </summary>
        private void ExportImportSCL(IPCMNavigatorStructureObject nso)
        {
            string tempFolder = string.Empty;
            string cpPath = string.Empty;
            string newMiniIcdPath = string.Empty;
            string exportPath = string.Empty;
            string attrVal = string.Empty;
            // The technical key identifies the IED inside the SCL file for the replace and set
            // calls below.
            string iedTechKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();

            // A direct cast: a service of another type throws InvalidCastException, while null
            // skips the whole round-trip.
            IPCMSCLDSExportImport sclExpImp = (IPCMSCLDSExportImport)nso.Kernel.GetServiceTool("SCLDataServer");
            if (sclExpImp != null)
            {
                cpPath = _sharedMethods.GetLocation(nso, CPFileType.IED);
                tempFolder = _sharedMethods.GetTempFolder();
                exportPath = tempFolder + Path.DirectorySeparatorChar + "ExportedSCD.cid";
                SCLExportOptions opts = new SCLExportOptions(SCLObjectNaming.Technical, false, false, false, true);
                sclExpImp.ExportSCL(nso, exportPath, opts);

                // The mini ICD file is named in the IED file under "Release.MiniICDFile" and is
                // looked up in the user default location.
                newMiniIcdPath = _sharedMethods.GetLocation(nso, CPFileType.UserDefaultLocation) + Path.DirectorySeparatorChar + _cpMigrationFacade.GetFileName(cpPath, "Release.MiniICDFile");
                // The Services element of the exported IED is replaced with the one from the mini
                // ICD.
                _cpMigrationFacade.ExtractReplaceNodes(iedTechKey, newMiniIcdPath, exportPath, "//DefaultNS:SCL//DefaultNS:IED/DefaultNS:Services");
                // Each Get/Set pair copies one attribute from the mini ICD into the export:
                // configVersion, type, manufacturer, Authentication "none" and SettingControl
                // "numOfSGs".
                attrVal = _cpMigrationFacade.GetAttributValue(newMiniIcdPath, "//DefaultNS:SCL//DefaultNS:IED", "configVersion");
                _cpMigrationFacade.SetAttributValue(exportPath, "//DefaultNS:SCL//DefaultNS:IED", "configVersion", attrVal, iedTechKey);
                attrVal = _cpMigrationFacade.GetAttributValue(newMiniIcdPath, "//DefaultNS:SCL//DefaultNS:IED", "type");
                _cpMigrationFacade.SetAttributValue(exportPath, "//DefaultNS:SCL//DefaultNS:IED", "type", attrVal, iedTechKey);
                attrVal = _cpMigrationFacade.GetAttributValue(newMiniIcdPath, "//DefaultNS:SCL//DefaultNS:IED", "manufacturer");
                _cpMigrationFacade.SetAttributValue(exportPath, "//DefaultNS:SCL//DefaultNS:IED", "manufacturer", attrVal, iedTechKey);
                attrVal = _cpMigrationFacade.GetAttributValue(newMiniIcdPath, "//DefaultNS:SCL//DefaultNS:IED//DefaultNS:AccessPoint//DefaultNS:Server//DefaultNS:Authentication", "none");
                _cpMigrationFacade.SetAttributValue(exportPath, "//DefaultNS:SCL//DefaultNS:IED//DefaultNS:AccessPoint//DefaultNS:Server//DefaultNS:Authentication", "none", attrVal, iedTechKey);
                attrVal = _cpMigrationFacade.GetAttributValue(newMiniIcdPath, "//DefaultNS:SCL//DefaultNS:IED//DefaultNS:AccessPoint//DefaultNS:Server//DefaultNS:LDevice//DefaultNS:LN0//DefaultNS:SettingControl", "numOfSGs");
                _cpMigrationFacade.SetAttributValue(exportPath, "//DefaultNS:SCL//DefaultNS:IED//DefaultNS:AccessPoint//DefaultNS:Server//DefaultNS:LDevice//DefaultNS:LN0//DefaultNS:SettingControl", "numOfSGs", attrVal, iedTechKey);
                // Reimported as an SCD, with technical keys designated by name and object types
                // imported.
                SCLImportOptions opt = new SCLImportOptions(enumImportType.SCD, enumTechKeyDesignation.Name, enumObjectTypeHandling.Import, string.Empty, false, false);
                sclExpImp.ImportSCL(nso, exportPath, opt);
                // Reached only when export and import succeed; an exception leaves the temporary
                // folder in place.
                _sharedMethods.DeleteTempFolder(tempFolder);
            }
        }

        /// <summary>
        /// For every fixed instance named in the creation rules of every function block type,
        /// creates the block when no matching one exists; returns true only if at least one was
        /// created.
        /// </summary>
        private bool CreateFixedInstanceBlocks(IPCMNavigatorStructureObject nso, IPCMConfigurationDataServer cds)
        {
            IIED iedObj = null;
            bool isDirty = false;
            bool isModified = false;
            IFunctionBlock[] functionBlocks = null;
            iedObj = cds.GetRootIEDObject(nso);


            // Restructuring Task
            // If no application exists then we have to create an application(default will be there for all IED's)
            if (iedObj.Applications.Length == 0)
            {
                // Guarantees at least one application so the creation loop below has somewhere to
                // place blocks.
                iedObj.CreateApplication("Application");
            }


            foreach (IFunctionBlockType functionBlockType in cds.GetCDSTypeSystem(nso).TypeData.FunctionBlockTypes.Values)
            {
                foreach (IFBCreationRule pidRule in functionBlockType.GetCreationRules())
                {
                    foreach (PIDFnInstance fnInstance in pidRule.GetPIDInstanceList())
                    {
                        if (fnInstance.FixedInstance)
                        {
                            functionBlocks = null;
                            functionBlocks = cds.LookupFunctionBlocksOfType(nso, functionBlockType);
                            bool shouldCreateInstance = true;
                            if (functionBlocks != null)
                            {
                                foreach (IFunctionBlock fnBlock in functionBlocks)
                                {
                                    // A match needs the same instance number, type name and
                                    // execution order; a block with the same number but another
                                    // execution order does not count, so a new one is created.
                                    if (fnBlock.InstanceNumber == fnInstance.InstanceNumber && fnBlock.GetTypeDescriptor().Name == functionBlockType.Name && fnBlock.ExecutionOrder == fnInstance.ExecutionOrder)
                                    {
                                        shouldCreateInstance = false;
                                        break;
                                    }
                                }
                            }
                            if (shouldCreateInstance)
                            {
                                // Applications are tried in order and the first that creates the
                                // block ends the search.
                                foreach (IApplication app in iedObj.Applications)
                                {
                                    if (CreateNewFixedInstanceBlock(functionBlockType, app, pidRule.CycleTimeMs, fnInstance.InstanceNumber, fnInstance.ExecutionOrder))
                                    {
                                        isModified = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (isModified)
            {
                // The timestamp changes only when a block was actually created.
                iedObj.LastModification = System.DateTime.Now;
                isDirty = true;
            }

            return isDirty;
        }

        /// <summary>
        /// Uses the task whose cycle time exactly equals cycleTime, or creates one named
        /// cycleTime.ToString() with a "Default" POU (10.0 gives "10"; the name follows the current
        /// culture's number format), then creates the block in that POU.
        /// </summary>
        private bool CreateNewFixedInstanceBlock(IFunctionBlockType fnBlockType, IApplication application, double cycleTime, int instanceNumber, int executionOrder)
        {
            ITask task = null;
            bool isCreated = false;
            foreach (ITask t in application.Tasks)
            {
                if (t.CycleTimeMs.Equals(cycleTime))
                {
                    task = t;
                    break;
                }
            }
            if (task == null)
            {
                task = application.CreateTask(cycleTime.ToString());
                task.CycleTimeMs = cycleTime;
                task.CreatePOU("Default");
            }
            // The block goes into the first POU named "Default", compared case-insensitively; an
            // existing task without such a POU leaves nothing created and returns false.
            foreach (IProgramOrganizationalUnit unit in task.POUs)
            {
                if (unit.Name.Equals("Default", StringComparison.InvariantCultureIgnoreCase))
                {
                    IFunctionBlock functionBlock = unit.CreateFunctionBlock(fnBlockType);
                    functionBlock.Name = fnBlockType.Name;
                    functionBlock.InstanceNumber = instanceNumber;
                    functionBlock.ExecutionOrder = executionOrder;
                    PCMDataVisibility visibility = fnBlockType.Visibility;
                    if (fnBlockType.Visibility != default(PCMDataVisibility))
                    {
                        // When the type's visibility has the Basic bit set, subtracting it clears
                        // just that bit, e.g. Basic|X becomes X; the default value is copied
                        // unchanged.
                        if ((fnBlockType.Visibility & PCMDataVisibility.Basic) == PCMDataVisibility.Basic)
                        {
                            visibility = (PCMDataVisibility)(fnBlockType.Visibility - PCMDataVisibility.Basic);
                        }
                    }
                    functionBlock.Visibility = visibility;
                    isCreated = true;
                    break;
                }
            }
            return isCreated;
        }

        /// <summary>
        /// Ignores both arguments and reports only whether CompleteConfigurationUpdate finished on
        /// this instance.
        /// </summary>
        public bool IEDConfigurationMigrationCompleted(IPCMNavigatorStructureObject nso, bool isSuccess)
        {
            if(_isConfUpdateComplete)
                return true;
            else
                return false;
        }


        #region "DummyIcmTool"

        /// <summary>
        /// Dummy ICMTool class
        /// </summary>
        private class DummyICMTool : IPCMTool, IDisposable
        {

            #region IPCMTool Members

            /// <summary>
            /// Name
            /// </summary>
            public string Name
            {
                get { return "Dummy ICM Tool"; }
            }

            /// <summary>
            /// Caption
            /// </summary>
            public string Caption
            {
                get { return "Dummy ICM Tool"; }
            }

            /// <summary>
            /// Exit
            /// </summary>
            public void Exit()
            { }

            /// <summary>
            /// GetVerbs
            /// </summary>
            /// <param name="nso"></param>
            public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso)
            {
                return new PCMVerbCollection();
            }

            /// <summary>
            /// Initialize
            /// </summary>
            /// <param name="selectedObject"></param>
            public void Initialize(IPCMNavigatorStructureObject selectedObject)
            { }

            /// <summary>
            /// IsExclusive
            /// </summary>
            public bool IsExclusive
            {
                get { return true; }
            }

            /// <summary>
            /// ObjectToolStructures
            /// </summary>
            public DataStructureType[] ObjectToolStructures
            {
                // A new array is returned on each read.
                get { return new DataStructureType[] { DataStructureType.Object, DataStructureType.Path }; }
            }

            /// <summary>
            /// ObjectTypeTypes
            /// </summary>
            public DataStructureObjectType[] ObjectTypeTypes
            {
                get { return new DataStructureObjectType[] { DataStructureObjectType.IEDObject, DataStructureObjectType.UnitObject }; }
            }

            /// <summary>
            /// Type
            /// </summary>
            public PCMToolType Type
            {
                get { return PCMToolType.ObjectTool; }
            }

            /// <summary>
            /// View
            /// </summary>
            public PCMToolView View
            {
                get { return PCMToolView.DetailView; }
            }

            /// <summary>
            /// GetToolProperties
            /// </summary>
            /// <param name="selectedObject"></param>
            /// <returns></returns>
            public object GetToolProperties(IPCMNavigatorStructureObject selectedObject)
            {
                // No tool properties are offered.
                return null;
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Dispose
            /// </summary>
            public void Dispose()
            { }

            #endregion
        }

        #endregion
    }
}
