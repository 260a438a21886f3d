/*
 * Lets the user pick an order option XML file for the current IED, checks it against the IED's
 * properties, and turns its selections into filter entries in the wizard mediator's shared
 * property list. The designer part wires Enter, Leave and the browse button's Click. Enter must
 * run first, because it caches the navigator object, wizard control, shared helpers and culture
 * name that the other handlers use. A browse click runs ValidateOrderOptionFile, which alone sets
 * _isValidationSuccess and the Next button state, and the path is kept only if validation does not
 * throw. On Leave, a validated file goes to ParseOrderOptions, which clears six property keys and
 * rebuilds housing, display, hardware and function block filters by matching the chosen file's
 * rows against the terminal default settings file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Data;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using Log = DRAVEVIO.PCM.CP.Core.Classes.Log;
using SeverityLevel = DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    public partial class LUT_OrderOptionBrowsePage : CPUserControl
    {
        /// <summary>
        /// Resolves message text by id and culture; every error text, dialog title and caption on
        /// this page is fetched through it.
        /// </summary>
        NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Filled on the first Enter while it is still empty and kept afterwards; every message
        /// lookup on the page passes it.
        /// </summary>
        string _cultureName = string.Empty;
        /// <summary>
        /// Shared helper from the mediator, used to resolve the user-defined and terminal default
        /// file locations; null until Enter has run.
        /// </summary>
        CommonHelper _sharedMethods = null;
        /// <summary>
        /// Navigator object for the IED being configured, taken from the mediator on each Enter.
        /// Its Dso supplies the Name, TerminalVersion, IEDNameForConnPack and IEDRevision values
        /// that the chosen file is checked against.
        /// </summary>
        IPCMNavigatorStructureObject _nsoObject = null;
        /// <summary>
        /// Caption passed to Log.Write so that error log entries name the IED.
        /// </summary>
        string _iedCaption = string.Empty;

        /// <summary>
        /// Wizard control whose EnableNextButton this page switches. The browse handler and
        /// ValidateOrderOptionFile dereference it, so Enter must have run before either of them.
        /// </summary>
        IPCMConfigurationWizardControl _associatedPCMWizardControl = null;

        /// <summary>
        /// Culture saved by ResetCulture and put back in the finally blocks. It keeps its last
        /// value across calls, so a handler that skips ResetCulture because the thread is already
        /// invariant still restores the culture saved by an earlier call.
        /// </summary>
        CultureInfo _setCulture = null;
        /// <summary>
        /// Set only by ValidateOrderOptionFile: false at its start, true once all checks pass.
        /// Leave parses the file only while this is true.
        /// </summary>
        bool _isValidationSuccess = false;

        /// <summary>
        /// Path of the last file that passed validation. It is cleared when browsing or parsing
        /// fails, and it is read by Leave and ParseOrderOptions.
        /// </summary>
        string _orderOptionFile = string.Empty;

        /// <summary>
        /// Builds the controls and event wiring from the designer part; the mediator objects are
        /// not read until Enter.
        /// </summary>
        public LUT_OrderOptionBrowsePage()
        {
            InitializeComponent();
        }
        #region Control Events

        /// <summary>
        /// Runs each time the page is entered. Re-reading the mediator objects here keeps them in
        /// step with the wizard's current IED before any other handler on the page uses them.
        /// </summary>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            _nsoObject = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
            _iedCaption = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption;
            _associatedPCMWizardControl = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
            _sharedMethods = this.AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods;

            // The culture name is resolved only once; later entries keep the first value.
            if (string.IsNullOrEmpty(this._cultureName))
            {
                this._cultureName = this._langSupport.GetCurrentCulture(this._nsoObject);
            }
            
            //Enable Next button if OrderOptionFileFileds are populated correctly.
            if (string.IsNullOrEmpty(this.textBoxOrderOptionFile.Text))
            {
                // The text box only ever receives a path that passed validation, so a user who
                // returns to the page after a successful browse finds Next enabled.
                _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.No;
            }
            else
            {
                _associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Yes;
            }

            //Help File
			if (this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
            {
                // The help topic is set only when the kernel names a help file; with an empty
                // HelpFile this call is skipped.
                this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic,
                                                                                                                      "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.LICENSEUPDATE.LICENSE.html");
            }
        }

        /// <summary>
        /// Runs when the page loses focus. This is where a validated file is actually parsed into
        /// the property list.
        /// </summary>
        private void associatedCPWizardPage_Leave(object sender, EventArgs e)
        {
            try
            {
                // An empty Name means the thread is already on the invariant culture, so nothing
                // needs to be saved.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    //Set culture thread to invariant culture
                    this.ResetCulture();
                }

                // A failed browse leaves the flag false and the path empty, so parsing is skipped.
                // Cancelling the dialog keeps whatever earlier valid selection there was.
                if (this._isValidationSuccess && !string.IsNullOrEmpty(this._orderOptionFile))
                {
                    //Parse the Order Options to be used further.
                    this.ParseOrderOptions();
                }
            }
            catch (Exception ex)
            {
                // Clearing the path means the next Leave does not parse the same file again unless
                // the user browses again, even though the validation flag is still true.
                this._orderOptionFile = string.Empty;
                Log.Write(ex.Message, SeverityLevel.Error, _iedCaption);
                // The error is written to the log, posted as a tool message and shown in a modal
                // dialog whose title is message 100844.
                new PCMToolMessage(ex.Message, Category.Error, "", _nsoObject.Caption);
                MessageBox.Show(ex.Message, this._langSupport.GetMessages("100844", this._cultureName), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                //reset culture
                if (_setCulture != null)
                {
                    // Puts back the culture saved by ResetCulture, whether or not parsing threw.
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
        }

        /// <summary>
        /// Lets the user choose an order option file and keeps it only if ValidateOrderOptionFile
        /// returns without throwing.
        /// </summary>
        private void buttonOrderOptionFileBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog orderOptionOpenFileDialog = new OpenFileDialog();
            // Suggested file name shown when the dialog opens.
            orderOptionOpenFileDialog.FileName = "OrderOptions.xml";

            //Open File Dialog Box for Order options file name
            orderOptionOpenFileDialog.Title = this._langSupport.GetMessages("100845", this._cultureName);
            // Offers two filters: XML files, labelled with message 100844, and all files.
            orderOptionOpenFileDialog.Filter = this._langSupport.GetMessages("100844", this._cultureName) + "  (*.xml)|*.xml|" + "All files (*.*)|*.*";

            try
            {
                // Same culture switch as in Leave, made before the dialog and validation run.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    //Set culture thread to invariant culture
                    this.ResetCulture();
                }

                // Cancelling the dialog changes nothing. The path, text box, validation flag and
                // Next button keep their previous state.
                if (orderOptionOpenFileDialog.ShowDialog() == DialogResult.OK)
                {
                    //Validate Order Option File.
                    ValidateOrderOptionFile(orderOptionOpenFileDialog.FileName);

                    // Reached only when validation did not throw, so the text box and
                    // _orderOptionFile never hold a path that failed the checks.
                    textBoxOrderOptionFile.Text = orderOptionOpenFileDialog.FileName;
                    this._orderOptionFile = this.textBoxOrderOptionFile.Text;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the try, from validation or elsewhere, clears the selection and
                // disables Next, so the wizard cannot continue with that file.
                this.textBoxOrderOptionFile.Clear();
                this._orderOptionFile = string.Empty;
                this._associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.No;
                Log.Write(ex.Message, SeverityLevel.Error, _iedCaption);
                new PCMToolMessage(ex.Message, Category.Error, "", _nsoObject.Caption);
                MessageBox.Show(ex.Message, this._langSupport.GetMessages("100844", this._cultureName), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                //reset culture
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
                // The dialog is disposed here so that it is released on both the success path and
                // the error path.
                orderOptionOpenFileDialog.Dispose();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Validate the Order option file.
        /// </summary>
        /// <param name="OrderOptionFileName">Name of the Order option file</param>
        private void ValidateOrderOptionFile(string OrderOptionFileName)
        {
            // Checks the chosen file against the current IED and reports every failure as an
            // exception with a localized message, which the caller shows. An empty name returns
            // quietly with Next disabled.
            try
            {
                // The flag is cleared and Next disabled before any check, so a throw from any
                // later step leaves the page blocked. Only the final success branch enables Next
                // again.
                this._isValidationSuccess = false;
                DataSet dsOrderOptionsInfo = null;
                this._associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.No;

                if (!string.IsNullOrEmpty(OrderOptionFileName))
                {
                    //Check order option file exists.
                    if (File.Exists(OrderOptionFileName))
                    {
                        string orderOptionIEDName = string.Empty;
                        string orderOptionTerminalVersion = string.Empty;
                        string orderOptionTerminalRevision = string.Empty;

                        //Read XML file to get out IEDname and Termianl Version
                        try
                        {
                            // The facade reads the file into a DataSet, and only the first row of
                            // its IED table is used. A read failure or a missing table, column or
                            // row is reported as message 100466 instead of the raw exception.
                            dsOrderOptionsInfo = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetOrderOptions(OrderOptionFileName);

                            orderOptionIEDName = dsOrderOptionsInfo.Tables["IED"].Rows[0]["Name"].ToString();
                            orderOptionTerminalVersion = dsOrderOptionsInfo.Tables["IED"].Rows[0]["TerminalVersion"].ToString();
                            orderOptionTerminalRevision = dsOrderOptionsInfo.Tables["IED"].Rows[0]["TerminalRevision"].ToString();
                        }
                        catch (Exception)
                        {
                            throw new Exception(this._langSupport.GetMessages("100466", this._cultureName));
                        }

                        //Check with IED NSO IEDName and TerminalVersion
                        if (orderOptionIEDName == this._nsoObject.Dso.GetPropertyValue("Name").ToString() &&
                            orderOptionTerminalVersion == this._nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString())
                        {
                            var terminalFileCount = 0;
                            // Lists the XML files in the user-defined file location whose names
                            // start with IEDNameForConnPack, an underscore and TerminalVersion.
                            var IEDTerminalFiles = Directory.GetFiles(this._sharedMethods.GetLocation(this._nsoObject, CPFileType.UserDefFileLocation), this._nsoObject.Dso.GetPropertyValue("IEDNameForConnPack").ToString() + "_" + this._nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() + "*.xml");
                            foreach (string fileName in IEDTerminalFiles)
                            {
                                // Counts only names that have exactly four underscore-separated
                                // parts once the extension is dropped. For example,
                                // IED1_V2_R1_X.xml counts, while IED1_V2.xml matches the pattern
                                // but is not counted.
                                if (Path.GetFileNameWithoutExtension(fileName).Split('_').Length == 4)
                                {
                                    terminalFileCount++;
                                }
                            }

                            // The revision check applies only when more than one such file exists
                            // and the Dso has a non-empty IEDRevision. With zero or one file, or
                            // no revision, any TerminalRevision in the file is accepted.
                            if (terminalFileCount > 1)
                            {
                                if (this._nsoObject.Dso.HasProperty("IEDRevision"))
                                {
                                    if (!string.IsNullOrEmpty(this._nsoObject.Dso.GetPropertyValue("IEDRevision").ToString()))
                                    {
                                        // Unlike the name and version mismatch message, this
                                        // message also lists both revisions.
                                        if (this._nsoObject.Dso.GetPropertyValue("IEDRevision").ToString() != orderOptionTerminalRevision)
                                        {
                                            //Terminal Revision Missmatch
                                            throw new Exception(this._langSupport.GetMessages("900573", this._cultureName) + " - " + orderOptionIEDName + " " + orderOptionTerminalVersion + " " + orderOptionTerminalRevision + this._langSupport.GetMessages("900574", this._cultureName) +
                                                                " - " + this._nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + this._nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString() + " " + this._nsoObject.Dso.GetPropertyValue("IEDRevision").ToString());
                                        }
                                    }
                                }
                            }

                            // Every Name from the Flag and FSEL tables is added as a key.
                            // Hashtable.Add throws ArgumentException on a repeated key, which the
                            // catch below turns into message 900613, so a file that repeats a name
                            // within or across these tables fails validation.
                            Hashtable validFlagURefs = new Hashtable();

                            foreach (DataRow dRow in dsOrderOptionsInfo.Tables["Flag"].Rows)
                            {
                                validFlagURefs.Add(dRow["Name"], "1");
                            }

                            foreach (DataRow dRow in dsOrderOptionsInfo.Tables["FSEL"].Rows)
                            {
                                validFlagURefs.Add(dRow["Name"], "1");
                            }

                            //Enable Next button if terminal validation is success.
                            this._associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Yes;
                            // Setting the flag last means it is true only when every check above
                            // has passed.
                            this._isValidationSuccess = true;
                        }
                        else
                        {
                            // Name or version mismatch; the message lists the file's values first
                            // and then the IED's values.
                            throw new Exception(this._langSupport.GetMessages("900573", this._cultureName) + " - " + orderOptionIEDName + " " + orderOptionTerminalVersion + this._langSupport.GetMessages("900574", this._cultureName) +
                                                " - " + this._nsoObject.Dso.GetPropertyValue("Name").ToString() + " " + this._nsoObject.Dso.GetPropertyValue("TerminalVersion").ToString());
                        }
                    }
                    else
                    {
                        // The chosen path does not point to an existing file.
                        throw new Exception(this._langSupport.GetMessages("100467", this._cultureName));
                    }
                }
            }
            catch (ArgumentException)
            {
                // Any ArgumentException raised in the try, such as the repeated-name case above,
                // becomes message 900613. Exceptions of other types, including the localized ones
                // thrown above, pass through unchanged.
                throw new Exception(this._langSupport.GetMessages("900613", this._cultureName));
            }
        }

        /// <summary>
        /// Parses the Order Options and prepare the list of objects that need to be migrate
        /// </summary>
        private void ParseOrderOptions()
        {
            // normalDataset, read from the terminal default location, is the reference set. Each
            // selected row of the chosen file is matched to it by Name to get its id. The id then
            // leads to name rows, and only those whose Value equals the selected row's Value are
            // kept.
            string flagId = string.Empty;
            string settingsFile = string.Empty;
            DataSet normalDataset = null;
            DataRow[] filteredHousingRows = null;
            DataRow[] filteredDisplayRows = null;
            DataRow[] filteredHardwareRows = null;
            DataRow[] filteredSoftwareRows = null;
            // Holds the display names joined with ':'. It also decides later whether display
            // function blocks and the "$" entry are added.
            string strDisplay = string.Empty;
            ICPConfigWizardFacade facade = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;

            // All six keys are removed first because the add helpers skip empty values. Without
            // this, a key from an earlier parse would survive when the new file yields nothing for
            // it.
            try
            {
                //Remove IED order options if the existing
                DeleteFromPropertyList("HousingOption");
                DeleteFromPropertyList("HardwareOption");
                DeleteFromPropertyList("DisplayOption");
                DeleteFromPropertyList("FilterInfo");
                DeleteFromPropertyList("FilterInfoWithFlagNames");
                DeleteFromPropertyList("OrderOption");

                // The default settings file is read with the same facade call as the order option
                // file, so both DataSets have the same table names.
                settingsFile = this._sharedMethods.GetLocation(this._nsoObject, CPFileType.TerminalDefaultLocation);
                normalDataset = facade.GetOrderOptions(settingsFile);

                // When NoOrderOptionSelected is true, the selected-row arrays stay null and every
                // build section below is skipped. The only effect is then the removal of the six
                // keys.
                if (!Convert.ToBoolean(this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["NoOrderOptionSelected"]))
                {
                    try
                    {
                        // The path is checked again because the file may have been moved or
                        // deleted since validation.
                        if (File.Exists(this._orderOptionFile))
                        {
                            // Only the first row of each of the SW, HW, Housing and Display tables
                            // is used. Flag rows are picked by that SW, Housing or Display id, and
                            // FSEL rows by the HW id. A missing table or row throws and ends the
                            // whole parse.
                            DataSet dsFilteredOrderOptions = facade.GetOrderOptions(this._orderOptionFile);

                            //Filter Software rows
                            filteredSoftwareRows = dsFilteredOrderOptions.Tables["Flag"].Select(@"SW_Id='" + dsFilteredOrderOptions.Tables["SW"].Rows[0]["SW_ID"].ToString() + "'");

                            //Filter Hardware rows
                            filteredHardwareRows = dsFilteredOrderOptions.Tables["FSEL"].Select(@"HW_Id='" + dsFilteredOrderOptions.Tables["HW"].Rows[0]["HW_Id"].ToString() + "'");

                            //Filter Seleted Housing rows
                            filteredHousingRows = dsFilteredOrderOptions.Tables["Flag"].Select(@"Housing_Id='" + dsFilteredOrderOptions.Tables["Housing"].Rows[0]["Housing_Id"].ToString() + "'");

                            //Filter Seleted display rows
                            filteredDisplayRows = dsFilteredOrderOptions.Tables["Flag"].Select(@"Display_Id='" + dsFilteredOrderOptions.Tables["Display"].Rows[0]["Display_Id"].ToString() + "'");
                        }
                        else
                        {
                            // A missing file produces this message, then the one in the catch
                            // below, then a third in the outer catch before the exception reaches
                            // Leave.
                            new PCMToolMessage(_orderOptionFile + " " + this._langSupport.GetMessages("100827", this._cultureName), Category.Error, "", this._nsoObject.Caption);
                            throw new Exception(_orderOptionFile + " " + this._langSupport.GetMessages("100827", this._cultureName));
                        }
                    }
                    catch (Exception ex)
                    {
                        new PCMToolMessage(this._langSupport.GetMessages("100455", this._cultureName), Category.Error, "", this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption);
                        // Rethrown so that the outer catch also reports it and Leave shows the
                        // dialog.
                        throw ex;
                    }
                }

                #region BuildHousingFlags

                // Skipped when no order option was selected.
                if (filteredHousingRows != null)
                {
                    string housingName = string.Empty;

                    foreach (DataRow filteredFlagRow in filteredHousingRows)
                    {
                        // Maps the selected flag to its Flag_Id in the reference set by Name. The
                        // first match is taken, and a name with no match throws and ends the
                        // parse.
                        flagId = (normalDataset.Tables["Flag"].Select(@"Name='" + filteredFlagRow["Name"] + "'"))[0]["Flag_Id"].ToString();
                        DataRow[] filteredHousingNameRow = normalDataset.Tables["HousingName"].Select(@"Flag_Id='" + flagId + "'");

                        foreach (DataRow housingNameRow in filteredHousingNameRow)
                        {
                            // Only housing names whose Value equals the value chosen in the file
                            // are kept. With two matches H1 and H2 the text grows to H1:H2: and is
                            // stored as H1:H2.
                            if (housingNameRow["Value"].ToString() == filteredFlagRow["Value"].ToString())
                            {
                                housingName = housingName + housingNameRow["Name"].ToString() + ":";
                            }
                        }
                    }

                    // An empty result is not stored, since the string overload skips empty values.
                    this.AddPropertyToList("HousingOption", housingName.TrimEnd(':'));
                }

                #endregion

                #region BuildDisplayFlags

                if (filteredDisplayRows != null)
                {
                    foreach (DataRow filteredFlagRow in filteredDisplayRows)
                    {
                        // Same matching as in the housing section, against the DisplayName table.
                        // strDisplay lives at method scope so that the function block section can
                        // reuse it.
                        flagId = (normalDataset.Tables["Flag"].Select(@"Name='" + filteredFlagRow["Name"] + "'"))[0]["Flag_Id"].ToString();
                        DataRow[] filteredDisplayNameRow = normalDataset.Tables["DisplayName"].Select(@"Flag_Id='" + flagId + "'");

                        foreach (DataRow displayNameRow in filteredDisplayNameRow)
                        {
                            if (displayNameRow["Value"].ToString() == filteredFlagRow["Value"].ToString())
                            {
                                strDisplay = strDisplay + displayNameRow["Name"].ToString() + ":";
                            }
                        }
                    }

                    strDisplay = strDisplay.TrimEnd(':');
                    this.AddPropertyToList("DisplayOption", strDisplay);
                }

                #endregion

                #region BuildHardwareFilter

                // appFilters maps "AppID*TypeId" to the distinct instance numbers to keep.
                // fBFilters uses "FlagName*AppID*TypeId" keys, so the same instances are also
                // recorded for each selecting flag.
                Dictionary<string, List<string>> appFilters = new Dictionary<string, List<string>>();
                Dictionary<string, List<string>> fBFilters = new Dictionary<string, List<string>>();

                // settingsFile is resolved again only if the earlier lookup returned an empty
                // path.
                if (settingsFile == string.Empty)
                {
                    settingsFile = this._sharedMethods.GetLocation(this._nsoObject, CPFileType.TerminalDefaultLocation);
                }

                // Maps function block names to type ids from the settings file. Blocks whose name
                // is missing here are logged as warnings and never enter either filter.
                Dictionary<string, string> appTypeIds = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetFBTypeIds(settingsFile);

                // With no display rows, every FSEL row is processed. Otherwise, rows whose first
                // column matches the first display row's first column are skipped. Both branches
                // then do the same work.
                if (filteredHardwareRows != null)
                {
                    string hardwareName = string.Empty;
                    string fBpairs = string.Empty;

                    //Build Hardware Filter
                    if (filteredDisplayRows.Length == 0)
                    {
                        foreach (DataRow filteredFlagRow in filteredHardwareRows)
                        {
                            // Same lookup as for flags, but through the FSEL table and its
                            // FSEL_Id.
                            flagId = (normalDataset.Tables["FSEL"].Select(@"Name='" + filteredFlagRow["Name"] + "'"))[0]["FSEL_Id"].ToString();
                            DataRow[] filteredHardwareNameRow = normalDataset.Tables["HWName"].Select(@"FSEL_Id='" + flagId + "'");

                            foreach (DataRow housingNameRow in filteredHardwareNameRow)
                            {
                                if (housingNameRow["Value"].ToString() == filteredFlagRow["Value"].ToString())
                                {
                                    // When the file's FSEL table has SlotName and InstanceNumber
                                    // columns, each hardware name is stored as Name*Slot*Instance,
                                    // for example M1*S3*2; otherwise only the name is stored.
                                    if (filteredFlagRow.Table.Columns.Contains("SlotName")
                                        && filteredFlagRow.Table.Columns.Contains("InstanceNumber"))
                                    {
                                        hardwareName = hardwareName + housingNameRow["Name"].ToString() + "*" + filteredFlagRow["SlotName"] + "*" + filteredFlagRow["InstanceNumber"] + ":";
                                    }
                                    else
                                    {
                                        hardwareName = hardwareName + housingNameRow["Name"].ToString() + ":";
                                    }

                                    // The hardware name is looked up again to get its HWName_Id,
                                    // and only the first match is used. Function blocks are
                                    // reached through HWName_Id only when the FBName table has
                                    // that column.
                                    DataRow[] filteredHardwareNames = normalDataset.Tables["HWName"].Select(@"Name='" + housingNameRow["Name"] + "'");
                                    if ((filteredHardwareNames != null) && (filteredHardwareNames.Length > 0))
                                    {
                                        if (normalDataset.Tables["FBName"].Columns.Contains("HWName_Id"))
                                        {
                                            DataRow[] filteredFBNames = normalDataset.Tables["FBName"].Select(@"HWName_Id='" + filteredHardwareNames[0]["HWName_Id"] + "'");

                                            foreach (DataRow filteredFBNameRow in filteredFBNames)
                                            {
                                                if (appTypeIds.ContainsKey(filteredFBNameRow["Name"].ToString()))
                                                {
                                                    // Instances are merged without repeats. For example,
                                                    // AppID 3, type id T and InstanceNumber " 1,2,,3"
                                                    // give the key 3*T and the list 1, 2, 3 after
                                                    // trimming and dropping empty entries. If the key
                                                    // already held 1, only 2 and 3 are appended.
                                                    if (appFilters.ContainsKey(filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]))
                                                    {
                                                        string[] newInstances = filteredFBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                                        foreach (string instance in newInstances)
                                                        {
                                                            if (!appFilters[filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]].Contains(instance))
                                                            {
                                                                appFilters[filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]].Add(instance);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        List<string> filterList = new List<string>();
                                                        filterList.AddRange(filteredFBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                        appFilters.Add(filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()], filterList);
                                                    }

                                                    //FuncBlock Pairs
                                                    if (fBFilters.ContainsKey(filteredFlagRow["Name"].ToString() + "*" + filteredFBNameRow["AppID"] + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]))
                                                    {
                                                        // Same merge, keyed also by the hardware flag's
                                                        // Name. The ContainsKey key adds AppID without
                                                        // ToString, but string concatenation gives the same
                                                        // text as the keys used when adding.
                                                        string[] newfBInstances = filteredFBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                                        foreach (string instance in newfBInstances)
                                                        {
                                                            if (!fBFilters[filteredFlagRow["Name"].ToString() + "*" + filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]].Contains(instance))
                                                            {
                                                                fBFilters[filteredFlagRow["Name"].ToString() + "*" + filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]].Add(instance);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        List<string> filterList = new List<string>();
                                                        filterList.AddRange(filteredFBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                        fBFilters.Add(filteredFlagRow["Name"].ToString() + "*" + filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()], filterList);
                                                    }
                                                }
                                                else
                                                {
                                                    // Blocks without a type id are logged and skipped,
                                                    // so they add nothing to either filter.
                                                    Log.Write("Function Block " + filteredFBNameRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (DataRow filteredFlagRow in filteredHardwareRows)
                        {
                            // Compares the first column of each hardware row with the first
                            // display row's first column, as text.
                            if (filteredFlagRow[0].ToString() != filteredDisplayRows[0][0].ToString())
                            {
                                flagId = (normalDataset.Tables["FSEL"].Select(@"Name='" + filteredFlagRow["Name"] + "'"))[0]["FSEL_Id"].ToString();
                                DataRow[] filteredHardwareNameRow = normalDataset.Tables["HWName"].Select(@"FSEL_Id='" + flagId + "'");

                                foreach (DataRow housingNameRow in filteredHardwareNameRow)
                                {
                                    if (housingNameRow["Value"].ToString() == filteredFlagRow["Value"].ToString())
                                    {
                                        if (filteredFlagRow.Table.Columns.Contains("SlotName") && filteredFlagRow.Table.Columns.Contains("InstanceNumber"))
                                        {
                                            hardwareName = hardwareName + housingNameRow["Name"] + "*" + filteredFlagRow["SlotName"] + "*" + filteredFlagRow["InstanceNumber"] + ":";
                                        }
                                        else
                                        {
                                            hardwareName = hardwareName + housingNameRow["Name"].ToString() + ":";
                                        }

                                        DataRow[] filteredHardwareNames = normalDataset.Tables["HWName"].Select(@"Name='" + housingNameRow["Name"] + "'");

                                        if ((filteredHardwareNames != null) && (filteredHardwareNames.Length > 0))
                                        {
                                            if (normalDataset.Tables["FBName"].Columns.Contains("HWName_Id"))
                                            {
                                                DataRow[] filteredFBNames = normalDataset.Tables["FBName"].Select(@"HWName_Id='" + filteredHardwareNames[0]["HWName_Id"] + "'");

                                                foreach (DataRow filteredFBNameRow in filteredFBNames)
                                                {
                                                    if (appTypeIds.ContainsKey(filteredFBNameRow["Name"].ToString()))
                                                    {
                                                        if (appFilters.ContainsKey(filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]))
                                                        {
                                                            string[] newInstances = filteredFBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                                            foreach (string instance in newInstances)
                                                            {
                                                                if (!appFilters[filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]].Contains(instance))
                                                                {
                                                                    appFilters[filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]].Add(instance);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            List<string> filterList = new List<string>();
                                                            filterList.AddRange(filteredFBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                            appFilters.Add(filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()], filterList);
                                                        }

                                                        //FuncBlock Pairs
                                                        if (fBFilters.ContainsKey(filteredFlagRow["Name"].ToString() + "*" + filteredFBNameRow["AppID"] + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]))
                                                        {
                                                            string[] newfBInstances = filteredFBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                                            foreach (string instance in newfBInstances)
                                                            {
                                                                if (!fBFilters[filteredFlagRow["Name"].ToString() + "*" + filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]].Contains(instance))
                                                                {
                                                                    fBFilters[filteredFlagRow["Name"].ToString() + "*" + filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()]].Add(instance);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            List<string> filterList = new List<string>();
                                                            filterList.AddRange(filteredFBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                            fBFilters.Add(filteredFlagRow["Name"].ToString() + "*" + filteredFBNameRow["AppID"].ToString() + "*" + appTypeIds[filteredFBNameRow["Name"].ToString()], filterList);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Log.Write("Function Block " + filteredFBNameRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The trailing ':' is dropped, and an empty result is not stored.
                    hardwareName = hardwareName.TrimEnd(':');
                    this.AddPropertyToList("HardwareOption", hardwareName);
                }
                #endregion

                #region BuildFuncBlockFilter

                // The function block filters and the OrderOption path are stored only inside this
                // block, so without software rows none of these three keys is written.
                if (filteredSoftwareRows != null)
                {
                    foreach (DataRow filteredFlagRow in filteredSoftwareRows)
                    {
                        // A failure for one flag, such as a name missing from the reference Flag
                        // table, skips the rest of that flag and the loop moves on. Entries
                        // already merged for that flag stay.
                        try
                        {
                            flagId = (normalDataset.Tables["Flag"].Select(@"Name='" + filteredFlagRow["Name"] + "'"))[0]["Flag_Id"].ToString();
                            DataRow[] filteredFBNameRow = normalDataset.Tables["FBName"].Select(@"Flag_Id='" + flagId + "'");

                            foreach (DataRow fBNameRow in filteredFBNameRow)
                            {
                                if (!appTypeIds.ContainsKey(fBNameRow["Name"].ToString()))
                                {
                                    Log.Write("Function Block " + fBNameRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                    continue;
                                }

                                // Same instance merge as in the hardware section, keyed by AppID
                                // and type id.
                                if (appFilters.ContainsKey(fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]))
                                {
                                    string[] newInstances = fBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    foreach (string instance in newInstances)
                                    {
                                        if (!appFilters[fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]].Contains(instance))
                                        {
                                            appFilters[fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]].Add(instance);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> filterList = new List<string>();
                                    filterList.AddRange(fBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    appFilters.Add(fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()], filterList);
                                }

                                //FuncBlock Pairs
                                if (fBFilters.ContainsKey(filteredFlagRow["Name"].ToString() + "*" + fBNameRow["AppID"] + "*" + appTypeIds[fBNameRow["Name"].ToString()]))
                                {
                                    // Here the per-flag key uses the software flag's Name.
                                    string[] newfBInstances = fBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    foreach (string instance in newfBInstances)
                                    {
                                        if (!fBFilters[filteredFlagRow["Name"].ToString() + "*" + fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]].Contains(instance))
                                        {
                                            fBFilters[filteredFlagRow["Name"].ToString() + "*" + fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]].Add(instance);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> filterList = new List<string>();
                                    filterList.AddRange(fBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    fBFilters.Add(filteredFlagRow["Name"].ToString() + "*" + fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()], filterList);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //flag not found in FBnames
                        }
                    }
                    // The whole joined display text is looked up as one DisplayName Name, and the
                    // first column of its first match is used as the DisplayName_Id. If no row has
                    // that name, indexing the empty result throws and the parse fails.
                    if (strDisplay != string.Empty)
                    {
                        DataRow[] filteredFBNameRow = normalDataset.Tables["FBName"].Select(@"DisplayName_Id='" + normalDataset.Tables["DisplayName"].Select(@"Name='" + strDisplay + "'")[0][0].ToString() + "'");

                        foreach (DataRow fBNameRow in filteredFBNameRow)
                        {
                            if (!appTypeIds.ContainsKey(fBNameRow["Name"].ToString()))
                            {
                                Log.Write("Function Block " + fBNameRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                continue;
                            }

                            if (appFilters.ContainsKey(fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]))
                            {
                                string[] newInstances = fBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                foreach (string instance in newInstances)
                                {
                                    if (!appFilters[fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]].Contains(instance))
                                    {
                                        appFilters[fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]].Add(instance);
                                    }
                                }
                            }
                            else
                            {
                                List<string> filterList = new List<string>();
                                filterList.AddRange(fBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                appFilters.Add(fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()], filterList);
                            }

                            //FuncBlock Pairs
                            if (fBFilters.ContainsKey(filteredDisplayRows[0]["Name"].ToString() + "*" + fBNameRow["AppID"] + "*" + appTypeIds[fBNameRow["Name"].ToString()]))
                            {
                                // Here the per-flag keys use the first display row's Name.
                                string[] newfBInstances = fBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                foreach (string instance in newfBInstances)
                                {
                                    if (!fBFilters[filteredDisplayRows[0]["Name"].ToString() + "*" + fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]].Contains(instance))
                                    {
                                        fBFilters[filteredDisplayRows[0]["Name"].ToString() + "*" + fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()]].Add(instance);
                                    }
                                }
                            }
                            else
                            {
                                List<string> filterList = new List<string>();
                                filterList.AddRange(fBNameRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                fBFilters.Add(filteredDisplayRows[0]["Name"].ToString() + "*" + fBNameRow["AppID"].ToString() + "*" + appTypeIds[fBNameRow["Name"].ToString()], filterList);
                            }
                        }
                    }
                    // The "$" key carries the Value of the first display row, and any earlier "$"
                    // entry is replaced.
                    if (strDisplay != string.Empty)
                    {
                        List<string> filterList = new List<string>();
                        // The same list object is stored in both dictionaries.
                        filterList.Add(filteredDisplayRows[0]["Value"].ToString());

                        if (!appFilters.ContainsKey("$"))
                        {
                            appFilters.Add("$", filterList);
                        }
                        else
                        {
                            appFilters["$"] = filterList;
                        }

                        if (!fBFilters.ContainsKey("$"))
                        {
                            fBFilters.Add("$", filterList);
                        }
                        else
                        {
                            fBFilters["$"] = filterList;
                        }
                    }

                    // The cast selects the object overload, which stores the dictionaries only
                    // when they are not empty.
                    this.AddPropertyToList("FilterInfo", (object)appFilters);
                    this.AddPropertyToList("FilterInfoWithFlagNames", (object)fBFilters);
                    // The path goes through the string overload and is stored only when it is not
                    // empty.
                    this.AddPropertyToList("OrderOption", this._orderOptionFile);
                }
                #endregion
            }
            catch (Exception exe)
            {
                // Reported with the Exception category and rethrown, so Leave's handler also logs
                // it and shows it.
                new PCMToolMessage(exe.Message, Category.Exception, "", this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption);
                throw exe;
            }
        }

        /// <summary>
        /// Add hardware or software filter to PropertyList
        /// </summary>
        /// <param name="propetyName"></param>
        /// <param name="propertyValue"></param>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            // Adds or replaces a string property. Null or empty values are ignored, so they never
            // overwrite an existing entry.
            if (!string.IsNullOrEmpty(propertyValue))
            {
                if (!this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                {
                    this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                }
                else
                {
                    this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                }
            }
        }

        /// <summary>
        /// Add hardware or software filter to PropertyList
        /// </summary>
        /// <param name="propetyName"></param>
        /// <param name="propertyValue"></param>
        private void AddPropertyToList(string propetyName, object propertyValue)
        {
            // Adds or replaces a filter property. The value must be a Dictionary<string,
            // List<string>> for the cast to succeed, and null or empty dictionaries are skipped.
            if (propertyValue != null && ((Dictionary<string, List<string>>)propertyValue).Count != 0)
            {
                if (!this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                {
                    this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                }
                else
                {
                    this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                }
            }
        }

        /// <summary>
        /// Reset current culture
        /// </summary>
        private void ResetCulture()
        {
            // Saves the current culture by name, then switches the thread to the culture with an
            // empty name, which is the invariant culture. Callers must restore _setCulture
            // themselves, as both handlers do in their finally blocks.
            this._setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(String.Empty);
        }

        /// <summary>
        /// Delete from Property List
        /// </summary>
        /// <param name="propertyName"></param>
        private void DeleteFromPropertyList(string propertyName)
        {
            // Removes the key if it is present. Absent keys and empty names are ignored, so the
            // method can be called unconditionally.
            if (!string.IsNullOrEmpty(propertyName))
            {
                if (this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propertyName))
                {
                    this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Remove(propertyName);
                }
            }
        }

        #endregion
    }
}
