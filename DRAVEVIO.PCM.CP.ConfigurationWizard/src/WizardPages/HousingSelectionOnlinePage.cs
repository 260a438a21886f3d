/*
 * A wizard page that runs its whole job when it is entered. It reads the device's IP property, and
 * only when that IP is valid does it fetch the software, hardware, housing and display flag rows
 * from the wizard facade. ParseOrderOptionsInOnline matches those rows against the order-option
 * data set to build colon-joined housing, display and hardware option names. It publishes these
 * names in the mediator's shared property list and writes two instance-filter dictionaries onto
 * the DSO. The Enter handler then shows the housing name and display description, sets the Next
 * button state, and keeps the DSO technical key in step with the one read from the IED file. The
 * cancel handler ends the facade transaction and database sessions.
 */
namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using System.Net;
	using System.Text.RegularExpressions;
    
	using Crownwood.DotNetMagic.Controls;
	using Crownwood.DotNetMagic.Docking;

	public class HousingSelectionOnlinePage : DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls.CPUserControl {
		#region Private Members
		/// <summary>
		/// Built again on each Enter from the project's resource file; used only to resolve a
		/// display row's DescStrId into a description.
		/// </summary>
		private DRAVEVIO.PCM.CP.CommonResources.NativeLangSupport _fileBasedSupport;
		private DRAVEVIO.PCM.CP.Utilities.Helper.CommonHelper _sharedMethods = new DRAVEVIO.PCM.CP.Utilities.Helper.CommonHelper();
		/// <summary>
		/// Default-constructed support object used for every numbered message and for looking up
		/// the current culture.
		/// </summary>
		private DRAVEVIO.PCM.CP.CommonResources.NativeLangSupport _langSupport = new DRAVEVIO.PCM.CP.CommonResources.NativeLangSupport();
		/// <summary>
		/// Looked up only while empty, so every later Enter reuses the culture found the first
		/// time.
		/// </summary>
		private string _cultureName = string.Empty;
		/// <summary>
		/// The four DataRow arrays stay null until GetFselFlagFor650 succeeds, which needs a valid
		/// IP. The Enter handler reads them only after that method returns true.
		/// </summary>
		private DataRow[] _swFalgParam = null;
		private DataRow[] _hwFselParam = null;		
		private DataRow[] _displayFlagPair = null;
		private DataRow[] _housingFlagParam = null;
		/// <summary>
		/// Colon-joined housing names built by ParseOrderOptionsInOnline. Each parse resets it to
		/// empty before rebuilding it.
		/// </summary>
		string _housingOption = string.Empty;
		/// <summary>
		/// Colon-joined display names, built the same way. The Enter handler compares it against
		/// the display XML's Name column to find a description.
		/// </summary>
		string _displayOption = string.Empty;
		string _dispDiscription = string.Empty;

		/// <summary>
		/// The navigator object whose DSO supplies the IP and technical key, and which receives the
		/// filter dictionaries. It is set from the mediator on Enter.
		/// </summary>
		private DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject _nsoObject = null;

		/// <summary>
		/// Wizard control captured on Enter; used to enable or disable Next, to hook Cancel and to
		/// set help.
		/// </summary>
		private DRAVEVIO.PCM.PCMConfigurationWizard.IPCMConfigurationWizardControl _associatedPCMWizardControl = null;

		/// <summary>
		/// Facade that supplies configuration rows, order options and the technical key, and whose
		/// transaction Cancel ends.
		/// </summary>
		private DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces.ICPConfigWizardFacade _configWizardFacade = null;

		/// <summary>
		/// Helper found in the object type's data-object list under the root-and-DSO key. When the
		/// key is missing, a new helper is created for this page, but it is not stored in the list.
		/// </summary>
		private DRAVEVIO.PCM.CP.Utilities.Helper.DataHelper _dataHelperObject = null;
		private System.Collections.Hashtable _dataObjectList = null;

		GroupBox groupBoxHSOnPFirst;
		private GroupBox groupBoxHSOnPThird;
		/// <summary>
		/// Read-only box for the display description. The mouse handlers show its whole text as a
		/// tooltip.
		/// </summary>
		private TextBox textBoxHSOnPDisplay;
		private Label labelHSOnPDisplay;
		private GroupBox groupBoxHSOnPSecond;
		private TextBox textBoxHSOnPHousing;
		private Label labelHSOnPHousing;
		private System.Windows.Forms.ToolTip toolTip1;
		#endregion
		/// <summary>
		/// Container that owns the tooltip component created in InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Initializes a new instance of the housing selection online page
		/// </summary>
		public HousingSelectionOnlinePage()
		{
			// This call is required by the Windows Form Designer.
			//
			InitializeComponent();
		}
		#region Component Designer generated code
		/// <summary>
		/// This function is used to support the designer and do not modify the contents of this function in the code editor
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HousingSelectionOnlinePage));
			this.groupBoxHSOnPFirst = new System.Windows.Forms.GroupBox();
			this.groupBoxHSOnPThird = new System.Windows.Forms.GroupBox();
			this.textBoxHSOnPDisplay = new System.Windows.Forms.TextBox();
			this.labelHSOnPDisplay = new System.Windows.Forms.Label();
			this.groupBoxHSOnPSecond = new System.Windows.Forms.GroupBox();
			this.textBoxHSOnPHousing = new System.Windows.Forms.TextBox();
			this.labelHSOnPHousing = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.associatedCPWizardPage.SuspendLayout();
			this.groupBoxHSOnPFirst.SuspendLayout();
			this.groupBoxHSOnPThird.SuspendLayout();
			this.groupBoxHSOnPSecond.SuspendLayout();
			this.SuspendLayout();
			// 
			// associatedCPWizardPage
			// 
			resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
			this.associatedCPWizardPage.Controls.Add(this.groupBoxHSOnPFirst);
			this.associatedCPWizardPage.PageInternalName = DRAVEVIO.PCM.CP.ConfigurationWizard.Enums.PageInternalNameEnum.HousingSelectionOnlinePage;
			this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
			// 
			// groupBoxHSOnPFirst
			// 
			this.groupBoxHSOnPFirst.Controls.Add(this.groupBoxHSOnPThird);
			this.groupBoxHSOnPFirst.Controls.Add(this.groupBoxHSOnPSecond);
			resources.ApplyResources(this.groupBoxHSOnPFirst, "groupBoxHSOnPFirst");
			this.groupBoxHSOnPFirst.Name = "groupBoxHSOnPFirst";
			this.groupBoxHSOnPFirst.TabStop = false;
			// 
			// groupBoxHSOnPThird
			// 
			this.groupBoxHSOnPThird.Controls.Add(this.textBoxHSOnPDisplay);
			this.groupBoxHSOnPThird.Controls.Add(this.labelHSOnPDisplay);
			resources.ApplyResources(this.groupBoxHSOnPThird, "groupBoxHSOnPThird");
			this.groupBoxHSOnPThird.Name = "groupBoxHSOnPThird";
			this.groupBoxHSOnPThird.TabStop = false;
			// 
			// textBoxHSOnPDisplay
			// 
			this.textBoxHSOnPDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.textBoxHSOnPDisplay, "textBoxHSOnPDisplay");
			this.textBoxHSOnPDisplay.Name = "textBoxHSOnPDisplay";
			this.textBoxHSOnPDisplay.ReadOnly = true;
			this.textBoxHSOnPDisplay.MouseLeave += new System.EventHandler(this.textBoxHSOnPDisplay_MouseLeave);
			this.textBoxHSOnPDisplay.MouseEnter += new System.EventHandler(this.textBoxHSOnPDisplay_MouseEnter);
			// 
			// labelHSOnPDisplay
			// 
			resources.ApplyResources(this.labelHSOnPDisplay, "labelHSOnPDisplay");
			this.labelHSOnPDisplay.Name = "labelHSOnPDisplay";
			// 
			// groupBoxHSOnPSecond
			// 
			this.groupBoxHSOnPSecond.Controls.Add(this.textBoxHSOnPHousing);
			this.groupBoxHSOnPSecond.Controls.Add(this.labelHSOnPHousing);
			resources.ApplyResources(this.groupBoxHSOnPSecond, "groupBoxHSOnPSecond");
			this.groupBoxHSOnPSecond.Name = "groupBoxHSOnPSecond";
			this.groupBoxHSOnPSecond.TabStop = false;
			// 
			// textBoxHSOnPHousing
			// 
			this.textBoxHSOnPHousing.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxHSOnPHousing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.textBoxHSOnPHousing, "textBoxHSOnPHousing");
			this.textBoxHSOnPHousing.Name = "textBoxHSOnPHousing";
			this.textBoxHSOnPHousing.ReadOnly = true;
			// 
			// labelHSOnPHousing
			// 
			resources.ApplyResources(this.labelHSOnPHousing, "labelHSOnPHousing");
			this.labelHSOnPHousing.Name = "labelHSOnPHousing";
			// 
			// HousingSelectionOnlinePage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Name = "HousingSelectionOnlinePage";
			this.associatedCPWizardPage.ResumeLayout(false);
			this.groupBoxHSOnPFirst.ResumeLayout(false);
			this.groupBoxHSOnPThird.ResumeLayout(false);
			this.groupBoxHSOnPThird.PerformLayout();
			this.groupBoxHSOnPSecond.ResumeLayout(false);
			this.groupBoxHSOnPSecond.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Runs the page's whole flow on Enter, in order: it captures the mediator objects,
		/// resolves the file paths and culture, fetches the flag rows, and parses the order
		/// options. It then fills the two text boxes, sets Next, reconciles the technical key and
		/// sets the help topic. Any exception stops the rest of this sequence, so the help topic is
		/// not set on those paths.
		/// </summary>
		private void associatedCPWizardPage_Enter(object sender, System.EventArgs e) {
			try {
                // These three fields must be set before anything else, because GetFselFlagFor650,
                // ParseOrderOptionsInOnline and the cancel handler all read them.
                _configWizardFacade = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;
				_nsoObject = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
                _associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;

				string _iedFilePath = string.Empty;
				// The same IED location feeds both the display XML lookup and the technical key
				// read below.
				_iedFilePath = _sharedMethods.GetLocation(_nsoObject, DRAVEVIO.PCM.CP.Utilities.Helper.CPFileType.LOCATION);

				// To set Wizard size to support Housing and display flag and description
				((Form)this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog).Size = new Size(440, 450);

				string resourcePath = string.Empty;
				string descriptionText = string.Empty;
				resourcePath = _sharedMethods.GetResourceFile(_nsoObject);
				// The resource file's path is split into a base name without extension and a
				// directory, which is the pair this NativeLangSupport constructor takes.
				_fileBasedSupport = new DRAVEVIO.PCM.CP.CommonResources.NativeLangSupport(System.IO.Path.GetFileNameWithoutExtension(resourcePath), System.IO.Path.GetDirectoryName(resourcePath));
			
				if (string.IsNullOrEmpty(_cultureName)) {
					_cultureName = _langSupport.GetCurrentCulture(_nsoObject);
				}

				// Hooks Cancel so that cancelling the wizard ends the facade transaction and the
				// database sessions set up for this device.
				_associatedPCMWizardControl.CancelClick += new System.EventHandler(this.wizardControl_CancelClick);

				// The key is the project root GUID, then "$", then the DSO GUID. The cancel
				// handler rebuilds the same key to find the same helper.
				string _key = this._nsoObject.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + _nsoObject.Dso.GuidValue.ToString();
				_dataObjectList = (Hashtable)(this._nsoObject.PCMObjectType as DRAVEVIO.PCM.CP.Core.Interfaces.ICPObjectType).GetDataObjectList();
				this._dataHelperObject = (DRAVEVIO.PCM.CP.Utilities.Helper.DataHelper)_dataObjectList[_key];
				if (this._dataHelperObject == null) {
					this._dataHelperObject = new DRAVEVIO.PCM.CP.Utilities.Helper.DataHelper();
				}
				// A false result means the IP is invalid or a facade call threw. In that case the
				// page skips all order-option work and only the help topic is set.
				if (GetFselFlagFor650()) {

					if (_housingFlagParam.Length != 0) {
						// Fills _housingOption, _displayOption and the DSO filter dictionaries. It
						// rethrows on failure, so the general catch below disables Next and shows
						// a message box.
						ParseOrderOptionsInOnline();
						// The OrderOption entry in the property list holds a localized message
						// text, not a flag value.
						AddPropertyToList("OrderOption", _langSupport.GetMessages("100454", _cultureName));

						if (!string.IsNullOrEmpty(_housingOption)) {
							textBoxHSOnPHousing.Text = _housingOption;
						} else {
							// An empty housing option leaves Next disabled.
							_associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;
						}

						// Finds the description for the first display row whose Name exactly
						// equals the joined option. When several names were joined with colons, no
						// single row matches and the box is set to an empty string.
						if (!string.IsNullOrEmpty(_displayOption)) {
							DataTable dt = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetDisplayFromXML(_iedFilePath);
							//Getting display option description
							string display_text = string.Empty;
							foreach (DataRow toCheck in dt.Rows) 
							{		
									if (toCheck["Name"].ToString().Equals(_displayOption)) 
									{
										// Order of precedence: with no DescStrId column, use
										// Description. With an empty DescStrId, use Description.
										// Otherwise use the resource string, falling back to
										// Description when that string is empty.
										if (dt.Columns.Contains("DescStrId")) 
										{
											if (string.IsNullOrEmpty(toCheck["DescStrId"].ToString())) 
											{
												display_text = toCheck["Description"].ToString();
											}
											else 
											{
												descriptionText = _fileBasedSupport.GetResourceString(toCheck["DescStrId"].ToString());
												if (string.IsNullOrEmpty(descriptionText)) 
												{
													descriptionText = toCheck["Description"].ToString();
												}
												display_text = descriptionText;
											}
										}
										else 
										{
											display_text = toCheck["Description"].ToString();
										}
								  // Only the first matching row is used.
								  break;
								}
							}
							textBoxHSOnPDisplay.Text = display_text;
						}

						// Turns Next back on when a housing option exists, undoing a disabled
						// state left from an earlier pass.
						if (!string.IsNullOrEmpty(_housingOption)) {
							_associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Enabled;
						}

						//Reading TechincalKey from IED
						string _techKey =  string.Empty;
                        string _iedTechKey = string.Empty;
                        string _SCDTechKey = string.Empty;
						string _SCD_key = string.Empty;
						// Technical key check. ReadTechKeyValueFromIED returns a key and fills
						// _iedTechKey by reference. Nothing happens when the returned key is empty
						// or already equals the DSO value. When it equals _iedTechKey, only
						// feedback 900636 is raised. Otherwise the key is written to the DSO and
						// read back.
						if (_nsoObject.Dso.HasProperty("SCLTechnicalKey")) {
							_SCD_key = _nsoObject.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
							_techKey = _configWizardFacade.ReadTechKeyValueFromIED(_iedFilePath, ref _iedTechKey);
							if (_techKey != string.Empty) {
								if (!_techKey.Equals(_SCD_key)) {
									if (_techKey.Equals(_iedTechKey)) {
										new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(this._langSupport.GetMessages("900636", this._cultureName), DRAVEVIO.PCM.Utility.Logging.Category.USERFEEDBACK, string.Empty, this._nsoObject.Caption);
									} else {
										this._nsoObject.Dso.SetPropertyValue("SCLTechnicalKey", _techKey);
                                        _SCDTechKey = this._nsoObject.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                                        // If the read-back still equals the old DSO key, feedback
                                        // 900637 is raised. Any other read-back raises 900638 as a
                                        // user error.
                                        if (_SCDTechKey.Equals(_SCD_key))
                                        {
                                            new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(this._langSupport.GetMessages("900637", this._cultureName), DRAVEVIO.PCM.Utility.Logging.Category.USERFEEDBACK, string.Empty, this._nsoObject.Caption);
                                        }
										else {
                                            new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(this._langSupport.GetMessages("900638", this._cultureName), DRAVEVIO.PCM.Utility.Logging.Category.USERERROR, string.Empty, this._nsoObject.Caption);
										}
									}
								}
							}
						}


					} else {
						// Without housing rows there is no housing option to show, so Next stays
						// disabled and warning 100475 is raised.
						_associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;
						new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("100475", _cultureName), DRAVEVIO.PCM.Utility.Logging.Category.USERWARNING, string.Empty, this._nsoObject.Caption);
					}
				
				// Runs on every pass where the flag rows were fetched, whether or not housing rows
				// exist. An empty display array marks the DSO as having no display information and
				// raises warning 900543.
				if (_displayFlagPair.Length < 1) {
						_nsoObject.Dso.SetPropertyValue("DisplayInfoAvailable", false);
						new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(_langSupport.GetMessages("900543", _cultureName), DRAVEVIO.PCM.Utility.Logging.Category.USERWARNING, string.Empty, this._nsoObject.Caption);
					}
				}

				// The help topic is only set when the kernel has a help file; an empty path skips
				// it.
				if (this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty) {
					this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.html");
				}

			} catch (DRAVEVIO.PCM.CP.Core.Classes.HandshakeFailureException ex) {
				// A handshake failure is logged and raised as a warning, but the Next button state
				// is left as it was.
				DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex.Message, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Error, _nsoObject.Caption);
				new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(ex.Message, DRAVEVIO.PCM.Utility.Logging.Category.USERWARNING, string.Empty,this._nsoObject.Caption);
			} catch (Exception ex) {

				// Any other failure disables Next, logs it as critical, raises a warning and shows
				// a modal error box titled with message 100180.
				_associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Disabled;
				DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Critical);
				new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(ex.Message, DRAVEVIO.PCM.Utility.Logging.Category.USERWARNING, string.Empty, this._nsoObject.Caption);
				System.Windows.Forms.MessageBox.Show(ex.Message,
					this._langSupport.GetMessages("100180", this._cultureName),
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Returns true only when the DSO's IP passes IsvalidIp and all four facade calls return.
		/// An exception from reading the IP or from a facade call is raised as a warning and gives
		/// false. Fields assigned before the failing call keep their new values.
		/// </summary>
		private bool GetFselFlagFor650() 
		{ 
			bool _result = false;
			try { 			
				string _ipAddress =  _nsoObject.Dso.GetPropertyValue("IP").ToString();
				// The location comes from the mediator's SharedMethods, not from this page's
				// _sharedMethods, but it is asked for the same LOCATION file type.
				string _prLocation = this.AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(this._nsoObject, DRAVEVIO.PCM.CP.Utilities.Helper.CPFileType.LOCATION);
                if (IsvalidIp(_ipAddress))
                {
                    // The software and hardware rows come without the location; the housing and
                    // display rows are read for the project location.
                    _swFalgParam = _configWizardFacade.GetSWConfiguration();
                    _hwFselParam = _configWizardFacade.GetHWConfiguration();
                    _housingFlagParam = _configWizardFacade.GetHousingInformation(_prLocation);
                    _displayFlagPair = _configWizardFacade.GetDisplayInformation(_prLocation);
                    _result = true;
                }
			}
			catch(Exception ex) { 
				new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(ex.Message, DRAVEVIO.PCM.Utility.Logging.Category.USERWARNING, string.Empty, this._nsoObject.Caption); 		
			}			
			return _result;
		}

		/// <summary>
		/// A two-step IP check: a pattern test, then IPAddress.Parse. Either step failing gives
		/// false rather than an exception.
		/// </summary>
		private bool IsvalidIp(string ip)
		{
			//Check for IP format.
			Regex IpRegex = new Regex(@"^\d{1,3}.\d{1,3}.\d{1,3}.\d{1,3}$");
			// The pattern needs four runs of one to three digits, each separated by one character.
			// An empty string fails here and returns false.
			if (IpRegex.IsMatch(ip))
			{   
				// A parse failure is caught and turned into false, so a value that matches the
				// pattern but does not parse is still rejected.
				try
				{
					//Check for Worng IP if format is correct
					IPAddress IPadr = IPAddress.Parse(ip);
				}
				catch
				{
					//Wrong IP Address
					return false;   
				}
				return true;                
			}
			return false;
		}

		/// <summary>
		/// Matches the fetched flag rows (Name/Value pairs) against the order-option tables Flag,
		/// HousingName, DisplayName, FSEL, HWName and FBName. From this it builds the option
		/// strings and two dictionaries. The node dictionary maps "AppID*TypeId" to instance
		/// numbers. The flag dictionary maps "FlagName*AppID*TypeId" to instance numbers. Each
		/// exception is logged as critical and rethrown to the caller.
		/// </summary>
		private bool ParseOrderOptionsInOnline() {

			// To get flags and its value from the received xml into orderOption string
			bool _result = false;
			string FSEL_Id = string.Empty;
			string _flag_Id = string.Empty;
			string _projLocation = string.Empty;
			string _hwNameOption = string.Empty;

			DataSet _ds = null;
			DataRow[] _housingFlagRows = null;
			DataRow[] _flagRows = null;
			DataRow[] _rSw = null;
			DataRow[] _hselNameRows = null;
			DataRow[] _fbNameInstance = null;
			DataRow[] _fbNameRows = null;
			DataRow[] _logicRows = null;

			try {
				//Initializing the Options with empty values
				_housingOption = string.Empty;
				_displayOption = string.Empty;
				_projLocation = this.AssociatedCPWizardPage.AssociatedWizardMediator.SharedMethods.GetLocation(this._nsoObject, DRAVEVIO.PCM.CP.Utilities.Helper.CPFileType.LOCATION);
				Dictionary<string, List<string>> _nodeInstanceDict = new Dictionary<string, List<string>>();
				Dictionary<string, List<string>> _flagInstanceDict = new Dictionary<string, List<string>>();
				// Maps function block names to type ids. An FB row whose name is not in this map
				// adds no instances and is only logged at debug level.
				Dictionary<string, string> _fbTypeIds = this.AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade.GetFBTypeIds(_projLocation);

				_ds = _configWizardFacade.GetOrderOptions(_projLocation);
				// Renames the software table's ObjAttrOid and ParamValue columns to Name and
				// Value, so the Select filters below can treat every row type alike. The rename
				// stays on the table, so on a later pass the check finds no ObjAttrOid column and
				// skips it.
				if (_swFalgParam.Length != 0) {
					if (_swFalgParam[0].Table.Columns["ObjAttrOid"] != null) {
						_swFalgParam[0].Table.Columns["ObjAttrOid"].ColumnName = "Name";
						_swFalgParam[0].Table.Columns["ParamValue"].ColumnName = "Value";
					}
				} 
				// Unlike the other three arrays, this one is copied even when empty. That is why
				// the software section below always runs and always writes the dictionaries.
				_rSw = _swFalgParam;
				// An empty hardware, housing or display array leaves its local null, which skips
				// that section.
				if (_hwFselParam.Length != 0) {
					_hselNameRows = _hwFselParam;
				} 
				if (_housingFlagParam.Length != 0) {
					_housingFlagRows = _housingFlagParam;
				}
				if (_displayFlagPair.Length != 0) {
					_flagRows = _displayFlagPair;
				}
				#region For Housing Flag
				// For each housing row, its Name finds a Flag_Id, and the HousingName rows with
				// that id and the same Value give names. For example, a row whose Name is H1 and
				// Value is 2 picks every HousingName row under H1's Flag_Id whose Value is 2.
				if (_housingFlagRows != null)//Checking for housing Flag
				{
					foreach (DataRow _selectedRow in _housingFlagRows) {
						// Taking [0] throws when no Flag row has this Name. The exception
						// propagates to the rethrow at the end.
						_flag_Id = _ds.Tables["Flag"].Select("Name='" + _selectedRow["Name"] + "'")[0]["Flag_Id"].ToString();
						DataRow[] _housingRows = _ds.Tables["HousingName"].Select("Flag_Id='" + _flag_Id + "'");
						foreach (DataRow _housingRow in _housingRows) {
							if (_housingRow["Value"].ToString() == _selectedRow["Value"].ToString()) {
								_housingOption += _housingRow["Name"].ToString() + ":";
							}
						}
					}
					// Removes the trailing separator, so "A:B:" becomes "A:B".
					_housingOption = _housingOption.TrimEnd(':');
					if (!string.IsNullOrEmpty(_housingOption)) {  //Adding Housing Flag to PropertyList
						AddPropertyToList("HousingOption", _housingOption);
					}
				}
				#endregion

				#region For Display Flag
				// Uses the same matching as the housing section, against the DisplayName table.
				if (_flagRows != null) {
					foreach (DataRow _selectedRow in _flagRows) {
						_flag_Id = _ds.Tables["Flag"].Select("Name='" + _selectedRow["Name"] + "'")[0]["Flag_Id"].ToString();
						DataRow[] _displayRows = _ds.Tables["DisplayName"].Select("Flag_Id='" + _flag_Id + "'");
						foreach (DataRow _displayRow in _displayRows) {
							if (_displayRow["Value"].ToString() == _selectedRow["Value"].ToString()) {
								_displayOption += _displayRow["Name"].ToString() + ":";
							}
						}
					}
					_displayOption = _displayOption.TrimEnd(':');
					if (!string.IsNullOrEmpty(_displayOption)) {  //Adding Display Flag to PropertyList
						AddPropertyToList("DisplayOption", _displayOption);
					}
				}
				#endregion

				#region For Hardware Name and Instance numbers
				// Two branches with the same body. The second one skips hardware rows whose first
				// column equals the first display row's first column, ignoring case.
				if (_hselNameRows != null)   //Checking for HW name and instance number Flag
				{
					if (_flagRows == null || _flagRows.Length == 0) {
						foreach (DataRow _selectedRow in _hselNameRows) {
							FSEL_Id = _ds.Tables["FSEL"].Select("Name='" + _selectedRow["Name"] + "'")[0]["FSEL_Id"].ToString();
							DataRow[] _hselNameDataRows = _ds.Tables["HWName"].Select("FSEL_Id='" + FSEL_Id + "'");
							foreach (DataRow _hselNameDataRow in _hselNameDataRows) {
								if (_hselNameDataRow["Value"].ToString() == _selectedRow["Value"].ToString()) {
									if (_selectedRow.Table.Columns.Contains("SlotName") && _selectedRow.Table.Columns.Contains("InstanceNumber")) {
										// Each entry has the form HWName*SlotName*InstanceNumber
										// when both columns exist, such as "CPU*S1*3". Otherwise
										// it is just the hardware name.
										_hwNameOption = _hwNameOption + _hselNameDataRow["Name"].ToString() + "*" + _selectedRow["SlotName"] + "*" + _selectedRow["InstanceNumber"] + ":";
									} else {
										_hwNameOption = _hwNameOption + _hselNameDataRow["Name"].ToString() + ":";
									}
									// Looks up the HWName row by name to get its HWName_Id. Only
									// the first match is used.
									DataRow[] _rowSelect = _ds.Tables["HWName"].Select("Name='" + _hselNameDataRow["Name"] + "'");
									if (_rowSelect != null && _rowSelect.Length != 0) {
										// If FBName has no HWName_Id column, this hardware row
										// adds nothing to the dictionaries.
										if (_ds.Tables["FBName"].Columns.Contains("HWName_Id")) {
											_fbNameRows = _ds.Tables["FBName"].Select("HWName_Id='" + _rowSelect[0]["HWName_Id"] + "'");
											foreach (DataRow _FBSelectedRow in _fbNameRows) {
												if (_fbTypeIds.ContainsKey(_FBSelectedRow["Name"].ToString())) {
													// Merge step: an existing key gains only instance
													// numbers it does not hold yet, and a new key gets
													// the whole list. The split drops empty entries, but
													// only the whole string is trimmed, so " 1,,2 "
													// yields "1" and "2", while "1, 2" yields "1" and "
													// 2".
													if (_nodeInstanceDict.ContainsKey(_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()])) {
														string[] _instNumbers = _FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
														foreach (string _inst in _instNumbers) {
															if (!_nodeInstanceDict[_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Contains(_inst)) {
																_nodeInstanceDict[_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Add(_inst);
															}
														}
													} else {
														List<string> _instanceList = new List<string>();
														_instanceList.AddRange(_FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
														_nodeInstanceDict.Add(_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()], _instanceList);
													}
													// The flag dictionary uses the same merge, with the
													// hardware row's Name in front of the node key.
													if (_flagInstanceDict.ContainsKey(_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()])) {
														string[] _instNumbers = _FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
														foreach (string _inst in _instNumbers) {
															if (!_flagInstanceDict[_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Contains(_inst)) {
																_flagInstanceDict[_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Add(_inst);
															}
														}
													} else {
														List<string> _instanceList = new List<string>();
														_instanceList.AddRange(_FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
														_flagInstanceDict.Add(_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()], _instanceList);
													}
												} else {
													DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Function Block " + _FBSelectedRow["Name"].ToString() + " Type Id is not present in the IED description File", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Debug);
												}
											}
										}
									}
								}
							}
						}
					} else {
						// Same as the branch above, except the first-column test below filters out
						// rows.
						foreach (DataRow _selectedRow in _hselNameRows) {
							// Compares by column index, not by the Name column, using only the
							// first display flag row.
							if (!_selectedRow[0].ToString().Equals(_flagRows[0][0].ToString(),StringComparison.InvariantCultureIgnoreCase)) {
								FSEL_Id = _ds.Tables["FSEL"].Select("Name='" + _selectedRow["Name"] + "'")[0]["FSEL_Id"].ToString();
								DataRow[] _hselNameDataRows = _ds.Tables["HWName"].Select("FSEL_Id='" + FSEL_Id + "'");
								foreach (DataRow _hselNameDataRow in _hselNameDataRows) {
									if (_hselNameDataRow["Value"].ToString() == _selectedRow["Value"].ToString()) {
										if (_selectedRow.Table.Columns.Contains("SlotName") && _selectedRow.Table.Columns.Contains("InstanceNumber")) {
											_hwNameOption = _hwNameOption + _hselNameDataRow["Name"].ToString() + "*" + _selectedRow["SlotName"] + "*" + _selectedRow["InstanceNumber"] + ":";
										} else {
											_hwNameOption = _hwNameOption + _hselNameDataRow["Name"].ToString() + ":";
										}
										DataRow[] _rowSelect = _ds.Tables["HWName"].Select("Name='" + _hselNameDataRow["Name"] + "'");
										if (_rowSelect != null && _rowSelect.Length != 0) {
											if (_ds.Tables["FBName"].Columns.Contains("HWName_Id")) {
												_fbNameRows = _ds.Tables["FBName"].Select("HWName_Id='" + _rowSelect[0]["HWName_Id"] + "'");
												foreach (DataRow _FBSelectedRow in _fbNameRows) {
													if (_fbTypeIds.ContainsKey(_FBSelectedRow["Name"].ToString())) {
														if (_nodeInstanceDict.ContainsKey(_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()])) {
															string[] _instNumbers = _FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
															foreach (string _inst in _instNumbers) {
																if (!_nodeInstanceDict[_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Contains(_inst)) {
																	_nodeInstanceDict[_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Add(_inst);
																}
															}
														} else {
															List<string> _instanceList = new List<string>();
															_instanceList.AddRange(_FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
															_nodeInstanceDict.Add(_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()], _instanceList);
														}
														if (_flagInstanceDict.ContainsKey(_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()])) {
															string[] _instNumbers = _FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
															foreach (string _inst in _instNumbers) {
																if (!_flagInstanceDict[_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Contains(_inst)) {
																	_flagInstanceDict[_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Add(_inst);
																}
															}
														} else {
															List<string> _instanceList = new List<string>();
															_instanceList.AddRange(_FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
															_flagInstanceDict.Add(_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()], _instanceList);
														}
													} else {
														DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Function Block " + _FBSelectedRow["Name"].ToString() + " Type Id is not present in the IED description File", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Debug);
													}
												}
											}
										}
									}
								}
							}
						}
					}
					// Drops the trailing separator from the joined hardware entries.
					_hwNameOption = _hwNameOption.TrimEnd(':');

					if (!string.IsNullOrEmpty(_hwNameOption)) {//Adding Hardware with instance number to PropertyList
						AddPropertyToList("HardwareOption", _hwNameOption);
					}
				}
				#endregion

				#region For SW flag

				// The filter dictionaries are written to the DSO in this branch, also when there
				// are no SW rows.
				if (_rSw != null) {//Checking for SW Flag
					// Each software row has its own try block, so a row that throws is skipped
					// without any message and the loop moves on to the next row.
					foreach (DataRow _selectedRow in _rSw) {
						try {
							_flag_Id = _ds.Tables["Flag"].Select("Name='" + _selectedRow["Name"] + "'")[0]["Flag_Id"].ToString();

							// Software function blocks are linked to their flag through Flag_Id in
							// the FBName table, not through hardware.
							_logicRows = _ds.Tables["FBName"].Select("Flag_Id='" + _flag_Id + "'");
							foreach (DataRow _FBSelectedRow in _logicRows) {
								if (_fbTypeIds.ContainsKey(_FBSelectedRow["Name"].ToString())) {
									if (_nodeInstanceDict.ContainsKey(_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()])) {
										string[] _instNumbers = _FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
										foreach (string _inst in _instNumbers) {
											if (!_nodeInstanceDict[_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Contains(_inst)) {
												_nodeInstanceDict[_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Add(_inst);
											}
										}
									} else {
										List<string> _instanceList = new List<string>();
										_instanceList.AddRange(_FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
										_nodeInstanceDict.Add(_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()], _instanceList);
									}
									if (_flagInstanceDict.ContainsKey(_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()])) {
										string[] _instNumbers = _FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
										foreach (string _inst in _instNumbers) {
											if (!_flagInstanceDict[_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Contains(_inst)) {
												_flagInstanceDict[_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Add(_inst);
											}
										}
									} else {
										List<string> _instanceList = new List<string>();
										_instanceList.AddRange(_FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
										_flagInstanceDict.Add(_selectedRow["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()], _instanceList);
									}

								} else {
									DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Function Block " + _FBSelectedRow["Name"].ToString() + " Type Id is not present in the IED description File", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Debug);
								}
							}
						} catch (Exception) { }
					}
					// Takes the first column of the first DisplayName row whose Name equals the
					// joined display option as its DisplayName_Id. The FB rows under that id are
					// merged into both dictionaries.
					if (_displayOption != string.Empty) {
						_fbNameInstance = _ds.Tables["FBName"].Select("DisplayName_Id='" + _ds.Tables["DisplayName"].Select("Name='" + _displayOption + "'")[0][0].ToString() + "'");
						foreach (DataRow _FBSelectedRow in _fbNameInstance) {
							if (_fbTypeIds.ContainsKey(_FBSelectedRow["Name"].ToString())) {
								if (_nodeInstanceDict.ContainsKey(_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()])) {
									string[] _instNumbers = _FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									foreach (string _inst in _instNumbers) {
										if (!_nodeInstanceDict[_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Contains(_inst)) {
											_nodeInstanceDict[_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Add(_inst);
										}
									}
								} else {
									List<string> _instanceList = new List<string>();
									_instanceList.AddRange(_FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
									_nodeInstanceDict.Add(_FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()], _instanceList);
								}
								// Display function blocks are filed in the flag dictionary under
								// the first display flag row's Name.
								if (_flagInstanceDict.ContainsKey(_flagRows[0]["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()])) {
									string[] _instNumbers = _FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
									foreach (string _inst in _instNumbers) {
										if (!_flagInstanceDict[_flagRows[0]["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Contains(_inst)) {
											_flagInstanceDict[_flagRows[0]["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()]].Add(_inst);
										}
									}
								} else {
									List<string> _instanceList = new List<string>();
									_instanceList.AddRange(_FBSelectedRow["InstanceNumber"].ToString().Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
									_flagInstanceDict.Add(_flagRows[0]["Name"].ToString() + "*" + _FBSelectedRow["AppID"].ToString() + "*" + _fbTypeIds[_FBSelectedRow["Name"].ToString()], _instanceList);
								}

							} else {
								DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Function Block " + _FBSelectedRow["Name"].ToString() + " Type Id is not present in the IED description File", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Debug);
							}
						}
					}
					// Adds a "$" entry to each dictionary whose value is the first display flag
					// row's Value. Both dictionaries hold the same list instance, and an existing
					// "$" entry is kept.
					if (_displayOption != string.Empty) {
						List<string> _blankList = new List<string>();
						_blankList.Add(_flagRows[0]["Value"].ToString());
						if (!_nodeInstanceDict.ContainsKey("$")) {
							_nodeInstanceDict.Add("$", _blankList);
						}
						if (!_flagInstanceDict.ContainsKey("$")) {
							_flagInstanceDict.Add("$", _blankList);
						}
					}
					// Both dictionaries are stored on the DSO as they are, including when they are
					// empty.
					_nsoObject.Dso.SetPropertyValue("FilterInfo", _nodeInstanceDict);
					_nsoObject.Dso.SetPropertyValue("FilterInfoWithFlagNames", _flagInstanceDict);

				} 
				#endregion
				_result = true;
			} catch (Exception ex) {
				DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Critical);
				// Rethrowing lets the Enter handler's general catch disable Next and report the
				// error.
				throw;
			}
			return _result;
		}
		/// <summary>
		/// Inserts the value or overwrites an existing one. A null or empty value is ignored, so a
		/// value stored on an earlier pass stays in the shared list.
		/// </summary>
		private void AddPropertyToList(string propetyName, string propertyValue) {
			if (!string.IsNullOrEmpty(propertyValue)) {
				if (!this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey(propetyName)) {
					this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.Add(propetyName, propertyValue);
				} else {
					this.AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList[propetyName] = propertyValue;
				}
			}
		}
		/// <summary>
		/// Shows the whole description in a tooltip while the mouse is over the box. Empty text
		/// shows no tooltip.
		/// </summary>
		private void textBoxHSOnPDisplay_MouseEnter(object sender, System.EventArgs e) {
			if (textBoxHSOnPDisplay.Text != string.Empty) {
				toolTip1.Show(textBoxHSOnPDisplay.Text, textBoxHSOnPDisplay);
			}

		}

		/// <summary>
		/// Hides the tooltip that the mouse-enter handler showed.
		/// </summary>
		private void textBoxHSOnPDisplay_MouseLeave(object sender, System.EventArgs e) {
			toolTip1.Hide(textBoxHSOnPDisplay);
		}
		/// <summary>
		/// Acts only when the property list holds a non-empty isIEDCommandSupported entry.
		/// Convert.ToBoolean throws for any text other than a boolean string.
		/// </summary>
		private void wizardControl_CancelClick(object sender, System.EventArgs e)
		{
			if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList.ContainsKey("isIEDCommandSupported") == true)
            {
                if (AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["isIEDCommandSupported"].ToString() != string.Empty)
                {
                    if (System.Convert.ToBoolean(AssociatedCPWizardPage.AssociatedWizardMediator.ConfigWizardPropertyList["isIEDCommandSupported"].ToString()))
                    {
                        // When IED commands are supported, the transaction is cancelled and the
                        // helper is fetched again with the same root-and-DSO key used on Enter.
                        _configWizardFacade.CancelTransaction();
                        if (this._nsoObject!=null)
                        {
                            string _key = this._nsoObject.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + _nsoObject.Dso.GuidValue.ToString();
                            _dataObjectList = (Hashtable)(this._nsoObject.PCMObjectType as DRAVEVIO.PCM.CP.Core.Interfaces.ICPObjectType).GetDataObjectList();
                            _dataHelperObject = (DRAVEVIO.PCM.CP.Utilities.Helper.DataHelper)_dataObjectList[_key];
                        }
                        // Database sessions are ended only when the helper has a Vardata
                        // connection. The authority connection's two handles are cleared before
                        // the connection itself.
                        if ((_dataHelperObject != null) && (_dataHelperObject.VardataDBConnection != null))
                        {
                            _dataHelperObject.EndSessionForAllDB();
                            if (_dataHelperObject.CPDAAuthorityConnection != null)
                            {
                                _dataHelperObject.CPDAAuthorityConnection.Connection = null;
                                _dataHelperObject.CPDAAuthorityConnection.ConnectionODBC = null;
                                _dataHelperObject.CPDAAuthorityConnection = null;
                            }
                        }
                    }
                    else
                    {
                        // When IED commands are not supported, the transaction is cancelled and
                        // the session ended, but only if a facade was captured on Enter.
                        if (_configWizardFacade != null)
                        {
                            _configWizardFacade.CancelTransaction();
                            _configWizardFacade.EndSession();
                        }
                    }
                }
            }
		}
	}
}
