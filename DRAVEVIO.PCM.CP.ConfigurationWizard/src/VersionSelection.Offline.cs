/*
 * Lets the user pick a device version on the offline path and writes that choice into the
 * navigator object's Dso and into the mediator's shared property list. On entry, the page handler
 * sizes the wizard dialog and caches the wizard control and NSO from the mediator. It also fills
 * the combo box once, selects its first item if none is chosen, and copies the selection to the
 * Dso. Later picks go through comboBoxVSOffP_SelectedIndexChanged, which relies on the fields
 * cached by the Enter handler, so entry must happen first. The Next button follows whether an item
 * is selected.
 */
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.CommonResources;
using Crownwood.DotNetMagic.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.Utilities.Helper;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard
{
    namespace WizardPages
    {
        public partial class VersionSelectionOfflinePage : CPUserControl
        {
            private System.Windows.Forms.GroupBox groupBoxVSOffPFirst;
            private System.Windows.Forms.ComboBox comboBoxVSOffP;
            private System.Windows.Forms.Label labelVSOffP;
            private System.Windows.Forms.GroupBox groupBoxVSOffPSecond;

            private CommonHelper _sharedMethods = new CommonHelper();

            /// <summary>
            /// Both are refreshed from the mediator on every entry and then used by the selection
            /// handler.
            /// </summary>
            private DRAVEVIO.PCM.PCMConfigurationWizard.IPCMConfigurationWizardControl _associatedPCMWizardControl = null;
            private DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject _nsoObject = null;
            private NativeLangSupport _langSupport = new NativeLangSupport();
            /// <summary>
            /// Fetched from the NSO only while still empty, so after the first entry the same
            /// culture is kept.
            /// </summary>
            private string _cultureName = string.Empty;
            /// <summary>
            /// Maps a terminal version to its revision and is read only when a combo item has no
            /// second "_"-separated part.
            /// </summary>
            private Dictionary <string,string> _iedVerRev = new Dictionary<string,string>();

            public VersionSelectionOfflinePage()
            {
                InitializeComponent();
            }

            /// <summary>
            /// Nests the label and combo box in groupBoxVSOffPSecond inside groupBoxVSOffPFirst on
            /// the wizard page and hooks Enter and Leave. The combo is a sorted drop-down list, so
            /// only listed items can be picked and index 0 is the first in sort order.
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionSelectionOfflinePage));
                this.groupBoxVSOffPSecond = new System.Windows.Forms.GroupBox();
                this.comboBoxVSOffP = new System.Windows.Forms.ComboBox();
                this.labelVSOffP = new System.Windows.Forms.Label();
                this.groupBoxVSOffPFirst = new System.Windows.Forms.GroupBox();
                this.associatedCPWizardPage.SuspendLayout();
                this.groupBoxVSOffPSecond.SuspendLayout();
                this.groupBoxVSOffPFirst.SuspendLayout();
                this.SuspendLayout();
                // 
                // associatedCPWizardPage
                // 
                this.associatedCPWizardPage.AccessibleDescription = null;
                this.associatedCPWizardPage.AccessibleName = null;
                resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
                this.associatedCPWizardPage.BackgroundImage = null;
                this.associatedCPWizardPage.Controls.Add(this.groupBoxVSOffPFirst);
                this.associatedCPWizardPage.Font = null;
                this.associatedCPWizardPage.PageInternalName = DRAVEVIO.PCM.CP.ConfigurationWizard.Enums.PageInternalNameEnum.VersionSelectionOfflinePage;
                this.associatedCPWizardPage.StartFocus = this.comboBoxVSOffP;
                this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
                // 
                // groupBoxVSOffPSecond
                // 
                this.groupBoxVSOffPSecond.AccessibleDescription = null;
                this.groupBoxVSOffPSecond.AccessibleName = null;
                resources.ApplyResources(this.groupBoxVSOffPSecond, "groupBoxVSOffPSecond");
                this.groupBoxVSOffPSecond.BackgroundImage = null;
                this.groupBoxVSOffPSecond.Controls.Add(this.comboBoxVSOffP);
                this.groupBoxVSOffPSecond.Controls.Add(this.labelVSOffP);
                this.groupBoxVSOffPSecond.Font = null;
                this.groupBoxVSOffPSecond.Name = "groupBoxVSOffPSecond";
                this.groupBoxVSOffPSecond.TabStop = false;
                // 
                // comboBoxVSOffP
                // 
                this.comboBoxVSOffP.AccessibleDescription = null;
                this.comboBoxVSOffP.AccessibleName = null;
                resources.ApplyResources(this.comboBoxVSOffP, "comboBoxVSOffP");
                this.comboBoxVSOffP.BackgroundImage = null;
                this.comboBoxVSOffP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxVSOffP.Font = null;
                this.comboBoxVSOffP.FormattingEnabled = true;
                this.comboBoxVSOffP.Name = "comboBoxVSOffP";
                this.comboBoxVSOffP.Sorted = true;
                this.comboBoxVSOffP.SelectedIndexChanged += new System.EventHandler(this.comboBoxVSOffP_SelectedIndexChanged);
                // 
                // labelVSOffP
                // 
                this.labelVSOffP.AccessibleDescription = null;
                this.labelVSOffP.AccessibleName = null;
                resources.ApplyResources(this.labelVSOffP, "labelVSOffP");
                this.labelVSOffP.Font = null;
                this.labelVSOffP.Name = "labelVSOffP";
                // 
                // groupBoxVSOffPFirst
                // 
                this.groupBoxVSOffPFirst.AccessibleDescription = null;
                this.groupBoxVSOffPFirst.AccessibleName = null;
                resources.ApplyResources(this.groupBoxVSOffPFirst, "groupBoxVSOffPFirst");
                this.groupBoxVSOffPFirst.BackgroundImage = null;
                this.groupBoxVSOffPFirst.Controls.Add(this.groupBoxVSOffPSecond);
                this.groupBoxVSOffPFirst.Font = null;
                this.groupBoxVSOffPFirst.Name = "groupBoxVSOffPFirst";
                this.groupBoxVSOffPFirst.TabStop = false;
                // 
                // VersionSelectionOfflinePage
                // 
                this.AccessibleDescription = null;
                this.AccessibleName = null;
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                resources.ApplyResources(this, "$this");
                this.BackgroundImage = null;
                this.Font = null;
                this.Name = "VersionSelectionOfflinePage";
                this.Leave += new System.EventHandler(this.VersionSelectionOfflinePage_Leave);
                this.associatedCPWizardPage.ResumeLayout(false);
                this.groupBoxVSOffPSecond.ResumeLayout(false);
                this.groupBoxVSOffPSecond.PerformLayout();
                this.groupBoxVSOffPFirst.ResumeLayout(false);
                this.ResumeLayout(false);

            }

            private void associatedCPWizardPage_Enter(object sender, EventArgs e)
            {
                try
                {
                    // The dialog is forced to 440 by 450 each time this page is entered.
                    AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog.Size = new Size(440, 450);
                    _associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
                    _nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
                    if (string.IsNullOrEmpty(_cultureName))
                    {
                        _cultureName = _langSupport.GetCurrentCulture(_nsoObject);
                    }
                    // Next is set from the selection state before any item is auto-selected below.
                    if (comboBoxVSOffP.SelectedIndex < 0)
                    {
                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                    }
                    else
                    {
                        _associatedPCMWizardControl.EnableNextButton = Status.Yes;
                    }

                    // Items are loaded only when the list is empty, so re-entering the page keeps
                    // the earlier items and selection.
                    if (comboBoxVSOffP.Items.Count == 0)
                    {
                        this.comboBoxVSOffP.Items.Clear();
                        this.comboBoxVSOffP.Items.AddRange(IEDVersionSelection());
                    }

                    if (comboBoxVSOffP.Items.Count > 0)
                    {
                        if (comboBoxVSOffP.SelectedIndex == -1)
                        {
                            // Setting the index raises SelectedIndexChanged, whose handler then
                            // enables Next and records ProductVersion.
                            comboBoxVSOffP.SelectedIndex = 0;
                        }
                        string[] values = null;
                        // For example, "2.1_A" splits into "2.1" and "A", giving TerminalVersion
                        // "2.1" and IEDRevision "A".
                        values = comboBoxVSOffP.SelectedItem.ToString().Split('_');
                        if (values.Length == 2)
                        {
                            if (_nsoObject.Dso.HasProperty("TerminalVersion") && _nsoObject.Dso.HasProperty("IEDRevision"))
                            {
                                _nsoObject.Dso.SetPropertyValue("TerminalVersion", values[0]);
                                _nsoObject.Dso.SetPropertyValue("IEDRevision", values[1]);
                            }
                        }
                        else
                        {
                            // Reached for "2.1" (one part) and also for "1_2_3" (three parts). In
                            // both cases the first part becomes TerminalVersion and the revision
                            // comes from _iedVerRev, or is empty if that version is not a key.
                            if (_nsoObject.Dso.HasProperty("TerminalVersion") && _nsoObject.Dso.HasProperty("IEDRevision"))
                            {
                                _nsoObject.Dso.SetPropertyValue("TerminalVersion", values[0]);
                                if ((values[0] != String.Empty) && (_iedVerRev.ContainsKey(values[0])))
                                {
                                    _nsoObject.Dso.SetPropertyValue("IEDRevision", _iedVerRev[values[0]]);
                                }
                                else
                                {
                                    _nsoObject.Dso.SetPropertyValue("IEDRevision", String.Empty);
                                }
                            }
                        }
                    }

                    // A help topic is attached only when the kernel names a help file.
                    if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != String.Empty)
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, System.Windows.Forms.HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.VERSIONINFORMATION.html");
                    }
                }
                catch (Exception ex)
                {
                    // Next is disabled before the exception is rethrown, so a failed entry leaves
                    // the wizard unable to advance.
                    this._associatedPCMWizardControl.EnableNextButton = Status.No;
                    throw ex;
                }
            }
            
            /// <summary>
            /// Enables Next only when an item is selected, then stores the full item text, such as
            /// "2.1_A", as ProductVersion.
            /// </summary>
            private void comboBoxVSOffP_SelectedIndexChanged(object sender, EventArgs e)
            {
                if (comboBoxVSOffP.SelectedIndex == -1)
                {
                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                }
                else
                {
                    _associatedPCMWizardControl.EnableNextButton = Status.Yes;
                }
                AddPropertyToList("ProductVersion", comboBoxVSOffP.SelectedItem.ToString());
                // Any earlier serial number is cleared on every selection change, whether or not
                // the key existed.
                if (!AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("IEDSerialNumber"))
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add("IEDSerialNumber", String.Empty);
                }
                else
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["IEDSerialNumber"] = String.Empty;
                }

                // The firmware entry is always reset to empty, but the Dso is rewritten only in
                // the branch where that key already existed. A pick made while the key is absent
                // therefore just adds the key and leaves the Dso untouched.
                if (!AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("IEDFirmwareVersion"))
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add("IEDFirmwareVersion", String.Empty);
                }
                else
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["IEDFirmwareVersion"] = String.Empty;
                    string[] values = null;
                    string terVer = string.Empty;
                    string ieVer = string.Empty;
                    // Uses the same split rule as the Enter handler: two parts give version and
                    // revision, and any other count falls back to the _iedVerRev lookup.
                    values = comboBoxVSOffP.SelectedItem.ToString().Split('_');
                    if (values.Length == 2)
                    {
                        if (_nsoObject.Dso.HasProperty("TerminalVersion") && _nsoObject.Dso.HasProperty("IEDRevision"))
                        {
                            _nsoObject.Dso.SetPropertyValue("TerminalVersion", values[0]);
                            _nsoObject.Dso.SetPropertyValue("IEDRevision", values[1]);
                        }
                    }
                    else
                    {
                        if (_nsoObject.Dso.HasProperty("TerminalVersion") && _nsoObject.Dso.HasProperty("IEDRevision"))
                        {
                            _nsoObject.Dso.SetPropertyValue("TerminalVersion", values[0]);
                            if ((values[0] != String.Empty) && (_iedVerRev.ContainsKey(values[0])))
                            {
                                _nsoObject.Dso.SetPropertyValue("IEDRevision", _iedVerRev[values[0]]);
                            }
                            else
                            {
                                _nsoObject.Dso.SetPropertyValue("IEDRevision", String.Empty);
                            }
                        }
                    }
                }
            }

            private void VersionSelectionOfflinePage_Leave(object sender, EventArgs e)
            {
            }
            
            /// <summary>
            /// A null or empty value is ignored, so any existing entry keeps its old value.
            /// Otherwise the key is added or overwritten, so each name appears at most once.
            /// </summary>
            private void AddPropertyToList(string propetyName, string propertyValue)
            {
                if (!String.IsNullOrEmpty(propertyValue))
                {
                    if (!AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                    }
                    else
                    {
                        AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                    }
                }
            }
        }
    }
}
