/*
 * Finds the IED description files installed for a connectivity package and turns each IED it finds
 * into an object-type instance created by reflection. GetObjectTypes reads the package
 * configuration XML from two folders above the type location. From it, it takes the logging
 * settings and the assembly and type to instantiate, then asks GetSupportedIEDs for a map from IED
 * name to that IED's description files. GetSupportedIEDs builds the map by scanning the package
 * folder and the folders named by registry keys listed in the configuration, with IdentifyIEDTypes
 * parsing four-part underscore file names. For each IED, FindLatestIEDDescFileWithLangSupport
 * picks one file, and the parts of that file's name become constructor arguments. GetObjectTypes
 * must set the shared fields connpackLocation, cultureName and dataAccess before the helpers run.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.Utility.Exceptions;
using Category = DRAVEVIO.PCM.Utility.Logging.Category;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.CommonResources;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Globalization;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory
{
    /// <summary>
    /// Nothing is read from disk or the registry at construction; each call to GetObjectTypes
    /// rescans every location and builds a fresh list.
    /// </summary>
    public class CPObjectTypeFactory : IPCMObjectTypeFactory, IDisposable
	{
        /// <summary>
        /// Package root folder, two directory levels above the path taken from GetTypeLocation; it
        /// is the first scan location and one of the two LanguageSupport roots.
        /// </summary>
        private string connpackLocation;
        /// <summary>
        /// Simple assembly name, the part of the configured AssemblyName value before the first
        /// comma; joined with the version, token and culture fields into a full name for
        /// Assembly.Load.
        /// </summary>
        private string assemblyName;
        private string assemblyVersion;
        private string assemblyPublicKeyToken;
        private string assemblyCulture;
        /// <summary>
        /// Read from the first ObjectType row of the package configuration and passed unchanged to
        /// every created object type.
        /// </summary>
        private string iedFamily;
        /// <summary>
        /// Shared data accessor. GetObjectTypes opens it on the package configuration,
        /// FindLatestIEDDescFileWithLangSupport replaces it with a new accessor per description
        /// file, and GetConnPackParamName reopens whichever accessor is current, so the file it
        /// points at depends on call order.
        /// </summary>
        private IDataAccess dataAccess;
        private string[] ieds = { "REx 650", "REC 630", "REx 630", "REF 630" };
        /// <summary>
        /// Supplies the localized texts for the messages built when an IED module's interface
        /// version falls outside the supported range.
        /// </summary>
        private NativeLangSupport langSupport = new NativeLangSupport();
        /// <summary>
        /// UI culture name, captured in GetObjectTypes before GetSupportedIEDs runs; it drives both
        /// resource-file lookup and message localization.
        /// </summary>
        private string cultureName = string.Empty;
        /// <summary>
        /// Filled from the Path value under the registry key named by the
        /// 650ConnPack121RegistryLocation element, when that key exists; otherwise it stays empty.
        /// </summary>
        private string old650ConnPackLocation = string.Empty;
        DataSet ds = new DataSet();

        public CPObjectTypeFactory()
        {
        }
        
        /// <summary>
        /// Finalizer path passes false, so only the unmanaged part of Dispose(bool) would run.
        /// </summary>
        ~CPObjectTypeFactory()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// GetObjectTypes drops the first six characters of this value and treats the rest as a
        /// path. An override must therefore return at least six characters; the empty string
        /// returned here makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        protected virtual string GetTypeLocation()
        {
            return "";
        }
        
        /// <summary>
        /// Builds one object type per discovered IED. The thread culture is switched to invariant
        /// for the whole run and restored in finally. Exceptions from configuration reading,
        /// discovery or instantiation propagate to the caller, except the logging setup and the
        /// registry module scans, which swallow their own failures.
        /// </summary>
        public virtual IPCMObjectType[] GetObjectTypes()
        {
            List<IPCMObjectType> objectTypes = new List<IPCMObjectType>();
            
            
            DataSet connpackData;
            // Copies the current culture by name so the same culture can be put back in finally.
            System.Globalization.CultureInfo origCulture = new System.Globalization.CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            // Makes the numeric conversions, string sorting and DataTable selects below
            // independent of user regional settings; CurrentUICulture is left alone and read later
            // for resource lookup.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("");
            try
            {
                // The remaining text is used as a directory path; Parent.Parent then yields the
                // package root, e.g. a path ending in Pkg\bin\Types gives the Pkg folder.
                string path = this.GetTypeLocation().Substring(6);
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(path);
                connpackLocation = dir.Parent.Parent.FullName;
                dataAccess = new DRAVEVIO.PCM.CP.DataAccess.DataAccessFactory().GetDataAccessObject(DataAccessEnum.XMLDataAccess);
                // The accessor stays open on this file, because GetSupportedIEDs later reads its
                // ConnPack and IEDModules sections through the same object.
                dataAccess.OpenConnection(connpackLocation + System.IO.Path.DirectorySeparatorChar + "ConnPackConfigV13.xml");
                try
                {
                    // Logging is optional. A missing LogSection, an empty Log table or a
                    // non-numeric value is swallowed by the empty catch, and file logging stays
                    // uninitialized, as it does for a LogLevel of zero or below.
                    connpackData = dataAccess.ExecuteSelect("//LogSection");
                    DataRow datarow = connpackData.Tables["Log"].Rows[0];
                    int logLevel = Convert.ToInt32(datarow["LogLevel"].ToString());
                    int retentionDays = Convert.ToInt32(datarow["RetentionDays"].ToString());
                    if (logLevel > 0)
                    {
                        FileLogging.Initialize(logLevel, retentionDays);
                    }
                }
                catch
                {
                }
                connpackData = dataAccess.ExecuteSelect("//ObjectTypes");
                // The AssemblyName value holds two comma-separated parts: index 0 is the
                // assembly's simple name and index 1 is the type to create. For example,
                // 'Lib,Lib.Type' loads Lib and instantiates Lib.Type. Only the first matching row
                // is used.
                DataRow[] drs = connpackData.Tables["AssemblyDetails"].Select("Name='ObjectType'");
                DataRow[] objectTypeRows;
                assemblyName = drs[0]["AssemblyName"].ToString().Split(',')[0];
                assemblyVersion = drs[0]["AssemblyVersion"].ToString();
                assemblyPublicKeyToken = drs[0]["PublicKeyToken"].ToString();
                assemblyCulture = drs[0]["Culture"].ToString();
                objectTypeRows = connpackData.Tables["ObjectType"].Select();
                // Only the first ObjectType row is read; an empty table makes this index throw.
                iedFamily = objectTypeRows[0]["IEDFamily"].ToString();
                // Must be read before GetSupportedIEDs, whose version-mismatch messages and the
                // later resource lookup both use cultureName.
                cultureName = Thread.CurrentThread.CurrentUICulture.Name;
                // Keys are IED names; each value maps 'type_packageVersion_swVersion' keys to full
                // description file paths, and always holds at least one entry.
                Dictionary<string, Hashtable> supportedIEDDescFiles = this.GetSupportedIEDs(dataAccess);
                foreach (string ied in supportedIEDDescFiles.Keys)
                {
                    object[] args = new object[8];
                    Log.Write("IED: " + ied, SeverityLevel.Verbose);
                    args[0] = ied;
                    args[1] = connpackLocation;
                    args[2] = iedFamily;
                    // Picks one file among this IED's candidates, preferring one whose language
                    // resources exist for the UI culture.
                    string selectedIEDDescFile = this.FindLatestIEDDescFileWithLangSupport(supportedIEDDescFiles[ied]);
                    // The chosen name, without extension, is split on underscores. For
                    // 'AB_CD_2.1_1.0' this gives args[6]='AB_CD', args[3]='2.1' and args[5]='1.0'.
                    // IdentifyIEDTypes only admits four-part names, so indexes 0 to 3 exist.
                    string iedSWversions = System.IO.Path.GetFileNameWithoutExtension(selectedIEDDescFile.ToString());
                    string[] iedDescArray = iedSWversions.Split('_');
                    args[3] = iedDescArray[2];
                    args[4] = cultureName;
                    args[5] = iedDescArray[3];
                    args[6] = iedDescArray[0] + "_" + iedDescArray[1];
                    Log.Write("Creating Object Type for " + ied + " with version " + args[3] + "." + args[5], SeverityLevel.Verbose);
                    Log.Write("Loading Object type of IED type : " + ied + " with IED description file : " + selectedIEDDescFile, SeverityLevel.Verbose);
                    // The whole candidate map for this IED is passed as well, not only the chosen
                    // file.
                    args[7] = supportedIEDDescFiles[ied];

                    // The full name is rebuilt and loaded for every IED; the runtime hands back
                    // the already-loaded assembly for the same identity.
                    Assembly dll = Assembly.Load(assemblyName + ",Version=" + assemblyVersion + ",Culture=" + assemblyCulture + ",PublicKeyToken=" + assemblyPublicKeyToken);
                    // Case-sensitive type lookup; the runtime picks a public constructor that
                    // accepts the eight arguments in this order, and throws MissingMethodException
                    // if none fits.
                    IPCMObjectType objType = (IPCMObjectType)dll.CreateInstance(drs[0]["AssemblyName"].ToString().Split(',')[1], false, BindingFlags.Default, null, args, null, null);
                    objectTypes.Add(objType);
                }
            }
            finally
            {
                // Runs even when discovery or instantiation throws, so the calling thread always
                // gets its culture back.
                Thread.CurrentThread.CurrentCulture = origCulture;
            }
            return objectTypes.ToArray();
            }
        
        /// <summary>
        /// Chooses one description file for an IED. Keys are tried in descending text order over
        /// two passes: first for resources in the exact UI culture, then for resources in its
        /// neutral language. A file wins when its language resources return a non-empty string for
        /// its GroupStrID. If no file qualifies, it returns the file with the highest key.
        /// </summary>
        private string FindLatestIEDDescFileWithLangSupport(System.Collections.Hashtable iedDescfileList)
        {
            string latestFilePath = string.Empty;

            List<string> iedDescFilesList = new List<string>();
            foreach (string key in iedDescfileList.Keys)
            {
                iedDescFilesList.Add(key);
            }
            // Text order, not numeric version order, decides priority; because the caller set the
            // invariant culture, the ordering does not depend on user settings. After Reverse,
            // 'T_X_2.0_1.1' is tried before 'T_X_1.3_2.0'.
            iedDescFilesList.Sort();
            iedDescFilesList.Reverse();
            // check resources in IED description file location                       
            for (int searchLevel = 1; searchLevel <= 2; searchLevel++)
            {
                foreach (object key in iedDescFilesList)
                {
                    string iedDesFile = (string)iedDescfileList[key];

                    // The resource base name comes from the description file's own ConnPack
                    // section, through the shared accessor; if that element is missing, the
                    // exception leaves this method and GetObjectTypes.
                    string resourceFile = this.GetConnPackParamName(iedDesFile, "Release.LangResourceFile");
                    resourceFile = resourceFile + ".resources";

                    // A fresh accessor is opened and closed per file just to read its ObjectType
                    // section; it replaces the shared field, which GetConnPackParamName reuses on
                    // the next iteration.
                    dataAccess = new DRAVEVIO.PCM.CP.DataAccess.DataAccessFactory().GetDataAccessObject(DataAccessEnum.XMLDataAccess);
                    dataAccess.OpenConnection(iedDesFile);
                    DataSet data = dataAccess.ExecuteSelect("//ObjectTypes");
                    dataAccess.CloseConnection();

                    DataRow dr = data.Tables["ObjectType"].Rows[0];
                    // Files whose first ObjectType row has no GroupStrID column cannot be checked,
                    // so both passes skip them, although the fallback below may still return one.
                    if (dr.Table.Columns.Contains("GroupStrID"))
                    {
                        string stringId = dr["GroupStrID"].ToString();

                        // The package root's LanguageSupport folder is checked before the one
                        // beside the description file, so a resource there takes precedence.
                        string resourceLocation = connpackLocation + System.IO.Path.DirectorySeparatorChar + "LanguageSupport";
                        if (this.FoundResourceFile(resourceLocation, resourceFile, this.cultureName, stringId, searchLevel))
                        {
                            return iedDesFile;
                        }
                        resourceLocation = Directory.GetParent(iedDesFile).FullName + System.IO.Path.DirectorySeparatorChar + "LanguageSupport";
                        if (this.FoundResourceFile(resourceLocation, resourceFile, this.cultureName, stringId, searchLevel))
                        {
                            return iedDesFile;
                        }
                    }
                }
            }
            // Fallback is the first key of the descending list, i.e. the highest-sorted file. The
            // list is never empty, because every map entry built by IdentifyIEDTypes holds at
            // least one file.
            return iedDescfileList[iedDescFilesList[0]].ToString();
        }

        /// <summary>
        /// Reports whether a resource file named resourceFile, found under resourceDirectory for
        /// the given culture, yields a non-empty string for stringId. Level selects an
        /// exact-culture or a neutral-language search, and any other level returns false. Only the
        /// first matching file found in each searched folder is tested.
        /// </summary>
        private bool FoundResourceFile(string resourceDirectory, string resourceFile, string culture, string stringId, int level)
        {
            NativeLangSupport resourceLangSupport;
            switch (level)
            {
                case 1:
                    // Level 1 looks only under a subfolder named exactly after the culture, e.g.
                    // LanguageSupport\de-DE, and searches its whole subtree. An empty culture name
                    // makes this the LanguageSupport folder itself.
                    if (Directory.Exists(resourceDirectory + System.IO.Path.DirectorySeparatorChar + culture))
                    {
                        string[] resourceFiles = Directory.GetFiles(resourceDirectory + System.IO.Path.DirectorySeparatorChar + culture, resourceFile, System.IO.SearchOption.AllDirectories);
                        if (resourceFiles.Length > 0)
                        {
                            // The resource loader is built from the file's base name and the
                            // folder of the first hit, so other copies deeper in the tree are not
                            // consulted.
                            resourceLangSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile), Directory.GetParent(resourceFiles[0]).FullName);
                            // A file only counts if it actually contains a non-empty string for
                            // the group id; its mere presence is not enough.
                            if (!string.IsNullOrEmpty(resourceLangSupport.GetResourceString(stringId)))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                case 2:
                    // The region is cut at the last hyphen of the UI culture name: 'de-DE' becomes
                    // 'de', 'zh-Hans-CN' becomes 'zh-Hans', and a name without a hyphen stays
                    // whole.
                    int regionIndex = cultureName.LastIndexOf('-');
                    if (regionIndex >= 0)
                    {
                        culture = culture.Remove(regionIndex);
                    }
                    // The prefix pattern culture + '*' matches every folder starting with the
                    // shortened name, so 'de' matches 'de', 'de-DE' and 'de-AT'. An empty culture
                    // name matches every subfolder.
                    if (Directory.Exists(resourceDirectory))
                    {
                        // neutral lang
                        foreach (string folder in Directory.GetDirectories(resourceDirectory, culture + "*"))
                        {
                            // Each matching folder is searched recursively, in the order
                            // Directory.GetDirectories returns them, and the first folder with a
                            // usable string wins.
                            string[] resourceFiles = Directory.GetFiles(folder, resourceFile, System.IO.SearchOption.AllDirectories);
                            if (resourceFiles.Length > 0)
                            {
                                resourceLangSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile), Directory.GetParent(resourceFiles[0]).FullName);
                                if (!string.IsNullOrEmpty(resourceLangSupport.GetResourceString(stringId)))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                default:
                    return false;
            }
        }
                  
        
       /// <summary>
       /// Builds the IED-to-files map from up to five kinds of locations, in a fixed order: the
       /// package root, the two folders named by the 650 and 670 registry keys, then installed
       /// modules listed under two registry roots. Modules from registry roots are admitted only if
       /// their interface version lies within the package's supported range. Because
       /// IdentifyIEDTypes never replaces an existing key, earlier locations win for identical
       /// keys.
       /// </summary>
       private Dictionary<string, Hashtable> GetSupportedIEDs(IDataAccess dataAccess)
        {
            string path = "";
            string module670RegistryPath = "";
            Dictionary<string, Hashtable> supportedIEDs = new Dictionary<string, Hashtable>();
            // The package folder is scanned first, so its files take precedence over same-named
            // files found in later locations.
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(connpackLocation);
            this.IdentifyIEDTypes(ref supportedIEDs, dir);
            DataSet data = dataAccess.ExecuteSelect("//ConnPack");
            // Optional element. When present with a non-empty value, it names a registry key whose
            // Path value is scanned as another description-file folder.
            if (data.Tables["Element"].Select("Name='650ConnPack121RegistryLocation'").Length > 0)
            {
                String Old650ConnPackReg = data.Tables["Element"].Select("Name='650ConnPack121RegistryLocation'")[0]["Value"].ToString();
                if (Old650ConnPackReg != string.Empty)
                {
                    // The 32-bit registry view is opened explicitly, so the same key path resolves
                    // alike from 32-bit and 64-bit processes.
                    RegistryKey usersKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    RegistryKey usersKey2 = usersKey.OpenSubKey(Old650ConnPackReg);
                    if (usersKey2!=null)
                    { 
                        old650ConnPackLocation = usersKey2.GetValue("Path").ToString();
                        if (old650ConnPackLocation != string.Empty)
                        {
                            System.IO.DirectoryInfo dir650 = new System.IO.DirectoryInfo(old650ConnPackLocation);
                            this.IdentifyIEDTypes(ref supportedIEDs, dir650);
                        }
                    }
                }
            }
            // Same handling as the 650 element above, for a second registry-listed folder.
            if (data.Tables["Element"].Select("Name='670ConnPack215RegistryLocation'").Length > 0)
            {
                String KITIOEDConnPackReg = data.Tables["Element"].Select("Name='670ConnPack215RegistryLocation'")[0]["Value"].ToString();
                if (KITIOEDConnPackReg != string.Empty)
                {
                    RegistryKey usersKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    RegistryKey usersKey2 = usersKey.OpenSubKey(KITIOEDConnPackReg);
                    if (usersKey2 != null)
                    {
                        string KITIOEDConnPackLocation = usersKey2.GetValue("Path").ToString();
                        if (KITIOEDConnPackLocation != string.Empty)
                        {
                            System.IO.DirectoryInfo dirKITIOED = new System.IO.DirectoryInfo(KITIOEDConnPackLocation);
                            this.IdentifyIEDTypes(ref supportedIEDs, dirKITIOED);
                        }
                    }
                }
            }
            // Everything below runs inside a catch-all. A missing ConnPackRegistryLocation element
            // or registry key ends module discovery quietly, and the method returns what the
            // earlier scans found.
            try
            {
                String ConnPackRegistryLocation = data.Tables["Element"].Select("Name='ConnPackRegistryLocation'")[0]["Value"].ToString();
                // Unlike the other lookups, this opens LocalMachine in the process's default
                // registry view.
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(ConnPackRegistryLocation);
                string connpackProductName = registryKey.GetValue("ProductName").ToString();
                // The range is 'min-max' or a single 'max'. For example, '1.0-2.3' gives min 1.0
                // and max 2.3, while '2.3' leaves min null and sets only the upper bound.
                string[] intVersion = registryKey.GetValue("ConnPackPIDInterfaceVersionRange").ToString().Split('-');
                // data now holds the IEDModules section; both module blocks below read its
                // IEDModule table.
                data = dataAccess.ExecuteSelect("//IEDModules");
                System.Version minVersion = null;
                System.Version maxVersion=null;
                if (intVersion.Length==1)
                {
                     maxVersion = new Version(intVersion[0]);
                }
                if (intVersion.Length == 2)
                {
                    minVersion = new Version(intVersion[0]);
                    maxVersion = new System.Version(intVersion[1]);
                }
                // Each module block has its own catch, so a failure in the first block does not
                // stop the second; a failure abandons the remaining subkeys of its own block.
                try
                {
                    // An absent IEDModule table makes this throw, which the block's catch
                    // swallows.
                    if (data.Tables["IEDModule"].Select("Name='IEDModuleRegistryLocation'").Length>0)
                    {
                        path = data.Tables["IEDModule"].Select("Name='IEDModuleRegistryLocation'")[0]["Value"].ToString();
                    }
                    if (!string.IsNullOrEmpty(path))
                    {
                        RegistryKey usersKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                        RegistryKey usersKey2 = usersKey.OpenSubKey(path);
                        if (usersKey2 != null)
                        {
                            /******for future if new IED module is added *********************
                             * PCM
                             *   IED Module 1 Generic
                             *       SW Name
                             *           SW version
                             *              PIDBuildInterfaceVersion,PIDConnPackIntfVersion,ProductName
                             */

                            foreach (string subkey in usersKey2.GetSubKeyNames())
                            {
                                // Walks three subkey levels below the module root. Only keys at
                                // the third level are examined, and that level's key name is used
                                // as the version label in messages.
                                RegistryKey usersKey3 = usersKey2.OpenSubKey(subkey);
                                foreach (string subkey2 in usersKey3.GetSubKeyNames())
                                {
                                    RegistryKey usersKey4 = usersKey3.OpenSubKey(subkey2);
                                    foreach (string subkey3 in usersKey4.GetSubKeyNames())
                                    {
                                        RegistryKey usersKey5 = usersKey4.OpenSubKey(subkey3);
                                        // Keys without a Path value are skipped; in this block,
                                        // keys without PIDConnPackInterfaceVersion are skipped
                                        // too.
                                        if (usersKey5.GetValue("Path") != null)
                                        {
                                            string IEDModulePath = usersKey5.GetValue("Path").ToString();

                                            if (usersKey5.GetValue("PIDConnPackInterfaceVersion") != null)
                                            {
                                                // Parsed with System.Version, so a value that is not
                                                // dotted numbers throws and ends this block's walk.
                                                System.Version IEDModuleVersion = new Version(usersKey5.GetValue("PIDConnPackInterfaceVersion").ToString());
                                                // With no lower bound only the maximum applies: with
                                                // max 2.3, a module reporting 2.3 is scanned and one
                                                // reporting 2.4 gets the upgrade message.
                                                if (minVersion == null)
                                                {
                                                    if (IEDModuleVersion <= maxVersion)
                                                    {
                                                        if (System.IO.Directory.Exists(IEDModulePath))
                                                        {
                                                            this.IdentifyIEDTypes(ref supportedIEDs, new System.IO.DirectoryInfo(IEDModulePath));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // display error message not supported.
                                                        //a package or an end user must upgrade their software to use this module                                                                
                                                      PCMToolMessage toolMessages = new PCMToolMessage(connpackProductName + " " + langSupport.GetMessages("900806", cultureName) + " " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString() + ". " + langSupport.GetMessages("900807", cultureName), Category.Info);
                                                        // The user message and the error log entry are
                                                        // produced together; the message adds the second
                                                        // localized text only for modules above the maximum.
                                                        Log.Write(connpackProductName + " package cannot support IED module : " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString() + ". Please upgrade Connectivity package.", SeverityLevel.Error);
                                                    }
                                                }
                                                else
                                                {
                                                    // Both bounds are inclusive. With range 1.0-2.3,
                                                    // version 0.9 takes the below-minimum branch, 2.4
                                                    // the above-maximum branch, and 1.0 through 2.3 are
                                                    // scanned if the folder exists.
                                                    if (IEDModuleVersion <= maxVersion)
                                                    {
                                                        if (IEDModuleVersion >= minVersion)
                                                        {
                                                            if (System.IO.Directory.Exists(IEDModulePath))
                                                            {
                                                                this.IdentifyIEDTypes(ref supportedIEDs, new System.IO.DirectoryInfo(IEDModulePath));
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // display error message not supported.
                                                            // a package or an end user must retarget their software to use this module
                                                            PCMToolMessage toolMessages = new PCMToolMessage(connpackProductName + " " + langSupport.GetMessages("900806", cultureName)  + " " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString(), Category.Info);
                                                            // The below-minimum message and log omit the upgrade
                                                            // text that the above-maximum case carries.
                                                            Log.Write(connpackProductName + " package cannot support IED module : " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString(), SeverityLevel.Error);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // display error message not supported.
                                                        //a package or an end user must upgrade their software to use this module  
                                                        PCMToolMessage toolMessages = new PCMToolMessage(connpackProductName + " " + langSupport.GetMessages("900806", cultureName) + " " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString() + ". " + langSupport.GetMessages("900807", cultureName), Category.Info);
                                                        Log.Write(connpackProductName + " package cannot support IED module : " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString() + ". Please upgrade Connectivity package.", SeverityLevel.Error);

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
                catch (Exception)
                {
                    // ignore this exception because it may happen If IEDModules is not available.
                }
                
                try
                {
                    // Second registry root for modules, read from its own IEDModule element and
                    // walked with the same three-level layout.
                    if (data.Tables["IEDModule"].Select("Name='IEDModule670RegistryLocation'").Length > 0)
                    {
                        module670RegistryPath = data.Tables["IEDModule"].Select("Name='IEDModule670RegistryLocation'")[0]["Value"].ToString();
                    }
                    if (!string.IsNullOrEmpty(module670RegistryPath))
                    {
                        RegistryKey usersKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                        RegistryKey usersKey2 = usersKey.OpenSubKey(module670RegistryPath);
                        if (usersKey2 != null)
                        {
                            /******for future if new IED module is added *********************
                             * PCM
                             *   IED Module 1 Generic
                             *       SW Name
                             *           SW version
                             *              PIDBuildInterfaceVersion,PIDConnPackIntfVersion,ProductName
                             */

                            foreach (string subkey in usersKey2.GetSubKeyNames())
                            {
                                RegistryKey usersKey3 = usersKey2.OpenSubKey(subkey);
                                foreach (string subkey2 in usersKey3.GetSubKeyNames())
                                {
                                    RegistryKey usersKey4 = usersKey3.OpenSubKey(subkey2);
                                    foreach (string subkey3 in usersKey4.GetSubKeyNames())
                                    {
                                        RegistryKey usersKey5 = usersKey4.OpenSubKey(subkey3);
                                        if (usersKey5.GetValue("Path") != null)
                                        {
                                            string IEDModulePath = usersKey5.GetValue("Path").ToString();

                                            // Unlike the first block, modules here without an
                                            // interface version are still scanned (see the else
                                            // branch), and in-range modules are scanned without a
                                            // Directory.Exists check; IdentifyIEDTypes ignores
                                            // missing folders itself.
                                            if (usersKey5.GetValue("PIDConnPackInterfaceVersion") != null)
                                            {
                                                System.Version IEDModuleVersion = new Version(usersKey5.GetValue("PIDConnPackInterfaceVersion").ToString());
                                                if (minVersion == null)
                                                {
                                                    if (IEDModuleVersion <= maxVersion)
                                                    {
                                                        // Only the upper bound applies here, as in the first
                                                        // block.
                                                        this.IdentifyIEDTypes(ref supportedIEDs, new System.IO.DirectoryInfo(IEDModulePath));
                                                    }
                                                    else
                                                    {
                                                        // display error message not supported.
                                                        //a package or an end user must upgrade their software to use this module                                                            
                                                        PCMToolMessage toolMessages = new PCMToolMessage(connpackProductName + " " + langSupport.GetMessages("900806", cultureName) + " " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString() + ". " + langSupport.GetMessages("900807", cultureName), Category.Info);
                                                        Log.Write(connpackProductName + " package cannot support IED module : " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString() + ". Please upgrade Connectivity package.", SeverityLevel.Error);
                                                        
                                                    }
                                                }
                                                else
                                                {
                                                    if (IEDModuleVersion <= maxVersion)
                                                    {
                                                        if (IEDModuleVersion >= minVersion)
                                                        {
                                                            this.IdentifyIEDTypes(ref supportedIEDs, new System.IO.DirectoryInfo(IEDModulePath));
                                                        }
                                                        else
                                                        {
                                                            // display error message not supported.
                                                            // a package or an end user must retarget their software to use this module
                                                            PCMToolMessage toolMessages = new PCMToolMessage(connpackProductName + " " + langSupport.GetMessages("900806", cultureName) + " " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString(), Category.Info);
                                                            // Same below-minimum reporting as the first block,
                                                            // without the upgrade text.
                                                            Log.Write(connpackProductName + " package cannot support IED module : " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString(), SeverityLevel.Error);
                                                            
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // display error message not supported.
                                                        //a package or an end user must upgrade their software to use this module        
                                                        PCMToolMessage toolMessages = new PCMToolMessage(connpackProductName + " " + langSupport.GetMessages("900806", cultureName) + " " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString() + ". " + langSupport.GetMessages("900807", cultureName), Category.Info);
                                                        Log.Write(connpackProductName + " package cannot support IED module : " + usersKey5.GetValue("ProductName").ToString() + " " + subkey3.ToString() + ". Please upgrade Connectivity package.", SeverityLevel.Error);

                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Modules with a Path but no interface version are
                                                // accepted as long as the folder exists.
                                                if (System.IO.Directory.Exists(IEDModulePath))
                                                {
                                                    this.IdentifyIEDTypes(ref supportedIEDs, new System.IO.DirectoryInfo(IEDModulePath));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }

                }
                catch (Exception)
                {
                    // ignore this exception because it may happen If IEDModules is not available.
                }

            }
            catch (Exception)
            {
            }
            
            // May be partial: discovery steps inside the catch blocks stop silently on error and
            // keep what was already added.
            return supportedIEDs;
       }

       /// <summary>
       /// Adds the XML description files found directly in location, without recursing, to the map.
       /// A file is accepted only if its full name splits on underscores into exactly four parts,
       /// and it is filed under its IED name. Missing folders are ignored.
       /// </summary>
       private void IdentifyIEDTypes(ref Dictionary<string, Hashtable> supportedIEDs, System.IO.DirectoryInfo location)
        {
            if (location.Exists)
            {
                // The wildcard only requires at least three underscores; names with more are
                // dropped by the length check below.
                foreach (System.IO.FileInfo IEDDescFileInfo in location.GetFiles("*_*_*_*.xml"))
                {
                    // The name still carries its extension, so the last part looks like '1.0.xml'.
                    string[] IEDVersionInfo = IEDDescFileInfo.Name.Split('_');
                    if (IEDVersionInfo.Length == 4)
                    {
                        string iedName = string.Empty;
                        string swVersion = string.Empty;
                        string connPackVersion = string.Empty;
                        string IEDTypeName = string.Empty;
                        // An empty second part, as in 'AB__2.1_1.0.xml', files the IED under 'AB'
                        // alone; otherwise the IED name is 'AB_CD'.
                        if (string.IsNullOrEmpty(IEDVersionInfo[1]))
                        {
                            iedName = IEDVersionInfo[0];
                        }
                        else
                        {
                            iedName = IEDVersionInfo[0] + "_" + IEDVersionInfo[1];
                        }
                        connPackVersion = IEDVersionInfo[2].ToString();
                        // TrimEnd removes any trailing run of the characters '.', 'x', 'm' and
                        // 'l', not the literal suffix: '1.0.xml' gives '1.0'.
                        swVersion = IEDVersionInfo[3].TrimEnd(".xml".ToCharArray());
                        // Always the first two parts joined, even when the second is empty
                        // ('AB_'), so keys keep the four-part shape GetObjectTypes later splits.
                        IEDTypeName = IEDVersionInfo[0] + "_" + IEDVersionInfo[1];
                        // First file wins for a key: the same type, package version and software
                        // version found in a later location is ignored.
                        if (!supportedIEDs.ContainsKey(iedName))
                        {
                            Hashtable iedDescfilelist = new Hashtable();
                            iedDescfilelist.Add(IEDTypeName + "_" + connPackVersion + "_" + swVersion, IEDDescFileInfo.FullName);
                            supportedIEDs.Add(iedName, iedDescfilelist);
                        }
                        else
                        {
                            if (!supportedIEDs[iedName].ContainsKey(IEDTypeName + "_" + connPackVersion + "_" + swVersion))
                            {
                                supportedIEDs[iedName].Add(IEDTypeName + "_" + connPackVersion + "_" + swVersion, IEDDescFileInfo.FullName);
                            }
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Releases nothing in either mode, so Dispose only takes the object off the finalization
        /// queue.
        /// </summary>
        private void Dispose(bool disposing)
        {

            // clean up unmanaged resources, if any
            if (disposing)
            {
            }
            
        }
    
        /// <summary>
        /// Returns the Value of the ConnPack Element whose Name equals paramValue in fileName. It
        /// reopens the shared dataAccess on that file, so whatever that accessor was pointing at
        /// before is replaced.
        /// </summary>
        private string GetConnPackParamName(string fileName, string paramValue)
        {
            DataSet data = new DataSet();
            try
            {
                dataAccess.OpenConnection(fileName);
                data = dataAccess.ExecuteSelect("//ConnPack");
                // The match must be exact; if no element has that name, the [0] index throws
                // IndexOutOfRangeException, after the finally has disposed the DataSet.
                return data.Tables["Element"].Select("Name='" + paramValue + "'")[0]["Value"].ToString();
            }
            finally
            {
                if(data!=null)
                    data.Dispose();
            }
        }
		
		
        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern: managed cleanup via Dispose(true), then finalization is
        /// suppressed, since the finalizer would have nothing left to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
	}
}
