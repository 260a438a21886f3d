using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.CP.ConfMigration.Dispatchers
{
    /// <summary>
    /// The IED versions a configuration can be migrated to: one per IED description file of the IED
    /// type in the user default location, named as GetCurrentIEDVersion names them (the version, or
    /// "version_revision" when the package holds more than one revision of that version).
    /// </summary>
    public partial class ConfMigrationDispatcher
    {
        public virtual string[] GetSupportedIEDVersions(IPCMNavigatorStructureObject nso)
        {
            List<string> versions = new List<string>();
            foreach (KeyValuePair<string, List<string>> version in GetVersionRevisions(nso))
            {
                if (version.Value.Count > 1)
                {
                    foreach (string revision in version.Value)
                    {
                        versions.Add(version.Key + "_" + revision);
                    }
                }
                else
                {
                    versions.Add(version.Key);
                }
            }
            return versions.ToArray();
        }

        public virtual bool SetCurrentIEDVersion(IPCMNavigatorStructureObject nso, string iedVersion)
        {
            if (string.IsNullOrEmpty(iedVersion) || Array.IndexOf(GetSupportedIEDVersions(nso), iedVersion) < 0)
            {
                Log.Write("IED version " + iedVersion + " is not supported", SeverityLevel.Warning, nso.Caption);
                return false;
            }
            string[] parts = iedVersion.Split('_');
            string revision = parts.Length > 1 ? parts[1] : GetVersionRevisions(nso)[parts[0]][0];
            nso.Dso.SetPropertyValue("TerminalVersion", parts[0]);
            nso.Dso.SetPropertyValue("IEDRevision", revision);
            return true;
        }

        /// <summary>
        /// Version -> revisions of the description files "Name_Version_Revision.xml" (four '_' parts, as
        /// GetCurrentIEDVersion counts them) of the IED type.
        /// </summary>
        private SortedDictionary<string, List<string>> GetVersionRevisions(IPCMNavigatorStructureObject nso)
        {
            SortedDictionary<string, List<string>> versions = new SortedDictionary<string, List<string>>();
            string iedName = nso.Dso.GetPropertyValue("Name").ToString();
            if (iedName.Split('_').Length != 2)
            {
                iedName = iedName + "_";
            }
            DirectoryInfo dirInfo = new DirectoryInfo(_sharedMethods.GetLocation(nso, CPFileType.UserDefaultLocation));
            foreach (FileInfo fileInfo in dirInfo.GetFiles(iedName + "_*_*.xml"))
            {
                string[] parts = Path.GetFileNameWithoutExtension(fileInfo.Name).Split('_');
                if (parts.Length == 4)
                {
                    if (!versions.ContainsKey(parts[2]))
                    {
                        versions.Add(parts[2], new List<string>());
                    }
                    versions[parts[2]].Add(parts[3]);
                }
            }
            return versions;
        }
    }
}
