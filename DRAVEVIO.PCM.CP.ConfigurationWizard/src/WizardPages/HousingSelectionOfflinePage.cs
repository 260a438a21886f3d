/*
 * Offers the user a choice of housing and display for an offline configuration, and turns the
 * chosen order options into option strings and function block filter dictionaries. When the page
 * is entered, associatedCPWizardPage_Enter reads the display and housing tables from the FWS file
 * and fills the two combo boxes. It offers every entry when the NoOrderOptionSelected property is
 * true, and otherwise only the entries that ParseOrderOptionsInOffline resolves from the order
 * option file. While a housing is selected, each change of either combo box reruns
 * ParseOrderOptionsInOffline. The parse rebuilds _housingOption and _displayOption, may write
 * HousingOption, DisplayOption and HardwareOption into the mediator's ConfigWizardPropertyList,
 * and may store two filter dictionaries on the NSO's Dso. Its outcome is kept in _optionsParsed,
 * which the Enter handler combines with the housing selection to decide whether Next is enabled.
 */
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using Crownwood.DotNetMagic.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    /// <summary>
    /// Lays out its controls inside the associatedCPWizardPage it inherits, and reaches all shared
    /// wizard state (NSO, facade, property list, wizard control) through that page's
    /// AssociatedWizardMediator.
    /// </summary>
    public class HousingSelectionOfflinePage : CPUserControl
    {
        #region Designer Controls

        /// <summary>
        /// groupBoxHSOffPFirst holds the other two group boxes: Second holds the housing label and
        /// combo box, and Third holds the display label and combo box. Both combo boxes are
        /// DropDownList, so their Text is always the text of the selected item, or empty when
        /// nothing is selected.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxHSOffPThird;
        private System.Windows.Forms.GroupBox groupBoxHSOffPSecond;
        private System.Windows.Forms.ComboBox comboBoxHSOffPDisplay;
        private System.Windows.Forms.Label labelHSOffPDisplay;
        private System.Windows.Forms.ComboBox comboBoxHSOffPHousing;
        private System.Windows.Forms.Label labelHSOffPHousing;
        private System.Windows.Forms.GroupBox groupBoxHSOffPFirst;
        /// <summary>
        /// Used only by the display combo box's MouseEnter and MouseLeave handlers to show the
        /// selected display text.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components;

        #endregion Designer Controls

        #region Private Member Variables

        /// <summary>
        /// Built anew on every page entry from the path of the resource file. It turns DescStrId
        /// values into display names, both when the list is filled and when a shown name is mapped
        /// back to a display Name during a parse.
        /// </summary>
        private NativeLangSupport _fileBasedSupport;

        //Variable to store the housing option
        String _housingOption = String.Empty;

        //Variable to store the display option
        String _displayOption = String.Empty;

        /// <summary>
        /// Default instance, used for the culture lookup and for the localized message texts
        /// fetched by number.
        /// </summary>
        NativeLangSupport _langSupport = new NativeLangSupport();

        /// <summary>
        /// Looked up only on the first entry while it is still empty, then reused for every
        /// localized message.
        /// </summary>
        string _cultureName = String.Empty;
        /// <summary>
        /// Set on each page entry. Supplies file locations and message captions, and receives the
        /// filter dictionaries through its Dso.
        /// </summary>
        IPCMNavigatorStructureObject _nsoObject = null;

        /// <summary>
        /// Supplies the FWS location, the resource file path and the IED command check used on page
        /// entry and in the parse.
        /// </summary>
        CommonHelper _sharedMethods = new CommonHelper();

        /// <summary>
        /// Set on each page entry. Every path that changes the Next button goes through this
        /// object.
        /// </summary>
        IPCMConfigurationWizardControl _associatedPCMWizardControl = null;

        //Result of the most recent option parse
        bool _optionsParsed = false;

        #endregion Private Member Variables        

        #region Constructor
        /// <summary>
        /// HousingSelectionOffline page constructor
        /// </summary>
        public HousingSelectionOfflinePage()
        {
            // Besides creating the controls, this hooks up the Enter and combo box events. Nothing
            // else is loaded until the page is entered.
            InitializeComponent();
        }
        #endregion Constructor

        #region Designer Code

        /// <summary>
        /// Creates and lays out the controls of the page.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HousingSelectionOfflinePage));
            this.groupBoxHSOffPFirst = new System.Windows.Forms.GroupBox();
            this.groupBoxHSOffPThird = new System.Windows.Forms.GroupBox();
            this.comboBoxHSOffPDisplay = new System.Windows.Forms.ComboBox();
            this.labelHSOffPDisplay = new System.Windows.Forms.Label();
            this.groupBoxHSOffPSecond = new System.Windows.Forms.GroupBox();
            this.comboBoxHSOffPHousing = new System.Windows.Forms.ComboBox();
            this.labelHSOffPHousing = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.associatedCPWizardPage.SuspendLayout();
            this.groupBoxHSOffPFirst.SuspendLayout();
            this.groupBoxHSOffPThird.SuspendLayout();
            this.groupBoxHSOffPSecond.SuspendLayout();
            this.SuspendLayout();
            // 
            // associatedCPWizardPage
            // 
            resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
            this.associatedCPWizardPage.Controls.Add(this.groupBoxHSOffPFirst);
            this.associatedCPWizardPage.PageInternalName = PageInternalNameEnum.HousingSelectionOfflinePage;
            this.associatedCPWizardPage.StartFocus = this.comboBoxHSOffPHousing;
            this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
            // 
            // groupBoxHSOffPFirst
            // 
            this.groupBoxHSOffPFirst.Controls.Add(this.groupBoxHSOffPThird);
            this.groupBoxHSOffPFirst.Controls.Add(this.groupBoxHSOffPSecond);
            resources.ApplyResources(this.groupBoxHSOffPFirst, "groupBoxHSOffPFirst");
            this.groupBoxHSOffPFirst.Name = "groupBoxHSOffPFirst";
            this.groupBoxHSOffPFirst.TabStop = false;
            this.groupBoxHSOffPFirst.UseCompatibleTextRendering = true;
            // 
            // groupBoxHSOffPThird
            // 
            this.groupBoxHSOffPThird.Controls.Add(this.comboBoxHSOffPDisplay);
            this.groupBoxHSOffPThird.Controls.Add(this.labelHSOffPDisplay);
            resources.ApplyResources(this.groupBoxHSOffPThird, "groupBoxHSOffPThird");
            this.groupBoxHSOffPThird.Name = "groupBoxHSOffPThird";
            this.groupBoxHSOffPThird.TabStop = false;
            // 
            // comboBoxHSOffPDisplay
            // 
            this.comboBoxHSOffPDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHSOffPDisplay.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxHSOffPDisplay, "comboBoxHSOffPDisplay");
            this.comboBoxHSOffPDisplay.Name = "comboBoxHSOffPDisplay";
            this.comboBoxHSOffPDisplay.SelectedIndexChanged += new System.EventHandler(this.comboBoxHSOffPDisplay_SelectedIndexChanged);
            this.comboBoxHSOffPDisplay.MouseEnter += new System.EventHandler(this.comboBoxHSOffPDisplay_MouseEnter);
            this.comboBoxHSOffPDisplay.MouseLeave += new System.EventHandler(this.comboBoxHSOffPDisplay_MouseLeave);
            // 
            // labelHSOffPDisplay
            // 
            resources.ApplyResources(this.labelHSOffPDisplay, "labelHSOffPDisplay");
            this.labelHSOffPDisplay.Name = "labelHSOffPDisplay";
            // 
            // groupBoxHSOffPSecond
            // 
            this.groupBoxHSOffPSecond.Controls.Add(this.comboBoxHSOffPHousing);
            this.groupBoxHSOffPSecond.Controls.Add(this.labelHSOffPHousing);
            resources.ApplyResources(this.groupBoxHSOffPSecond, "groupBoxHSOffPSecond");
            this.groupBoxHSOffPSecond.Name = "groupBoxHSOffPSecond";
            this.groupBoxHSOffPSecond.TabStop = false;
            // 
            // comboBoxHSOffPHousing
            // 
            this.comboBoxHSOffPHousing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHSOffPHousing.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxHSOffPHousing, "comboBoxHSOffPHousing");
            this.comboBoxHSOffPHousing.Name = "comboBoxHSOffPHousing";
            this.comboBoxHSOffPHousing.SelectedIndexChanged += new System.EventHandler(this.comboBoxHSOffPHousing_SelectedIndexChanged);
            // 
            // labelHSOffPHousing
            // 
            resources.ApplyResources(this.labelHSOffPHousing, "labelHSOffPHousing");
            this.labelHSOffPHousing.Name = "labelHSOffPHousing";
            // 
            // HousingSelectionOfflinePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Name = "HousingSelectionOfflinePage";
            this.associatedCPWizardPage.ResumeLayout(false);
            this.groupBoxHSOffPFirst.ResumeLayout(false);
            this.groupBoxHSOffPThird.ResumeLayout(false);
            this.groupBoxHSOffPThird.PerformLayout();
            this.groupBoxHSOffPSecond.ResumeLayout(false);
            this.groupBoxHSOffPSecond.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Designer Code

        #region Event Handlers
        /// <summary>
        /// Handles the Enter event of the associatedCPWizardPage control.
        /// Loads the housings from the LNG file to the combo box
        /// Validates whether the LNG file exists and whether it is having list of housings and displays
        /// </summary>
        /// <param name="sender">The object which has raised this event</param>
        /// <param name="e">The standard EventArgs</param>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            // Any exception from the steps below disables Next, is logged at Error level, and is
            // reported both as a PCMToolMessage and in a message box.
            try
            {
                // Set control size to default value first.
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog.Size = new System.Drawing.Size(440, 450);

                // Both fields are taken from the mediator before anything else, because the parse
                // and the combo box handlers it triggers read them.
                _nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
                _associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;

                // The culture is fetched once; later entries reuse the stored name.
                if (String.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(_nsoObject);
                }              

                string fileName = string.Empty;
                string resourceFile = string.Empty;

                // The FWS file is the source of the display and housing tables read here, and of
                // the order option data set the parse reads.
                fileName = _sharedMethods.GetLocation(_nsoObject, CPFileType.FWS);
                resourceFile = _sharedMethods.GetResourceFile(_nsoObject);

                // The resource file path is split into a base name and a folder. For example,
                // "res\strings.xml" gives the base name "strings" and the folder "res".
                _fileBasedSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile), Path.GetDirectoryName(resourceFile));

                //if ied command file exists 
                bool isIEDCommandSupported = false;
                // The result is stored as the text "True" or "False". Because that text is never
                // empty, AddPropertyToList always writes it.
                isIEDCommandSupported = _sharedMethods.CheckIEDCommandsExists(fileName);

                AddPropertyToList("isIEDCommandSupported", isIEDCommandSupported.ToString());

                string displayName = String.Empty;
                // The display table is read before the branch because every branch below lists its
                // rows.
                DataTable displayTable = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetDisplayFromXML(fileName);

                //Fill the combo boxes only if nothing is selected
                if (Convert.ToBoolean(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["NoOrderOptionSelected"]))
                {
                    // In this branch the lists come straight from the FWS tables: every housing
                    // and every display is offered.
                    fileName = _sharedMethods.GetLocation(_nsoObject, CPFileType.FWS);


                    // Each housing is listed by its Name column, with no localization.
                    DataTable housingsTable = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetHousingFromXML(fileName);
                    // Both combo boxes unselected means the page has not been filled yet, or the
                    // lists were empty. Otherwise the user is coming back to a filled page.
                    if (comboBoxHSOffPDisplay.SelectedIndex == -1 && comboBoxHSOffPHousing.SelectedIndex == -1)
                    {
                        //Used for no Order Options seleceted case
                        comboBoxHSOffPDisplay.Items.Clear();
                        comboBoxHSOffPHousing.Items.Clear();

                        comboBoxHSOffPHousing.Enabled = true;
                        comboBoxHSOffPDisplay.Enabled = true;


                        // A display's text is its localized DescStrId string when the table has
                        // that column and the row's value is not empty, falling back to
                        // Description when the lookup returns nothing. In every other case
                        // Description is used. For example, a row with an empty DescStrId and
                        // Description "Large" is listed as "Large".
                        foreach (DataRow row in displayTable.Rows)
                        {
                            if (displayTable.Columns.Contains("DescStrId"))
                            {
                                if (String.IsNullOrEmpty(row["DescStrId"].ToString()))
                                {
                                    comboBoxHSOffPDisplay.Items.Add(row["Description"]);
                                }
                                else
                                {
                                    displayName = _fileBasedSupport.GetResourceString(row["DescStrId"].ToString());
                                    if (String.IsNullOrEmpty(displayName))
                                    {
                                        displayName = row["Description"].ToString();
                                    }
                                    comboBoxHSOffPDisplay.Items.Add(displayName);
                                }
                            }
                            else
                            {
                                comboBoxHSOffPDisplay.Items.Add(row["Description"]);
                            }
                        }
                        // Selecting the first display raises the display handler. The housing list
                        // was just cleared, so its index is -1 and no parse runs yet.
                        if (comboBoxHSOffPDisplay.Items.Count > 0)
                        {
                            comboBoxHSOffPDisplay.SelectedIndex = 0;
                        }

                        foreach (DataRow row in housingsTable.Rows)
                        {
                            comboBoxHSOffPHousing.Items.Add(row["Name"]);
                        }
                        if (comboBoxHSOffPHousing.Items.Count > 0)
                        {
                            // Selecting the first housing raises the housing handler, which parses
                            // with this housing and the display chosen above. That sets
                            // _optionsParsed before the Next check at the end of this method.
                            comboBoxHSOffPHousing.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        //Used when an option is selected & user goes back --> 
                        //so the previously selected option should be selected again and the other option values should be refreshed
                        //Retain the current selected studd only during initial load
                        string selectedHousingObj = comboBoxHSOffPHousing.Text;
                        string selectedDisplayObj = comboBoxHSOffPDisplay.Text;

                        // Clearing drops the selection, so the texts saved above are what allow
                        // the earlier choices to be restored.
                        comboBoxHSOffPHousing.Items.Clear();
                        comboBoxHSOffPDisplay.Items.Clear();

                        foreach (DataRow row in housingsTable.Rows)
                        {
                            comboBoxHSOffPHousing.Items.Add(row["Name"]);
                        }
                        if (comboBoxHSOffPHousing.Items.Count > 0)
                        {
                            // The earlier housing is restored only if the refreshed list still
                            // contains it. Otherwise the first housing is taken.
                            if (comboBoxHSOffPHousing.Items.Contains(selectedHousingObj))
                            {
                                // This raises the housing handler while the display list is still
                                // empty. So this parse normally sets no display Value, and the
                                // display restore below triggers a second parse with both choices.
                                comboBoxHSOffPHousing.SelectedItem = selectedHousingObj;
                            }
                            else
                            {
                                comboBoxHSOffPHousing.SelectedIndex = 0;
                            }
                        }

                        // The display list is refilled with the same text rules as in the
                        // first-load branch.
                        foreach (DataRow row in displayTable.Rows)
                        {
                            if (displayTable.Columns.Contains("DescStrId"))
                            {
                                if (String.IsNullOrEmpty(row["DescStrId"].ToString()))
                                {
                                    comboBoxHSOffPDisplay.Items.Add(row["Description"]);
                                }
                                else
                                {
                                    displayName = _fileBasedSupport.GetResourceString(row["DescStrId"].ToString());
                                    if (String.IsNullOrEmpty(displayName))
                                    {
                                        displayName = row["Description"].ToString();
                                    }
                                    comboBoxHSOffPDisplay.Items.Add(displayName);
                                }
                            }
                            else
                            {
                                comboBoxHSOffPDisplay.Items.Add(row["Description"]);
                            }
                        }
                        if (comboBoxHSOffPDisplay.Items.Count > 0)
                        {
                            // Restoring or defaulting the display raises the display handler.
                            // Because a housing is selected by now, that parse is the one that
                            // uses both current choices.
                            if (comboBoxHSOffPDisplay.Items.Contains(selectedDisplayObj))
                            {
                                comboBoxHSOffPDisplay.SelectedItem = selectedDisplayObj;
                            }
                            else
                            {
                                comboBoxHSOffPDisplay.SelectedIndex = 0;
                            }
                        }
                    }
                }
                else
                {
                    //used when particular order option is given
                    ParseOrderOptionsInOffline();

                    // ParseOrderOptionsInOffline sets both option fields to String.Empty at its
                    // start, so they are never null after it returns. These blocks therefore
                    // always run: an option that could not be resolved leaves an empty list.
                    if (_displayOption != null)
                    {
                        // The parse called above read the order option file, so _housingOption and
                        // _displayOption hold the names it resolved, joined by ':', or are empty.
                        comboBoxHSOffPDisplay.Items.Clear();
                        foreach (DataRow row in displayTable.Rows)
                        {
                            // Only display rows whose Name equals the resolved display option are
                            // listed, using the same text rules as elsewhere.
                            if (row["Name"].ToString().Equals(_displayOption))
                            {
                                if (displayTable.Columns.Contains("DescStrId"))
                                {
                                    if (String.IsNullOrEmpty(row["DescStrId"].ToString()))
                                    {
                                        comboBoxHSOffPDisplay.Items.Add(row["Description"]);
                                    }
                                    else
                                    {
                                        displayName = _fileBasedSupport.GetResourceString(row["DescStrId"].ToString());
                                        if (String.IsNullOrEmpty(displayName))
                                        {
                                            displayName = row["Description"].ToString();
                                        }
                                        comboBoxHSOffPDisplay.Items.Add(displayName);
                                    }
                                }
                                else
                                {
                                    comboBoxHSOffPDisplay.Items.Add(row["Description"]);
                                }
                            }
                        }
                        // A display is preselected only when exactly one row matched. With no
                        // match, or with several, the list has no selection.
                        if (comboBoxHSOffPDisplay.Items.Count == 1)
                        {
                            comboBoxHSOffPDisplay.SelectedIndex = 0;
                        }
                    }

                    if (_housingOption != null)
                    {                        
                        comboBoxHSOffPHousing.Items.Clear();
                        // An empty housing option leaves the list empty and unselected, so the
                        // Next check below disables Next.
                        if (!String.IsNullOrEmpty(_housingOption))
                        {
                            comboBoxHSOffPHousing.Items.Add(_housingOption);
                        }

                        // This is true when a housing was added above, so the single housing is
                        // selected. That raises the handler, which parses the order options again.
                        if (comboBoxHSOffPHousing.Items.Count == 1)
                        {
                            comboBoxHSOffPHousing.SelectedIndex = 0;
                        }
                    }
                }

                // Next is allowed only when a housing is selected and the last parse succeeded;
                // the display choice does not affect it. This overrides whatever the parse calls
                // above set.
                if (comboBoxHSOffPHousing.SelectedIndex == -1 || !_optionsParsed)
                {
                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                }
                else
                {
                    _associatedPCMWizardControl.EnableNextButton = Status.Yes;
                }

                //Set help file
                if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
                {
                    // The help topic page is fixed. It is set only when the NSO kernel names a
                    // help file.
                    AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.html");
                }
            }
            catch (Exception ex)
            {
                // Next is disabled before the error is reported, so a page that failed to load
                // cannot be advanced.
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                Log.Write(ex, SeverityLevel.Error);

                // The same exception text goes into a PCMToolMessage with the NSO caption, and
                // then into a message box.
                new PCMToolMessage(ex.Message, Utility.Logging.Category.Error, "", _nsoObject.Caption);

                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Parses the order options.
        /// </summary>
        /// <exception cref="DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage"></exception>
        private bool ParseOrderOptionsInOffline()
        {
            // Returns true only when every step in the try block finishes without an exception.
            // The same result is stored in _optionsParsed at the end, which is how callers that
            // ignore the return value, such as the three in this class, see it.
            bool isRefreshed = false;
            string selectedFlag = string.Empty;
            string fileName = String.Empty;
            string hardwareOption = String.Empty;
            DataSet dsOptions = null;
            DataRow[] housingRows = null;
            DataRow[] displayRows = null;
            DataRow[] swRows = null;
            DataRow[] hwRows = null;

            // Any uncaught failure below ends the parse with Next disabled and the exception text
            // sent as a Debug-level message. Examples are indexing [0] on a Select result that
            // matched nothing, which throws IndexOutOfRangeException, or a missing table.
            try
            {
                //Clear the housing option string
                _housingOption = String.Empty;

                //Clear the display option string
                _displayOption = String.Empty;

                // Whichever branch picks the selected flag rows below, they are translated into
                // names through dsOptions, which is read from this FWS file.
                fileName = _sharedMethods.GetLocation(_nsoObject, CPFileType.FWS);                

                // The tables used from this data set are Flag, SW, Housing, Display, HousingName,
                // DisplayName, FSEL, HWName and FBName.
                dsOptions = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetOrderOptions(fileName);

                // Keys are "AppID*TypeId", and each value lists instance numbers without
                // duplicates. For example, AppID "3", type id "T1" and InstanceNumber "1,2" give
                // the key "3*T1" with ["1","2"]. The key "$" holds the selected display's Value.
                Dictionary<string, List<string>> filterInfo = new Dictionary<string, List<string>>();
                // Same content as filterInfo, but each key starts with the selecting flag row's
                // Name. For example, flag "F1" with the values above gives "F1*3*T1".
                Dictionary<string, List<string>> filterInfo_WithFlagNames = new Dictionary<string, List<string>>();

                // Maps function block names to type ids. A function block missing from this map is
                // left out of both dictionaries and logged as a warning.
                Dictionary<string, string> hwTypeids = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetFBTypeIds(fileName);

                // The selected rows come from one of two sources: the order option file named in
                // the OrderOption property, or the current combo box choices.
                if (!Convert.ToBoolean(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["NoOrderOptionSelected"]))
                {
                    try
                    {
                        //If any option is given other than empty -- OrderOption.xml is generated from Modeller
                        string orderOptionFileName = AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["OrderOption"].ToString();

                        // When the file is missing, only a message is raised and every row array
                        // stays null. The parse then writes no option strings, removes
                        // HardwareOption, leaves the Dso untouched, and still returns true.
                        if (File.Exists(orderOptionFileName))
                        {
                            // Only the first SW, HW, Housing and Display entry of the order option
                            // file is used to select rows.
                            DataSet dsCombined = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetOrderOptions(orderOptionFileName);

                            // Fill the selected options
                            swRows = dsCombined.Tables["Flag"].Select("SW_Id='" + dsCombined.Tables["SW"].Rows[0]["SW_ID"].ToString() + "'");
                            // Hardware selections come from the FSEL table, matched on HW_Id. They
                            // are translated later through FSEL and HWName rather than through
                            // Flag.
                            hwRows = dsCombined.Tables["FSEL"].Select("HW_Id='" + dsCombined.Tables["HW"].Rows[0]["HW_Id"].ToString() + "'");
                            housingRows = dsCombined.Tables["Flag"].Select("Housing_Id='" + dsCombined.Tables["Housing"].Rows[0]["Housing_Id"].ToString() + "'");
                            displayRows = dsCombined.Tables["Flag"].Select("Display_Id='" + dsCombined.Tables["Display"].Rows[0]["Display_Id"].ToString() + "'");
                        }
                        else
                        {
                            //if file name is specified from commandline is invalid then message shown
                            new PCMToolMessage(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["OrderOption"].ToString() + " " + _langSupport.GetMessages("100827", _cultureName), Utility.Logging.Category.Error, "", _nsoObject.Caption);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while reading the order option file is reported as a fixed
                        // localized error, with the exception text at Debug level. Row arrays
                        // assigned before the failure keep their values and are still processed
                        // below.
                        new PCMToolMessage(_langSupport.GetMessages("100455", _cultureName), Utility.Logging.Category.Error, "", _nsoObject.Caption);

                        new PCMToolMessage(ex.Message, Utility.Logging.Category.Debug, "", _nsoObject.Caption);
                    }
                }
                else if (Convert.ToBoolean(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["NoOrderOptionSelected"]))
                {
                    // A Value column is added to Flag so the chosen housing and display Values can
                    // be stored on their flag rows. In this branch hwRows stays null, so
                    // HardwareOption is removed further down.
                    dsOptions.Tables["Flag"].Columns.Add("Value");
                    swRows = dsOptions.Tables["Flag"].Select("SW_Id='" + dsOptions.Tables["SW"].Rows[0]["SW_ID"].ToString() + "'");
                    housingRows = dsOptions.Tables["Flag"].Select("Housing_Id='" + dsOptions.Tables["Housing"].Rows[0]["Housing_Id"].ToString() + "'");
                    displayRows = dsOptions.Tables["Flag"].Select("Display_Id='" + dsOptions.Tables["Display"].Rows[0]["Display_Id"].ToString() + "'");

                    // Only the first housing flag row gets a Value. Any further rows keep an empty
                    // Value.
                    if (housingRows.Length != 0)
                    {
                        // The Value of the HousingName row named by the housing text is copied. If
                        // no HousingName row has that name, [0] throws and the whole parse fails.
                        housingRows[0]["Value"] = dsOptions.Tables["HousingName"].Select("Name='" + comboBoxHSOffPHousing.Text + "'")[0]["Value"];
                    }
                    if (displayRows.Length != 0)
                    {
                        // The display table is read again so the shown text can be mapped back to
                        // the display's internal Name.
                        DataTable displayTable = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetDisplayFromXML(fileName);

                        String displayName = String.Empty;
                        // The display's internal Name is found by comparing the shown text with
                        // Description or with the localized DescStrId string. If nothing matches,
                        // displayName stays empty, and the display Value is not set.
                        foreach (DataRow row in displayTable.Rows)
                        {
                            if (row["Description"].ToString().Equals(comboBoxHSOffPDisplay.Text) ||
                                (displayTable.Columns.Contains("DescStrId") && !String.IsNullOrEmpty(row["DescStrId"].ToString()) &&
                                 comboBoxHSOffPDisplay.Text.Equals(_fileBasedSupport.GetResourceString(row["DescStrId"].ToString()))))
                            {
                                displayName = row["Name"].ToString();

                                break;
                            }
                        }
                        // DisplayName rows are scanned for that Name. If none matches, the first
                        // display flag row keeps an empty Value, and later only DisplayName rows
                        // with an empty Value would match it.
                        DataRow[] rows = dsOptions.Tables["DisplayName"].Select();
                        foreach (DataRow row in rows)
                        {
                            if (row["Name"].ToString().Equals(displayName))
                            {
                                displayRows[0]["Value"] = dsOptions.Tables["DisplayName"].Select("Name='" + displayName + "'")[0]["Value"];
                                break;
                            }
                        }
                    }
                }

                // For each housing flag row, the flag id is looked up by the row's Name. Every
                // HousingName row under that flag whose Value equals the row's Value adds its
                // name. For example, matches "H1" and "H2" build "H1:H2:", which is trimmed to
                // "H1:H2".
                if (housingRows != null)
                {
                    foreach (DataRow row in housingRows)
                    {
                        // If several Flag rows share this Name, only the first one's Flag_Id is
                        // used.
                        selectedFlag = dsOptions.Tables["Flag"].Select("Name='" + row["Name"] + "'")[0]["Flag_Id"].ToString();
                        DataRow[] rows = dsOptions.Tables["HousingName"].Select("Flag_Id='" + selectedFlag + "'");

                        foreach (DataRow dataRow in rows)
                        {
                            if (dataRow["Value"].ToString() == row["Value"].ToString())
                            {
                                _housingOption = _housingOption + dataRow["Name"].ToString() + ":";
                            }
                        }
                    }
                    // An empty result is not stored, because AddPropertyToList ignores empty
                    // values, so any earlier HousingOption entry stays in the list.
                    _housingOption = _housingOption.TrimEnd(':');
                    //Store the housing option string
                    AddPropertyToList("HousingOption", _housingOption);

                }
                // Display names are resolved through DisplayName in the same way housings are
                // resolved above.
                if (displayRows != null)
                {
                    foreach (DataRow row in displayRows)
                    {
                        selectedFlag = dsOptions.Tables["Flag"].Select("Name='" + row["Name"] + "'")[0]["Flag_Id"].ToString();
                        DataRow[] rows = dsOptions.Tables["DisplayName"].Select("Flag_Id='" + selectedFlag + "'");

                        foreach (DataRow dataRow in rows)
                        {
                            if (dataRow["Value"].ToString() == row["Value"].ToString())
                            {
                                _displayOption = _displayOption + dataRow["Name"].ToString() + ":";
                            }
                        }
                    }
                    _displayOption = _displayOption.TrimEnd(':');
                    //Store the display option string
                    AddPropertyToList("DisplayOption", _displayOption);
                }
                // hwRows is set only by the order option file branch, so a parse driven by the
                // combo boxes always takes the else part and removes HardwareOption.
                if (hwRows != null)
                {
                    //Consider the hardware configuration for filter rules only when display configuration is null
                    //this is to validate addRemove options for configuration wizard
                    if (displayRows == null || displayRows.Length == 0)
                    {
                        // Each FSEL row adds, for every HWName row under it whose Value equals the
                        // row's Value, either "Name*SlotName*InstanceNumber:" or just "Name:". For
                        // example, "HW1*S2*1:HW2:" is trimmed to "HW1*S2*1:HW2".
                        foreach (DataRow row in hwRows)
                        {
                            selectedFlag = dsOptions.Tables["FSEL"].Select("Name='" + row["Name"] + "'")[0]["FSEL_Id"].ToString();
                            DataRow[] rows = dsOptions.Tables["HWName"].Select("FSEL_Id='" + selectedFlag + "'");

                            foreach (DataRow dataRow in rows)
                            {
                                if (dataRow["Value"].ToString() == row["Value"].ToString())
                                {
                                    // The slot and instance parts are added only when the FSEL
                                    // table has both of those columns.
                                    if (row.Table.Columns.Contains("SlotName") && row.Table.Columns.Contains("InstanceNumber"))
                                    {
                                        hardwareOption = hardwareOption + dataRow["Name"].ToString() + "*" + row["SlotName"] + "*" + row["InstanceNumber"] + ":";
                                    }
                                    else
                                    {
                                        hardwareOption = hardwareOption + dataRow["Name"].ToString() + ":";
                                    }

                                    // The HWName row is found again by name to get its HWName_Id.
                                    // The function blocks of that hardware are the FBName rows
                                    // carrying that id.
                                    DataRow[] hwTypeIdRow = dsOptions.Tables["HWName"].Select("Name='" + dataRow["Name"] + "'");
                                    if (hwTypeIdRow != null && hwTypeIdRow.Length != 0)
                                    {
                                        // Without an HWName_Id column in FBName, the hardware adds
                                        // only text to hardwareOption and nothing to the filter
                                        // dictionaries.
                                        if (dsOptions.Tables["FBName"].Columns.Contains("HWName_Id"))
                                        {
                                            DataRow[] fbsInHWs = dsOptions.Tables["FBName"].Select("HWName_Id='" + hwTypeIdRow[0]["HWName_Id"] + "'");

                                            foreach (DataRow fbsInHW in fbsInHWs)
                                            {
                                                if (hwTypeids.ContainsKey(fbsInHW["Name"].ToString()))
                                                {
                                                    // An existing key gets only the instance numbers it
                                                    // lacks. A new key gets the whole list. Splitting
                                                    // drops empty entries, so "1,,2" gives ["1","2"],
                                                    // and an empty InstanceNumber gives an empty list.
                                                    if (filterInfo.ContainsKey(fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]))
                                                    {
                                                        string[] instanceNumbers = fbsInHW["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                                        foreach (string temp in instanceNumbers)
                                                        {
                                                            if (!filterInfo[fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]].Contains(temp))
                                                            {
                                                                filterInfo[fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]].Add(temp);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        List<string> tempInst = new List<string>();
                                                        tempInst.AddRange(fbsInHW["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                        filterInfo.Add(fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()], tempInst);
                                                    }

                                                    // The same merge is done under a key that starts
                                                    // with the FSEL row's Name, so each flag's own
                                                    // contribution stays separate.
                                                    if (filterInfo_WithFlagNames.ContainsKey(row["Name"].ToString() + "*" + fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]))
                                                    {
                                                        string[] instanceNumbers = fbsInHW["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                                        foreach (string temp in instanceNumbers)
                                                        {
                                                            if (!filterInfo_WithFlagNames[row["Name"].ToString() + "*" + fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]].Contains(temp))
                                                            {
                                                                filterInfo_WithFlagNames[row["Name"].ToString() + "*" + fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]].Add(temp);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        List<string> tempInst = new List<string>();
                                                        tempInst.AddRange(fbsInHW["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                        filterInfo_WithFlagNames.Add(row["Name"].ToString() + "*" + fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()], tempInst);
                                                    }
                                                }
                                                else
                                                {
                                                    // The function block is skipped, so its instance
                                                    // numbers appear in neither dictionary.
                                                    Log.Write("Function Block " + fbsInHW["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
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
                        // Display rows exist here. Apart from skipping FSEL rows that share their
                        // first column with the first display row, this loop matches the branch
                        // above.
                        foreach (DataRow row in hwRows)
                        {
                            //consider HW for filter only when it is not associated to SW because in case of HW supervision managed is not supported
                            if (row[0].ToString() != displayRows[0][0].ToString())
                            {
                                // From here on, names, hardwareOption text and dictionary entries
                                // are built exactly as in the branch above.
                                selectedFlag = dsOptions.Tables["FSEL"].Select("Name='" + row["Name"] + "'")[0]["FSEL_Id"].ToString();
                                DataRow[] rows = dsOptions.Tables["HWName"].Select("FSEL_Id='" + selectedFlag + "'");

                                foreach (DataRow dataRow in rows)
                                {
                                    if (dataRow["Value"].ToString() == row["Value"].ToString())
                                    {
                                        if (row.Table.Columns.Contains("SlotName") && row.Table.Columns.Contains("InstanceNumber"))
                                        {
                                            hardwareOption = hardwareOption + dataRow["Name"].ToString() + "*" + row["SlotName"] + "*" + row["InstanceNumber"] + ":";
                                        }
                                        else
                                        {
                                            hardwareOption = hardwareOption + dataRow["Name"].ToString() + ":";
                                        }

                                        DataRow[] hwTypeIdRow = dsOptions.Tables["HWName"].Select("Name='" + dataRow["Name"] + "'");
                                        if (hwTypeIdRow != null && hwTypeIdRow.Length != 0)
                                        {
                                            if (dsOptions.Tables["FBName"].Columns.Contains("HWName_Id"))
                                            {
                                                DataRow[] fbsInHWs = dsOptions.Tables["FBName"].Select("HWName_Id='" + hwTypeIdRow[0]["HWName_Id"] + "'");

                                                foreach (DataRow fbsInHW in fbsInHWs)
                                                {
                                                    if (hwTypeids.ContainsKey(fbsInHW["Name"].ToString()))
                                                    {
                                                        if (filterInfo.ContainsKey(fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]))
                                                        {
                                                            string[] instanceNumbers = fbsInHW["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                                            foreach (string temp in instanceNumbers)
                                                            {
                                                                if (!filterInfo[fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]].Contains(temp))
                                                                {
                                                                    filterInfo[fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]].Add(temp);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            List<string> tempInst = new List<string>();
                                                            tempInst.AddRange(fbsInHW["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                            filterInfo.Add(fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()], tempInst);
                                                        }

                                                        if (filterInfo_WithFlagNames.ContainsKey(row["Name"].ToString() + "*" + fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]))
                                                        {
                                                            string[] instanceNumbers = fbsInHW["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                                            foreach (string temp in instanceNumbers)
                                                            {
                                                                if (!filterInfo_WithFlagNames[row["Name"].ToString() + "*" + fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]].Contains(temp))
                                                                {
                                                                    filterInfo_WithFlagNames[row["Name"].ToString() + "*" + fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()]].Add(temp);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            List<string> tempInst = new List<string>();
                                                            tempInst.AddRange(fbsInHW["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                                            filterInfo_WithFlagNames.Add(row["Name"].ToString() + "*" + fbsInHW["AppID"].ToString() + "*" + hwTypeids[fbsInHW["Name"].ToString()], tempInst);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Log.Write("Function Block " + fbsInHW["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // An empty result is not stored, because AddPropertyToList ignores empty
                    // values, so any earlier HardwareOption entry stays in the list.
                    hardwareOption = hardwareOption.TrimEnd(':');

                    AddPropertyToList("HardwareOption", hardwareOption);

                }
                else
                {
                    //If HW option is null, delete the HardwareOption from ConfigWizardPropertyList, so that CAP550Device createchildren will happen only for HW which is configured in Hardware Configuration page
                    DeleteFromPropertyList("HardwareOption");
                }

                // The filter dictionaries are written to the Dso only when SW rows were selected.
                // Otherwise the Dso keeps whatever it held before.
                if (swRows != null)
                {
                    foreach (DataRow row in swRows)
                    {
                        // A failure for one SW row is dropped, so the other rows are still
                        // processed. Entries already merged for that row stay in the dictionaries.
                        try
                        {
                            // The FBName rows carrying this SW flag's Flag_Id are merged into both
                            // dictionaries with the same key and duplicate rules as the hardware
                            // loops.
                            selectedFlag = dsOptions.Tables["Flag"].Select("Name='" + row["Name"] + "'")[0]["Flag_Id"].ToString();
                            DataRow[] rows = dsOptions.Tables["FBName"].Select("Flag_Id='" + selectedFlag + "'");
                            foreach (DataRow dataRow in rows)
                            {
                                // Function blocks without a type id in hwTypeids are logged at
                                // Warning level and skipped.
                                if (hwTypeids.ContainsKey(dataRow["Name"].ToString()))
                                {
                                    if (filterInfo.ContainsKey(dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]))
                                    {
                                        string[] instanceNumbers = dataRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                        foreach (string temp in instanceNumbers)
                                        {
                                            if (!filterInfo[dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]].Contains(temp))
                                            {
                                                filterInfo[dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]].Add(temp);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> tempInst = new List<string>();
                                        tempInst.AddRange(dataRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        filterInfo.Add(dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()], tempInst);
                                    }

                                    if (filterInfo_WithFlagNames.ContainsKey(row["Name"].ToString() + "*" + dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]))
                                    {
                                        string[] instanceNumbers = dataRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                        foreach (string temp in instanceNumbers)
                                        {
                                            if (!filterInfo_WithFlagNames[row["Name"].ToString() + "*" + dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]].Contains(temp))
                                            {
                                                filterInfo_WithFlagNames[row["Name"].ToString() + "*" + dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]].Add(temp);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> tempInst = new List<string>();
                                        tempInst.AddRange(dataRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        filterInfo_WithFlagNames.Add(row["Name"].ToString() + "*" + dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()], tempInst);
                                    }
                                }
                                else
                                {
                                    Log.Write("Function Block " + dataRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    //take the display association FB names and add with flag names
                    if (_displayOption != String.Empty)
                    {
                        // The first column of the DisplayName row whose Name equals the whole
                        // _displayOption is matched against FBName's DisplayName_Id. If no row has
                        // exactly that name, [0] throws and the parse fails.
                        DataRow[] rows = dsOptions.Tables["FBName"].Select("DisplayName_Id='" + dsOptions.Tables["DisplayName"].Select("Name='" + _displayOption + "'")[0][0].ToString() + "'");

                        foreach (DataRow dataRow in rows)
                        {
                            if (hwTypeids.ContainsKey(dataRow["Name"].ToString()))
                            {
                                if (filterInfo.ContainsKey(dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]))
                                {
                                    string[] instanceNumbers = dataRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    foreach (string temp in instanceNumbers)
                                    {
                                        if (!filterInfo[dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]].Contains(temp))
                                        {
                                            filterInfo[dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]].Add(temp);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> tempInst = new List<string>();
                                    tempInst.AddRange(dataRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    filterInfo.Add(dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()], tempInst);
                                }

                                // The flag-name prefix for display function blocks is always the
                                // first display row's Name.
                                if (filterInfo_WithFlagNames.ContainsKey(displayRows[0]["Name"].ToString() + "*" + dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]))
                                {
                                    string[] instanceNumbers = dataRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                    foreach (string temp in instanceNumbers)
                                    {
                                        if (!filterInfo_WithFlagNames[displayRows[0]["Name"].ToString() + "*" + dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]].Contains(temp))
                                        {
                                            filterInfo_WithFlagNames[displayRows[0]["Name"].ToString() + "*" + dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()]].Add(temp);
                                        }
                                    }

                                }
                                else
                                {
                                    List<string> tempInst = new List<string>();
                                    tempInst.AddRange(dataRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    filterInfo_WithFlagNames.Add(displayRows[0]["Name"].ToString() + "*" + dataRow["AppID"].ToString() + "*" + hwTypeids[dataRow["Name"].ToString()], tempInst);
                                }
                            }
                            else
                            {
                                Log.Write("Function Block " + dataRow["Name"].ToString() + " Type Id is not present in the IED description File", SeverityLevel.Warning);
                            }
                        }
                    }

                    if (_displayOption != String.Empty)
                    {
                        List<string> tempInst = new List<string>();

                        // The "$" entry holds the first display row's Value. Both dictionaries
                        // share this one list instance.
                        tempInst.Add(displayRows[0]["Value"].ToString());

                        // The "$" entry is added only when the key is absent, so an existing entry
                        // is not replaced.
                        if (!filterInfo.ContainsKey("$"))
                        {
                            filterInfo.Add("$", tempInst);
                        }

                        if (!filterInfo_WithFlagNames.ContainsKey("$"))
                        {
                            filterInfo_WithFlagNames.Add("$", tempInst);
                        }
                    }

                    // Both Dso properties are replaced by the dictionaries built in this call.
                    // Nothing from earlier parses is merged in.
                    _nsoObject.Dso.SetPropertyValue("FilterInfo", filterInfo);
                    _nsoObject.Dso.SetPropertyValue("FilterInfoWithFlagNames", filterInfo_WithFlagNames);


                    Log.Write("FilterInfo converted from string to dictionary and assigned into nso.dso", SeverityLevel.Debug, _nsoObject.Caption);
                }

                // Next is enabled here, but the Enter handler overrides this afterwards based on
                // the housing selection and _optionsParsed.
                _associatedPCMWizardControl.EnableNextButton = Status.Yes;

                isRefreshed = true;
            }
            catch (Exception ex)
            {
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                new PCMToolMessage(ex.Message, Utility.Logging.Category.Debug, "", _nsoObject.Caption);
            }

            // The result is stored even after a failure, so _optionsParsed is false until a later
            // parse succeeds.
            _optionsParsed = isRefreshed;
            return isRefreshed;
        }

        /// <summary>
        /// Adds the property to property list from ConfigWizardPropertyList dictionary.
        /// </summary>
        /// <param name="propetyName">Name of the propety name.</param>
        /// <param name="propertyValue">The property value.</param>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            // A null or empty value is ignored and leaves any existing entry unchanged. Otherwise
            // the key is added, or its value is overwritten.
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

        /// <summary>
        /// To delete the property from the dictionary
        /// </summary>
        private void DeleteFromPropertyList(string propertyName)
        {
            // Removing a key that is not present does nothing.
            if (!String.IsNullOrEmpty(propertyName))
            {
                if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propertyName))
                {
                    AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Remove(propertyName);
                }
            }
        }
        #endregion Private Methods

        #region Event Handlers

        /// <summary>
        /// Reparses on every housing change, including the selections the Enter handler makes in
        /// code.
        /// </summary>
        private void comboBoxHSOffPHousing_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // When the list is cleared the index drops to -1, and no parse runs.
                if (comboBoxHSOffPHousing.SelectedIndex != -1)
                {
                    ParseOrderOptionsInOffline();                    
                }
            }
            catch (Exception ex)
            {
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                Log.Write(ex, SeverityLevel.Error);
                MessageBox.Show(ex.Message, _langSupport.GetMessages("100180", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Display changes reparse too, because the display Value and the "$" filter entry depend
        /// on the display text.
        /// </summary>
        private void comboBoxHSOffPDisplay_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {                
                // The check is on the housing, not the display, so display selections made while
                // the housing list is empty during a refill do not parse.
                if (comboBoxHSOffPHousing.SelectedIndex != -1)
                {
                    ParseOrderOptionsInOffline();
                }
            }
            catch (Exception ex)
            {
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                Log.Write(ex, SeverityLevel.Error);
                MessageBox.Show(ex.Message, _langSupport.GetMessages("100180", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shows the selected display text as a tooltip while the pointer is over the box. Nothing
        /// is shown when no display is selected.
        /// </summary>
        private void comboBoxHSOffPDisplay_MouseEnter(object sender, EventArgs e)
        {
            if (comboBoxHSOffPDisplay.Text != string.Empty)
                toolTip1.Show(comboBoxHSOffPDisplay.Text, comboBoxHSOffPDisplay);
        }

        private void comboBoxHSOffPDisplay_MouseLeave(object sender, EventArgs e)
        {
            // Hides the tooltip when the pointer leaves the box, even if none was shown.
            toolTip1.Hide(comboBoxHSOffPDisplay);
        }

        #endregion
    }
}
