/*
 * Drives a wizard page where an order code is picked slot by slot from sixteen drop-down lists,
 * each paired with a text box and a description label, and turns the finished choice into
 * configuration entries for the wizard. On entry the page reads a variant list file located
 * through the navigator object, fills the slot titles and the slot 1 list, and restores an order
 * code saved on the object's data object. Each later selection re-describes its slot, narrows
 * other slots through the code-rule tables and re-evaluates whether Next may be enabled, with
 * combo and text box of a slot kept in step through their change handlers. On leaving, the
 * selection is mapped to plus codes and then to housing, hardware, display and function-block
 * filter entries in the mediator's shared property list. Slots map to the variant list's digit
 * keys as "1" to "4", "5,6", "7,8", then "9" to "18" for slots 7 to 16.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using Crownwood.DotNetMagic.Controls;

using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.TypeData;
using Category = DRAVEVIO.PCM.Utility.Logging.Category;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    public partial class LUT_OrderCodeOfflinePage : CPUserControl
    {
        #region << private Data Members >>

        /// <summary>
        /// Path of the IED description file, set in LoadOrderCodeNames and, when still empty, again
        /// in MapOrderCodeToTypeData, where it feeds the hardware, flag and display lookups and the
        /// function-block type ids.
        /// </summary>
        private string _iedDescriptionFilePath = string.Empty;
        /// <summary>
        /// Resource lookup built from the navigator object's resource file in LoadOrderCodeNames
        /// and used to resolve TitleId and DescriptionId keys into text; it stays null until that
        /// method has run, which happens only when a variant list path was found on entry.
        /// </summary>
        private NativeLangSupport _fileBasedSupport;
        /// <summary>
        /// Resource lookup without a file, used to find the current culture and to fetch the
        /// numbered message texts shown in dialogs, warnings and the combo placeholder.
        /// </summary>
        private NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Helper that resolves the variant list and IED file locations and the resource file for
        /// the navigator object.
        /// </summary>
        private CommonHelper _sharedMethods = new CommonHelper();
        /// <summary>
        /// Variant list file path, resolved again on every page entry; every query for code
        /// details, code rules, plus codes, housings and hardware reads this file.
        /// </summary>
        private string _varientListPath = string.Empty;
        /// <summary>
        /// Concatenated codes of slots 1 to 3, set in LoadandPreselectOrdercodes; it filters the
        /// CodeDetail rows that fill slots 4 to 16 and is the BasicCode key of every code-rule
        /// lookup.
        /// </summary>
        private string _basicCode = string.Empty;
        /// <summary>
        /// Class and assembly details for the subsystem facade; the constructor reads indices 0 to
        /// 4, so the array must hold at least five entries.
        /// </summary>
        private string[] _assemblyInfo;
        /// <summary>
        /// Plus codes for the current selection joined with '+', written by GenerateOrdercode and
        /// split again in MapOrderCodeToTypeData to drive every lookup there.
        /// </summary>
        private string _plusCode = string.Empty;
        /// <summary>
        /// Culture name resolved on the first page entry and reused afterwards for every localized
        /// message lookup.
        /// </summary>
        private string _cultureName = string.Empty;
        /// <summary>
        /// Type-data facade obtained once from the subsystem factory in the constructor.
        /// </summary>
        private ICPConfigTypeDataFacade _cpDAFacade;
        /// <summary>
        /// Wizard facade taken from the mediator on each entry; it reads XML sections, order
        /// options, code rules and type ids, so the list handlers depend on the page having been
        /// entered at least once.
        /// </summary>
        private ICPConfigWizardFacade _configWizardFacade = null;
        /// <summary>
        /// Subsystem facade factory selected in the constructor from the assembly details.
        /// </summary>
        private ICPSubsystemFacadeFactory _cpSubSystemFactory;
        /// <summary>
        /// Navigator object whose data object holds the saved OrderCode property read on entry and
        /// when slots 2 to 16 are preselected.
        /// </summary>
        private IPCMNavigatorStructureObject _nsoObject = null;
        /// <summary>
        /// Wizard control whose EnableNextButton is switched by the validation in
        /// CheckAllMandatoryCardSelected and by GenerateOrdercode.
        /// </summary>
        private IPCMConfigurationWizardControl _associatedPCMWizardControl = null;
        /// <summary>
        /// Caption of the navigator object, passed to log entries and tool messages as context.
        /// </summary>
        private string _iedCaption = string.Empty;
        /// <summary>
        /// Becomes true once RetainSelectedOrderCodes has pushed the saved code into the slots, so
        /// later entries of the same page instance do not apply it again.
        /// </summary>
        private bool _nsoOrdercodesAssigned = false;
        #endregion << private Data Members >>
        #region << Constructors >>

        /// <summary>
        /// Builds the designer controls, then resolves the subsystem facade factory from configured
        /// assembly details and asks it for the type-data facade; there is no catch, so any failure
        /// in these steps propagates out of the constructor.
        /// </summary>
        public LUT_OrderCodeOfflinePage()
        {
            InitializeComponent();
            _assemblyInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            // The five detail strings are passed positionally; an array shorter than five makes
            // this line throw IndexOutOfRangeException.
            _cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(_assemblyInfo[0], _assemblyInfo[1], _assemblyInfo[2], _assemblyInfo[3], _assemblyInfo[4]);
            _cpDAFacade = _cpSubSystemFactory.GetConfigurationTYpeDataFacade();
        }
        #endregion << Constructors >>

        #region << Wizard Page >>

        #region << AssociatedPage >>
        /// <summary>
        /// Runs each time the page is entered: it sizes the wizard dialog to 615 by 670, caches the
        /// mediator's control, facade and navigator object, and disables Next. While slot 1 has no
        /// selection it loads titles, fills slot 1 and restores any saved order code; otherwise it
        /// only re-validates the slots. It also ensures the OrderCode property exists and attaches
        /// help. Any exception disables Next, is written to the log with the caption, wrapped in a
        /// PCMToolMessage and shown in a message box with a localized title.
        /// </summary>
        private void associatedCPWizardPage_Enter(object sender, System.EventArgs e)
        {
            try
            {
                ((Form)associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog).Size = new System.Drawing.Size(615, 670);
                // These references are read fresh on every entry; every other method on the page
                // uses them, so none of them can run meaningfully before this handler.
                _associatedPCMWizardControl = associatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
                _configWizardFacade = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;
                _nsoObject = associatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
                // The caption is refreshed here so later log entries and messages name the current
                // object.
                _iedCaption = associatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Caption;
                // Next starts disabled and is enabled only when CheckAllMandatoryCardSelected
                // finds all sixteen slots filled and in step with their text boxes.
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                // The culture is looked up only while none is cached, so once per page instance.
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(_nsoObject);
                }
                // The variant list location is resolved again on every entry, so the queries below
                // follow the current navigator object.
                _varientListPath = _sharedMethods.GetLocation(_nsoObject, CPFileType.VariantListFile);
                // A selected index of -1 marks the first entry or a page cleared by an invalid
                // paste; only then are the lists built from scratch.
                if (comboOrderCode_1.SelectedIndex.Equals(-1))
                {
                    // Titles and the file-based resource lookup are loaded only when a variant
                    // list path exists; otherwise _fileBasedSupport stays unset for the
                    // description lookups.
                    if (!string.IsNullOrEmpty(_varientListPath))
                    {
                        LoadOrderCodeNames(_varientListPath);
                    }
                    // Cleared before refilling, so a rebuild after a paste reset does not
                    // duplicate slot 1 codes.
                    comboOrderCode_1.Items.Clear();
                    // CodeDetails rows carry Digit, Code, BasicCode and description columns; only
                    // rows with Digit "1" feed slot 1, and no basic-code filter applies to it.
                    DataSet orderCode1Dataset = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList//CodeDetails");

                    foreach (DataRow row in orderCode1Dataset.Tables[0].Rows)
                    {
                        if (System.Convert.ToString(row["Digit"]) == "1")
                        {
                            comboOrderCode_1.Items.Add(row["Code"].ToString());
                        }
                        // This check runs for every row, so slot 1 takes its first item as soon as
                        // one exists; that first change from -1 to 0 raises
                        // comboOrderCode_1_SelectedIndexChanged, which fills slots 2 to 16, and
                        // later assignments of the same index raise nothing.
                        if (comboOrderCode_1.Items.Count != 0)
                        {
                            comboOrderCode_1.SelectedIndex = 0;
                        }
                    }
                    // The saved code is applied only once per page instance and only when the data
                    // object's OrderCode value is non-empty.
                    if (!_nsoOrdercodesAssigned && Convert.ToString(_nsoObject.Dso.GetPropertyValue("OrderCode")) != string.Empty)
                    {
                        RetainSelectedOrderCodes(Convert.ToString(_nsoObject.Dso.GetPropertyValue("OrderCode")));
                    }
                }
                else
                {
                    // On re-entry the lists and selections are kept as they are and only the Next
                    // button state is recomputed.
                    CheckAllMandatoryCardSelected();
                }
                // Creates the OrderCode string property in the General category only when missing,
                // so an existing saved value survives re-entry and can be read back later.
                if (!_nsoObject.Dso.HasProperty("OrderCode", "General"))
                {
                    PropertySpec propertySpec = new PropertySpec("OrderCode", "string", "Misc", "Product Type Code");
                    _nsoObject.Dso.CreatePropertySpec(propertySpec, "General");
                }

                // Adding help to the wizard control
                if (associatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
                {
                    // Points the wizard's help at a fixed topic inside the kernel's help file,
                    // only when a help file is configured.
                    associatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(associatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, System.Windows.Forms.HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.LICENSEUPDATE.LICENSE.html");
                }
            }
            catch (Exception exception)
            {
                // Any failure during entry leaves Next disabled; the message is logged, wrapped in
                // a PCMToolMessage and shown modally.
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                Log.Write(exception.Message, SeverityLevel.Error, _iedCaption);
                new PCMToolMessage(exception.Message, Category.Error);
                MessageBox.Show(exception.Message, _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets the sixteen name labels from the CodeDigits rows of the variant list and creates
        /// the file-based resource lookup that the description lookups rely on. Each row's Digit
        /// key picks one label: "1" to "4" go to labels 1 to 4, "5,6" to label 5, "7,8" to label 6,
        /// and "9" to "18" to labels 7 to 16; rows with any other key are ignored. The rows are
        /// read from _varientListPath. Exceptions propagate to the entry handler.
        /// </summary>
        private void LoadOrderCodeNames(string varientListFilePath)
        {
            string fileBasedResourcePath = string.Empty;
            try
            {
                // The IED description path is cached here for MapOrderCodeToTypeData.
                _iedDescriptionFilePath = associatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(_nsoObject, CPFileType.IedFile);
                fileBasedResourcePath = _sharedMethods.GetResourceFile(_nsoObject);
                // The resource lookup is built from the resource file's name without extension and
                // its directory.
                _fileBasedSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(fileBasedResourcePath), Path.GetDirectoryName(fileBasedResourcePath));

                // CodeDigits rows describe the slot titles, one row per digit key, with Title and
                // TitleId columns.
                DataSet orderCode1Dataset = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList//CodeDigits");
                foreach (DataRow row in orderCode1Dataset.Tables[0].Rows)
                {
                    // Title rule shared by every case: an empty TitleId uses the Title text;
                    // otherwise the localized string for TitleId is used, falling back to Title
                    // when the resource yields an empty string.
                    switch (row["Digit"].ToString())
                    {
                        case "1":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_1.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_1.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_1.Text))
                                {
                                    nameOrderCode_1.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "2":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_2.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_2.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_2.Text))
                                {
                                    nameOrderCode_2.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "3":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_3.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_3.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_3.Text))
                                {
                                    nameOrderCode_3.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "4":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_4.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_4.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_4.Text))
                                {
                                    nameOrderCode_4.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        // Slot 5 covers two digit positions, so its key is the pair "5,6"; slot 6
                        // likewise uses "7,8".
                        case "5,6":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_5.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_5.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_5.Text))
                                {
                                    nameOrderCode_5.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "7,8":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_6.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_6.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_6.Text))
                                {
                                    nameOrderCode_6.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        // From here on the slot number is the digit minus two, e.g. digit "12"
                        // fills nameOrderCode_10.
                        case "9":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_7.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_7.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_7.Text))
                                {
                                    nameOrderCode_7.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "10":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_8.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_8.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_8.Text))
                                {
                                    nameOrderCode_8.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "11":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_9.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_9.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_9.Text))
                                {
                                    nameOrderCode_9.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "12":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_10.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_10.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_10.Text))
                                {
                                    nameOrderCode_10.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "13":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_11.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_11.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_11.Text))
                                {
                                    nameOrderCode_11.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "14":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_12.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_12.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_12.Text))
                                {
                                    nameOrderCode_12.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "15":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_13.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_13.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_13.Text))
                                {
                                    nameOrderCode_13.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "16":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_14.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_14.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_14.Text))
                                {
                                    nameOrderCode_14.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "17":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_15.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_15.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_15.Text))
                                {
                                    nameOrderCode_15.Text = row["Title"].ToString();
                                }
                            }
                            break;
                        case "18":
                            if (string.IsNullOrEmpty(row["TitleId"].ToString()))
                            {
                                nameOrderCode_16.Text = row["Title"].ToString();
                            }
                            else
                            {
                                nameOrderCode_16.Text = _fileBasedSupport.GetResourceString(row["TitleId"].ToString());
                                if (string.IsNullOrEmpty(nameOrderCode_16.Text))
                                {
                                    nameOrderCode_16.Text = row["Title"].ToString();
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Slot 1 drives the others: a change with a real selection rebuilds and preselects slots 2
        /// to 16 before slot 1's own description, text box and code rules are updated.
        /// </summary>
        private void comboOrderCode_1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With an empty list there is nothing to rebuild from.
            if (comboOrderCode_1.Items.Count != 0)
            {
                if (comboOrderCode_1.SelectedIndex != -1)
                {
                    // Skipped when the selection is cleared to -1, as after an invalid paste, so
                    // the dependent lists are left as they are.
                    LoadandPreselectOrdercodes();
                }
            }
            // Runs even without a selection, so the slot 1 text box follows the combo text and the
            // Next state is recomputed.
            LoadDescriptionBasedOnComboBox(comboOrderCode_1, textOrderCode_1, descOrderCode_1, "1");
        }
        /// <summary>
        /// To load description based on combobox
        /// </summary>
        /// <param name="combo"></param>
        /// <param name="textBox"></param>
        /// <param name="label"></param>
        /// <param name="digit"></param>
        private void LoadDescriptionBasedOnComboBox(ComboBox combo, TextBox textBox, Label label, string digit)
        {
            // Finds the CodeDetail row for this slot whose Code equals the combo text ignoring
            // case and whose BasicCode starts with slot 1's code or is empty, and shows its
            // description. It then adjusts panel scrolling, mirrors the combo into the text box,
            // clears yellow marking, applies the code rules for the new code and re-validates
            // Next. Errors are wrapped in a PCMToolMessage and not rethrown, so a failing slot
            // does not stop the page.
            try
            {
                bool isOperable = false;
                DataSet orderCode1Dataset = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/CodeDetails");
                // Rows for one slot are selected by its digit key, e.g. "5,6" for slot 5 or "12"
                // for slot 10.
                DataRow[] datarows = orderCode1Dataset.Tables["CodeDetail"].Select("Digit='" + digit + "'");
                if (datarows.Length != 0)
                {
                    foreach (DataRow row in datarows)
                    {
                        if (row["Code"].ToString().Equals(combo.Text, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A row with an empty BasicCode applies under every slot 1 code; when
                            // slot 1 is empty, StartsWith with an empty prefix is true, so any row
                            // for the digit can match.
                            if ((row["BasicCode"].ToString().StartsWith(comboOrderCode_1.Text, StringComparison.InvariantCultureIgnoreCase)) || (string.IsNullOrEmpty(row["BasicCode"].ToString())))
                            {
                                // Descriptions follow the title rule: DescriptionId through
                                // _fileBasedSupport, falling back to the Description text when the
                                // resource is empty.
                                if (string.IsNullOrEmpty(row["DescriptionId"].ToString()))
                                {
                                    label.Text = row["Description"].ToString();
                                }
                                else
                                {
                                    label.Text = _fileBasedSupport.GetResourceString(row["DescriptionId"].ToString());
                                    if (string.IsNullOrEmpty(label.Text))
                                    {
                                        label.Text = row["Description"].ToString();
                                    }
                                }
                                label.Visible = true;
                                // Only the first matching row is used.
                                break;
                            }
                        }
                    }

                    // Width heuristic: a description counts as too wide when five pixels per
                    // character plus six exceeds three quarters of the panel width. With a
                    // 400-pixel panel the limit is 300, so a 60-character text (306) turns
                    // scrolling on while a 58-character text (296) does not.
                    int maxTextWidth = tableLayoutPanel2.Width * 3 / 4;
                    foreach (Control c in tableLayoutPanel2.Controls)
                    {
                        // Only controls whose name starts with desc are measured, and all of them,
                        // so the result reflects every description currently shown.
                        if (c.Name.StartsWith("desc"))
                        {
                            if (c.Text.Length * 5 + 6 > maxTextWidth)
                            {
                                isOperable = true;
                            }
                        }
                    }
                    // Scrolling is switched on or off for the whole panel on each call, following
                    // the longest current description.
                    if (isOperable)
                    {
                        tableLayoutPanel2.AutoScroll = true;
                    }
                    else
                    {
                        tableLayoutPanel2.AutoScroll = false;
                    }
                }
                // Copying into the text box only when it differs ignoring case avoids a needless
                // TextChanged round trip; when it does copy, TextBox_ContentChanged runs and looks
                // the code up again from the text side.
                if (!textBox.Text.Equals(combo.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    textBox.Text = combo.Text;
                }
                // A successful combo choice clears any yellow marking left by an earlier invalid
                // entry or paste.
                textBox.BackColor = System.Drawing.Color.White;
                combo.BackColor = System.Drawing.Color.White;

                //Load the Order Code as per the code rule
                LoadOrderCodeasperCoderules(_basicCode, digit, combo.Text);

                // Validation runs last so Next reflects the slot after the code rules may have
                // changed other slots' lists.
                CheckAllMandatoryCardSelected();
            }
            catch (Exception exception)
            {
                new PCMToolMessage(exception.ToString(), Category.Error, string.Empty, _iedCaption);
            }
        }
        /// <summary>
        /// Shared SelectedIndexChanged handler for combos 2 to 16, dispatching on the control name
        /// to the slot's text box, label and digit key; an unlisted name does nothing.
        /// </summary>
        private void ComboBox_ContentChanged(object sender, EventArgs e)
        {
            // A sender that is not a ComboBox is ignored.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                switch (comboBox.Name)
                {
                    // Keeps the dispatch complete for all sixteen names, although the designer
                    // wires combo 1 to comboOrderCode_1_SelectedIndexChanged.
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
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Returns true and enables Next only when all sixteen combos have non-empty text equal to
        /// their text box ignoring case; any empty slot or mismatch disables Next and returns
        /// false. Slots are checked in order and the first failing one decides. On an exception it
        /// creates a PCMToolMessage with a localized warning, logs the message and returns false.
        /// </summary>
        private bool CheckAllMandatoryCardSelected()
        {
            bool result = false;
            bool flagEnableNextButton = true;
            try
            {
                // Example: if combo 7 shows "A" but textOrderCode_7 holds "B", the chain stops at
                // slot 7 and Next is disabled even when slots 8 to 16 are complete.
                if (comboOrderCode_1.Text != string.Empty)
                {
                    if ((comboOrderCode_1.Text != string.Empty) && (comboOrderCode_1.Text.Equals(textOrderCode_1.Text, StringComparison.OrdinalIgnoreCase)))
                    {
                        if ((comboOrderCode_2.Text != string.Empty) && (comboOrderCode_2.Text.Equals(textOrderCode_2.Text, StringComparison.OrdinalIgnoreCase)))
                        {
                            if ((comboOrderCode_3.Text != string.Empty) && (comboOrderCode_3.Text.Equals(textOrderCode_3.Text, StringComparison.OrdinalIgnoreCase)))
                            {
                                if ((comboOrderCode_4.Text != string.Empty) && (comboOrderCode_4.Text.Equals(textOrderCode_4.Text, StringComparison.OrdinalIgnoreCase)))
                                {
                                    if ((comboOrderCode_5.Text != string.Empty) && (comboOrderCode_5.Text.Equals(textOrderCode_5.Text, StringComparison.OrdinalIgnoreCase)))
                                    {
                                        if ((comboOrderCode_6.Text != string.Empty) && (comboOrderCode_6.Text.Equals(textOrderCode_6.Text, StringComparison.OrdinalIgnoreCase)))
                                        {
                                            if ((comboOrderCode_7.Text != string.Empty) && (comboOrderCode_7.Text.Equals(textOrderCode_7.Text, StringComparison.OrdinalIgnoreCase)))
                                            {
                                                if ((comboOrderCode_8.Text != string.Empty) && (comboOrderCode_8.Text.Equals(textOrderCode_8.Text, StringComparison.OrdinalIgnoreCase)))
                                                {
                                                    if ((comboOrderCode_9.Text != string.Empty) && (comboOrderCode_9.Text.Equals(textOrderCode_9.Text, StringComparison.OrdinalIgnoreCase)))
                                                    {
                                                        if ((comboOrderCode_10.Text != string.Empty) && (comboOrderCode_10.Text.Equals(textOrderCode_10.Text, StringComparison.OrdinalIgnoreCase)))
                                                        {
                                                            if ((comboOrderCode_11.Text != string.Empty) && (comboOrderCode_11.Text.Equals(textOrderCode_11.Text, StringComparison.OrdinalIgnoreCase)))
                                                            {
                                                                if ((comboOrderCode_12.Text != string.Empty) && (comboOrderCode_12.Text.Equals(textOrderCode_12.Text, StringComparison.OrdinalIgnoreCase)))
                                                                {
                                                                    if ((comboOrderCode_13.Text != string.Empty) && (comboOrderCode_13.Text.Equals(textOrderCode_13.Text, StringComparison.OrdinalIgnoreCase)))
                                                                    {
                                                                        if ((comboOrderCode_14.Text != string.Empty) && (comboOrderCode_14.Text.Equals(textOrderCode_14.Text, StringComparison.OrdinalIgnoreCase)))
                                                                        {
                                                                            if ((comboOrderCode_15.Text != string.Empty) && (comboOrderCode_15.Text.Equals(textOrderCode_15.Text, StringComparison.OrdinalIgnoreCase)))
                                                                            {
                                                                                if ((comboOrderCode_16.Text != string.Empty) && (comboOrderCode_16.Text.Equals(textOrderCode_16.Text, StringComparison.OrdinalIgnoreCase)))
                                                                                {
                                                                                    // The only path that enables Next and returns true.
                                                                                    flagEnableNextButton = false;
                                                                                    _associatedPCMWizardControl.EnableNextButton = Status.Yes;
                                                                                    result = true;
                                                                                }
                                                                                else
                                                                                {
                                                                                    flagEnableNextButton = false;
                                                                                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                flagEnableNextButton = false;
                                                                                _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            flagEnableNextButton = false;
                                                                            _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        flagEnableNextButton = false;
                                                                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    flagEnableNextButton = false;
                                                                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                flagEnableNextButton = false;
                                                                _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            flagEnableNextButton = false;
                                                            _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        flagEnableNextButton = false;
                                                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                    }
                                                }
                                                else
                                                {
                                                    flagEnableNextButton = false;
                                                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                                                }
                                            }
                                            else
                                            {
                                                flagEnableNextButton = false;
                                                _associatedPCMWizardControl.EnableNextButton = Status.No;
                                            }
                                        }
                                        else
                                        {
                                            flagEnableNextButton = false;
                                            _associatedPCMWizardControl.EnableNextButton = Status.No;
                                        }
                                    }
                                    else
                                    {
                                        flagEnableNextButton = false;
                                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                                    }
                                }
                                else
                                {
                                    flagEnableNextButton = false;
                                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                                }
                            }
                            else
                            {
                                flagEnableNextButton = false;
                                _associatedPCMWizardControl.EnableNextButton = Status.No;
                            }
                        }
                        else
                        {
                            flagEnableNextButton = false;
                            _associatedPCMWizardControl.EnableNextButton = Status.No;
                        }
                    }
                    else
                    {
                        flagEnableNextButton = false;
                        _associatedPCMWizardControl.EnableNextButton = Status.No;
                    }
                }
                else
                {
                    flagEnableNextButton = false;
                    _associatedPCMWizardControl.EnableNextButton = Status.No;
                }
                if (flagEnableNextButton)
                {
                    result = true;
                }
            }
            catch (Exception exception)
            {
                // The warning text is fetched by number from _langSupport for the cached culture.
                new PCMToolMessage(_langSupport.GetMessages("900774", _cultureName), Category.Warning, string.Empty, _iedCaption);
                Log.Write(exception.Message, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Error, _iedCaption);
            }
            return result;
        }
        /// <summary>
        /// Generate Order Code based on Selected Combo Boxvalues
        /// </summary>
        /// <returns></returns>
        private string GenerateOrdercode()
        {
            // Rebuilds _plusCode by turning selected slots into order-code masks with
            // CreateOrderCode and collecting the PlusCode of MappedPlusCode rows whose mask equals
            // that mask exactly. Only slots 1, 4, 5, 6, 7 with 8 together, and 9 to 14 contribute;
            // slots 2, 3, 15 and 16 never do. An exception is wrapped in a PCMToolMessage and the
            // codes collected up to that point are returned.
            DataSet varientListDataSet = new DataSet();
            try
            {
                // Cleared first so the result never mixes codes from an earlier selection.
                _plusCode = string.Empty;
                DataRow[] codedatarows;
                string ordercodemask;
                // The MappedPlusCodes section is read once here for all the slot lookups below.
                varientListDataSet = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/MappedPlusCodes");
                if (comboOrderCode_1.Text != string.Empty)
                {
                    // Slot 1 uses position 1, so its mask is the generic mask for that slot 1
                    // code, unchanged.
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 1, comboOrderCode_1.Text);
                    // Each lookup compares the whole mask; a mask that no row carries simply adds
                    // nothing.
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        // Only the first matching row is taken for slot 1, and its PlusCode starts
                        // the string; later codes are appended after a '+'.
                        _plusCode = codedatarows[0]["PlusCode"].ToString();
                    }
                }
                if (comboOrderCode_4.Text != string.Empty)
                {
                    // Every mask is keyed on slot 1's code, and the position is the 1-based
                    // character index of the slot's digit, here 4.
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 4, comboOrderCode_4.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        _plusCode = _plusCode + "+" + codedatarows[0]["PlusCode"].ToString();
                    }
                }
                // Slot 6 holds digits 7 and 8, so its two-character code overwrites mask positions
                // 7 and 8, and every matching row's PlusCode is appended; slot 6 is handled before
                // slot 5, which fixes the order of codes in the result.
                if (comboOrderCode_6.Text != string.Empty)
                {
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 7, comboOrderCode_6.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        foreach (DataRow row in codedatarows)
                        {
                            _plusCode = _plusCode + "+" + row["PlusCode"].ToString();
                        }
                    }
                }
                // Slot 5 covers digits 5 and 6 at position 5; every matching row contributes,
                // without a duplicate check.
                if (comboOrderCode_5.Text != string.Empty)
                {
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 5, comboOrderCode_5.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        foreach (DataRow row in codedatarows)
                        {
                            _plusCode = _plusCode + "+" + row["PlusCode"].ToString();
                        }
                    }
                }
                // Slots 7 and 8 form one two-character code at position 9 and are skipped unless
                // both are selected. Example: "2" and "A" give "2A", written over positions 9 and
                // 10.
                if (comboOrderCode_7.Text != string.Empty && comboOrderCode_8.Text != string.Empty)
                {
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 9, comboOrderCode_7.Text + comboOrderCode_8.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        _plusCode = _plusCode + "+" + codedatarows[0]["PlusCode"].ToString();
                    }
                }
                if (comboOrderCode_9.Text != string.Empty)
                {
                    // From slot 9 on the position is the slot number plus two: slot 9 writes
                    // position 11, slot 14 position 16.
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 11, comboOrderCode_9.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        _plusCode = _plusCode + "+" + codedatarows[0]["PlusCode"].ToString();
                    }
                }
                if (comboOrderCode_10.Text != string.Empty)
                {
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 12, comboOrderCode_10.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        _plusCode = _plusCode + "+" + codedatarows[0]["PlusCode"].ToString();
                    }
                }
                if (comboOrderCode_11.Text != string.Empty)
                {
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 13, comboOrderCode_11.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        _plusCode = _plusCode + "+" + codedatarows[0]["PlusCode"].ToString();
                    }
                }
                if (comboOrderCode_12.Text != string.Empty)
                {
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 14, comboOrderCode_12.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        // Slots 12 and 13 may map to several rows; a code already present is
                        // skipped, and Contains is a substring test, so a code inside a longer one
                        // already in the string is also skipped.
                        foreach (DataRow row in codedatarows)
                        {
                            if (!_plusCode.Contains(row["PlusCode"].ToString()))
                            {
                                _plusCode = _plusCode + "+" + row["PlusCode"].ToString();
                            }
                        }
                    }
                }
                if (comboOrderCode_13.Text != string.Empty)
                {
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 15, comboOrderCode_13.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        foreach (DataRow row in codedatarows)
                        {
                            if (!_plusCode.Contains(row["PlusCode"].ToString()))
                            {
                                _plusCode = _plusCode + "+" + row["PlusCode"].ToString();
                            }
                        }
                    }
                }
                if (comboOrderCode_14.Text != string.Empty)
                {
                    ordercodemask = CreateOrderCode(comboOrderCode_1.Text, 16, comboOrderCode_14.Text);
                    codedatarows = varientListDataSet.Tables["MappedPlusCode"].Select("OrderCodeMask='" + ordercodemask + "'");
                    if ((codedatarows != null) && (codedatarows.Length != 0))
                    {
                        _plusCode = _plusCode + "+" + codedatarows[0]["PlusCode"].ToString();
                    }
                }
                // Removes trailing '+' characters, e.g. "P1+P4+" becomes "P1+P4".
                _plusCode = _plusCode.TrimEnd('+');
                // Next is enabled here whatever the slots hold; the Leave handler runs
                // CheckAllMandatoryCardSelected afterwards to set the final state.
                _associatedPCMWizardControl.EnableNextButton = Status.Yes;
            }
            catch (Exception exception)
            {
                new PCMToolMessage(exception.Message, Category.Error, string.Empty, _iedCaption);
            }
            finally
            {
                // Only this dataset is disposed; CreateOrderCode loads its own copy on each call.
                varientListDataSet.Dispose();
            }
            //Generate Order Code
            return _plusCode;
        }
        /// <summary>
        /// Function to create the order code to get corresponding plus Code
        /// </summary>
        /// <param name="type"></param>
        /// <param name="position"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        private string CreateOrderCode(string type, int position, string code)
        {
            // Returns the first MappedPlusCode mask that starts with the slot 1 code and contains
            // a run of thirteen '?' characters, with code written over it from the 1-based
            // position; Remove and Insert of the same length keep the mask length. Example: mask
            // "X?????????????????", position 4 and code "B" give "X??B??????????????". Position 1
            // returns the mask as it is; an empty type or no such row returns null.
            string orderCodeMask = string.Empty;
            // The mask table is reloaded from the file on every call.
            DataSet varientListDataSet = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/MappedPlusCodes");
            foreach (DataRow row in varientListDataSet.Tables["MappedPlusCode"].Rows)
            {
                // Only masks beginning with slot 1's code are considered, checked
                // case-sensitively.
                if (type != string.Empty && row["OrderCodeMask"].ToString().StartsWith(type))
                {
                    // Rows without the thirteen-'?' run are skipped whatever the position.
                    if (position == 1 && row["OrderCodeMask"].ToString().Contains("?????????????"))
                    {
                        return row["OrderCodeMask"].ToString();
                    }
                    else if (row["OrderCodeMask"].ToString().Contains("?????????????"))
                    {
                        orderCodeMask = row["OrderCodeMask"].ToString();
                        // If position - 1 plus code.Length runs past the end of the mask, Remove
                        // throws ArgumentOutOfRangeException, which GenerateOrdercode catches and
                        // reports.
                        orderCodeMask = orderCodeMask.Remove(position - 1, code.Length);
                        orderCodeMask = orderCodeMask.Insert(position - 1, code);
                        return orderCodeMask;
                    }
                }
            }
            // With null the caller's filter becomes OrderCodeMask='' and matches only rows with an
            // empty mask.
            return null;
        }

        /// <summary>
        /// Rebuilds slots 2 to 16 for the current slot 1 code and preselects them from the saved
        /// OrderCode. Slots 2 and 3 list every CodeDetails code for digits 2 and 3; their
        /// selections plus slot 1 form _basicCode, and slots 4 to 16 then list only CodeDetail
        /// codes whose BasicCode equals it, without duplicates. Exceptions propagate to the caller.
        /// </summary>
        private void LoadandPreselectOrdercodes()
        {
            //The NSO Order codes are used to retain the selected order codes , if any.
            char[] nsoordercodes = new string(' ', 18).ToCharArray();
            try
            {
                // Without the property the array stays eighteen spaces, so the preselection below
                // looks for a single space in each list.
                if (_nsoObject.Dso.HasProperty("OrderCode"))
                {
                    // Positions used below: index 1 and 2 for digits 2 and 3, index 3 for digit 4,
                    // indices 4-5 and 6-7 for slots 5 and 6, then index n + 1 for slot n (slot 16
                    // reads index 17). A missing or shorter saved code is padded with spaces to 18
                    // characters.
                    nsoordercodes = Convert.ToString(_nsoObject.Dso.GetPropertyValue("OrderCode")).PadRight(18).ToCharArray();
                }
                // Keeps the slot 1 text box in step before anything below reads it.
                if (!textOrderCode_1.Text.Equals(comboOrderCode_1.Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    textOrderCode_1.Text = comboOrderCode_1.Text;
                }
                // CodeDetails for slots 2 and 3 is read here without any basic-code filter.
                DataSet orderCode1Dataset = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList//CodeDetails");

                // Clearing also drops the current selection, so a saved character absent from the
                // new list leaves the slot unselected.
                comboOrderCode_2.Items.Clear();
                comboOrderCode_3.Items.Clear();
                // With no CodeDetails rows nothing below runs and slots 2 to 16 keep whatever they
                // held, apart from the cleared slots 2 and 3.
                if (orderCode1Dataset.Tables[0].Rows.Count != 0)
                {
                    foreach (DataRow row in orderCode1Dataset.Tables[0].Rows)
                    {
                        switch (row["Digit"].ToString())
                        {
                            case "1":
                                // Digit 1 rows only reveal slot 1's description label when slot 1
                                // has text.
                                if (!string.IsNullOrEmpty(comboOrderCode_1.Text))
                                {
                                    descOrderCode_1.Visible = true;
                                }
                                break;
                            case "2":
                                comboOrderCode_2.Items.Add(row["Code"].ToString());
                                break;
                            case "3":
                                comboOrderCode_3.Items.Add(row["Code"].ToString());
                                break;
                        }
                    }
                    if (comboOrderCode_2.Items.Count > 0)
                    {
                        // Assigning a saved character that matches an item raises the slot's
                        // change handler, which updates its description and applies code rules;
                        // _basicCode is recomputed only after both slots 2 and 3 are set.
                        comboOrderCode_2.SelectedItem = nsoordercodes.GetValue(1).ToString();
                    }
                    if (comboOrderCode_3.Items.Count > 0)
                    {
                        comboOrderCode_3.SelectedItem = nsoordercodes.GetValue(2).ToString();
                    }
                    // Example: codes "A", "1" and "B" give _basicCode "A1B", the key for the
                    // BasicCode filter below and for later code rules.
                    _basicCode = comboOrderCode_1.Text + comboOrderCode_2.Text + comboOrderCode_3.Text;

                    DataSet codedetails = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/CodeDetails");
                    // Unlike slots 2 and 3, slots 4 to 16 are limited to rows for this exact basic
                    // code; with no matching rows they stay empty, which keeps Next disabled.
                    DataRow[] datarows = codedetails.Tables["CodeDetail"].Select("BasicCode='" + _basicCode + "'");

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

                    // Each row feeds the list of the slot named by its digit key; rows with other
                    // keys are ignored.
                    foreach (DataRow row1 in datarows)
                    {
                        switch (row1["Digit"].ToString())
                        {
                            case "4":
                                // The same code can appear in several rows, so Contains keeps each
                                // list free of duplicates.
                                if (!comboOrderCode_4.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_4.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "5,6":
                                if (!comboOrderCode_5.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_5.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "7,8":
                                if (!comboOrderCode_6.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_6.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "9":
                                if (!comboOrderCode_7.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_7.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "10":
                                if (!comboOrderCode_8.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_8.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "11":
                                if (!comboOrderCode_9.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_9.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "12":
                                if (!comboOrderCode_10.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_10.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "13":
                                if (!comboOrderCode_11.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_11.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "14":
                                if (!comboOrderCode_12.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_12.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "15":
                                if (!comboOrderCode_13.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_13.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "16":
                                if (!comboOrderCode_14.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_14.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "17":
                                if (!comboOrderCode_15.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_15.Items.Add(row1["Code"].ToString());
                                }
                                break;
                            case "18":
                                if (!comboOrderCode_16.Items.Contains(row1["Code"].ToString()))
                                {
                                    comboOrderCode_16.Items.Add(row1["Code"].ToString());
                                }
                                break;
                        }
                    }
                    if (comboOrderCode_4.Items.Count > 0)
                    {
                        // Index 3 of the saved code preselects slot 4; a padding space or a code
                        // not in the freshly cleared list leaves the slot without a selection.
                        comboOrderCode_4.SelectedItem = nsoordercodes.GetValue(3).ToString();
                    }
                    if (comboOrderCode_5.Items.Count > 0)
                    {
                        // Two-digit slots combine two saved characters, e.g. "0" and "5" select
                        // "05" in slot 5.
                        comboOrderCode_5.SelectedItem = nsoordercodes.GetValue(4).ToString() + nsoordercodes.GetValue(5).ToString();
                    }
                    if (comboOrderCode_6.Items.Count > 0)
                    {
                        comboOrderCode_6.SelectedItem = nsoordercodes.GetValue(6).ToString() + nsoordercodes.GetValue(7).ToString();
                    }
                    if (comboOrderCode_7.Items.Count > 0)
                    {
                        comboOrderCode_7.SelectedItem = nsoordercodes.GetValue(8).ToString();
                    }
                    if (comboOrderCode_8.Items.Count > 0)
                    {
                        comboOrderCode_8.SelectedItem = nsoordercodes.GetValue(9).ToString();
                    }
                    if (comboOrderCode_9.Items.Count > 0)
                    {
                        comboOrderCode_9.SelectedItem = nsoordercodes.GetValue(10).ToString();
                    }
                    if (comboOrderCode_10.Items.Count > 0)
                    {
                        comboOrderCode_10.SelectedItem = nsoordercodes.GetValue(11).ToString();
                    }
                    if (comboOrderCode_11.Items.Count > 0)
                    {
                        comboOrderCode_11.SelectedItem = nsoordercodes.GetValue(12).ToString();
                    }
                    if (comboOrderCode_12.Items.Count > 0)
                    {
                        comboOrderCode_12.SelectedItem = nsoordercodes.GetValue(13).ToString();
                    }
                    if (comboOrderCode_13.Items.Count > 0)
                    {
                        comboOrderCode_13.SelectedItem = nsoordercodes.GetValue(14).ToString();
                    }
                    if (comboOrderCode_14.Items.Count > 0)
                    {
                        comboOrderCode_14.SelectedItem = nsoordercodes.GetValue(15).ToString();
                    }
                    if (comboOrderCode_15.Items.Count > 0)
                    {
                        comboOrderCode_15.SelectedItem = nsoordercodes.GetValue(16).ToString();
                    }
                    if (comboOrderCode_16.Items.Count > 0)
                    {
                        // Index 17, the last character of the padded code, feeds slot 16.
                        comboOrderCode_16.SelectedItem = nsoordercodes.GetValue(17).ToString();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Shared TextChanged handler for all sixteen text boxes: it upper-cases the entry and
        /// looks it up for the slot named by the control, with the same digit keys as the combo
        /// handler. Typing, pasting and programmatic assignments into a text box all arrive here.
        /// </summary>
        private void TextBox_ContentChanged(object sender, EventArgs e)
        {
            // A sender that is not a TextBox is ignored.
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                switch (textBox.Name)
                {
                    case "textOrderCode_1":
                        // Upper-casing before the lookup means codes typed in lower case are shown
                        // and matched in upper case.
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
                    default:
                        break;
                }
            }
        }
        private void LoadDescriptionBasedOnTextBox(ComboBox combo, TextBox textBox, Label label, string digit)
        {
            // Text-side counterpart of LoadDescriptionBasedOnComboBox: it finds the CodeDetail row
            // for the typed code, shows its description and tries to select that code in the
            // combo. A code found in the table and in the combo's list turns the slot white and
            // applies code rules; a code missing from either turns both controls yellow and hides
            // the description. It leaves panel scrolling unchanged and always ends by
            // re-validating Next; errors are wrapped in a PCMToolMessage.
            try
            {
                bool isOperable = false;
                DataSet orderCode1Dataset = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/CodeDetails");
                DataRow[] datarows = orderCode1Dataset.Tables["CodeDetail"].Select("Digit='" + digit + "'");
                if (datarows.Length != 0)
                {
                    foreach (DataRow row in datarows)
                    {
                        // The table match ignores case, while the combo selection below compares
                        // exact strings.
                        if (row["Code"].ToString().Equals(textBox.Text, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Same BasicCode rule as on the combo side: a prefix of slot 1's code,
                            // or empty.
                            if ((row["BasicCode"].ToString().StartsWith(comboOrderCode_1.Text, StringComparison.InvariantCultureIgnoreCase)) || (string.IsNullOrEmpty(row["BasicCode"].ToString())))
                            {
                                if (string.IsNullOrEmpty(row["DescriptionId"].ToString()))
                                {
                                    label.Text = row["Description"].ToString();
                                }
                                else
                                {
                                    label.Text = _fileBasedSupport.GetResourceString(row["DescriptionId"].ToString());
                                    if (string.IsNullOrEmpty(label.Text))
                                    {
                                        label.Text = row["Description"].ToString();
                                    }
                                }
                                // isOperable here means a table row matched, unlike the scrolling
                                // flag of the combo variant.
                                isOperable = true;
                                label.Visible = true;
                                break;
                            }
                        }
                    }
                }
                if (isOperable)
                {
                    bool isSelected = true;
                    // The combo may hold fewer codes than the table after basic-code or rule
                    // filtering, so a table hit can still fail to select. The exact text is tried,
                    // then its upper-case and lower-case forms: text "B" against a list item "b"
                    // fails twice and succeeds in lower case. A changed selection runs the combo's
                    // handler, which finds the texts equal and leaves the text box alone.
                    combo.SelectedItem = textBox.Text;
                    if ((combo.SelectedItem == null) || (!combo.SelectedItem.ToString().Equals(textBox.Text)))
                    {
                        if (textBox.Text != null)
                        {
                            combo.SelectedItem = (textBox.Text).ToUpper();
                            if ((combo.SelectedItem == null) || (!combo.SelectedItem.ToString().Equals((textBox.Text).ToUpper())))
                            {
                                combo.SelectedItem = (textBox.Text).ToLower();
                                if ((combo.SelectedItem == null) || (!combo.SelectedItem.ToString().Equals((textBox.Text).ToLower())))
                                {
                                    isSelected = false;
                                }
                            }
                        }
                    }
                    if (isSelected)
                    {
                        // A selected code clears the yellow marking, shows the description and
                        // applies the code rules with the typed text as the code.
                        textBox.BackColor = System.Drawing.Color.White;
                        combo.BackColor = System.Drawing.Color.White;
                        label.Visible = true;
                        // load order code as per code rules
                        LoadOrderCodeasperCoderules(_basicCode, digit, textBox.Text);
                    }
                    else
                    {
                        // Yellow marks a code the table knows but this slot's current list does
                        // not offer.
                        textBox.BackColor = System.Drawing.Color.Yellow;
                        combo.BackColor = System.Drawing.Color.Yellow;
                        label.Visible = false;
                    }
                }
                else
                {
                    // Text matching no row for this slot gets the same yellow marking, and Next is
                    // then disabled by the validation below.
                    textBox.BackColor = System.Drawing.Color.Yellow;
                    combo.BackColor = System.Drawing.Color.Yellow;
                    label.Visible = false;
                }
                CheckAllMandatoryCardSelected();
            }
            catch (Exception exception)
            {
                new PCMToolMessage(exception.ToString(), Category.Error);
            }
        }
        private void MapOrderCodeToTypeData()
        {
            // Turns _plusCode into the property-list entries the rest of the wizard reads:
            // HousingOption, HardwareOption, DisplayOption, FilterInfo, FilterInfoWithFlagNames,
            // OrderOption and OrderCode. Function blocks reached through hardware, software flags
            // and the display are collected into two dictionaries of instance-number lists, one
            // keyed by application and type id, the other also by the hardware, flag or display
            // name. A lookup indexed with [0] that finds nothing throws, and the exception leaves
            // the method after only its finally block runs.
            DataRow displayDataRow = null;
            string displayCode = string.Empty;
            // The variant list is also loaded as an XML document with external resolution switched
            // off; a missing or malformed file throws here, before any property is removed.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load(_varientListPath);

            // Example: "P1+P7" splits into "P1" and "P7"; each part is matched against the Code
            // column of the variant list tables below.
            string[] codes = _plusCode.Split('+');
            // Variant list order options supply the Hardware, Fsel, Software and Flag tables;
            // those of the IED description file supply HWName, FSEL, FBName, Flag and DisplayName.
            DataSet varientListDataSet = _configWizardFacade.GetOrderOptions(_varientListPath);
            DataSet IedDescriptionDataSet = _configWizardFacade.GetOrderOptions(_iedDescriptionFilePath);
            DataSet otherDataSet = new DataSet();

            try
            {
                // Keys are "AppID*TypeId"; values are distinct instance numbers for that block.
                Dictionary<string, List<string>> functionBlockNames = new Dictionary<string, List<string>>();
                // Keys add a leading name, "Name*AppID*TypeId", where the name is a hardware, flag
                // or display name.
                Dictionary<string, List<string>> functionBlockNamesWithHardwareNames = new Dictionary<string, List<string>>();
                // Falls back to the navigator object's IED file when LoadOrderCodeNames never set
                // the path.
                if (_iedDescriptionFilePath == string.Empty)
                {
                    _iedDescriptionFilePath = _sharedMethods.GetLocation(_nsoObject, CPFileType.IedFile);
                }
                // Maps function block names to type ids; blocks absent from it are only logged as
                // warnings and left out of both dictionaries.
                Dictionary<string, string> functionBlockTypeIds = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetFBTypeIds(_iedDescriptionFilePath);

                if (codes != null)
                {
                    string housingFilterTypeName = string.Empty;
                    DataRow[] varientListRow = null;
                    // Old entries are removed first, so an option that yields nothing this time is
                    // absent rather than stale, since the Add helpers skip empty values.
                    DeleteFromPropertyList("HousingOption");
                    DeleteFromPropertyList("HardwareOption");
                    DeleteFromPropertyList("DisplayOption");
                    DeleteFromPropertyList("FilterInfo");
                    DeleteFromPropertyList("FilterInfoWithFlagNames");
                    DeleteFromPropertyList("OrderOption");
                    DeleteFromPropertyList("OrderCode");

                    // Only the first plus code found in the Housing table sets the housing; later
                    // matches are ignored.
                    foreach (string plusCode in codes)
                    {
                        otherDataSet = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/Housings");
                        varientListRow = otherDataSet.Tables["Housing"].Select("Code='" + plusCode + "'");
                        if ((varientListRow != null) && (varientListRow.Length != 0))
                        {
                            housingFilterTypeName = varientListRow[0]["Name"].ToString();
                            break;
                        }
                    }
                    // An empty housing name is not stored, leaving HousingOption absent.
                    AddPropertyToList("HousingOption", housingFilterTypeName);
                    #region code for Buildling Hardware
                    string hardwareFilterTypeName = string.Empty;

                    // Unlike housing, every plus code found in the Hardware table is kept.
                    foreach (string plusCode in codes)
                    {
                        otherDataSet = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/Hardwares");
                        varientListRow = otherDataSet.Tables["Hardware"].Select("Code='" + plusCode + "'");
                        if ((varientListRow != null) && (varientListRow.Length != 0))
                        {
                            // Names accumulate as "H1:", then "H1:H2:", and the trailing ':' is
                            // trimmed after the loop.
                            hardwareFilterTypeName = hardwareFilterTypeName + varientListRow[0]["Name"].ToString() + ":";
                            // The hardware name is looked up in the IED description; its function
                            // blocks are followed only when a row exists and the FBName table has
                            // a HWName_Id column.
                            DataRow[] hardwareDataRow = IedDescriptionDataSet.Tables["HWName"].Select("Name='" + varientListRow[0]["Name"].ToString() + "'");
                            if ((hardwareDataRow != null) && (hardwareDataRow.Length != 0) && IedDescriptionDataSet.Tables["FBName"].Columns.Contains("HWName_Id"))
                            {
                                // The FSEL row supplies the name used as prefix in the second
                                // dictionary; with no FSEL row the [0] access below throws.
                                DataRow[] hardwareSwitchDataRow = IedDescriptionDataSet.Tables["FSEL"].Select("FSEL_Id=" + hardwareDataRow[0]["FSEL_Id"] + "");
                                DataRow[] functionBlockDataRow = IedDescriptionDataSet.Tables["FBName"].Select("HWName_Id='" + hardwareDataRow[0]["HWName_Id"] + "'");
                                foreach (DataRow row in functionBlockDataRow)
                                {
                                    // Blocks whose name has no type id are logged and skipped.
                                    if (functionBlockTypeIds.ContainsKey(row["Name"].ToString()))
                                    {
                                        // Merge rule used in every section: InstanceNumber is
                                        // trimmed, split on commas with empty entries dropped, and
                                        // each number is added to the key's list unless already
                                        // present. Example: key "3*T1" gets "1,2", then a later
                                        // row with "2,3" adds only "3", giving 1, 2, 3.
                                        if (functionBlockNames.ContainsKey(row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()]))
                                        {
                                            string[] instanceNumberArray = row["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            foreach (string instanceNumber in instanceNumberArray)
                                            {
                                                if (!functionBlockNames[row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()]].Contains(instanceNumber))
                                                {
                                                    functionBlockNames[row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()]].Add(instanceNumber);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            List<string> tempInstanceNumber = new List<string>();
                                            tempInstanceNumber.AddRange(row["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                            functionBlockNames.Add(row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()], tempInstanceNumber);
                                        }

                                        // The second dictionary repeats the merge under
                                        // "FSELName*AppID*TypeId", so one block can be listed
                                        // under several hardware names.
                                        if (functionBlockNamesWithHardwareNames.ContainsKey(hardwareSwitchDataRow[0]["Name"].ToString() + "*" + row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()]))
                                        {
                                            string[] instanceNumberArray = row["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                            foreach (string instanceNumber in instanceNumberArray)
                                            {
                                                if (!functionBlockNamesWithHardwareNames[hardwareSwitchDataRow[0]["Name"].ToString() + "*" + row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()]].Contains(instanceNumber))
                                                {
                                                    functionBlockNamesWithHardwareNames[hardwareSwitchDataRow[0]["Name"].ToString() + "*" + row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()]].Add(instanceNumber);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            List<string> tempInstanceNumber = new List<string>();
                                            tempInstanceNumber.AddRange(row["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                            functionBlockNamesWithHardwareNames.Add(hardwareSwitchDataRow[0]["Name"].ToString() + "*" + row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()], tempInstanceNumber);
                                        }
                                    }
                                    else
                                    {
                                        Log.Write("Function Block " + row["Name"].ToString() + " Type Id is not present in the IED description File", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Warning);
                                    }
                                    
                                }
                            }
                        }
                    }
                    //code for hardware 
                    hardwareFilterTypeName = hardwareFilterTypeName.TrimEnd(':');
                    // HardwareOption holds the ':'-joined hardware names; an empty string is not
                    // stored.
                    AddPropertyToList("HardwareOption", hardwareFilterTypeName);
                    #endregion code for Buildling Hardware

                    #region code for Displaying DisplayArray
                    //code for Displaying DisplayArray
                    foreach (string plusCode in codes)
                    {
                        // Display codes come from the Display table of the Hardwares section; the
                        // first plus code that matches wins.
                        otherDataSet = _configWizardFacade.GetInnerXML(_varientListPath, "VarientList/Hardwares");
                        varientListRow = otherDataSet.Tables["Display"].Select("Code='" + plusCode + "'");
                        if ((varientListRow != null) && (varientListRow.Length != 0))
                        {
                            displayCode = varientListRow[0]["Name"].ToString();
                            // The display name is matched against the Code column of the
                            // order-options Hardware table, whose first column is the Hardware_Id
                            // looked up in Fsel; the first Fsel row becomes displayDataRow. An
                            // empty result at either step throws IndexOutOfRangeException.
                            displayDataRow = varientListDataSet.Tables["Fsel"].Select("Hardware_Id='" + varientListDataSet.Tables["Hardware"].Select("Code='" + displayCode + "'")[0][0].ToString() + "'")[0];
                            break;
                        }
                    }
                    // DisplayOption holds the Display row's Name; it stays empty and unstored when
                    // no plus code is a display code.
                    AddPropertyToList("DisplayOption", displayCode);
                }
                else
                {
                    new PCMToolMessage("Cannot create hardware", Category.Error, string.Empty, _iedCaption);
                }
                #endregion

                #region code for Software Building
                // Default is always appended, so its flags are processed even when no plus code
                // maps to software. Example: "P1+P2" becomes P1, P2 and Default.
                string software = _plusCode + "+Default";
                string[] softwarecodes = software.Split('+');
                for (int plusCodeCount = 0; plusCodeCount < softwarecodes.Length; plusCodeCount++)
                {
                    DataRow[] varientListRow = varientListDataSet.Tables["Software"].Select("Code='" + softwarecodes[plusCodeCount] + "'");
                    if (varientListRow.Length != 0)
                    {
                        // Each software row leads to its flag rows by Software_Id.
                        DataRow[] flagIdDataRow = varientListDataSet.Tables["Flag"].Select("Software_Id='" + varientListRow[0]["Software_Id"].ToString() + "'");
                        foreach (DataRow row in flagIdDataRow)
                        {
                            // A flag name resolves to the IED flag id through the first column of
                            // the matching IED Flag row; a name with no such row makes [0] throw.
                            string flagId = IedDescriptionDataSet.Tables["Flag"].Select("Name='" + row["Name"].ToString() + "'")[0][0].ToString();
                            DataRow[] functionBlockDataRow = IedDescriptionDataSet.Tables["FBName"].Select("Flag_Id='" + flagId + "'");
                            foreach (DataRow row1 in functionBlockDataRow)
                            {
                                if (functionBlockTypeIds.ContainsKey(row1["Name"].ToString()))
                                {
                                    if (functionBlockNames.ContainsKey(row1["AppID"].ToString() + "*" + functionBlockTypeIds[row1["Name"].ToString()]))
                                    {
                                        string[] instanceNumberArray = row1["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string instanceNumber in instanceNumberArray)
                                        {
                                            if (!functionBlockNames[row1["AppID"].ToString() + "*" + functionBlockTypeIds[row1["Name"].ToString()]].Contains(instanceNumber))
                                            {
                                                functionBlockNames[row1["AppID"].ToString() + "*" + functionBlockTypeIds[row1["Name"].ToString()]].Add(instanceNumber);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> tempInstanceNumber = new List<string>();
                                        tempInstanceNumber.AddRange(row1["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        functionBlockNames.Add(row1["AppID"].ToString() + "*" + functionBlockTypeIds[row1["Name"].ToString()], tempInstanceNumber);
                                    }

                                    // Here the second dictionary is keyed by the flag name from
                                    // the variant list instead of a hardware name.
                                    if (functionBlockNamesWithHardwareNames.ContainsKey(row["Name"].ToString() + "*" + row1["AppID"].ToString() + "*" + functionBlockTypeIds[row1["Name"].ToString()]))
                                    {
                                        string[] instanceNumberArray = row1["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string instanceNumber in instanceNumberArray)
                                        {
                                            if (!functionBlockNamesWithHardwareNames[row["Name"].ToString() + "*" + row1["AppID"].ToString() + "*" + functionBlockTypeIds[row1["Name"].ToString()]].Contains(instanceNumber))
                                            {
                                                functionBlockNamesWithHardwareNames[row["Name"].ToString() + "*" + row1["AppID"].ToString() + "*" + functionBlockTypeIds[row1["Name"].ToString()]].Add(instanceNumber);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        List<string> tempInstanceNumber = new List<string>();
                                        tempInstanceNumber.AddRange(row1["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                        functionBlockNamesWithHardwareNames.Add(row["Name"].ToString() + "*" + row1["AppID"].ToString() + "*" + functionBlockTypeIds[row1["Name"].ToString()], tempInstanceNumber);
                                    }
                                }
                                else
                                {
                                    Log.Write("Function Block " + row1["Name"].ToString() + " Type Id is not present in the IED description File", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Warning);
                                }
                            }
                        }
                    }
                }
                #endregion

                #region code for Display Filter
                // Display function blocks are added only when a display code was found; the
                // DisplayName row for it must exist in the IED description or [0] throws.
                if (displayCode != string.Empty)
                {
                    DataRow[] functionBlockDataRow = IedDescriptionDataSet.Tables["FBName"].Select("DisplayName_Id='" + IedDescriptionDataSet.Tables["DisplayName"].Select("Name='" + displayCode + "'")[0][0].ToString() + "'");
                    foreach (DataRow row in functionBlockDataRow)
                    {
                        if (functionBlockTypeIds.ContainsKey(row["Name"].ToString()))
                        {
                            if (functionBlockNames.ContainsKey(row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()]))
                            {
                                string[] instanceNumberArray = row["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string instanceNumber in instanceNumberArray)
                                {
                                    if (!functionBlockNames[row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()] ].Contains(instanceNumber))
                                    {
                                        functionBlockNames[row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()] ].Add(instanceNumber);
                                    }
                                }
                            }
                            else
                            {
                                List<string> tempInstanceNumber = new List<string>();
                                tempInstanceNumber.AddRange(row["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                functionBlockNames.Add(row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()] ,tempInstanceNumber);
                            }
                            // The name-prefixed entry needs displayDataRow, which is set together
                            // with displayCode above.
                            if (displayDataRow != null)
                            {
                                if (functionBlockNamesWithHardwareNames.ContainsKey(displayDataRow["Name"].ToString() + "*" + row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()] ))
                                {
                                    string[] instanceNumberArray = row["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string instanceNumber in instanceNumberArray)
                                    {
                                        if (!functionBlockNamesWithHardwareNames[displayDataRow["Name"].ToString() + "*" + row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()] ].Contains(instanceNumber))
                                        {
                                            functionBlockNamesWithHardwareNames[displayDataRow["Name"].ToString() + "*" + row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()]].Add(instanceNumber);
                                        }
                                    }
                                }
                                else
                                {
                                    List<string> tempInstanceNumber = new List<string>();
                                    tempInstanceNumber.AddRange(row["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                                    functionBlockNamesWithHardwareNames.Add(displayDataRow["Name"].ToString() + "*" + row["AppID"].ToString() + "*" + functionBlockTypeIds[row["Name"].ToString()] , tempInstanceNumber);
                                }
                            }
                        }
                        else
                        {
                            Log.Write("Function Block " + row["Name"].ToString() + " Type Id is not present in the IED description File", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Warning);
                        }
                    }
                }
                #endregion
                #region code to for Adding "$"
                // The "$" key carries the display's Value in both dictionaries; it is added once
                // and never overwrites an existing entry.
                if (displayCode != string.Empty)
                {
                    if (displayDataRow != null)
                    {
                        if (!functionBlockNames.ContainsKey("$" ))
                        {
                            List<string> tempValue = new List<string>();
                            tempValue.Add(displayDataRow["Value"].ToString());
                            functionBlockNames.Add("$" ,tempValue);
                        }
                        if (!functionBlockNamesWithHardwareNames.ContainsKey("$" ))
                        {
                            List<string> tempValue = new List<string>();
                            tempValue.Add(displayDataRow["Value"].ToString());
                            functionBlockNamesWithHardwareNames.Add("$" ,tempValue);
                        }
                    }
                }
                #endregion
                // Empty dictionaries are not stored, leaving the deleted keys absent.
                AddPropertyToList("FilterInfo", functionBlockNames);
                AddPropertyToList("FilterInfoWithFlagNames", functionBlockNamesWithHardwareNames);
                //Generate the Orderoption
                string orderOption = string.Empty;
                // OrderOption is the plain concatenation of all sixteen combo texts, so
                // two-character slots contribute two characters each.
                orderOption = comboOrderCode_1.Text + comboOrderCode_2.Text + comboOrderCode_3.Text + comboOrderCode_4.Text + comboOrderCode_5.Text + comboOrderCode_6.Text + comboOrderCode_7.Text + comboOrderCode_8.Text + comboOrderCode_9.Text + comboOrderCode_10.Text + comboOrderCode_11.Text + comboOrderCode_12.Text + comboOrderCode_13.Text + comboOrderCode_14.Text + comboOrderCode_15.Text + comboOrderCode_16.Text;
                AddPropertyToList("OrderOption", orderOption);
                // This OrderCode is a property-list entry, separate from the data object's
                // OrderCode property read on entry.
                AddPropertyToList("OrderCode", orderOption);
            }
            finally
            {
                // Only the last dataset held in otherDataSet is disposed here.
                otherDataSet.Dispose();
            }
        }

        /// <summary>
        /// to add properties to ConfigwizardPropertyList
        /// </summary>
        /// <param name="propetyName"></param>
        /// <param name="propertyValue"></param>
        private void AddPropertyToList(string propetyName, string propertyValue)
        {
            // Adds or overwrites one string entry in the mediator's shared property list; null or
            // empty values are skipped, so a key deleted earlier stays absent. String arguments
            // bind to this overload and dictionaries to the object overload.
            if (!string.IsNullOrEmpty(propertyValue))
            {
                if (!associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                {
                    associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                }
                else
                {
                    associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                }
            }
        }
        /// <summary>
        /// To add properties to ConfigwizardPropertyList
        /// </summary>
        /// <param name="propetyName"></param>
        /// <param name="propertyValue"></param>
        private void AddPropertyToList(string propetyName, object propertyValue)
        {
            // Expects a Dictionary<string, List<string>>; an empty one is skipped, and any other
            // type makes the cast yield null so the Count access throws.
            if (propertyValue != null && (propertyValue as Dictionary<string, List<string>>).Count!=0)            
            {
                if (!associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName))
                {
                    associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
                }
                else
                {
                    associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
                }
            }
        }

        /// <summary>
        /// to Remove property from the ConfigWizardPropertyList
        /// </summary>
        /// <param name="propertyName"></param>
        private void DeleteFromPropertyList(string propertyName)
        {
            // Removes a key from the shared property list when present; a missing key or an empty
            // name changes nothing.
            if (!string.IsNullOrEmpty(propertyName))
            {
                if (associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propertyName))
                {
                    associatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Remove(propertyName);
                }
            }
        }
        /// <summary>
        /// On leaving, the current selection is converted to plus codes and, when any exist, mapped
        /// into the shared property list; Next is then re-validated. Nothing is generated while
        /// every combo is empty. Failures disable Next, are logged, wrapped in a PCMToolMessage and
        /// shown in a message box.
        /// </summary>
        private void associatedCPWizardPage_Leave(object sender, System.EventArgs e)
        {
            try
            {
                string orderOption = string.Empty;
                // The concatenation serves only as an emptiness test here; MapOrderCodeToTypeData
                // builds it again for storage.
                orderOption = comboOrderCode_1.Text + comboOrderCode_2.Text + comboOrderCode_3.Text + comboOrderCode_4.Text + comboOrderCode_5.Text + comboOrderCode_6.Text + comboOrderCode_7.Text + comboOrderCode_8.Text + comboOrderCode_9.Text + comboOrderCode_10.Text + comboOrderCode_11.Text + comboOrderCode_12.Text + comboOrderCode_13.Text + comboOrderCode_14.Text + comboOrderCode_15.Text + comboOrderCode_16.Text;
                if (!string.IsNullOrEmpty(orderOption))
                {
                    // GenerateOrdercode also assigns _plusCode itself; the returned value is the
                    // same string.
                    _plusCode = GenerateOrdercode();
                    // Without plus codes the property entries from an earlier mapping stay in
                    // place, since the deletions happen only inside MapOrderCodeToTypeData.
                    if (!string.IsNullOrEmpty(_plusCode))
                    {
                        MapOrderCodeToTypeData();
                    }
                }
                // Runs after GenerateOrdercode, which enables Next unconditionally, so the final
                // Next state depends on the slots.
                CheckAllMandatoryCardSelected();
            }
            catch (Exception exception)
            {
                _associatedPCMWizardControl.EnableNextButton = Status.No;
                Log.Write(exception.Message, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Error, _iedCaption);
                new PCMToolMessage(exception.Message, Category.Error);
                MessageBox.Show(exception.Message, _langSupport.GetMessages("900569", _cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion << AssociatedPage >>
        /// <summary>
        /// Loads the Order Code as per the Code Rule
        /// </summary>
        /// <param name="basicCode"></param>
        /// <param name="digit"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        private string[] LoadOrderCodeasperCoderules(string basicCode, string digit, string code)
        {
            // Applies the CodeRule rows of the variant list for a slot that just took a code.
            // Single rules match BasicCode, Digit and Code exactly and replace the list of
            // DependentDigit with PossibleCodes split on ','. Multi rules list several digits and
            // codes separated by ';' and fire only when the other listed slots already show the
            // listed codes. Returns the last single rule's codes or null; errors are logged and
            // yield null.
            try
            {
                string[] orderCodeArray = null;
                DataSet dataSet = null;
                // Code rules are read from the file on every call.
                dataSet = _configWizardFacade.GetCodeRules(_varientListPath);
                    if (dataSet != null)
                    {
                        // Example: BasicCode "A1B", Digit "4" and Code "C" select the rules that
                        // apply when slot 4 takes C under that basic code.
                        DataRow[] datarows = dataSet.Tables["CodeRule"].Select("BasicCode='" + basicCode + "' and Digit='" + digit + "' and Code='" + code + "'");
                        if (datarows.Length != 0)
                        {
                            foreach (DataRow row in datarows)
                            {
                                // Example: PossibleCodes "A,B,C" with DependentDigit "9" limits
                                // slot 7 to A, B and C.
                                orderCodeArray = row["PossibleCodes"].ToString().Split(',');
                                string dependantDigit = row["DependentDigit"].ToString();
                                // Matching rules are applied in table order; a later rule for the
                                // same dependent slot replaces the list set by an earlier one.
                                UpdateDependantOrderCodes(dependantDigit, orderCodeArray);
                            }
                        }
                        #region code to apply multi variant code rules
                        //Apply rules based on one to many orderCode
                        List<DataRow> tempDataRows = new List<DataRow>();
                        // The LIKE patterns find digit lists where this digit is first, in the
                        // middle or last, e.g. "4;9", "2;4;9" or "2;4" for digit 4; a rule with a
                        // single digit has no ';' and is not matched here.
                        DataRow [] coderuledatarows = dataSet.Tables["CodeRule"].Select("BasicCode='" + basicCode + "' and  ((Digit like '" + digit + ";*') or (Digit like'*;" + digit + ";*') or (Digit like '*;" + digit + "'))");

                        foreach (DataRow row in coderuledatarows)
                        {
                            string[] digits = row["Digit"].ToString().Split(';');
                            string[] codes = row["Code"].ToString().Split(';');
                            // The pattern match is only a pre-filter; a row is kept only when one
                            // index holds both this digit and this code.
                            for (int count = 0; count < digits.Length; count++)
                            {
                                if (digits[count].Equals(digit, StringComparison.InvariantCultureIgnoreCase) && codes[count].Equals(code, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    tempDataRows.Add(row);
                                }
                            }
                        }
                        foreach (DataRow row in tempDataRows)
                        {
                            string[] digits = row["Digit"].ToString().Split(';');
                            string[] codes = row["Code"].ToString().Split(';');
                            // Starts false, so a row whose listed digits all equal the triggering
                            // digit never fires.
                            bool matchedMainRules = false;
                            for (int count = 0; count < digits.Length; count++)
                            {
                                // Every other listed digit must show its listed code as its
                                // combo's SelectedItem; the first mismatch stops the check.
                                // Example: Digit "4;9" and Code "B;2", triggered by slot 4 taking
                                // "B", fire only when slot 7 (digit 9) has "2" selected.
                                if (!digit.Equals(digits[count], StringComparison.InvariantCultureIgnoreCase))
                                {
                                    switch (digits[count])
                                    {
                                        case "1":
                                            matchedMainRules = (comboOrderCode_1.SelectedItem != null && comboOrderCode_1.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "2":
                                            matchedMainRules = (comboOrderCode_2.SelectedItem != null && comboOrderCode_2.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "3":
                                            matchedMainRules = (comboOrderCode_3.SelectedItem != null && comboOrderCode_3.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "4":
                                            matchedMainRules = (comboOrderCode_4.SelectedItem != null && comboOrderCode_4.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "5,6":
                                            matchedMainRules = (comboOrderCode_5.SelectedItem != null && comboOrderCode_5.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "7,8":
                                            matchedMainRules = (comboOrderCode_6.SelectedItem != null && comboOrderCode_6.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "9":
                                            matchedMainRules = (comboOrderCode_7.SelectedItem != null && comboOrderCode_7.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "10":
                                            matchedMainRules = (comboOrderCode_8.SelectedItem != null && comboOrderCode_8.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "11":
                                            matchedMainRules = (comboOrderCode_9.SelectedItem != null && comboOrderCode_9.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "12":
                                            matchedMainRules = (comboOrderCode_10.SelectedItem != null && comboOrderCode_10.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "13":
                                            matchedMainRules = (comboOrderCode_11.SelectedItem != null && comboOrderCode_11.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "14":
                                            matchedMainRules = (comboOrderCode_12.SelectedItem != null && comboOrderCode_12.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "15":
                                            matchedMainRules = (comboOrderCode_13.SelectedItem != null && comboOrderCode_13.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "16":
                                            matchedMainRules = (comboOrderCode_14.SelectedItem != null && comboOrderCode_14.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "17":
                                            matchedMainRules = (comboOrderCode_15.SelectedItem != null && comboOrderCode_15.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                        case "18":
                                            matchedMainRules = (comboOrderCode_16.SelectedItem != null && comboOrderCode_16.SelectedItem.ToString().Equals(codes[count], StringComparison.InvariantCultureIgnoreCase));
                                            break;
                                    }
                                    if (!matchedMainRules)
                                    {
                                        break;
                                    }

                                }
                            }
                            // Dependent digits and code groups pair by index: DependentDigit
                            // "10;11" with PossibleCodes "1,2;A" gives slot 8 the list 1, 2 and
                            // slot 9 the list A.
                            if (matchedMainRules)
                            {
                                string[] multiDigits, multiOrderCodeArray;
                                multiDigits = row["DependentDigit"].ToString().Split(';');
                                multiOrderCodeArray = row["PossibleCodes"].ToString().Split(';');
                                for (int count = 0; count < multiDigits.Length; count++)
                                {
                                    // A missing code group for a dependent digit throws
                                    // IndexOutOfRangeException, caught below, which stops the
                                    // remaining rules and returns null.
                                    UpdateDependantOrderCodes(multiDigits[count], multiOrderCodeArray[count].Split(','));
                                }
                            }
                        }
                        #endregion

                    }
                // Only the single-rule result is returned; multi-rule updates happen as side
                // effects on the slots.
                return orderCodeArray;
            }
            catch (Exception exception)
            {
                Log.Write(exception, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Error);
                return null;
            }
        }
        /// <summary>
        /// Updates the Order Code Option
        /// </summary>
        /// <param name="dependantDigit"></param>
        /// <param name="possibleCodes"></param>
        private void UpdateDependantOrderCodes(string dependantDigit, string[] possibleCodes)
        {
            // Routes a digit key to its slot's combo, text box and label with the same mapping as
            // elsewhere; an unknown key changes nothing.
            switch (dependantDigit)
            {
                case "1":
                    UpdateOrderCodeOptions(comboOrderCode_1, textOrderCode_1, descOrderCode_1, possibleCodes);
                    break;
                case "2":
                    UpdateOrderCodeOptions(comboOrderCode_2, textOrderCode_2, descOrderCode_2, possibleCodes);
                    break;
                case "3":
                    UpdateOrderCodeOptions(comboOrderCode_3, textOrderCode_3, descOrderCode_3, possibleCodes); break;
                case "4":
                    UpdateOrderCodeOptions(comboOrderCode_4, textOrderCode_4, descOrderCode_4, possibleCodes); break;
                case "5,6":
                    UpdateOrderCodeOptions(comboOrderCode_5, textOrderCode_5, descOrderCode_5, possibleCodes); break;
                case "7,8":
                    UpdateOrderCodeOptions(comboOrderCode_6, textOrderCode_6, descOrderCode_6, possibleCodes); break;
                case "9":
                    UpdateOrderCodeOptions(comboOrderCode_7, textOrderCode_7, descOrderCode_7, possibleCodes); break;
                case "10":
                    UpdateOrderCodeOptions(comboOrderCode_8, textOrderCode_8, descOrderCode_8, possibleCodes); break;
                case "11":
                    UpdateOrderCodeOptions(comboOrderCode_9, textOrderCode_9, descOrderCode_9, possibleCodes); break;
                case "12":
                    UpdateOrderCodeOptions(comboOrderCode_10, textOrderCode_10, descOrderCode_10, possibleCodes); break;
                case "13":
                    UpdateOrderCodeOptions(comboOrderCode_11, textOrderCode_11, descOrderCode_11, possibleCodes); break;
                case "14":
                    UpdateOrderCodeOptions(comboOrderCode_12, textOrderCode_12, descOrderCode_12, possibleCodes); break;
                case "15":
                    UpdateOrderCodeOptions(comboOrderCode_13, textOrderCode_13, descOrderCode_13, possibleCodes); break;
                case "16":
                    UpdateOrderCodeOptions(comboOrderCode_14, textOrderCode_14, descOrderCode_14, possibleCodes); break;
                case "17":
                    UpdateOrderCodeOptions(comboOrderCode_15, textOrderCode_15, descOrderCode_15, possibleCodes); break;
                case "18":
                    UpdateOrderCodeOptions(comboOrderCode_16, textOrderCode_16, descOrderCode_16, possibleCodes); break;

            }
        }
        /// <summary>
        /// Updates the OrderCodeOptions
        /// </summary>
        /// <param name="orderCodeComboBox"></param>
        /// <param name="orderCodeTextBox"></param>
        /// <param name="orderCodeLabel"></param>
        /// <param name="orderCodeList"></param>
        private void UpdateOrderCodeOptions(ComboBox orderCodeComboBox, TextBox orderCodeTextBox, Label orderCodeLabel, string[] orderCodeList)
        {
            // Replaces a slot's list with the allowed codes and keeps the previous choice when it
            // is still allowed. Example: a list reset to "A" and "B" keeps a previous "B"; with
            // "C" before, the slot is cleared, marked yellow and shows a placeholder.
            string previousOrderCode = orderCodeComboBox.Text;
            orderCodeComboBox.Items.Clear();
            // Each allowed code is added as it came from the split, including any surrounding
            // spaces.
            orderCodeComboBox.Items.AddRange(orderCodeList);
            // Clearing dropped the selection, so this assignment restores it only when the old
            // text is among the new codes.
            orderCodeComboBox.SelectedItem = previousOrderCode;
            // A kept choice clears the yellow marking and shows the description.
            if (orderCodeComboBox.Text != string.Empty)
            {
                orderCodeComboBox.Text = orderCodeTextBox.Text;
                orderCodeTextBox.BackColor = System.Drawing.Color.White;
                orderCodeComboBox.BackColor = System.Drawing.Color.White;
                orderCodeLabel.Visible = true;
            }
            // Tested separately, so a combo whose text is empty after the assignment above is also
            // reset.
            if (orderCodeComboBox.Text == string.Empty)
            {
                // When the text box held a code, clearing it runs its TextChanged handler, which
                // finds no match and re-validates, so a dropped choice disables Next.
                orderCodeTextBox.Text = string.Empty;
                orderCodeTextBox.BackColor = System.Drawing.Color.Yellow;
                orderCodeComboBox.BackColor = System.Drawing.Color.Yellow;
                // The combo then shows a localized placeholder from _langSupport for the cached
                // culture.
                orderCodeComboBox.Text = _langSupport.GetMessages("800601", _cultureName);
                orderCodeLabel.Visible = false;
            }
        }
        /// <summary>
        /// Handles the Paste button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pasteOrderCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PastingOrderCodeToComboandTextbox();
        }
        /// <summary>
        /// Allows to paste Ordercode to Combo and texbox
        /// </summary>
        private void PastingOrderCodeToComboandTextbox()
        {
            // Pastes clipboard text into the text boxes, whose TextChanged handlers then select
            // the combos and validate. Eighteen characters fill all slots by position, a single
            // character fills every empty text box, and any other length resets every slot and
            // shows a localized message.
            string clipBoardText = string.Empty;
            // GetText returns an empty string when the clipboard holds no text, so nothing happens
            // then.
            clipBoardText = Clipboard.GetText();

            if (!string.IsNullOrEmpty(clipBoardText))
            {
                char[] pastedOrderCodeArray = clipBoardText.ToCharArray();
                // Uses the same character layout as the saved order code; slot 1 is written first,
                // so its selection rebuilds the lists of slots 2 to 16 before their text arrives.
                if (pastedOrderCodeArray.Length == 18)
                {
                    textOrderCode_1.Text = pastedOrderCodeArray.GetValue(0).ToString();
                    textOrderCode_2.Text = pastedOrderCodeArray.GetValue(1).ToString();
                    textOrderCode_3.Text = pastedOrderCodeArray.GetValue(2).ToString();
                    textOrderCode_4.Text = pastedOrderCodeArray.GetValue(3).ToString();
                    textOrderCode_5.Text = pastedOrderCodeArray.GetValue(4).ToString() + pastedOrderCodeArray.GetValue(5).ToString();
                    textOrderCode_6.Text = pastedOrderCodeArray.GetValue(6).ToString() + pastedOrderCodeArray.GetValue(7).ToString();
                    textOrderCode_7.Text = pastedOrderCodeArray.GetValue(8).ToString();
                    textOrderCode_8.Text = pastedOrderCodeArray.GetValue(9).ToString();
                    textOrderCode_9.Text = pastedOrderCodeArray.GetValue(10).ToString();
                    textOrderCode_10.Text = pastedOrderCodeArray.GetValue(11).ToString();
                    textOrderCode_11.Text = pastedOrderCodeArray.GetValue(12).ToString();
                    textOrderCode_12.Text = pastedOrderCodeArray.GetValue(13).ToString();
                    textOrderCode_13.Text = pastedOrderCodeArray.GetValue(14).ToString();
                    textOrderCode_14.Text = pastedOrderCodeArray.GetValue(15).ToString();
                    textOrderCode_15.Text = pastedOrderCodeArray.GetValue(16).ToString();
                    textOrderCode_16.Text = pastedOrderCodeArray.GetValue(17).ToString();
                }
                else if ((clipBoardText != null) && (clipBoardText.Length == 1))
                {
                    // A single character goes into every empty box, not only the first one.
                    if (textOrderCode_1.Text == string.Empty) { textOrderCode_1.Text = clipBoardText; }
                    if (textOrderCode_2.Text == string.Empty) { textOrderCode_2.Text = clipBoardText; }
                    if (textOrderCode_3.Text == string.Empty) { textOrderCode_3.Text = clipBoardText; }
                    if (textOrderCode_4.Text == string.Empty) { textOrderCode_4.Text = clipBoardText; }
                    if (textOrderCode_5.Text == string.Empty) { textOrderCode_5.Text = clipBoardText; }
                    if (textOrderCode_6.Text == string.Empty) { textOrderCode_6.Text = clipBoardText; }
                    if (textOrderCode_7.Text == string.Empty) { textOrderCode_7.Text = clipBoardText; }
                    if (textOrderCode_8.Text == string.Empty) { textOrderCode_8.Text = clipBoardText; }
                    if (textOrderCode_9.Text == string.Empty) { textOrderCode_9.Text = clipBoardText; }
                    if (textOrderCode_10.Text == string.Empty) { textOrderCode_10.Text = clipBoardText; }
                    if (textOrderCode_11.Text == string.Empty) { textOrderCode_11.Text = clipBoardText; }
                    if (textOrderCode_12.Text == string.Empty) { textOrderCode_12.Text = clipBoardText; }
                    if (textOrderCode_13.Text == string.Empty) { textOrderCode_13.Text = clipBoardText; }
                    if (textOrderCode_14.Text == string.Empty) { textOrderCode_14.Text = clipBoardText; }
                    if (textOrderCode_15.Text == string.Empty) { textOrderCode_15.Text = clipBoardText; }
                    if (textOrderCode_16.Text == string.Empty) { textOrderCode_16.Text = clipBoardText; }
                }
                else
                {
                    #region Clearing Combobox,Textbox
                    // Any other length clears everything; with slot 1's index back at -1, the next
                    // page entry rebuilds the lists from scratch.
                    textOrderCode_1.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_2.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_3.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_4.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_5.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_6.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_7.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_8.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_9.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_10.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_11.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_12.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_13.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_14.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_15.BackColor = System.Drawing.Color.Yellow;
                    textOrderCode_16.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_1.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_2.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_3.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_4.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_5.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_6.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_7.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_8.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_9.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_10.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_11.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_12.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_13.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_14.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_15.BackColor = System.Drawing.Color.Yellow;
                    comboOrderCode_16.BackColor = System.Drawing.Color.Yellow;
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
                    #endregion Clearing Combobox,Textbox
                    // The message text is fetched by number from _langSupport for the cached
                    // culture.
                    MessageBox.Show(_langSupport.GetMessages("800602", _cultureName));

                }
            }
        }
        /// <summary>
        /// Pastes order code to textbox,when 
        /// ctrl is pressed and V is Pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PasteOrderCode(object sender, KeyPressEventArgs e)
        {
            // Catches Ctrl+V without Shift or Alt by the control character that key press produces
            // in KeyPress, and routes string clipboard data through
            // PastingOrderCodeToComboandTextbox.
            if ((ModifierKeys == Keys.Control) && (e.KeyChar == (char)22))
            {
                // Only string data triggers the custom paste; other formats leave the key press to
                // the text box.
                IDataObject clipBoardData = Clipboard.GetDataObject();
                if (clipBoardData != null)
                {
                    if (clipBoardData.GetDataPresent(DataFormats.StringFormat))
                    {
                        PastingOrderCodeToComboandTextbox();
                        // Marking the event handled keeps the text box from inserting the raw
                        // clipboard text as well.
                        e.Handled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Pastes order code to textbox,when 
        /// ctrl is pressed and V is Pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyPressed(object sender, KeyPressEventArgs e)
        {
            // Every text box's KeyPress passes through here; key presses other than the paste
            // shortcut reach the text box unchanged.
            PasteOrderCode(sender, e);
        }
        #endregion << Wizard Page >>

        private void groupBox1_Enter(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Retains the selected order codes from the device being saved.
        /// </summary>
        /// <param name="selectedOrderCodes"></param>
        private void RetainSelectedOrderCodes(string selectedOrderCodes)
        {
            // Pushes a saved order code into the slots by character position. Indices 0 to 3 go to
            // digits 1 to 4, 4-5 and 6-7 to slots 5 and 6, and index n + 1 to slot n from slot 7
            // on. A shorter code is padded with spaces. Digit 1 is set first; its change
            // event rebuilds the other lists before they are set here.
            char[] nsoordercodes = selectedOrderCodes.PadRight(18).ToCharArray();
            // Set before any selection, so even a partial restore counts and later entries do not
            // apply the saved code again.
            _nsoOrdercodesAssigned = true;
            if (comboOrderCode_1.Items.Count > 0)
            {
                // The rebuild triggered here preselects from the data object's saved value; the
                // assignments below then use the value passed in.
                comboOrderCode_1.SelectedItem = nsoordercodes.GetValue(0).ToString();
            }
            if (comboOrderCode_2.Items.Count > 0)
            {
                comboOrderCode_2.SelectedItem = nsoordercodes.GetValue(1).ToString();
            }
            if (comboOrderCode_3.Items.Count > 0)
            {
                comboOrderCode_3.SelectedItem = nsoordercodes.GetValue(2).ToString();
            }
            if (comboOrderCode_4.Items.Count > 0)
            {
                comboOrderCode_4.SelectedItem = nsoordercodes.GetValue(3).ToString();
            }
            if (comboOrderCode_5.Items.Count > 0)
            {
                comboOrderCode_5.SelectedItem = nsoordercodes.GetValue(4).ToString() + nsoordercodes.GetValue(5).ToString();
            }
            if (comboOrderCode_6.Items.Count > 0)
            {
                comboOrderCode_6.SelectedItem = nsoordercodes.GetValue(6).ToString() + nsoordercodes.GetValue(7).ToString();
            }
            if (comboOrderCode_7.Items.Count > 0)
            {
                comboOrderCode_7.SelectedItem = nsoordercodes.GetValue(8).ToString();
            }
            if (comboOrderCode_8.Items.Count > 0)
            {
                comboOrderCode_8.SelectedItem = nsoordercodes.GetValue(9).ToString();
            }
            if (comboOrderCode_9.Items.Count > 0)
            {
                comboOrderCode_9.SelectedItem = nsoordercodes.GetValue(10).ToString();
            }
            if (comboOrderCode_10.Items.Count > 0)
            {
                comboOrderCode_10.SelectedItem = nsoordercodes.GetValue(11).ToString();
            }
            if (comboOrderCode_11.Items.Count > 0)
            {
                comboOrderCode_11.SelectedItem = nsoordercodes.GetValue(12).ToString();
            }
            if (comboOrderCode_12.Items.Count > 0)
            {
                comboOrderCode_12.SelectedItem = nsoordercodes.GetValue(13).ToString();
            }
            if (comboOrderCode_13.Items.Count > 0)
            {
                comboOrderCode_13.SelectedItem = nsoordercodes.GetValue(14).ToString();
            }
            if (comboOrderCode_14.Items.Count > 0)
            {
                comboOrderCode_14.SelectedItem = nsoordercodes.GetValue(15).ToString();
            }
            if (comboOrderCode_15.Items.Count > 0)
            {
                comboOrderCode_15.SelectedItem = nsoordercodes.GetValue(16).ToString();
            }
            if (comboOrderCode_16.Items.Count > 0)
            {
                comboOrderCode_16.SelectedItem = nsoordercodes.GetValue(17).ToString();
            }
        }
    }
}
