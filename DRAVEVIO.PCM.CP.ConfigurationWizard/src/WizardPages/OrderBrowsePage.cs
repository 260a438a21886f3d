/*
 * A wizard page where the user either browses to an order-option XML file or ticks a box to go on
 * without one. A chosen file is loaded through the wizard facade and accepted only when the first
 * IED row's Name and TerminalVersion equal those on the node's DSO. Next stays disabled until a
 * file is accepted or the box is ticked. Enter caches the node and the wizard control in fields
 * that the text and checkbox handlers use, so those handlers need Enter to have run first. The
 * choice is recorded in the mediator's ConfigWizardPropertyList under "OrderOption" and
 * "NoOrderOptionSelected".
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using Crownwood.DotNetMagic.Controls;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Classes;
using System.IO;
using System.Collections;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.PCMInterfaces.Tools.Localizer;
using DRAVEVIO.PCM.CP.CommonResources;


namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    public partial class OrderBrowsePage : CPUserControl
    {
        /// <summary>
        /// ORDER OPTION FILE PATH
        /// </summary>
        private string _orderOption = string.Empty;
        /// <summary>
        /// CLASS FOR NATIVE LANGUAGE SUPPORT
        /// </summary>
        private NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// CULTURE NAME
        /// </summary>
        private string _cultureName = string.Empty;
        /// <summary>
        /// NSO OBJECT
        /// </summary>
        IPCMNavigatorStructureObject _nsoObject = null;
        /// <summary>
        /// CONFIGURATION WIZARD CONTROL 
        /// </summary>
        IPCMConfigurationWizardControl _associatedPCMWizardControl = null;
        public OrderBrowsePage()
        {
            InitializeComponent();        
        }

        #region Events

        /// <summary>
        /// INVOKES WHEN ORDER BROWSE PAGE ENTERS INTO /FROM OTHER PAGE.
        /// </summary>
        /// <param name="sender">provides information on what sender invoked the method </param>
        /// <param name="e">provides data about an event</param>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Form)AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog).Size = new System.Drawing.Size(440, 450);
            
            // These cached references are read by textBoxOBP_TextChanged and
            // checkBoxOBP_CheckedChanged, which have no other way to reach the node or the wizard
            // control.
            _nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
            _associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
            if (string.IsNullOrEmpty(_cultureName))
            {
                _cultureName = _langSupport.GetCurrentCulture(_nsoObject);
            }
            // Next is set from the current state before the clear below. Clearing a non-empty box
            // raises TextChanged, which turns Next off again, so a re-entry with an unticked box
            // and a loaded file ends with Next disabled.
            if (!string.IsNullOrEmpty(textBoxOBP.Text) || checkBoxOBP.Checked)
            {
                _associatedPCMWizardControl.EnableNextButton = Status.Yes;

            }
            else
            {
                _associatedPCMWizardControl.EnableNextButton = Status.No;
            }

            // A file picked on an earlier visit is dropped on every re-entry, so the user must
            // browse again or tick the box. _orderOption still keeps the last accepted path.
            if (!string.IsNullOrEmpty(textBoxOBP.Text))
            {
                textBoxOBP.Clear();
            }
            if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
            {
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.LICENSE.html");
            }
        }       
        /// <summary>
        /// INVOKES WHEN BROWSE BUTTON IS CLICKED
        /// </summary>
        /// <param name="sender">provides information on what sender invoked the method </param>
        /// <param name="e">provides data about an event</param>
        public void buttonOBP_Click(object sender, EventArgs e)
        {
            // The dialog text comes from localized message ids, so it follows the cached culture.
            _openFileOrderOptionXML.Title = _langSupport.GetMessages("100845", _cultureName);
            // This builds two filter entries in "label(*.xml)|*.xml|label(*.*)|*.*" form, which
            // lists XML files first and then all files.
            _openFileOrderOptionXML.Filter = _langSupport.GetMessages("900771", _cultureName) + "(*.xml)|*.xml|" + _langSupport.GetMessages("900769", _cultureName) + "(*.*)|*.*";
            _openFileOrderOptionXML.FileName = "OrderOptions.xml";
            if (_openFileOrderOptionXML.ShowDialog() == DialogResult.OK)
            {
                // Setting the text raises TextChanged, which validates the file before the next
                // line runs. If the file is rejected, the box is cleared and the empty value is
                // skipped by AddPropertyToList, so "OrderOption" keeps its earlier value.
                textBoxOBP.Text = _openFileOrderOptionXML.FileName;
                AddPropertyToList("OrderOption", textBoxOBP.Text);                
            }           
        }
        /// <summary>
        /// INVOKES WHEN TEXT IN TEXT BOX IS CHANGED
        /// </summary>
        /// <param name="sender">provides information on what sender invoked the method </param>
        /// <param name="e">provides data about an event</param>
        private void textBoxOBP_TextChanged(object sender, EventArgs e)
        {
            DataSet orderOptionDataSet = null;
            Hashtable flagSelectorCollection = new Hashtable();
            try
            {
                // Next is turned off first and turned back on only on the success path. An empty
                // box, including one just emptied by Clear(), therefore leaves Next disabled and
                // shows no message.
                _associatedPCMWizardControl.EnableNextButton = Status.No;

                if (!string.IsNullOrEmpty(textBoxOBP.Text))
                {
                    if (File.Exists((textBoxOBP.Text)))
                    {
                        orderOptionDataSet = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetOrderOptions(textBoxOBP.Text);
                        // Only row 0 of the IED table is compared. A missing IED table gives a
                        // null table and an empty one has no row 0, and both throw into the
                        // general catch below.
                        if (orderOptionDataSet.Tables["IED"].Rows[0]["Name"].ToString() == _nsoObject.Dso.GetPropertyValue("Name").ToString() && orderOptionDataSet.Tables["IED"].Rows[0]["TerminalVersion"].ToString() == _nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString())
                        {
                            #region FILTERING
                            DataTable flagTable = orderOptionDataSet.Tables["Flag"];
                            foreach (DataRow orderFlag in flagTable.Rows)
                            {
                                // Hashtable.Add throws ArgumentException on a duplicate flag name,
                                // or ArgumentNullException on a null one. Both are handled by the
                                // ArgumentException catch, so a repeated name across the Flag and
                                // FSEL tables rejects the file.
                                flagSelectorCollection.Add(orderFlag["Name"], "1");
                            }

                            flagTable = orderOptionDataSet.Tables["FSEL"];
                            foreach (DataRow orderFlag in flagTable.Rows)
                            {
                                flagSelectorCollection.Add(orderFlag["Name"], "1");
                            }
                            #endregion

                            // The path is taken from the dialog rather than the text box. The two
                            // hold the same value when the text came from the browse button or was
                            // restored from this field.
                            _orderOption = _openFileOrderOptionXML.FileName;

                            _associatedPCMWizardControl.EnableNextButton = Status.Yes;
                            
                        }
                        else
                        {
                            // Clearing first re-enters this handler with empty text, which keeps
                            // Next off. The tool message then reports the file's name and version
                            // next to the node's for comparison.
                            textBoxOBP.Clear();
                            new PCMToolMessage(_langSupport.GetMessages("900573", _cultureName) + " - " + orderOptionDataSet.Tables["IED"].Rows[0]["Name"].ToString() + " " + orderOptionDataSet.Tables["IED"].Rows[0]["TerminalVersion"].ToString() + _langSupport.GetMessages("900574", _cultureName) + " - " + _nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + _nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString(), Category.Error, string.Empty, _nsoObject.Caption);                            
                            MessageBox.Show(_langSupport.GetMessages("900575", _cultureName), _langSupport.GetMessages("100844", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            
                        }
                    }
                    else
                    {
                        // A path that no longer exists is cleared and reported. Unlike the catch
                        // blocks, this path and the mismatch path leave _orderOption unchanged.
                        textBoxOBP.Clear();
                        new PCMToolMessage(_langSupport.GetMessages("100467", _cultureName), Category.Error, string.Empty, _nsoObject.Caption);
                    }
                }

            }
            catch (ArgumentException ae)
            {
                // Every failure path resets the box, Next and the remembered path together, so a
                // later untick of the checkbox has nothing to restore.
                textBoxOBP.Clear();
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                new PCMToolMessage(_langSupport.GetMessages("900613", _cultureName), Category.Error, string.Empty, _nsoObject.Caption);
                _orderOption = string.Empty;
                Log.Write(ae.Message, SeverityLevel.Error, _nsoObject.Caption);
                MessageBox.Show(_langSupport.GetMessages("900613", _cultureName), _langSupport.GetMessages("100844", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ee)
            {
                textBoxOBP.Clear();
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                new PCMToolMessage(_langSupport.GetMessages("100466", _cultureName) + " " + _langSupport.GetMessages("900576", _cultureName), Category.Error, string.Empty, _nsoObject.Caption);
                _orderOption = string.Empty;
                Log.Write(ee.Message, SeverityLevel.Error, _nsoObject.Caption);
                MessageBox.Show(_langSupport.GetMessages("100466", _cultureName), _langSupport.GetMessages("100844", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// CHANGES THE COLOUR AND DESABLES BROWSE OPTION WHEN CHECKBOX IS CHECKED AND ENABLES BROWSE OPTION WHEN CHECKBOX IS UNCHECKED.
        /// </summary>
        /// <param name="sender">provides information on what sender invoked the method </param>
        /// <param name="e">provides data about an event</param>
        private void checkBoxOBP_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxOBP.Checked)
            {
                // The clear raises TextChanged, which turns Next off. Next is then set to Yes
                // after it, so this order is what keeps Next enabled for the no-file choice.
                textBoxOBP.Clear();
                textBoxOBP.BackColor = buttonOBP.BackColor;
                _associatedPCMWizardControl.EnableNextButton = Status.Yes;

                textBoxOBP.Enabled = false;
                buttonOBP.Enabled = false;

                // Filter data left on the DSO by an earlier order-option file is removed when no
                // file is used.
                _nsoObject.Dso.SetPropertyValue("FilterInfo", null);
                _nsoObject.Dso.SetPropertyValue("FilterInfoWithFlagNames", null);
                AddPropertyToList("NoOrderOptionSelected", "true");
                AddPropertyToList("OrderOption", _langSupport.GetMessages("100453", _cultureName));

            }
            else
            {
                AddPropertyToList("NoOrderOptionSelected", "false");
                textBoxOBP.BackColor = Color.White;
                // Restoring the remembered path raises TextChanged, which checks the file again.
                // Next is then set to Yes after that check whatever its result.
                if (!string.IsNullOrEmpty(_orderOption))
                {
                    textBoxOBP.Text = _orderOption;
                    _associatedPCMWizardControl.EnableNextButton = Status.Yes;
                    AddPropertyToList("OrderOption", textBoxOBP.Text);
                }
                else
                {
                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                }

                textBoxOBP.Enabled = true;
                buttonOBP.Enabled = true;
            }
            if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
            {
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.LICENSE.html");
            }
        }
        /// <summary>
        /// ADD PROPERTY NAME AND ITS VALUE TO THE HASH TABLE
        /// </summary>
        /// <param name="propetyName"> PROPERTY NAME</param>
        /// <param name="propertyValue">PROPERTY VALUE</param>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            // Null or empty values are ignored, so an existing entry keeps its old value.
            // Otherwise the key is inserted or overwritten, so repeated calls never add duplicate
            // keys.
            if (!string.IsNullOrEmpty(propertyValue))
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

        /// <summary>
        /// All checkbox handling is done in CheckedChanged, so this Click handler does nothing.
        /// </summary>
        private void checkBoxOBP_Click(object sender, EventArgs e)
        {
            
        }
        private void associatedCPWizardPage_Leave(object sender, EventArgs e)
        {
           
        }

        private void associatedCPWizardPage_Paint(object sender, PaintEventArgs e)
        {
            // This runs on every repaint, so the license help topic is applied again whenever the
            // page redraws.
            AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.LICENSE.html");
        }
        #endregion       
    }
}
