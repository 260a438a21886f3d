using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.Utilities.Helper
{
    /// <summary>
    /// Where the package's files lie for an IED: the package folder, its configuration file, the IED
    /// description file "IEDNameForConnPack_TerminalVersion_IEDRevision.xml" and the folder it lies in
    /// (the IED folder, holding the type definitions, language support and the files the description
    /// file names).
    /// </summary>
    public partial class CommonHelper
    {
        /// <summary>
        /// Returns the path of the given location for the IED of nso.
        /// </summary>
        public string GetLocation(IPCMNavigatorStructureObject nso, CPFileType fileType)
        {
            switch (fileType)
            {
                case CPFileType.ConnpackLocation:
                    return GetConnPackLocation(nso);
                case CPFileType.ConnPackConfigFile:
                    return GetConnPackLocation(nso) + Path.DirectorySeparatorChar + "ConnPackConfigV13.xml";
                case CPFileType.IEDDescriptionFile:
                    return GetIEDDescriptionFile(nso);
                case CPFileType.IEDModuleLocation:
                    return Path.GetDirectoryName(GetIEDDescriptionFile(nso));
                case CPFileType.VarientListFile:
                    // The variant list of the IED version, else the one in the description file.
                    string varientListFile = Path.GetDirectoryName(GetIEDDescriptionFile(nso)) + Path.DirectorySeparatorChar
                        + GetIEDFileKey(nso) + "_VarientList.xml";
                    return File.Exists(varientListFile) ? varientListFile : GetIEDDescriptionFile(nso);
                case CPFileType.MiniICDFile:
                    return GetIEDFileNamedIn(nso, "Release.MiniICDFile");
                case CPFileType.MiniICDFile_Edition1:
                    return GetIEDFileNamedIn(nso, "Release.MiniICDFile_Edition1");
                case CPFileType.IEDCapabilityFile:
                    return GetIEDFileNamedIn(nso, "Release.IEDCapability");
                case CPFileType.PstRulesFile:
                    // The rules of the parameters that control others, per IED version.
                    return Path.GetDirectoryName(GetIEDDescriptionFile(nso)) + Path.DirectorySeparatorChar + GetIEDFileKey(nso) + "_PstRules.xml";
                case CPFileType.PCMInstallDir:
                    return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            }

            Log.Write("No location known for " + fileType.ToString(), SeverityLevel.Warning);
            return string.Empty;
        }

        /// <summary>
        /// Returns the description file of the IED type and the given version and revision (as the
        /// relay reports them), or the IED's own description file when the package has none for them.
        /// </summary>
        public string GetIEDDescfile(IPCMNavigatorStructureObject nso, string iedName, string version, string revision)
        {
            string key = GetIEDProperty(nso, "IEDNameForConnPack") + "_" + version + "_" + revision;
            Hashtable descriptionFiles = GetIEDPropertyValue(nso, "SupportedIEDDescriptionFiles") as Hashtable;
            if (descriptionFiles != null && descriptionFiles.ContainsKey(key))
            {
                return descriptionFiles[key].ToString();
            }

            string iedFolder = GetIEDFolder(nso);
            string descriptionFile = iedFolder + Path.DirectorySeparatorChar + key + ".xml";
            if (File.Exists(descriptionFile))
            {
                return descriptionFile;
            }

            if (Directory.Exists(iedFolder))
            {
                foreach (string file in Directory.GetFiles(iedFolder, iedName + "_*_" + version + "_" + revision + ".xml"))
                {
                    if (Path.GetFileNameWithoutExtension(file).Split('_').Length == 4)
                    {
                        return file;
                    }
                }
            }

            return GetIEDDescriptionFile(nso);
        }

        /// <summary>
        /// The package folder: the IED's ConnPackLocation, else two folders above this assembly's
        /// folder, where the build puts the package's assemblies.
        /// </summary>
        private string GetConnPackLocation(IPCMNavigatorStructureObject nso)
        {
            string connPackLocation = GetIEDProperty(nso, "ConnPackLocation");
            if (connPackLocation == string.Empty)
            {
                connPackLocation = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)).Parent.Parent.FullName;
            }

            return connPackLocation;
        }

        /// <summary>
        /// The folder of the IED's description files: CPLocation, else the package folder; an older
        /// package's folder when CPLocation does not exist.
        /// </summary>
        private string GetIEDFolder(IPCMNavigatorStructureObject nso)
        {
            string iedFolder = GetIEDProperty(nso, "CPLocation");
            if (iedFolder == string.Empty)
            {
                iedFolder = GetConnPackLocation(nso);
            }

            ICPObjectType cpObjectType = nso.PCMObjectType as ICPObjectType;
            if (!Directory.Exists(iedFolder) && cpObjectType != null && !string.IsNullOrEmpty(cpObjectType.oldConnPackLocation))
            {
                iedFolder = cpObjectType.oldConnPackLocation;
            }

            return iedFolder;
        }

        private string GetIEDFileKey(IPCMNavigatorStructureObject nso)
        {
            return GetIEDProperty(nso, "IEDNameForConnPack") + "_" + GetIEDProperty(nso, "TerminalVersion") + "_" + GetIEDProperty(nso, "IEDRevision");
        }

        /// <summary>
        /// The description file of the IED's type, version and revision: the one the object type
        /// found for them, else the file of that name in the IED folder.
        /// </summary>
        private string GetIEDDescriptionFile(IPCMNavigatorStructureObject nso)
        {
            string key = GetIEDFileKey(nso);
            Hashtable descriptionFiles = GetIEDPropertyValue(nso, "SupportedIEDDescriptionFiles") as Hashtable;
            if (descriptionFiles != null && descriptionFiles.ContainsKey(key))
            {
                return descriptionFiles[key].ToString();
            }

            return GetIEDFolder(nso) + Path.DirectorySeparatorChar + key + ".xml";
        }

        /// <summary>
        /// The file in the IED folder that the description file names under the given ConnPack element.
        /// </summary>
        private string GetIEDFileNamedIn(IPCMNavigatorStructureObject nso, string connPackElement)
        {
            string descriptionFile = GetIEDDescriptionFile(nso);
            return Path.GetDirectoryName(descriptionFile) + Path.DirectorySeparatorChar + GetConnPackAttribute(descriptionFile, connPackElement);
        }

        private string GetIEDProperty(IPCMNavigatorStructureObject nso, string name)
        {
            object value = GetIEDPropertyValue(nso, name);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// A property of the IED: its Dso's, else its object type's.
        /// </summary>
        private object GetIEDPropertyValue(IPCMNavigatorStructureObject nso, string name)
        {
            if (nso.Dso != null && nso.Dso.HasProperty(name))
            {
                return nso.Dso.GetPropertyValue(name);
            }

            if (nso.PCMObjectType != null)
            {
                PropertyDescriptor property = nso.PCMObjectType.GetProperties(nso)[name];
                if (property != null)
                {
                    return property.GetValue(nso.PCMObjectType);
                }
            }

            return null;
        }
    }
}
