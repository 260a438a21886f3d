#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using System.Xml;
using System.IO;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.TypeData;
using DRAVEVIO.PCM.PCMConfigurationWizard.CustomControls;
using Crownwood.DotNetMagic.Controls;
using DRAVEVIO.PCM.CP.Core.Loader;
#endregion Using Directives

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    /// <summary>
    /// The class represents a wizard page which is loaded in the configuration wizard for selecting the order code of an IED created offline.
    /// </summary>
    public partial class OrderCodeSelectionOfflinePage : CPUserControl
    {
        #region Private Fields

        /// <summary>
        /// The IED description file path
        /// </summary>
        string _iedDescriptionFilePath = string.Empty;

        /// <summary>
        /// The langue support
        /// </summary>
        NativeLangSupport _langSupport = new NativeLangSupport();

        /// <summary>
        /// The shared methods
        /// </summary>
        CommonHelper _sharedMethods = new CommonHelper();

        /// <summary>
        /// The varient list path
        /// </summary>
        string _varientListPath = string.Empty;

        /// <summary>
        /// Basic code, the first three positions joined (for example "A", "B" and "C" give "ABC").
        /// It is set in LoadandPreselectOrdercodes and passed as the BasicCode filter to every
        /// code-rule lookup, so rules use whatever value was last stored there.
        /// </summary>
        string _basicCode = string.Empty;

        /// <summary>
        /// The plus code
        /// </summary>
        string _plusCode = string.Empty;

        /// <summary>
        /// The culture name
        /// </summary>
        string _cultureName = string.Empty;

        /// <summary>
        /// The config wizard facade
        /// </summary>
        DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces.ICPConfigWizardFacade _configWizardFacade = null;

        /// <summary>
        /// The nso object
        /// </summary>
        IPCMNavigatorStructureObject _nsoObject = null;

        /// <summary>
        /// The associated pcm wizard control
        /// </summary>
        IPCMConfigurationWizardControl _associatedPCMWizardControl = null;

        /// <summary>
        /// The ied caption
        /// </summary>
        string _iedCaption = string.Empty;
        #endregion

        #region Constructor and Public Methods

        /// <summary>
        /// Initializes the <see cref="OrderCodeSelectionOfflinePage"/> class.
        /// </summary>
        public OrderCodeSelectionOfflinePage()
        {
            // Configures associatedCPWizardPage and wires the Enter and Leave handlers, the
            // drop-down and text-box events, and the paste menu; the handlers below depend on this
            // wiring.
            InitializeComponent();
            // Looks up class and assembly details under the key "SubSystemFacade". The next call
            // reads entries 0 to 4, so the returned array must hold at least five elements, or an
            // IndexOutOfRangeException escapes the constructor.
            _assemblyInfo = DRAVEVIO.PCM.CP.Core.Helper.CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            // Selects a subsystem facade factory from those five details. This runs during
            // construction, so a failure here stops the page from being created.
            _cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(_assemblyInfo[0],
                _assemblyInfo[1], _assemblyInfo[2], _assemblyInfo[3],
                _assemblyInfo[4]);
            // Obtains the configuration type-data facade from the factory and keeps it in a field
            // for the lifetime of the page.
            _cpDAFacade = _cpSubSystemFactory.GetConfigurationTYpeDataFacade();
        }
        #endregion

        #region Events

        #region Test on Page Enter Event
        /// <summary>
        /// Handles the Enter event of the associatedCPWizardPage control.
        /// Pages are flexible to move forward and backword
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void associatedCPWizardPage_Enter(object sender, EventArgs e)
        {
            // Resizes the hosting wizard dialog to 615 by 670 pixels each time the page is
            // entered. The designer gives the sixteen-row table panel a minimum size of 570 by
            // 368.
            AssociatedCPWizardPage.AssociatedWizardMediator.
                    AssociatedWizardDialog.Size = new Size(615, 670);
            // Caches the mediator's wizard control, facade and navigator object in fields.
            // CheckAllMandatoryCardSelected, GenerateOrdercode and the mapping code read these
            // fields, so they only work after this handler has run at least once.
            _associatedPCMWizardControl =
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
            _configWizardFacade =
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;
            _nsoObject =
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
            // The caption is passed to the PCMToolMessage and log calls on this page to tag their
            // output with the IED.
            _iedCaption = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption;
            // Next stays disabled until CheckAllMandatoryCardSelected finds all sixteen drop-downs
            // filled and equal to their text boxes, or until GenerateOrdercode completes.
            _associatedPCMWizardControl.EnableNextButton = Status.No;

            string typeDataFilePath = string.Empty;
            string myCaptionResource = string.Empty;

            // The culture is looked up only on the first entry; later entries reuse the cached
            // name for every localized message on this page.
            if (String.IsNullOrEmpty(_cultureName))
            {
                _cultureName = _langSupport.GetCurrentCulture(_nsoObject);
            }

            // Resolves the variant list file for the navigator object. Every CodeDigits,
            // CodeDetails, CodeRule, MappedPlusCode, Housing and Hardware lookup on this page
            // reads from this path.
            _varientListPath = _sharedMethods.GetLocation(_nsoObject,
                CP.Utilities.Helper.CPFileType.Varientlist);

            // Row titles and _fileBasedSupport are set up only when a path was found. Both
            // description loaders call _fileBasedSupport when a DescriptionId is present, so they
            // depend on this branch having run.
            if (!String.IsNullOrEmpty(_varientListPath))
            {
                LoadOrderCodeNames(_varientListPath);
            }

            comboOrderCode_1.Items.Clear();
            // Fetches all CodeDetails rows; the first table holds one row per code with at least
            // Digit and Code columns.
            DataSet codeDescriptions = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList//CodeDetails");
            comboOrderCode_1.Items.Clear();
            // Only rows whose Digit is "1" feed the first drop-down. Codes are added in file
            // order, and duplicates are not removed.
            foreach (DataRow row in codeDescriptions.Tables[0].Rows)
            {
                if (Convert.ToString(row["Digit"]) == "1")
                {
                    comboOrderCode_1.Items.Add(row["Code"].ToString());
                }
            }
            // Clearing the items left no selection, so selecting index 0 raises
            // comboOrderCode_1_SelectedIndexChanged, which cascades into filling positions 2 to
            // 16. With an empty list nothing else is populated, and Next stays disabled.
            if (comboOrderCode_1.Items.Count != 0)
            {
                comboOrderCode_1.SelectedIndex = 0;
            }

            // Creates a string OrderCode property in the General group when the data object lacks
            // one. The Leave handler writes the assembled code only when this property exists.
            if (!_nsoObject.Dso.HasProperty("OrderCode", "General"))
            {
                PropertySpec propertyTemp = new PropertySpec("OrderCode", "string", "Misc", "Product Type Code");
                _nsoObject.Dso.CreatePropertySpec(propertyTemp, "General");
            }

            // Help is registered only when the kernel reports a non-empty help file name.
            if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
            {
                // Points the wizard's help at a fixed topic name inside the kernel help file.
                AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.LICENSE.html");
            }
        }

        /// <summary>
        /// Loads the order code names.
        /// </summary>
        /// <param name="varientListFilePath">The varient list file path.</param>
        private void LoadOrderCodeNames(string varientListFilePath)
        {
            string resourceFile = string.Empty;
            try
            {
                // Resolves the IED description file through the mediator's shared helper and
                // stores it for MapOrderCodeToTypeData. That method resolves the path again only
                // if it is still empty.
                _iedDescriptionFilePath =
                               associatedCPWizardPage.AssociatedWizardMediator.SharedMethods
                                                                 .GetLocation(_nsoObject, CPFileType.IEDDesription);

                // Builds a resource-backed language helper from the resource file's name without
                // extension and from its folder. For example, a file Texts.resx in folder F gives
                // base name Texts, looked up in F.
                resourceFile = _sharedMethods.GetResourceFile(_nsoObject);
                _fileBasedSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile),
                                                        Path.GetDirectoryName(resourceFile));

                // Each CodeDigits row carries a Digit key, a Title and an optional TitleId; the
                // switch routes the key to its row label.
                DataSet codeDigits = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList//CodeDigits");
                foreach (DataRow rowItem in codeDigits.Tables[0].Rows)
                {
                    // Keys "1" to "4" map to labels 1 to 4, "5,6" to label 5, "7,8" to label 6,
                    // and "9" to "18" to labels 7 to 16. Any other key is ignored, and its label
                    // keeps its designer text.
                    switch (rowItem["Digit"].ToString())
                    {
                        case "1":
                            // Title rule used in every case: with no TitleId the plain Title is
                            // shown. Otherwise the localized string is used, and the plain Title
                            // is the fallback when the lookup yields an empty result.
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_1.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_1.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_1.Text))
                                {
                                    nameOrderCode_1.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "2":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_2.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_2.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_2.Text))
                                {
                                    nameOrderCode_2.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "3":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_3.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_3.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_3.Text))
                                {
                                    nameOrderCode_3.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "4":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_4.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_4.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_4.Text))
                                {
                                    nameOrderCode_4.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        // The combined key "5,6" names one two-character position and fills the
                        // fifth label.
                        case "5,6":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_5.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_5.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_5.Text))
                                {
                                    nameOrderCode_5.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        // The combined key "7,8" is the second two-character position and fills
                        // the sixth label.
                        case "7,8":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_6.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_6.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_6.Text))
                                {
                                    nameOrderCode_6.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        // From here on, the label number trails the digit by two, so digit 9 fills
                        // nameOrderCode_7.
                        case "9":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_7.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_7.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_7.Text))
                                {
                                    nameOrderCode_7.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "10":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_8.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_8.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_8.Text))
                                {
                                    nameOrderCode_8.Text = rowItem["Title"].ToString();
                                }

                            }
                            break;
                        case "11":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_9.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_9.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_9.Text))
                                {
                                    nameOrderCode_9.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "12":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_10.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_10.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_10.Text))
                                {
                                    nameOrderCode_10.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "13":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_11.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_11.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_11.Text))
                                {
                                    nameOrderCode_11.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "14":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_12.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_12.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_12.Text))
                                {
                                    nameOrderCode_12.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "15":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_13.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_13.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_13.Text))
                                {
                                    nameOrderCode_13.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "16":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_14.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_14.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_14.Text))
                                {
                                    nameOrderCode_14.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        case "17":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_15.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_15.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());

                                if (string.IsNullOrEmpty(nameOrderCode_15.Text))
                                {
                                    nameOrderCode_15.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                        // The last key, "18", fills nameOrderCode_16.
                        case "18":
                            if (String.IsNullOrEmpty(rowItem["TitleId"].ToString()))
                            {
                                nameOrderCode_16.Text = rowItem["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_16.Text = _fileBasedSupport.GetResourceString(rowItem["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_16.Text))
                                {
                                    nameOrderCode_16.Text = rowItem["Title"].ToString();
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {

                // Rethrows the exception unchanged; the Enter handler has no catch of its own, so
                // a failure here ends the Enter processing.
                throw;
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboOrderCode_1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void comboOrderCode_1_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The cascading reload runs only with a real selection; an empty list or index -1
            // skips it. The description load for position 1 still runs in both cases.
            if (comboOrderCode_1.Items.Count != 0)
            {
                if (comboOrderCode_1.SelectedIndex != -1)
                {
                    // Refills positions 2 to 16 from the chosen first code before the description
                    // and code rules for position 1 are applied.
                    LoadandPreselectOrdercodes();
                }
            }
            // Runs the shared drop-down path for digit "1": description label, text-box sync, code
            // rules and the Next check.
            LoadDescriptionBasedOnComboBox(comboOrderCode_1, textOrderCode_1, descOrderCode_1, "1");
        }


        /// <summary>
        /// Loads the description based on combo box.
        /// </summary>
        /// <param name="combo">The combo.</param>
        /// <param name="textBox">The text box.</param>
        /// <param name="label">The label.</param>
        /// <param name="digit">The digit.</param>
        private void LoadDescriptionBasedOnComboBox(ComboBox combo, TextBox textBox, Label label, string digit)
        {
            try
            {
                // Here isExists records whether any description label is too wide for the panel,
                // not whether a code matched.
                bool isExists = false;
                // CodeDetails is fetched again on every call; results are not cached between
                // calls.
                DataSet codeDescriptions = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/CodeDetails");
                // Selects CodeDetail rows by exact Digit key, for example "5,6" for control 5. The
                // filter string is built by concatenation.
                DataRow[] codeSelected = codeDescriptions.Tables["CodeDetail"].Select("Digit='" + digit + "'");
                if (codeSelected.Length != 0)
                {
                    foreach (DataRow dataRow in codeSelected)
                    {
                        // A row matches when its Code equals the drop-down text ignoring case and
                        // its BasicCode begins with the first position's text or is empty. The
                        // first matching row wins, and the loop stops there.
                        if (dataRow["Code"].ToString().Equals(combo.Text, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // When the first position is empty, StartsWith with an empty string is
                            // true, so any row for this digit can match.
                            if (dataRow["BasicCode"].ToString().StartsWith(comboOrderCode_1.Text, StringComparison.InvariantCultureIgnoreCase) || string.IsNullOrEmpty(dataRow["BasicCode"].ToString()))
                            {
                                if (string.IsNullOrEmpty(dataRow["DescriptionId"].ToString()))
                                {
                                    label.Text = dataRow["Description"].ToString();
                                }
                                else
                                {
                                    // A set DescriptionId selects a localized string; an empty
                                    // lookup result falls back to the plain Description.
                                    label.Text = _fileBasedSupport.GetResourceString((dataRow["DescriptionId"].ToString()));
                                    if (string.IsNullOrEmpty(label.Text))
                                    {
                                        label.Text = dataRow["Description"].ToString();
                                    }
                                }
                                // The label is shown only when a row matched; without a match it
                                // keeps its previous text and visibility.
                                label.Visible = true;
                                break;
                            }
                        }
                    }

                    // Three quarters of the panel width in whole pixels. At the designer minimum
                    // width of 570 this is 1710 / 4 = 427.
                    int tablePannelWidth = (tablePanelOCSOffPFirst.Width * 3) / 4;

                    // Checks every control in the table whose name starts with "desc", which
                    // covers all sixteen description labels, not only the one updated by this
                    // call.
                    foreach (Control control in tablePanelOCSOffPFirst.Controls)
                    {
                        if (control.Name.StartsWith("desc"))
                        {
                            // Estimates text width as 5 pixels per character plus 6. Against a
                            // 427-pixel limit, an 85-character description gives 431 and turns
                            // scrolling on, while 84 characters give 426 and do not.
                            if (((control.Text.Length) * 5 + 6) > tablePannelWidth)
                            {
                                isExists = true;
                            }
                        }
                    }

                    // Scrolling is recomputed on every call, so a single long label anywhere in
                    // the table keeps it on.
                    if (isExists)
                    {
                        tablePanelOCSOffPFirst.AutoScroll = true;

                    }
                    else
                    {
                        tablePanelOCSOffPFirst.AutoScroll = false;
                    }
                }

                // Copies the drop-down value into the text box only when they differ ignoring
                // case. The assignment raises TextBox_ContentChanged, which runs the text-side
                // lookup and may reselect this drop-down.
                if (!textBox.Text.Equals(combo.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    textBox.Text = combo.Text;
                }
                // Both controls turn white here even when no CodeDetail row matched.
                textBox.BackColor = Color.White;
                combo.BackColor = Color.White;
                // Applies code rules for this digit and code using the basic code last stored by
                // LoadandPreselectOrdercodes; matching rules replace the lists of dependent
                // positions.
                LoadOrderCodeasperCoderules(_basicCode, digit, combo.Text);
                // Re-evaluates all sixteen positions after the rule updates and enables or
                // disables Next.
                CheckAllMandatoryCardSelected();
            }
            catch (Exception exp)
            {
                // Any exception becomes a debug-category PCMToolMessage carrying the full
                // exception text and the IED caption; the handler then returns normally.
                PCMToolMessage no = new PCMToolMessage(exp.ToString(), Utility.Logging.Category.Debug, "", _iedCaption);
            }
        }


        /// <summary>
        /// Handles the ContentChanged event of the ComboBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ComboBox_ContentChanged(object sender, EventArgs e)
        {
            // Shared handler for drop-downs 2 to 16; the designer wires drop-down 1 to its own
            // handler. Dispatch is by control Name, so a renamed control no longer reaches its
            // case.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Same digit mapping as elsewhere: controls 5 and 6 carry the keys "5,6" and
                // "7,8", and control n from 7 on carries digit n + 2.
                switch (comboBox.Name)
                {
                    case "comboOrderCode_1":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_1, textOrderCode_1, descOrderCode_1, "1");
                        break;
                    case "comboOrderCode_2":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_2, textOrderCode_2, descOrderCode_2, "2");
                        break;
                    case "comboOrderCode_3":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_3, textOrderCode_3, descOrderCode_3, "3");
                        break;
                    case "comboOrderCode_4":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_4, textOrderCode_4, descOrderCode_4, "4");
                        break;
                    case "comboOrderCode_5":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_5, textOrderCode_5, descOrderCode_5, "5,6");
                        break;
                    case "comboOrderCode_6":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_6, textOrderCode_6, descOrderCode_6, "7,8");
                        break;
                    case "comboOrderCode_7":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_7, textOrderCode_7, descOrderCode_7, "9");
                        break;
                    case "comboOrderCode_8":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_8, textOrderCode_8, descOrderCode_8, "10");
                        break;
                    case "comboOrderCode_9":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_9, textOrderCode_9, descOrderCode_9, "11");
                        break;
                    case "comboOrderCode_10":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_10, textOrderCode_10, descOrderCode_10, "12");
                        break;
                    case "comboOrderCode_11":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_11, textOrderCode_11, descOrderCode_11, "13");
                        break;
                    case "comboOrderCode_12":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_12, textOrderCode_12, descOrderCode_12, "14");
                        break;
                    case "comboOrderCode_13":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_13, textOrderCode_13, descOrderCode_13, "15");
                        break;
                    case "comboOrderCode_14":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_14, textOrderCode_14, descOrderCode_14, "16");
                        break;
                    case "comboOrderCode_15":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_15, textOrderCode_15, descOrderCode_15, "17");
                        break;
                    case "comboOrderCode_16":
                        LoadDescriptionBasedOnComboBox(comboOrderCode_16, textOrderCode_16, descOrderCode_16, "18");
                        break;
                }
                // After every change the sixteen text boxes, not the drop-downs, are joined into
                // the OrderCode entry of the mediator's property list. For example, "A", "B", "C",
                // "D" and "EF" in the first five boxes give "ABCDEF". An all-empty result leaves
                // the previous entry in place.
                AddPropertyToList("OrderCode", textOrderCode_1.Text + textOrderCode_2.Text + textOrderCode_3.Text + textOrderCode_4.Text + textOrderCode_5.Text + textOrderCode_6.Text + textOrderCode_7.Text + textOrderCode_8.Text + textOrderCode_9.Text + textOrderCode_10.Text + textOrderCode_11.Text + textOrderCode_12.Text + textOrderCode_13.Text + textOrderCode_14.Text + textOrderCode_15.Text + textOrderCode_16.Text);
            }
        }

        /// <summary>
        /// Check for hardware selection
        /// </summary>
        /// <returns>Returns true if all mandatory card selection is done otherwise it returns false</returns>
        private bool CheckAllMandatoryCardSelected()
        {
            bool returnvalue = false;
            bool cardnotselected = true;
            try
            {
                // Next is enabled only when each of the sixteen drop-downs has non-empty text
                // equal to its text box under ordinal, case-insensitive comparison. For example,
                // "ab" in a text box and "AB" in its drop-down pass. The first failing position
                // decides, and later positions are not examined.
                if (comboOrderCode_1.Text != string.Empty)
                {
                    if (comboOrderCode_1.Text != string.Empty && comboOrderCode_1.Text.Equals(textOrderCode_1.Text, StringComparison.OrdinalIgnoreCase))
                    {
                        if (comboOrderCode_2.Text != string.Empty && comboOrderCode_2.Text.Equals(textOrderCode_2.Text, StringComparison.OrdinalIgnoreCase))
                        {
                            if (comboOrderCode_3.Text != string.Empty && comboOrderCode_3.Text.Equals(textOrderCode_3.Text, StringComparison.OrdinalIgnoreCase))
                            {
                                if (comboOrderCode_4.Text != string.Empty && comboOrderCode_4.Text.Equals(textOrderCode_4.Text, StringComparison.OrdinalIgnoreCase))
                                {
                                    if (comboOrderCode_5.Text != string.Empty && comboOrderCode_5.Text.Equals(textOrderCode_5.Text, StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (comboOrderCode_6.Text != string.Empty && comboOrderCode_6.Text.Equals(textOrderCode_6.Text, StringComparison.OrdinalIgnoreCase))
                                        {
                                            if (comboOrderCode_7.Text != string.Empty && comboOrderCode_7.Text.Equals(textOrderCode_7.Text, StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (comboOrderCode_8.Text != string.Empty && comboOrderCode_8.Text.Equals(textOrderCode_8.Text, StringComparison.OrdinalIgnoreCase))
                                                {
                                                    if (comboOrderCode_9.Text != string.Empty && comboOrderCode_9.Text.Equals(textOrderCode_9.Text, StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        if (comboOrderCode_10.Text != string.Empty && comboOrderCode_10.Text.Equals(textOrderCode_10.Text, StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            if (comboOrderCode_11.Text != string.Empty && comboOrderCode_11.Text.Equals(textOrderCode_11.Text, StringComparison.OrdinalIgnoreCase))
                                                            {
                                                                if (comboOrderCode_12.Text != string.Empty && comboOrderCode_12.Text.Equals(textOrderCode_12.Text, StringComparison.OrdinalIgnoreCase))
                                                                {
                                                                    if (comboOrderCode_13.Text != string.Empty && comboOrderCode_13.Text.Equals(textOrderCode_13.Text, StringComparison.OrdinalIgnoreCase))
                                                                    {
                                                                        if (comboOrderCode_14.Text != string.Empty && comboOrderCode_14.Text.Equals(textOrderCode_14.Text, StringComparison.OrdinalIgnoreCase))
                                                                        {
                                                                            if (comboOrderCode_15.Text != string.Empty && comboOrderCode_15.Text.Equals(textOrderCode_15.Text, StringComparison.OrdinalIgnoreCase))
                                                                            {
                                                                                if (comboOrderCode_16.Text != string.Empty && comboOrderCode_16.Text.Equals(textOrderCode_16.Text, StringComparison.OrdinalIgnoreCase))
                                                                                {
                                                                                    // All sixteen pairs agree, so Next is enabled and
                                                                                    // the method reports true.
                                                                                    cardnotselected = false;
                                                                                    _associatedPCMWizardControl.EnableNextButton = Status.Yes;
                                                                                    returnvalue = true;
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Every failing position ends in one of these else
                                                                                    // branches; each disables Next and leaves the result
                                                                                    // false.
                                                                                    cardnotselected = false;
                                                                                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                cardnotselected = false;
                                                                                _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                            }

                                                                        }
                                                                        else
                                                                        {
                                                                            cardnotselected = false;
                                                                            _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        cardnotselected = false;
                                                                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    cardnotselected = false;
                                                                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                cardnotselected = false;
                                                                _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            cardnotselected = false;
                                                            _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        cardnotselected = false;
                                                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                    }
                                                }
                                                else
                                                {
                                                    cardnotselected = false;
                                                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                }
                                            }
                                            else
                                            {
                                                cardnotselected = false;
                                                _associatedPCMWizardControl.EnableNextButton = Status.No;
                                            }
                                        }
                                        else
                                        {
                                            cardnotselected = false;
                                            _associatedPCMWizardControl.EnableNextButton = Status.No;
                                        }
                                    }
                                    else
                                    {
                                        cardnotselected = false;
                                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                                    }
                                }
                                else
                                {
                                    cardnotselected = false;
                                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                                }

                            }
                            else
                            {
                                cardnotselected = false;
                                _associatedPCMWizardControl.EnableNextButton = Status.No;
                            }
                        }
                        else
                        {
                            cardnotselected = false;
                            _associatedPCMWizardControl.EnableNextButton = Status.No;
                        }
                    }
                    else
                    {
                        cardnotselected = false;
                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                    }
                }
                else
                {
                    cardnotselected = false;
                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                }
                // Each branch above clears cardnotselected, so the method returns true only on the
                // all-match path.
                if (cardnotselected)
                {
                    returnvalue = true;
                }
            }
            catch (Exception exp)
            {
                // On an exception, a localized error looked up by message id for the cached
                // culture is shown, and the exception message is logged; the method returns false,
                // and Next keeps its last state.
                PCMToolMessage no = new PCMToolMessage(_langSupport.GetMessages("900774", _cultureName), Utility.Logging.Category.Error, "", _iedCaption);
                CP.Core.Classes.Log.Write(exp.Message, CP.Core.Classes.SeverityLevel.Error, _iedCaption);
            }
            return returnvalue;
        }

        /// <summary>
        /// Order code and hardware creation based on user's order selection
        /// </summary>
        /// <returns>Returns the hardware created based on user's order selection</returns>
        private string GenerateOrdercode()
        {
            // Holds the MappedPlusCodes data for all lookups below and is disposed in finally
            // whether or not they succeed.
            DataSet mapplingList = new DataSet();
            try
            {
                // _plusCode is rebuilt from scratch on every call as a '+'-joined list of PlusCode
                // values.
                _plusCode = string.Empty;
                DataRow[] descriptionList = null;

                string mask = string.Empty;
                // MappedPlusCode rows pair an OrderCodeMask with a PlusCode. Each block below
                // builds a mask for one position with CreateOrderCode and looks it up by exact
                // match.
                mapplingList = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/MappedPlusCodes");
                if (comboOrderCode_1.Text != string.Empty)
                {
                    // For position 1, CreateOrderCode returns the first candidate mask unchanged.
                    // Its plus code is assigned rather than appended, so it becomes the head of
                    // the list.
                    mask = CreateOrderCode(comboOrderCode_1.Text, 1, comboOrderCode_1.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        _plusCode = descriptionList[0]["PlusCode"].ToString();
                    }
                }
                // From here each block appends "+PlusCode". Blocks differ in whether they keep
                // only the first matching row or every matching row.
                if (comboOrderCode_4.Text != string.Empty)
                {
                    // The fourth drop-down's code is written at mask position 4; only the first
                    // matching row is used.
                    mask = CreateOrderCode(comboOrderCode_1.Text, 4, comboOrderCode_4.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        _plusCode += ("+" + descriptionList[0]["PlusCode"]);
                    }
                }
                // The sixth drop-down (key "7,8") is written at mask position 7, and every
                // matching row is appended. This block runs before the one for position 5, so its
                // plus codes come first in the result.
                if (comboOrderCode_6.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 7, comboOrderCode_6.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        foreach (DataRow r in descriptionList)
                        {
                            _plusCode += "+" + r["PlusCode"];
                        }
                    }
                }
                // The fifth drop-down (key "5,6") is written at mask position 5, appending every
                // matching row.
                if (comboOrderCode_5.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 5, comboOrderCode_5.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        foreach (DataRow r in descriptionList)
                        {
                            _plusCode += "+" + r["PlusCode"];
                        }
                    }
                }
                // Drop-downs 7 and 8 (digits 9 and 10) are joined into one two-character code
                // written at positions 9 and 10. For example, "C" and "D" give "CD". The block is
                // skipped unless both are non-empty.
                if (comboOrderCode_7.Text != string.Empty && comboOrderCode_8.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 9, comboOrderCode_7.Text + comboOrderCode_8.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        _plusCode = _plusCode + "+" + descriptionList[0]["PlusCode"];
                    }
                }
                // From here on, drop-down n for n from 9 to 14 is written at mask position n + 2.
                // Drop-downs 15 and 16 do not contribute plus codes.
                if (comboOrderCode_9.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 11, comboOrderCode_9.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        _plusCode = _plusCode + "+" + descriptionList[0]["PlusCode"];
                    }
                }
                if (comboOrderCode_10.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 12, comboOrderCode_10.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        _plusCode = _plusCode + "+" + descriptionList[0]["PlusCode"];
                    }
                }
                if (comboOrderCode_11.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 13, comboOrderCode_11.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        _plusCode = _plusCode + "+" + descriptionList[0]["PlusCode"];
                    }
                }
                if (comboOrderCode_12.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 14, comboOrderCode_12.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        // For position 14 every matching row is appended unless its PlusCode
                        // already occurs in _plusCode. Contains is a substring test on the joined
                        // string, so an existing "AB12" also suppresses a new "AB1".
                        foreach (DataRow item in descriptionList)
                        {
                            if (!_plusCode.Contains(item["PlusCode"].ToString()))
                            {
                                _plusCode = _plusCode + "+" + item["PlusCode"];
                            }

                        }
                    }
                }
                if (comboOrderCode_13.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 15, comboOrderCode_13.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        // Position 15 uses the same substring-based duplicate test over every
                        // matching row.
                        foreach (DataRow item in descriptionList)
                        {
                            if (!_plusCode.Contains(item["PlusCode"].ToString()))
                            {
                                _plusCode = _plusCode + "+" + item["PlusCode"];
                            }
                        }
                    }
                }
                // Position 16 keeps only the first matching row, with no duplicate test.
                if (comboOrderCode_14.Text != string.Empty)
                {
                    mask = CreateOrderCode(comboOrderCode_1.Text, 16, comboOrderCode_14.Text);
                    descriptionList =
                        mapplingList.Tables["MappedPlusCode"].
                            Select("OrderCodeMask='" + mask + "'");
                    if (descriptionList != null && descriptionList.Length != 0)
                    {
                        _plusCode = _plusCode + "+" + descriptionList[0]["PlusCode"];
                    }
                }

                // TrimEnd removes trailing '+' characters only.
                _plusCode = _plusCode.TrimEnd(new char[] { '+' });
                // Next is enabled whenever the lookups finish without an exception, independent of
                // the position check; the Leave handler re-runs that check afterwards.
                _associatedPCMWizardControl.EnableNextButton = Status.Yes;
            }
            catch (Exception exp)
            {
                // An exception becomes a debug message with its text, and the partly built
                // _plusCode is still returned.
                PCMToolMessage no = new PCMToolMessage(exp.Message, Utility.Logging.Category.Debug, "", _iedCaption);
            }
            finally
            {
                mapplingList.Dispose();
            }
            // The result is stored in _plusCode and also returned; the Leave handler assigns it
            // back to the same field.
            return _plusCode;
        }

        /// <summary>
        /// Conversion of user's order selection to plus code
        /// </summary>
        /// <param name="type">Type of Position in order code</param>
        /// <param name="position">User order selection position in order code</param>
        /// <param name="code">User order selection secode</param>
        /// <returns>Returns the sequence of user's selection</returns>
        private string CreateOrderCode(string type, int position, string code)
        {
            string mask = string.Empty;
            // MappedPlusCodes is fetched again on every call, so one GenerateOrdercode pass
            // fetches it once for itself and once per non-empty position.
            DataSet mapplingList = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/MappedPlusCodes");
            // Rows are scanned in table order. Only masks that start with the first-position code
            // and contain a run of thirteen '?' characters are candidates, and the first candidate
            // decides the result.
            foreach (DataRow row in mapplingList.Tables["MappedPlusCode"].Rows)
            {
                if (type != string.Empty && row["OrderCodeMask"].ToString().StartsWith(type))
                {
                    // For position 1 the candidate mask is returned as it is, with no
                    // substitution.
                    if (position == 1 && row["OrderCodeMask"].ToString().Contains("?????????????"))
                    {
                        return row["OrderCodeMask"].ToString();
                    }
                    else if (row["OrderCodeMask"].ToString().Contains("?????????????"))
                    {
                        mask = row["OrderCodeMask"].ToString();
                        // Overwrites code.Length characters starting at zero-based index position
                        // - 1. Take a mask of "X" followed by thirteen '?', position 4 and code
                        // "B": Remove(3, 1) then Insert(3, "B") gives "X??B" followed by ten '?'.
                        // A two-character code at position 9 replaces indices 8 and 9.
                        mask = mask.Remove(position - 1, code.Length);
                        mask = mask.Insert(position - 1, code);
                        return mask;
                    }
                }
            }
            // With no candidate, or with an empty first-position code, null is returned. The
            // caller concatenates it into its filter as an empty string, which matches only rows
            // with an empty OrderCodeMask.
            return null;
        }

        /// <summary>
        /// Load respective order codes as per the selection made
        /// </summary>
        private void LoadandPreselectOrdercodes()
        {
            try
            {
                // Nothing happens while the first drop-down is empty.
                if (!string.IsNullOrEmpty(comboOrderCode_1.Text))
                {
                    // Mirrors the first code into its text box. The assignment raises
                    // TextBox_ContentChanged, which looks up the description and reselects the
                    // drop-down.
                    if (!textOrderCode_1.Text.Equals(comboOrderCode_1.Text, StringComparison.InvariantCultureIgnoreCase))
                    {
                        textOrderCode_1.Text = comboOrderCode_1.Text;
                    }
                    DataSet codeDescriptions = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList//CodeDetails");
                    // The lists for positions 2 and 3 are rebuilt from every row with those
                    // digits, with no BasicCode filter and no duplicate removal.
                    comboOrderCode_2.Items.Clear();
                    comboOrderCode_3.Items.Clear();
                    if (codeDescriptions.Tables[0].Rows.Count != 0)
                    {
                        foreach (DataRow rowItem in codeDescriptions.Tables[0].Rows)
                        {
                            switch (rowItem["Digit"].ToString())
                            {
                                // Digit-1 rows only reveal the first description label; they add
                                // nothing to any list.
                                case "1":
                                    if (!string.IsNullOrEmpty(comboOrderCode_1.Text))
                                    {
                                        descOrderCode_1.Visible = true;
                                    }
                                    break;
                                case "2":
                                    comboOrderCode_2.Items.Add(rowItem["Code"].ToString());
                                    break;
                                case "3":
                                    comboOrderCode_3.Items.Add(rowItem["Code"].ToString());
                                    break;
                            }
                        }

                        // Selecting the first entry of positions 2 and 3 raises
                        // ComboBox_ContentChanged for each. That handler runs its description and
                        // rule handling before _basicCode is reassigned below.
                        if (comboOrderCode_2.Items.Count > 0)
                        {
                            comboOrderCode_2.SelectedIndex = 0;
                        }
                        if (comboOrderCode_3.Items.Count > 0)
                        {
                            comboOrderCode_3.SelectedIndex = 0;
                        }
                        // The basic code is the first three drop-down texts joined; it filters the
                        // rows for positions 4 to 16 here and the code rules later.
                        _basicCode = comboOrderCode_1.Text + comboOrderCode_2.Text + comboOrderCode_3.Text;


                        DataSet innerCodeDescriptions = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/CodeDetails");
                        // Only rows whose BasicCode equals that value exactly feed positions 4 to
                        // 16; rows with an empty BasicCode are not included here.
                        DataRow[] codeSelected = innerCodeDescriptions.Tables["CodeDetail"].Select("BasicCode='" + _basicCode + "'");

                        // All thirteen dependent lists are cleared before refilling, so earlier
                        // choices in them are dropped.
                        comboOrderCode_4.Items.Clear();
                        comboOrderCode_5.Items.Clear();
                        comboOrderCode_6.Items.Clear();
                        comboOrderCode_7.Items.Clear();
                        comboOrderCode_8.Items.Clear();
                        comboOrderCode_9.Items.Clear();
                        comboOrderCode_10.Items.Clear();
                        comboOrderCode_11.Items.Clear();
                        comboOrderCode_12.Items.Clear();
                        comboOrderCode_13.Items.Clear();
                        comboOrderCode_14.Items.Clear();
                        comboOrderCode_15.Items.Clear();
                        comboOrderCode_16.Items.Clear();
                        // Digit keys map to drop-downs as elsewhere. Each list skips codes it
                        // already holds, keeping first-seen order.
                        foreach (DataRow rowItem in codeSelected)
                        {
                            switch (rowItem["Digit"].ToString())
                            {
                                case "4":
                                    if (!comboOrderCode_4.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_4.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "5,6":
                                    if (!comboOrderCode_5.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_5.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "7,8":
                                    if (!comboOrderCode_6.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_6.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "9":
                                    if (!comboOrderCode_7.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_7.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "10":
                                    if (!comboOrderCode_8.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_8.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "11":
                                    if (!comboOrderCode_9.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_9.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "12":
                                    if (!comboOrderCode_10.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_10.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "13":
                                    if (!comboOrderCode_11.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_11.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "14":
                                    if (!comboOrderCode_12.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_12.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "15":
                                    if (!comboOrderCode_13.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_13.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "16":
                                    if (!comboOrderCode_14.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_14.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "17":
                                    if (!comboOrderCode_15.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_15.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                                case "18":
                                    if (!comboOrderCode_16.Items.Contains(rowItem["Code"].ToString()))
                                    {
                                        comboOrderCode_16.Items.Add(rowItem["Code"].ToString());
                                    }
                                    break;
                            }
                        }
                        // Each non-empty list selects its first entry, which raises
                        // ComboBox_ContentChanged and applies rules and the OrderCode update one
                        // position at a time, from 4 to 16. A rule triggered by an earlier
                        // position can replace a later list before that list is selected here.
                        if (comboOrderCode_4.Items.Count > 0)
                        {
                            comboOrderCode_4.SelectedIndex = 0;
                        }
                        if (comboOrderCode_5.Items.Count > 0)
                        {
                            comboOrderCode_5.SelectedIndex = 0;
                        }
                        if (comboOrderCode_6.Items.Count > 0)
                        {
                            comboOrderCode_6.SelectedIndex = 0;
                        }
                        if (comboOrderCode_7.Items.Count > 0)
                        {
                            comboOrderCode_7.SelectedIndex = 0;
                        }
                        if (comboOrderCode_8.Items.Count > 0)
                        {
                            comboOrderCode_8.SelectedIndex = 0;
                        }
                        if (comboOrderCode_9.Items.Count > 0)
                        {
                            comboOrderCode_9.SelectedIndex = 0;
                        }
                        if (comboOrderCode_10.Items.Count > 0)
                        {
                            comboOrderCode_10.SelectedIndex = 0;
                        }
                        if (comboOrderCode_11.Items.Count > 0)
                        {
                            comboOrderCode_11.SelectedIndex = 0;
                        }
                        if (comboOrderCode_12.Items.Count > 0)
                        {
                            comboOrderCode_12.SelectedIndex = 0;
                        }
                        if (comboOrderCode_13.Items.Count > 0)
                        {
                            comboOrderCode_13.SelectedIndex = 0;
                        }
                        if (comboOrderCode_14.Items.Count > 0)
                        {
                            comboOrderCode_14.SelectedIndex = 0;
                        }
                        if (comboOrderCode_15.Items.Count > 0)
                        {
                            comboOrderCode_15.SelectedIndex = 0;
                        }
                        if (comboOrderCode_16.Items.Count > 0)
                        {
                            comboOrderCode_16.SelectedIndex = 0;
                        }
                    }
                }
            }
            catch (Exception)
            {

                // Rethrows the exception unchanged; comboOrderCode_1_SelectedIndexChanged does not
                // catch it, so it reaches the event source.
                throw;
            }
        }

        /// <summary>
        /// Shared TextChanged handler for all sixteen text boxes; it dispatches by control Name
        /// using the same digit mapping as the drop-down handler.
        /// </summary>
        private void TextBox_ContentChanged(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                switch (textBox.Name)
                {
                    case "textOrderCode_1":
                        // Upper-cases the text in place. When that changes the text, TextChanged
                        // fires again and this handler re-enters with the upper-case value, so a
                        // lowercase entry is validated twice.
                        textOrderCode_1.Text = textOrderCode_1.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_1, textOrderCode_1, descOrderCode_1, "1");
                        break;
                    case "textOrderCode_2":
                        textOrderCode_2.Text = textOrderCode_2.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_2, textOrderCode_2, descOrderCode_2, "2");
                        break;
                    case "textOrderCode_3":
                        textOrderCode_3.Text = textOrderCode_3.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_3, textOrderCode_3, descOrderCode_3, "3");
                        break;
                    case "textOrderCode_4":
                        textOrderCode_4.Text = textOrderCode_4.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_4, textOrderCode_4, descOrderCode_4, "4");
                        break;
                    case "textOrderCode_5":
                        textOrderCode_5.Text = textOrderCode_5.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_5, textOrderCode_5, descOrderCode_5, "5,6");
                        break;
                    case "textOrderCode_6":
                        textOrderCode_6.Text = textOrderCode_6.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_6, textOrderCode_6, descOrderCode_6, "7,8");
                        break;
                    case "textOrderCode_7":
                        textOrderCode_7.Text = textOrderCode_7.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_7, textOrderCode_7, descOrderCode_7, "9");
                        break;
                    case "textOrderCode_8":
                        textOrderCode_8.Text = textOrderCode_8.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_8, textOrderCode_8, descOrderCode_8, "10");
                        break;
                    case "textOrderCode_9":
                        textOrderCode_9.Text = textOrderCode_9.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_9, textOrderCode_9, descOrderCode_9, "11");
                        break;
                    case "textOrderCode_10":
                        textOrderCode_10.Text = textOrderCode_10.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_10, textOrderCode_10, descOrderCode_10, "12");
                        break;
                    case "textOrderCode_11":
                        textOrderCode_11.Text = textOrderCode_11.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_11, textOrderCode_11, descOrderCode_11, "13");
                        break;
                    case "textOrderCode_12":
                        textOrderCode_12.Text = textOrderCode_12.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_12, textOrderCode_12, descOrderCode_12, "14");
                        break;
                    case "textOrderCode_13":
                        textOrderCode_13.Text = textOrderCode_13.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_13, textOrderCode_13, descOrderCode_13, "15");
                        break;
                    case "textOrderCode_14":
                        textOrderCode_14.Text = textOrderCode_14.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_14, textOrderCode_14, descOrderCode_14, "16");
                        break;
                    case "textOrderCode_15":
                        textOrderCode_15.Text = textOrderCode_15.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_15, textOrderCode_15, descOrderCode_15, "17");
                        break;
                    case "textOrderCode_16":
                        textOrderCode_16.Text = textOrderCode_16.Text.ToUpper();
                        LoadDescriptionBasedOnTextBox(comboOrderCode_16, textOrderCode_16, descOrderCode_16, "18");
                        break;
                }
            }
        }
        private void LoadDescriptionBasedOnTextBox(ComboBox combo, TextBox textBox, Label label, string digit)
        {
            try
            {
                // Here isExists records whether the typed code matched a CodeDetail row for this
                // digit.
                bool isExists = false;
                DataSet codeDescriptions = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/CodeDetails");
                DataRow[] codeSelected = codeDescriptions.Tables["CodeDetail"].Select("Digit='" + digit + "'");
                if (codeSelected.Length != 0)
                {
                    foreach (DataRow dataRow in codeSelected)
                    {
                        // Same matching rule as the drop-down path, but applied to the text box:
                        // Code equal ignoring case, and BasicCode starting with the first
                        // position's text or empty.
                        if (dataRow["Code"].ToString().Equals(textBox.Text, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (dataRow["BasicCode"].ToString().StartsWith(comboOrderCode_1.Text, StringComparison.InvariantCultureIgnoreCase) || string.IsNullOrEmpty(dataRow["BasicCode"].ToString()))
                            {
                                if (string.IsNullOrEmpty(dataRow["DescriptionId"].ToString()))
                                {
                                    label.Text = dataRow["Description"].ToString();
                                }
                                else
                                {
                                    label.Text = _fileBasedSupport.GetResourceString((dataRow["DescriptionId"].ToString()));
                                    if (string.IsNullOrEmpty(label.Text))
                                    {
                                        label.Text = dataRow["Description"].ToString();
                                    }
                                }
                                isExists = true;
                                label.Visible = true;
                                break;
                            }
                        }
                    }
                }
                // A matching code must also be one of the drop-down's current items, which code
                // rules may have narrowed. Otherwise both controls turn yellow, and the
                // description is hidden.
                if (isExists)
                {
                    bool isValidType = true;
                    // Tries the text as typed, then upper case, then lower case. For a
                    // DropDownList, assigning a value not in Items leaves SelectedItem null. Each
                    // assignment that changes the selection raises SelectedIndexChanged and runs
                    // the drop-down handler for that control.
                    combo.SelectedItem = textBox.Text;
                    if (combo.SelectedItem == null || !combo.SelectedItem.ToString().Equals(textBox.Text))
                    {
                        if (textBox.Text != null)
                        {
                            combo.SelectedItem = textBox.Text.ToUpper();
                            if (combo.SelectedItem == null || !combo.SelectedItem.ToString().Equals(textBox.Text.ToUpper()))
                            {
                                combo.SelectedItem = textBox.Text.ToLower();
                                if (combo.SelectedItem == null || !combo.SelectedItem.ToString().Equals(textBox.Text.ToLower()))
                                {
                                    isValidType = false;
                                }
                            }
                        }
                    }
                    if (isValidType)
                    {
                        textBox.BackColor = Color.White;
                        combo.BackColor = Color.White;
                        label.Visible = true;
                        // Applies code rules with the text-box value; matching rules replace the
                        // lists of dependent positions.
                        LoadOrderCodeasperCoderules(_basicCode, digit, textBox.Text);
                    }
                    else
                    {
                        // Matched a CodeDetail row but is not in the drop-down's current list: the
                        // controls are marked yellow, and rules are not applied.
                        textBox.BackColor = Color.Yellow;
                        combo.BackColor = Color.Yellow;
                        label.Visible = false;
                    }
                }
                else
                {
                    // No matching row, including an empty text box: both controls turn yellow, and
                    // the description is hidden.
                    textBox.BackColor = Color.Yellow;
                    combo.BackColor = Color.Yellow;
                    label.Visible = false;
                }
                // Re-checks all positions for both valid and invalid input, so Next follows the
                // latest text.
                CheckAllMandatoryCardSelected();
            }
            catch (Exception exp)
            {
                // An exception becomes a debug message with the full exception text; the handler
                // then returns normally.
                PCMToolMessage no = new PCMToolMessage(exp.ToString(), Utility.Logging.Category.Debug, "", _iedCaption);
            }
        }


        #endregion

        /// <summary>
        /// Mapping OrderCode to TypeData
        /// </summary>
        private void MapOrderCodeToTypeData()
        {
            string flagId;
            string hardwareSoftwareList = string.Empty;
            DataRow displayHardwareRow = null;
            string displayName = string.Empty;
            // Reused for the Housings and Hardwares lookups below; the object it holds at the end
            // is disposed in finally.
            DataSet serverIedList = new DataSet();
            try
            {
                XmlDocument document = new XmlDocument();
                // Loading the variant list as XML throws if the file cannot be read or parsed; the
                // catch turns that into a debug message, and nothing is written.
                document.Load(_varientListPath);
                // Splits the plus codes on '+'. For example, "H1+D2+S3" gives three entries, each
                // checked against the Housing, Hardware and Display tables.
                string[] splittedPlusCodes = _plusCode.Split(new char[] { '+' });
                // Order options from the variant list supply the Hardware, Fsel, Software and Flag
                // tables. Those from the IED description file supply the Flag, FBName and
                // DisplayName tables.
                DataSet varientListValues = _configWizardFacade.GetOrderOptions(_varientListPath);
                DataSet descriptionFileValues = _configWizardFacade.GetOrderOptions(_iedDescriptionFilePath);
                if (_plusCode != null)
                {
                    string housingName = string.Empty;
                    DataRow[] housingcode = null;
                    DataRow[] displaycode = null;
                    // The first plus code that matches a Housing row supplies HousingOption, and
                    // later matches are ignored. With no match, AddPropertyToList skips the empty
                    // value.
                    foreach (string plus in splittedPlusCodes)
                    {
                        serverIedList = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/Housings");
                        housingcode = serverIedList.Tables["Housing"].Select("Code='" + plus + "'");
                        if (housingcode != null && housingcode.Length != 0)
                        {
                            housingName = housingcode[0]["Name"].ToString();
                            break;
                        }
                    }
                    AddPropertyToList("HousingOption", housingName);

                    string hardwareNameDisplay = string.Empty;
                    string displayModule = string.Empty;
                    string hardwareOption = string.Empty;

                    // Every plus code that matches a Hardware row contributes its Name. The names
                    // are joined with ':', so two matches give "N1:N2" once the trailing ':' is
                    // trimmed.
                    foreach (string plus in splittedPlusCodes)
                    {
                        serverIedList = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/Hardwares");
                        displaycode = serverIedList.Tables["Hardware"].Select("Code='" + plus + "'");
                        if (displaycode != null && displaycode.Length != 0)
                        {
                            hardwareOption = hardwareOption + displaycode[0]["Name"] + ":";
                        }
                    }

                    hardwareOption = hardwareOption.TrimEnd(new char[] { ':' });

                    AddPropertyToList("HardwareOption", hardwareOption);

                    // Only the first plus code found in the Display table is used. Its Name is
                    // looked up as a Code in the order-option Hardware table, and that row's first
                    // column is the Hardware_Id used to pick the first Fsel row. An empty Select
                    // result at either step throws and ends the whole method in the catch.
                    foreach (string plus in splittedPlusCodes)
                    {
                        serverIedList = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/Hardwares");
                        displaycode = serverIedList.Tables["Display"].Select("Code='" + plus + "'");
                        if (displaycode != null && displaycode.Length != 0)
                        {
                            displayName = displaycode[0]["Name"].ToString();
                            // displayHardwareRow supplies the Name used in flag-name keys for
                            // display functions, and the Value stored under the "$" key further
                            // down.
                            displayHardwareRow = varientListValues.Tables["Fsel"].Select("Hardware_Id='" + varientListValues.Tables["Hardware"].Select("Code='" + displayName + "'")[0][0].ToString() + "'")[0];
                            break;
                        }
                    }
                    AddPropertyToList("DisplayOption", displayName);
                }
                else
                {
                    // Reached only when _plusCode is null; the Leave handler calls this method
                    // only for a non-empty plus code.
                    new PCMToolMessage("Cannot create hardware", Utility.Logging.Category.Debug, "", _iedCaption);
                }
                // Appending "+Default" makes the loop below also process the Software row with
                // Code "Default", after the chosen plus codes.
                string mappingPlusCode = _plusCode + "+Default";
                string[] mappedPlusCodes = mappingPlusCode.Split(new char[] { '+' });
                Dictionary<string, List<string>> returnhardwareFunctionTypeMap1 = new Dictionary<string, List<string>>();
                Dictionary<string, List<string>> hardwareFunctionTypeMap1 = new Dictionary<string, List<string>>();
                // The description path is resolved here only if LoadOrderCodeNames left it empty.
                if (_iedDescriptionFilePath == string.Empty)
                {
                    _iedDescriptionFilePath = _sharedMethods.GetLocation(_nsoObject, CPFileType.IEDDesription);
                }
                // Maps function-block names to type ids taken from the IED description file. A
                // function block without an entry is logged as a warning and skipped below.
                Dictionary<string, string> fbTypeIds1 = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetFBTypeIds(_iedDescriptionFilePath);

                for (int mappingPlusCodesCount = 0; mappingPlusCodesCount < mappedPlusCodes.Length; mappingPlusCodesCount++)
                {
                    // Only the first Software row with this code is followed; a code with no
                    // Software row contributes nothing.
                    DataRow[] hardwaremappedSoftwares = varientListValues.Tables["Software"].Select("Code='" + mappedPlusCodes[mappingPlusCodesCount] + "'");


                    if (hardwaremappedSoftwares.Length != 0)
                    {
                        // Follows the Software_Id to its Flag rows in the variant list, then each
                        // flag by Name to the description file's Flag table.
                        foreach (DataRow hardwaremappedSoftware in
                            varientListValues.Tables["Flag"].Select("Software_Id='" + hardwaremappedSoftwares[0]["Software_Id"].ToString() + "'"))
                        {
                            // Takes the first column of the first description-file Flag with this
                            // name. If none exists, the indexer throws, and the catch ends the
                            // mapping.
                            flagId =
                                    descriptionFileValues.Tables["Flag"].
                                        Select("Name='" + hardwaremappedSoftware["Name"] + "'")[0][0].ToString();
                            // FBName rows linked to the flag list the function blocks with their
                            // Name, AppID and InstanceNumber.
                            DataRow[] swmappedfunctions =
                                  descriptionFileValues.Tables["FBName"].
                                      Select("Flag_Id='" + flagId + "'");
                            foreach (DataRow hardwareFunctionMapping in swmappedfunctions)
                            {
                                // Two maps are built. FilterInfo keys are "AppID*TypeId", and
                                // FilterInfoWithFlagNames keys are "FlagName*AppID*TypeId"; both
                                // hold lists of instance numbers.
                                if (fbTypeIds1.ContainsKey(hardwareFunctionMapping["Name"].ToString()))
                                {
                                    if (hardwareFunctionTypeMap1.ContainsKey(hardwareFunctionMapping["AppID"].ToString() + "*" + fbTypeIds1[hardwareFunctionMapping["Name"].ToString()]))
                                    {
                                        // Instance numbers are merged without duplicates in
                                        // first-seen order. For example, an existing list
                                        // ["1","4"] plus an InstanceNumber of " 1,2,,3 " is
                                        // trimmed and split with empty entries removed into 1, 2,
                                        // 3, and becomes ["1","4","2","3"].
                                        string[] instanceNumber = hardwareFunctionMapping["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string i in instanceNumber)
                                        {
                                            if (!hardwareFunctionTypeMap1[hardwareFunctionMapping["AppID"].ToString() + "*" + fbTypeIds1[hardwareFunctionMapping["Name"].ToString()]].Contains(i))
                                            {
                                                hardwareFunctionTypeMap1[hardwareFunctionMapping["AppID"].ToString() + "*" + fbTypeIds1[hardwareFunctionMapping["Name"].ToString()]].Add(i);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A new key starts with the split list as it is, so
                                        // duplicates inside one InstanceNumber value are kept.
                                        List<string> instanceNumbers = new List<string>();
                                        instanceNumbers.AddRange(
                                            hardwareFunctionMapping["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        hardwareFunctionTypeMap1.Add(hardwareFunctionMapping["AppID"].ToString() + "*" + fbTypeIds1[hardwareFunctionMapping["Name"].ToString()],
                                            instanceNumbers);

                                    }

                                    // The flag-name map is keyed per flag, so one function block
                                    // reached through two flags yields two entries there but only
                                    // one in FilterInfo.
                                    if (returnhardwareFunctionTypeMap1.ContainsKey(
                                            hardwaremappedSoftware["Name"].ToString() + "*" + hardwareFunctionMapping["AppID"].ToString() + "*" + fbTypeIds1[hardwareFunctionMapping["Name"].ToString()]))
                                    {
                                        string[] instanceNumber = hardwareFunctionMapping["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string i in instanceNumber)
                                        {
                                            if (!returnhardwareFunctionTypeMap1[hardwaremappedSoftware["Name"].ToString() + "*" + hardwareFunctionMapping["AppID"].ToString() + "*" + fbTypeIds1[hardwareFunctionMapping["Name"].ToString()]].Contains(i))
                                            {
                                                returnhardwareFunctionTypeMap1[hardwaremappedSoftware["Name"].ToString() + "*" + hardwareFunctionMapping["AppID"].ToString() + "*" + fbTypeIds1[hardwareFunctionMapping["Name"].ToString()]].Add(i);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> instanceNumbers = new List<string>();
                                        instanceNumbers.AddRange(
                                            hardwareFunctionMapping["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        returnhardwareFunctionTypeMap1.Add(
                                            hardwaremappedSoftware["Name"].ToString() + "*" + hardwareFunctionMapping["AppID"].ToString() + "*" + fbTypeIds1[hardwareFunctionMapping["Name"].ToString()],
                                            instanceNumbers);
                                    }
                                }
                                else
                                {
                                    // The warning names the function block; that block adds
                                    // nothing to either map.
                                    CP.Core.Classes.Log.Write("Function Block " + hardwareFunctionMapping["Name"].ToString() + " Type Id is not present in the IED description File", CP.Core.Classes.SeverityLevel.Warning);
                                }
                            }
                        }
                    }
                }

                // Function blocks tied to the chosen display are merged the same way. The display
                // is found by Name in the DisplayName table, and its first column is matched
                // against DisplayName_Id.
                if (displayName != string.Empty)
                {
                    // If the display name is absent from the DisplayName table, the indexer
                    // throws, and the catch ends the mapping before anything is written.
                    DataRow[] displayMappedFunctions =
                               descriptionFileValues.Tables["FBName"].
                                   Select("DisplayName_Id='" + descriptionFileValues.Tables["DisplayName"].Select("Name='" + displayName + "'")[0][0].ToString() + "'");
                    foreach (DataRow displayMappedFunction in displayMappedFunctions)
                    {
                        if (fbTypeIds1.ContainsKey(displayMappedFunction["Name"].ToString()))
                        {
                            if (hardwareFunctionTypeMap1.ContainsKey(displayMappedFunction["AppID"].ToString() + "*" + fbTypeIds1[displayMappedFunction["Name"].ToString()]))
                            {
                                // Same duplicate-free merge of instance numbers as for the
                                // software-mapped function blocks.
                                string[] instanceNumber = displayMappedFunction["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string i in instanceNumber)
                                {
                                    if (!hardwareFunctionTypeMap1[displayMappedFunction["AppID"].ToString() + "*" + fbTypeIds1[displayMappedFunction["Name"].ToString()]].Contains(i))
                                    {
                                        hardwareFunctionTypeMap1[displayMappedFunction["AppID"].ToString() + "*" + fbTypeIds1[displayMappedFunction["Name"].ToString()]].Add(i);
                                    }
                                }
                            }
                            else
                            {
                                List<string> instanceNumbers = new List<string>();
                                instanceNumbers.AddRange(
                                    displayMappedFunction["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                hardwareFunctionTypeMap1.Add(displayMappedFunction["AppID"].ToString() + "*" + fbTypeIds1[displayMappedFunction["Name"].ToString()],
                                    instanceNumbers);

                            }

                            // Flag-name entries for display functions use the Fsel row's Name in
                            // place of a flag name, and they are added only when that row was
                            // found.
                            if (displayHardwareRow != null)
                            {
                                if (returnhardwareFunctionTypeMap1.ContainsKey(displayHardwareRow["Name"].ToString() + "*" + displayMappedFunction["AppID"].ToString() + "*" + fbTypeIds1[displayMappedFunction["Name"].ToString()]))
                                {
                                    string[] instanceNumber = displayMappedFunction["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string i in instanceNumber)
                                    {
                                        if (!returnhardwareFunctionTypeMap1[displayHardwareRow["Name"].ToString() + "*" + displayMappedFunction["AppID"].ToString() + "*" + fbTypeIds1[displayMappedFunction["Name"].ToString()]].Contains(i))
                                        {
                                            returnhardwareFunctionTypeMap1[displayHardwareRow["Name"].ToString() + "*" + displayMappedFunction["AppID"].ToString() + "*" + fbTypeIds1[displayMappedFunction["Name"].ToString()]].Add(i);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> instanceNumbers = new List<string>();
                                    instanceNumbers.AddRange(
                                        displayMappedFunction["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    returnhardwareFunctionTypeMap1.Add(displayHardwareRow["Name"].ToString() + "*" + displayMappedFunction["AppID"].ToString() + "*" + fbTypeIds1[displayMappedFunction["Name"].ToString()],
                                        instanceNumbers);
                                }
                            }
                        }
                        else
                        {
                            CP.Core.Classes.Log.Write("Function Block " + displayMappedFunction["Name"].ToString() + " Type Id is not present in the IED description File", CP.Core.Classes.SeverityLevel.Warning);
                        }
                    }
                }

                // The reserved key "$" holds a one-element list with the Fsel row's Value. The
                // same list instance goes into both maps, and an existing "$" entry is left
                // untouched.
                if (displayName != string.Empty)
                {
                    List<string> fbNames = new List<string>();
                    if (displayHardwareRow != null)
                    {
                        if (!hardwareFunctionTypeMap1.ContainsKey("$"))
                        {
                            fbNames.Add(displayHardwareRow["Value"].ToString());
                            hardwareFunctionTypeMap1.Add("$", fbNames);
                        }

                        if (!returnhardwareFunctionTypeMap1.ContainsKey("$"))
                        {
                            returnhardwareFunctionTypeMap1.Add("$", fbNames);
                        }
                    }
                }

                // Copies the current FilterInfo values into the mediator's property list before
                // they are overwritten. The object overload skips a null or empty dictionary.
                AddPropertyToList("BackupFilterInfo", _nsoObject.Dso.GetPropertyValue("FilterInfo"));
                AddPropertyToList("BackupFilterInfoWithFlagNames", _nsoObject.Dso.GetPropertyValue("FilterInfoWithFlagNames"));

                // Replaces both filter dictionaries on the data object with the newly built maps.
                _nsoObject.Dso.SetPropertyValue("FilterInfo", hardwareFunctionTypeMap1);
                _nsoObject.Dso.SetPropertyValue("FilterInfoWithFlagNames", returnhardwareFunctionTypeMap1);
            }
            catch (Exception exp)
            {
                // An exception becomes a debug message. Properties already added to the mediator's
                // list stay, and the data object keeps its previous filters.
                PCMToolMessage no = new PCMToolMessage(exp.Message, Utility.Logging.Category.Debug, "", _iedCaption);
            }
            finally
            {
                serverIedList.Dispose();
            }
        }

        /// <summary>
        /// Adds the property to list.
        /// </summary>
        /// <param name="propetyName">Name of the propety.</param>
        /// <param name="propertyValue">The property value.</param>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            // Null or empty values are ignored, so an earlier non-empty entry is kept rather than
            // cleared. Otherwise the entry is added, or overwritten if it exists.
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
        /// Adds the property to list.
        /// </summary>
        /// <param name="propetyName">Name of the propety.</param>
        /// <param name="propertyValue">The property value.</param>
        private void AddPropertyToList(string propetyName, object propertyValue)
        {
            // The value is expected to be a Dictionary<string, List<string>>; null or an empty
            // dictionary leaves the property list unchanged.
            if (propertyValue != null && (propertyValue as Dictionary<string, List<string>>).Count != 0)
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
        /// Handles the Leave event of the associatedCPWizardPage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void associatedCPWizardPage_Leave(object sender, EventArgs e)
        {
            string OrderCode = string.Empty;

            // The stored order code is built from the sixteen drop-down texts, whereas
            // ComboBox_ContentChanged and copy use the text boxes.
            OrderCode = comboOrderCode_1.Text + comboOrderCode_2.Text + comboOrderCode_3.Text + comboOrderCode_4.Text + comboOrderCode_5.Text + comboOrderCode_6.Text + comboOrderCode_7.Text + comboOrderCode_8.Text + comboOrderCode_9.Text + comboOrderCode_10.Text + comboOrderCode_11.Text + comboOrderCode_12.Text + comboOrderCode_13.Text + comboOrderCode_14.Text + comboOrderCode_15.Text + comboOrderCode_16.Text;

            // Written only when the data object already has an OrderCode property; the Enter
            // handler creates one under General.
            if (_nsoObject.Dso.HasProperty("OrderCode"))
            {
                _nsoObject.Dso.SetPropertyValue("OrderCode", OrderCode);
            }

            // Also recorded as OrderOption in the mediator's property list, unless it is empty.
            AddPropertyToList("OrderOption", OrderCode);
            // Plus codes must be generated first, because MapOrderCodeToTypeData splits _plusCode.
            _plusCode = GenerateOrdercode();

            if (!string.IsNullOrEmpty(_plusCode))
            {
                //Mapping Order code with Software and Hardware and passing those values to Type Data
                MapOrderCodeToTypeData();
            }
            // Re-runs the position check after GenerateOrdercode has enabled Next, so Next again
            // reflects the controls.
            CheckAllMandatoryCardSelected();
        }

        /// <summary>
        /// Loads the order code asper coderules.
        /// </summary>
        /// <param name="basicCode">The basic code.</param>
        /// <param name="digit">The digit.</param>
        /// <param name="code">The code.</param>
        private string[] LoadOrderCodeasperCoderules(string basicCode, string digit, string code)
        {
            try
            {
                string outMessage = string.Empty;
                string[] output = null;
                DataSet codeRules = null;
                string ReqdMessageKey = string.Empty;
                // CodeRule rows hold BasicCode, Digit, Code, DependentDigit and PossibleCodes.
                // With no rules data the method returns null and changes nothing.
                codeRules = _configWizardFacade.GetCodeRules(_varientListPath);
                if (codeRules != null)
                {
                    // Simple rules match the basic code, digit and code exactly. Each matching row
                    // replaces the list of its dependent position with PossibleCodes split on ',';
                    // for example, "A,B" on DependentDigit "11" leaves drop-down 9 offering A and
                    // B.
                    DataRow[] codeRulesFilterRows = codeRules.Tables["CodeRule"].Select("BasicCode='" + basicCode + "' and Digit='" + digit + "' and Code='" + code + "'");
                    if (codeRulesFilterRows.Length != 0)
                    {
                        foreach (DataRow codeRulesFilterRow in codeRulesFilterRows)
                        {
                            // The return value is the PossibleCodes of the last simple rule
                            // processed, or null if none matched; compound rules never change it.
                            output = codeRulesFilterRow["PossibleCodes"].ToString().Split(new char[] { ',' });
                            string dependantDigit = codeRulesFilterRow["DependentDigit"].ToString();
                            UpdateDependantOrderCodes(dependantDigit, output);
                        }
                    }
                    List<DataRow> filteredRows = new List<DataRow>();
                    // Compound rules list several digits separated by ';'. The LIKE patterns find
                    // rows where the current digit is the first, a middle or the last entry, and
                    // the loop then keeps rows whose code at that same index equals the current
                    // code.
                    foreach (DataRow codeRulesFilterRow in codeRules.Tables["CodeRule"].Select("BasicCode='" + basicCode + "' and  ((Digit like '" + digit + ";*') or (Digit like'*;" + digit + ";*') or (Digit like '*;" + digit + "'))"))
                    {
                        string[] tempDigits = codeRulesFilterRow["Digit"].ToString().Split(new char[] { ';' });
                        string[] tempCodes = codeRulesFilterRow["Code"].ToString().Split(new char[] { ';' });
                        for (int i = 0; i < tempDigits.Length; i++)
                        {
                            // A row where the digit appears twice with the same code is added to
                            // the filtered list twice.
                            if (tempDigits[i].Equals(digit, StringComparison.InvariantCultureIgnoreCase) && tempCodes[i].Equals(code, StringComparison.InvariantCultureIgnoreCase))
                            {
                                filteredRows.Add(codeRulesFilterRow);
                            }
                        }
                    }
                    foreach (DataRow codeRulesFilterRow in filteredRows)
                    {
                        string[] tempDigits = codeRulesFilterRow["Digit"].ToString().Split(new char[] { ';' });
                        string[] tempCodes = codeRulesFilterRow["Code"].ToString().Split(new char[] { ';' });
                        bool isMatch = false;
                        // Every other digit in the row must match the selected item of its
                        // drop-down, ignoring case, and the first mismatch stops the check. For
                        // example, Digit "4;9" with Code "B;C" applies when position 4 is B and
                        // drop-down 7 (digit 9) shows C.
                        for (int i = 0; i < tempDigits.Length; i++)
                        {
                            if (!digit.Equals(tempDigits[i], StringComparison.InvariantCultureIgnoreCase))
                            {
                                switch (tempDigits[i])
                                {
                                    case "1":
                                        isMatch = (comboOrderCode_1.SelectedItem != null && comboOrderCode_1.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "2":
                                        isMatch = (comboOrderCode_2.SelectedItem != null && comboOrderCode_2.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "3":
                                        isMatch = (comboOrderCode_3.SelectedItem != null && comboOrderCode_3.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "4":
                                        isMatch = (comboOrderCode_4.SelectedItem != null && comboOrderCode_4.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "5,6":
                                        isMatch = (comboOrderCode_5.SelectedItem != null && comboOrderCode_5.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "7,8":
                                        isMatch = (comboOrderCode_6.SelectedItem != null && comboOrderCode_6.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "9":
                                        isMatch = (comboOrderCode_7.SelectedItem != null && comboOrderCode_7.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "10":
                                        isMatch = (comboOrderCode_8.SelectedItem != null && comboOrderCode_8.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "11":
                                        isMatch = (comboOrderCode_9.SelectedItem != null && comboOrderCode_9.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "12":
                                        isMatch = (comboOrderCode_10.SelectedItem != null && comboOrderCode_10.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "13":
                                        isMatch = (comboOrderCode_11.SelectedItem != null && comboOrderCode_11.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "14":
                                        isMatch = (comboOrderCode_12.SelectedItem != null && comboOrderCode_12.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "15":
                                        isMatch = (comboOrderCode_13.SelectedItem != null && comboOrderCode_13.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "16":
                                        isMatch = (comboOrderCode_14.SelectedItem != null && comboOrderCode_14.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "17":
                                        isMatch = (comboOrderCode_15.SelectedItem != null && comboOrderCode_15.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                    case "18":
                                        isMatch = (comboOrderCode_16.SelectedItem != null && comboOrderCode_16.SelectedItem.ToString().Equals(tempCodes[i], StringComparison.InvariantCultureIgnoreCase));
                                        break;
                                }
                                if (!isMatch)
                                {
                                    break;
                                }
                            }
                        }
                        // For a matching row, DependentDigit and PossibleCodes are split on ';'
                        // into parallel lists, and each PossibleCodes part is split again on ','.
                        // For example, "11;12" with "A,B;C" restricts drop-down 9 to A and B and
                        // drop-down 10 to C. Fewer PossibleCodes parts than dependent digits
                        // throws, and the exception is caught below.
                        if (isMatch)
                        {
                            string[] dependantDigits = codeRulesFilterRow["DependentDigit"].ToString().Split(new char[] { ';' });
                            string[] dependantCodes = codeRulesFilterRow["PossibleCodes"].ToString().Split(new char[] { ';' });
                            for (int i = 0; i < dependantDigits.Length; i++)
                            {
                                UpdateDependantOrderCodes(dependantDigits[i], dependantCodes[i].Split(new char[] { ',' }));
                            }
                        }
                    }
                }
                return output;
            }

            catch (Exception exp)
            {

                // Any failure is logged as an error, and null is returned. Lists already replaced
                // for earlier dependent positions stay replaced.
                CP.Core.Classes.Log.Write(exp, CP.Core.Classes.SeverityLevel.Error);
                return null;
            }
        }

        /// <summary>
        /// Routes a digit key to its drop-down, text box and description label using the mapping
        /// shared by the whole page. An unknown key, including one with stray spaces, does nothing.
        /// </summary>
        private void UpdateDependantOrderCodes(string dependantDigit, string[] possibleCodes)
        {
            switch (dependantDigit)
            {

                case "1":
                    UpdateOrderCodeOptions(comboOrderCode_1, textOrderCode_1, descOrderCode_1, possibleCodes);
                    break;
                case "2":
                    UpdateOrderCodeOptions(comboOrderCode_2, textOrderCode_2, descOrderCode_2, possibleCodes);
                    break;
                case "3":
                    UpdateOrderCodeOptions(comboOrderCode_3, textOrderCode_3, descOrderCode_3, possibleCodes);
                    break;
                case "4":
                    UpdateOrderCodeOptions(comboOrderCode_4, textOrderCode_4, descOrderCode_4, possibleCodes);
                    break;
                case "5,6":
                    UpdateOrderCodeOptions(comboOrderCode_5, textOrderCode_5, descOrderCode_5, possibleCodes);
                    break;
                case "7,8":
                    UpdateOrderCodeOptions(comboOrderCode_6, textOrderCode_6, descOrderCode_6, possibleCodes);
                    break;
                case "9":
                    UpdateOrderCodeOptions(comboOrderCode_7, textOrderCode_7, descOrderCode_7, possibleCodes);
                    break;
                case "10":
                    UpdateOrderCodeOptions(comboOrderCode_8, textOrderCode_8, descOrderCode_8, possibleCodes);
                    break;
                case "11":
                    UpdateOrderCodeOptions(comboOrderCode_9, textOrderCode_9, descOrderCode_9, possibleCodes);
                    break;
                case "12":
                    UpdateOrderCodeOptions(comboOrderCode_10, textOrderCode_10, descOrderCode_10, possibleCodes);
                    break;
                case "13":
                    UpdateOrderCodeOptions(comboOrderCode_11, textOrderCode_11, descOrderCode_11, possibleCodes);
                    break;
                case "14":
                    UpdateOrderCodeOptions(comboOrderCode_12, textOrderCode_12, descOrderCode_12, possibleCodes);
                    break;
                case "15":
                    UpdateOrderCodeOptions(comboOrderCode_13, textOrderCode_13, descOrderCode_13, possibleCodes);
                    break;
                case "16":
                    UpdateOrderCodeOptions(comboOrderCode_14, textOrderCode_14, descOrderCode_14, possibleCodes);
                    break;
                case "17":
                    UpdateOrderCodeOptions(comboOrderCode_15, textOrderCode_15, descOrderCode_15, possibleCodes);
                    break;
                case "18":
                    UpdateOrderCodeOptions(comboOrderCode_16, textOrderCode_16, descOrderCode_16, possibleCodes);
                    break;
            }
        }

        /// <summary>
        /// Updates the order code options.
        /// </summary>
        /// <param name="orderCodeComboBox">The order code combo box.</param>
        /// <param name="orderCodeTextBox">The order code text box.</param>
        /// <param name="orderCodeLabel">The order code label.</param>
        /// <param name="orderCodeList">The order code list.</param>
        private void UpdateOrderCodeOptions(ComboBox orderCodeComboBox, TextBox orderCodeTextBox, Label orderCodeLabel, string[] orderCodeList)
        {
            // Remembers the current choice, so it survives the list replacement when the new list
            // still allows it.
            string selectedText = orderCodeComboBox.Text;
            orderCodeComboBox.Items.Clear();
            // The new items come straight from the rule text; they are not trimmed or
            // de-duplicated.
            orderCodeComboBox.Items.AddRange(orderCodeList);
            // Reselects by value: with a current "B" and a new list "A,C" nothing is selected and
            // Text becomes empty, while with "A,B" B stays selected. A changed selection raises
            // SelectedIndexChanged and the matching handler.
            orderCodeComboBox.SelectedItem = selectedText;
            if (orderCodeComboBox.Text != string.Empty)
            {
                // The choice survived, so the drop-down text is set from the text box, both
                // controls turn white and the description is shown.
                orderCodeComboBox.Text = orderCodeTextBox.Text;
                orderCodeTextBox.BackColor = Color.White;
                orderCodeComboBox.BackColor = Color.White;
                orderCodeLabel.Visible = true;
            }
            // The choice did not survive: the text box is cleared, which runs its TextChanged
            // validation. Both controls turn yellow, the description is hidden, and a localized
            // prompt looked up by message id is assigned to the drop-down text.
            if (orderCodeComboBox.Text == string.Empty)
            {
                orderCodeTextBox.Text = string.Empty;
                orderCodeTextBox.BackColor = Color.Yellow;
                orderCodeComboBox.BackColor = Color.Yellow;
                orderCodeComboBox.Text = _langSupport.GetMessages("800601", _cultureName);
                orderCodeLabel.Visible = false;
            }
        }

        private void txtCopyStripMenuItem_click(object sender, EventArgs e)
        {
            try
            {
                // Places the sixteen text-box values, joined, on the clipboard as plain string
                // data.
                Clipboard.SetData(DataFormats.StringFormat, GetOrderNumberFromFields());
            }
            catch (Exception exp)
            {
                // Clipboard failures are reported as a debug message with the exception text.
                PCMToolMessage no = new PCMToolMessage("Error while copying the order code. " + exp.Message, Utility.Logging.Category.Debug);

            }
        }

        /// <summary>
        /// Returns a string typed as object, with the text boxes joined in position order and no
        /// separators; for example, "A", "B", "C", "D" and "EF" give "ABCDEF".
        /// </summary>
        private object GetOrderNumberFromFields()
        {
            return textOrderCode_1.Text + textOrderCode_2.Text + textOrderCode_3.Text + textOrderCode_4.Text + textOrderCode_5.Text + textOrderCode_6.Text + textOrderCode_7.Text + textOrderCode_8.Text + textOrderCode_9.Text + textOrderCode_10.Text + textOrderCode_11.Text + textOrderCode_12.Text + textOrderCode_13.Text + textOrderCode_14.Text + textOrderCode_15.Text + textOrderCode_16.Text;
        }

        /// <summary>
        /// The menu click and the Ctrl+V key path share the same paste routine.
        /// </summary>
        private void pasteOrderCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PastingOrderCodeToComboandTextbox();
        }

        private void PastingOrderCodeToComboandTextbox()
        {
            string orderCode = string.Empty;

            orderCode = Clipboard.GetText();


            if (!string.IsNullOrEmpty(orderCode))
            {
                char[] chr = orderCode.ToCharArray();
                if (chr.Length == 18)
                {
                    textOrderCode_1.Text = chr.GetValue(0).ToString();
                    textOrderCode_2.Text = chr.GetValue(1).ToString();
                    textOrderCode_3.Text = chr.GetValue(2).ToString();
                    textOrderCode_4.Text = chr.GetValue(3).ToString();
                    textOrderCode_5.Text = chr.GetValue(4).ToString() + chr.GetValue(5).ToString();
                    textOrderCode_6.Text = chr.GetValue(6).ToString() + chr.GetValue(7).ToString();
                    textOrderCode_7.Text = chr.GetValue(8).ToString();
                    textOrderCode_8.Text = chr.GetValue(9).ToString();
                    textOrderCode_9.Text = chr.GetValue(10).ToString();
                    textOrderCode_10.Text = chr.GetValue(11).ToString();
                    textOrderCode_11.Text = chr.GetValue(12).ToString();
                    textOrderCode_12.Text = chr.GetValue(13).ToString();
                    textOrderCode_13.Text = chr.GetValue(14).ToString();
                    textOrderCode_14.Text = chr.GetValue(15).ToString();
                    textOrderCode_15.Text = chr.GetValue(16).ToString();
                    textOrderCode_16.Text = chr.GetValue(17).ToString();
                }
                else if (orderCode != null && orderCode.Length == 1)
                {
                    if (textOrderCode_1.Text == "")
                        textOrderCode_1.Text = orderCode;
                    if (textOrderCode_2.Text == "")
                        textOrderCode_2.Text = orderCode;
                    if (textOrderCode_3.Text == "")
                        textOrderCode_3.Text = orderCode;
                    if (textOrderCode_4.Text == "")
                        textOrderCode_4.Text = orderCode;
                    if (textOrderCode_5.Text == "")
                        textOrderCode_5.Text = orderCode;
                    if (textOrderCode_6.Text == "")
                        textOrderCode_6.Text = orderCode;
                    if (textOrderCode_7.Text == "")
                        textOrderCode_7.Text = orderCode;
                    if (textOrderCode_8.Text == "")
                        textOrderCode_8.Text = orderCode;
                    if (textOrderCode_9.Text == "")
                        textOrderCode_9.Text = orderCode;
                    if (textOrderCode_10.Text == "")
                        textOrderCode_10.Text = orderCode;
                    if (textOrderCode_11.Text == "")
                        textOrderCode_11.Text = orderCode;
                    if (textOrderCode_12.Text == "")
                        textOrderCode_12.Text = orderCode;
                    if (textOrderCode_13.Text == "")
                        textOrderCode_13.Text = orderCode;
                    if (textOrderCode_14.Text == "")
                        textOrderCode_14.Text = orderCode;
                    if (textOrderCode_15.Text == "")
                        textOrderCode_15.Text = orderCode;
                    if (textOrderCode_16.Text == "")
                        textOrderCode_16.Text = orderCode;
                }
                else
                {
                    // Any other length marks all thirty-two input controls yellow, clears the text
                    // boxes, deselects every drop-down and shows a localized message. Clearing the
                    // text boxes runs their validation, which keeps them yellow and disables Next.
                    textOrderCode_1.BackColor = Color.Yellow;
                    textOrderCode_2.BackColor = Color.Yellow;
                    textOrderCode_3.BackColor = Color.Yellow;
                    textOrderCode_4.BackColor = Color.Yellow;
                    textOrderCode_5.BackColor = Color.Yellow;
                    textOrderCode_6.BackColor = Color.Yellow;
                    textOrderCode_7.BackColor = Color.Yellow;
                    textOrderCode_8.BackColor = Color.Yellow;
                    textOrderCode_9.BackColor = Color.Yellow;
                    textOrderCode_10.BackColor = Color.Yellow;
                    textOrderCode_11.BackColor = Color.Yellow;
                    textOrderCode_12.BackColor = Color.Yellow;
                    textOrderCode_13.BackColor = Color.Yellow;
                    textOrderCode_14.BackColor = Color.Yellow;
                    textOrderCode_15.BackColor = Color.Yellow;
                    textOrderCode_16.BackColor = Color.Yellow;

                    comboOrderCode_1.BackColor = Color.Yellow;
                    comboOrderCode_2.BackColor = Color.Yellow;
                    comboOrderCode_3.BackColor = Color.Yellow;
                    comboOrderCode_4.BackColor = Color.Yellow;
                    comboOrderCode_5.BackColor = Color.Yellow;
                    comboOrderCode_6.BackColor = Color.Yellow;
                    comboOrderCode_7.BackColor = Color.Yellow;
                    comboOrderCode_8.BackColor = Color.Yellow;
                    comboOrderCode_9.BackColor = Color.Yellow;
                    comboOrderCode_10.BackColor = Color.Yellow;
                    comboOrderCode_11.BackColor = Color.Yellow;
                    comboOrderCode_12.BackColor = Color.Yellow;
                    comboOrderCode_13.BackColor = Color.Yellow;
                    comboOrderCode_14.BackColor = Color.Yellow;
                    comboOrderCode_15.BackColor = Color.Yellow;
                    comboOrderCode_16.BackColor = Color.Yellow;

                    textOrderCode_1.Text = "";
                    textOrderCode_2.Text = "";
                    textOrderCode_3.Text = "";
                    textOrderCode_4.Text = "";
                    textOrderCode_5.Text = "";
                    textOrderCode_6.Text = "";
                    textOrderCode_7.Text = "";
                    textOrderCode_8.Text = "";
                    textOrderCode_9.Text = "";
                    textOrderCode_10.Text = "";
                    textOrderCode_11.Text = "";
                    textOrderCode_12.Text = "";
                    textOrderCode_13.Text = "";
                    textOrderCode_14.Text = "";
                    textOrderCode_15.Text = "";
                    textOrderCode_16.Text = "";

                    // Index -1 removes every drop-down selection, so the drop-downs agree with the
                    // cleared text boxes.
                    comboOrderCode_1.SelectedIndex = -1;
                    comboOrderCode_2.SelectedIndex = -1;
                    comboOrderCode_3.SelectedIndex = -1;
                    comboOrderCode_4.SelectedIndex = -1;
                    comboOrderCode_5.SelectedIndex = -1;
                    comboOrderCode_6.SelectedIndex = -1;
                    comboOrderCode_7.SelectedIndex = -1;
                    comboOrderCode_8.SelectedIndex = -1;
                    comboOrderCode_9.SelectedIndex = -1;
                    comboOrderCode_10.SelectedIndex = -1;
                    comboOrderCode_11.SelectedIndex = -1;
                    comboOrderCode_12.SelectedIndex = -1;
                    comboOrderCode_13.SelectedIndex = -1;
                    comboOrderCode_14.SelectedIndex = -1;
                    comboOrderCode_15.SelectedIndex = -1;
                    comboOrderCode_16.SelectedIndex = -1;

                    // The message text is looked up by id for the cached culture.
                    MessageBox.Show(_langSupport.GetMessages("800602", _cultureName));
                }
            }
        }

        private void PasteOrderCode(object sender, KeyPressEventArgs e)
        {
            // KeyChar 22 is the control character that Ctrl+V produces. The exact comparison with
            // Keys.Control means a combination that includes Shift or Alt is not treated as paste.
            if (Control.ModifierKeys == Keys.Control && e.KeyChar == 22)
            {
                System.Windows.Forms.IDataObject iData = Clipboard.GetDataObject();
                // Pastes only when the clipboard offers string data. Setting Handled then stops
                // the text box from inserting the raw clipboard text itself; without string data,
                // the key press is left to the text box.
                if (iData != null && iData.GetDataPresent(System.Windows.Forms.DataFormats.StringFormat))
                {
                    PastingOrderCodeToComboandTextbox();
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Wired by the designer to the KeyPress event of all sixteen text boxes; it only forwards
        /// to PasteOrderCode.
        /// </summary>
        private void TextBox_KeyPressed(object sender, KeyPressEventArgs e)
        {
            PasteOrderCode(sender, e);
        }

        #endregion
    }
}
