/*
 * Builds the items offered on the offline version page from the description-file keys stored on
 * the IED object. Keys are filtered to the IED's name, split into version and revision, and
 * grouped per version. Each group then becomes one or more items, and _iedVerRev records the
 * revision of every version that is offered without one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    public partial class VersionSelectionOfflinePage
    {
        /// <summary>
        /// The versions the package has description files for, for the IED's type: a version that
        /// has one revision only is offered bare (its revision kept in _iedVerRev), a version with
        /// several is offered once per revision as "version_revision".
        /// </summary>
        private object[] IEDVersionSelection()
        {
            // Cleared first so that revisions from an earlier call do not linger for versions that
            // are no longer offered.
            _iedVerRev.Clear();
            string iedName = Convert.ToString(_nsoObject.Dso.GetPropertyValue("IEDNameForConnPack"));
            Hashtable descriptionFiles = _nsoObject.Dso.GetPropertyValue("SupportedIEDDescriptionFiles") as Hashtable;
            Dictionary<string, List<string>> revisions = new Dictionary<string, List<string>>();
            if (descriptionFiles != null)
            {
                foreach (object key in descriptionFiles.Keys)
                {
                    // Key: IEDNameForConnPack_TerminalVersion_IEDRevision.
                    string name = key.ToString();
                    // The name is matched case-insensitively together with the following
                    // underscore, so a name ABC does not pick up keys of ABCD.
                    if (!name.StartsWith(iedName + "_", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // For example, name ABC and key ABC_2.0_1 give version 2.0 and revision 1. A
                    // key whose rest has more or fewer than two parts is skipped.
                    string[] versionRevision = name.Substring(iedName.Length + 1).Split('_');
                    if (versionRevision.Length != 2)
                    {
                        continue;
                    }
                    if (!revisions.ContainsKey(versionRevision[0]))
                    {
                        revisions.Add(versionRevision[0], new List<string>());
                    }
                    revisions[versionRevision[0]].Add(versionRevision[1]);
                }
            }

            List<object> items = new List<object>();
            foreach (KeyValuePair<string, List<string>> version in revisions)
            {
                // For example, version 2.0 with only revision 1 is offered as 2.0 and its revision
                // is kept. With revisions 1 and 2 it is offered as 2.0_1 and 2.0_2, and _iedVerRev
                // gets no entry for it.
                if (version.Value.Count == 1)
                {
                    _iedVerRev[version.Key] = version.Value[0];
                    items.Add(version.Key);
                }
                else
                {
                    foreach (string revision in version.Value)
                    {
                        items.Add(version.Key + "_" + revision);
                    }
                }
            }
            return items.ToArray();
        }
    }
}
