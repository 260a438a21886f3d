using DRAVEVIO.PCM.CP.ConfigurationWizard.Enums;
using DRAVEVIO.PCM.CP.ConfigurationWizard.Interfaces;
using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
using DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Communication;
using DRAVEVIO.PCM.CP.CommonResources;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Forms;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardMain
{
    /// <summary>
    /// Mediator for the device setup wizard. Pages live directly in the dialog's page collection.
    /// They start with a fixed prefix: the mode selection page and two communication pages. A tail
    /// that depends on the device family and mode follows.
    /// </summary>
    public class ConfigWizardMain : IPCMConfigurationWizard, IConfigWizardMediator,IDisposable 
    {
        #region PrivateVariables

        private ICPConfigWizardFacade _cpConfigWizardFacade;
        private ICPSubsystemFacadeFactory _cpSubSystemFactory;
        private CommonHelper _sharedMethods;
        private IPCMConfigurationWizard _communicationConfigWizard;
        private string[] _assemblyInfo;
        #endregion PrivateVariables

        #region Constructors

        /// <summary>
        /// This is default constructor for <see cref="ConfigWizardMain"/> type instance.
        /// Initializes all the private variables of the <see cref="ConfigWizardMain"/> type instance.
        /// </summary>
        public ConfigWizardMain() : base()
        {
            _configWizardPropertyList = new Hashtable();
            // Indexes 0 to 4 are read below, so the returned array needs at least five entries or
            // the constructor throws IndexOutOfRangeException.
            _assemblyInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            _cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(_assemblyInfo[0], _assemblyInfo[1], _assemblyInfo[2], _assemblyInfo[3], _assemblyInfo[4]);
            _wizardPageCollectionList = new Hashtable();
            // Created here because SetWizardControl, SetTargetObject and the initial page stage
            // all forward to it.
            _communicationConfigWizard = new CommunicationConfigWizard();
            _cpConfigWizardFacade = _cpSubSystemFactory.GetConfigWizardFacade();
            _sharedMethods = new CommonHelper();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// This is a virtual method that prepares and returns the wizard pages of the configuration  wizard.
        /// Subordinate wizards which inherit this class can override this method to return 
        /// a new set of wizard pages as needed.
        /// </summary>
        /// <returns> An WizardPage[]</returns>
        public virtual WizardPage[] GetWizardPages()
        {
            // The pages are added to the dialog inside AddWizardPages, so the returned array is
            // empty. SetWizardControl with a WizardDialog must come first, since AddWizardPages
            // reads the dialog's page collection.
            AddWizardPages(WizardVariousStageEnum.InitialStartStage);
            return new WizardPage[0];
        }


        /// <summary>
        /// Passes the target NSO instance to the configuration wizard.
        /// </summary>
        /// <param name="nso"> Input <see cref="IPCMNavigatorStructureObject"/> type instance </param>
        public virtual void SetTargetObject(IPCMNavigatorStructureObject nso)
        {
            _associatedNSO = nso;
            // The culture is resolved from the first target only; later targets keep it.
            if (string.IsNullOrEmpty(_cultureName))
            {
                _cultureName = _langSupport.GetCurrentCulture(_associatedNSO);
            }

            string refId = _sharedMethods.GetLocation(nso, CPFileType.CPIED);
            // Example: an application root of C:\Tool and a bitmap name of Dev.bmp give
            // C:\Tool\HardwareDefinitions\Dev.bmp.
            string picturePath = _sharedMethods.GetLocation(nso, CPFileType.CPAppRoot) +
                                  Path.DirectorySeparatorChar +
                                  "HardwareDefinitions" +
                                  Path.DirectorySeparatorChar +
                                  _cpConfigWizardFacade.GetIEDBitmapFile(refId);

            // Without the file the dialog keeps its current picture. With it, the image is drawn
            // into a 105×70 bitmap.
            if (File.Exists(picturePath))
            {
                _associatedWizardDialog.wizardControl.Picture = new Bitmap(Image.FromFile(picturePath), new Size(105, 70));
            }

            // Forwarded so the communication pages work on the same target.
            _communicationConfigWizard.SetTargetObject(nso);
            _associatedWizardDialog.wizardControl.Title = AssociatedNSO.Caption + " " + _langSupport.GetMessages("100180", _cultureName);
            // AssociatedPCMWizardControl is the dialog cast back to the interface, so it is
            // non-null only after SetWizardControl received a WizardDialog.
            AssociatedPCMWizardControl.SetWizardControlHelp(nso.Kernel.HelpFile, (HelpNavigator.Topic), @"DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.html");   
        }
        /// <summary>
        /// Sets the associated IPCMConfigurationWizardControl instance for the subordinate wizards use.
        /// </summary>
        /// <param name="wizardControl"> Input <see cref="IPCMConfigurationWizardControl"/> instance </param>
        public virtual void SetWizardControl(IPCMConfigurationWizardControl wizardControl)
        {
            // Styling applies only when the control is a WizardDialog. The page and picture code
            // in this class reads this field, so it expects a WizardDialog here.
            _associatedWizardDialog = wizardControl as WizardDialog;
            if (_associatedWizardDialog != null)
            {
                _associatedWizardDialog.MaximizeBox = false;
                _associatedWizardDialog.MinimizeBox = false;
                _associatedWizardDialog.Size = new Size(440, 450);
                _associatedWizardDialog.FormBorderStyle = FormBorderStyle.FixedSingle;
                // A manual start position is what makes the Location below take effect instead of
                // a system-chosen position.
                _associatedWizardDialog.StartPosition = FormStartPosition.Manual;
                _associatedWizardDialog.Location = new Point(350, 40);
                _associatedWizardDialog.AutoScaleMode = AutoScaleMode.Inherit;
            }

            // The finish button starts hidden on every setup.
            wizardControl.ShowFinishButton = Status.No;
                
            // The communication wizard gets the same control, so its pages are hosted in this
            // dialog.
            _communicationConfigWizard.SetWizardControl(wizardControl);
        }
        
        /// <summary>
        /// Adds the 'WizardPage' instances to the associated Wizard instance depending on the given 
        /// <param name="wizardVariousStage"> WizardVariousStageEnum</param> parameter.
        /// If required, removes the existing 'WizardPages' prior to adding the new ones.
        /// </summary>
        /// <param name="wizardVariousStage"><see cref="WizardVariousStageEnum"/></param>
        public virtual void AddWizardPages(WizardVariousStageEnum wizardVariousStage)
        {

           WizardPageCollection wizardPageCollection = null;

           wizardPageCollection = _associatedWizardDialog.wizardControl.WizardPages;
           
           // InitialStartStage builds the prefix and records its length. Each mode stage trims the
           // collection back to that length and appends its own tail, so switching modes replaces
           // the tail rather than stacking it. Example: with a prefix of 3, 650 offline gives 3 +
           // 4 = 7 pages. Switching to 650 online trims to 3 and adds 3, giving 6. A stage not
           // listed leaves the pages unchanged.
           switch (wizardVariousStage)
           {
               case WizardVariousStageEnum.InitialStartStage:
                   wizardPageCollection.Clear();
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.ModeSelectionPage));
                   // At least two pages are needed from the communication wizard; the first two
                   // become the second and third pages of the prefix.
                   WizardPage[] communicationWizardPages = _communicationConfigWizard.GetWizardPages();
                   wizardPageCollection.Add(communicationWizardPages[0]);
                   wizardPageCollection.Add(communicationWizardPages[1]);
                   // On entering the second communication page, its IP address control is forced
                   // visible.
                   communicationWizardPages[1].Enter += new EventHandler(IEC61850CommProtPage_Enter);
                   // Always 3 here; the mode stages trim back to this count.
                   _initialWizardPageCount = wizardPageCollection.Count;
                   _associatedWizardDialog.wizardControl.SelectedIndex = 0;
                   break;

               case WizardVariousStageEnum.IED650OfflineModeStage:
                   // Removing at the fixed index pulls each later page down into it, so the loop
                   // deletes the whole tail. If InitialStartStage has not run, the count is 0 and
                   // every page is removed.
                   while (wizardPageCollection.Count > _initialWizardPageCount)
                   {
                       wizardPageCollection.RemoveAt(_initialWizardPageCount);
                   }
                   // Pages come from the cache in WizardPageFactory. Returning to a mode re-adds
                   // the same instances, and SetupCompletePage is one object shared by all four
                   // modes.
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.VersionSelectionOfflinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.OrderBrowsePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.HousingSelectionOfflinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.SetupCompletePage));                   
                   break;

               case WizardVariousStageEnum.IED650OnlineModeStage:
                   while (wizardPageCollection.Count > _initialWizardPageCount)
                   {
                       wizardPageCollection.RemoveAt(_initialWizardPageCount);
                   }
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.VersionSelectionOnlinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.HousingSelectionOnlinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.SetupCompletePage));
                   break;

               case WizardVariousStageEnum.IED630OfflineModeStage:
                   while (wizardPageCollection.Count > _initialWizardPageCount)
                   {
                       wizardPageCollection.RemoveAt(_initialWizardPageCount);
                   }
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.VersionSelectionOfflinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.OrderCodeSelectionOfflinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.SetupCompletePage));
                   break;

               case WizardVariousStageEnum.IED630OnlineModeStage:
                   while (wizardPageCollection.Count > _initialWizardPageCount)
                   {
                       wizardPageCollection.RemoveAt(_initialWizardPageCount);
                   }
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.VersionSelectionOnlinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.OrderCodeSelectionOnlinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.SetupCompletePage));
                   break;
           }
      }

        /// <summary>
        /// This method is to Display wizard Page in the screen 
        /// </summary>
        /// <param name="sender"> Input <see cref="object"/> type instance </param>
        /// <param name="e"> Input <see cref="EventArgs"/> type instance </param>
        private void IEC61850CommProtPage_Enter(object sender, EventArgs e)
        {
            // Searches two levels deep: the page's direct children, then their children. The name
            // is matched without regard to case.
            WizardPage wizardPage = sender as WizardPage;
            foreach (Control userControl in wizardPage.Controls)
            {                
                
                foreach (Control control in userControl.Controls)
                {
                    if (control.Name.Equals("IPAddressControl", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Once a match is found it is shown, kept visible by the handler below,
                        // and Next is enabled.
                        control.Visible = true;
                        control.VisibleChanged += new EventHandler(IPAddressControl_VisibleChanged);
                        AssociatedPCMWizardControl.EnableNextButton = Status.Yes;
                        // Leaves only the inner loop; the remaining children of the page are still
                        // searched.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// This method is to show IPAdress control
        /// </summary>
        /// <param name="sender"> Input <see cref="object"/> type instance </param>
        /// <param name="e"> Input <see cref="EventArgs"/> type instance </param>
        private void IPAddressControl_VisibleChanged(object sender, EventArgs e)
        {
            // Keeps the control shown by setting Visible back to true after any change. Setting
            // true when it is already true raises no further VisibleChanged, so this does not
            // loop.
            Control addressControl = sender as Control;
            if (addressControl != null)
            { 
                addressControl.Visible = true; 
            }
        }
        #endregion PublicMethods

        #region Properties

        /// <summary>
        /// Provides the target NSO instance associated with the configuration wizard.
        /// </summary>
        public IPCMNavigatorStructureObject AssociatedNSO
        {
            get { return _associatedNSO; }
        }

        /// <summary>
        /// Provides the <see cref="WizardDialog"/> instance associated with the configuration wizard.
        /// </summary>
        public WizardDialog AssociatedWizardDialog
        {
            get { return _associatedWizardDialog; }
        }

        /// <summary>
        /// Provides the <see cref="IPCMConfigurationWizardControl"/> instance associated with the configuration wizard.
        /// </summary>
        public IPCMConfigurationWizardControl AssociatedPCMWizardControl
        {
            get { return _associatedWizardDialog as IPCMConfigurationWizardControl; }
        }

        /// <summary>
        /// Provides wizard facade instance associated with the configuration wizard.
        /// </summary>
        public ICPConfigWizardFacade AssociatedWizardFacade
        {
            get { return _cpConfigWizardFacade; }
        }

        /// <summary>
        /// Provides the subordinate configuration wizard instance associated with the configuration wizard.
        /// </summary>
        public ConfigWizardMain AssociatedWizardMain
        {
            get { return _associatedWizardMain; }
        }

        /// <summary>
        /// Provides configuration wizard properties in a structure
        /// </summary>
        public Hashtable ConfigWizardPropertyList
        {
            get { return _configWizardPropertyList; }
        }

        /// <summary>
        /// Provides the common utility instance for the configuration wizard. 
        /// </summary>
        public CommonHelper SharedMethods
        {
            get { return _sharedMethods; }
        }
      
        #endregion properties

        #region PrivateMethods

        /// <summary>
        /// This method uses a factory method pattern implementation to instantiate individual 
        /// page instances and wires the pages with the page navigation events.
        /// </summary>
        /// <param name="pageInternalName"> Input <see cref="PageInternalNameEnum"/> type enumerator </param>
        /// <returns> Output <see cref="CPWizardPage"/> type instance </returns>
        private CPWizardPage WizardPageFactory(PageInternalNameEnum pageInternalName)
        {
            // Pages are cached by internal name, so each name is built once per wizard. Later
            // stages reuse the same instance with whatever state it holds.
            CPWizardPage wizardPage = _wizardPageCollectionList[pageInternalName] as CPWizardPage;
            if (wizardPage == null)
            {
                // A name not listed yields null, which is returned without being cached.
                switch (pageInternalName)
                {
                    case PageInternalNameEnum.ModeSelectionPage:
                        wizardPage = new ModeSelectionPage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.VersionSelectionOfflinePage:
                        wizardPage = new VersionSelectionOfflinePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.VersionSelectionOnlinePage:
                        wizardPage = new VersionSelectionOnlinePage().AssociatedCPWizardPage;
                        break;                    
                    case PageInternalNameEnum.SetupCompletePage:
                        wizardPage = new SetupCompletePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.HousingSelectionOfflinePage:
                        wizardPage = new HousingSelectionOfflinePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.HousingSelectionOnlinePage:
                        wizardPage = new HousingSelectionOnlinePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.OrderBrowsePage:
                        wizardPage = new OrderBrowsePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.OrderCodeSelectionOfflinePage:
                        wizardPage = new OrderCodeSelectionOfflinePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.OrderCodeSelectionOnlinePage:
                        wizardPage = new OrderCodeSelectionOnlinePage().AssociatedCPWizardPage;
                        break;

                }
                if (wizardPage != null)                
                {
                    // Set before caching so the page can reach this wizard as its mediator.
                    wizardPage.AssociatedWizardMediator = this;
                    // Reached only when the lookup found no page under this name.
                    _wizardPageCollectionList.Add(pageInternalName, wizardPage);
                }
            }
            return wizardPage;
        }

        #endregion PrivateMethods

        #region private varables

        private int _initialWizardPageCount = 0;
        private Hashtable _wizardPageCollectionList = null;
        private Hashtable _configWizardPropertyList = null;
        private WizardDialog _associatedWizardDialog = null;
        private IPCMNavigatorStructureObject _associatedNSO = null;
        private ConfigWizardMain _associatedWizardMain = null;
        // Object creation to support native languages.
        private NativeLangSupport _langSupport = new NativeLangSupport();
        // Variable to pick up the current culture.
        private string _cultureName = string.Empty;

        #endregion private variables

        #region IDisposable Members


        private System.ComponentModel.IContainer components = null;        

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
        }

        void IDisposable.Dispose()
        {
            // A call through an IDisposable reference, such as a using block, runs this explicit
            // implementation and not the public Dispose below.
            _communicationConfigWizard = null;
        }

        public void Dispose() 
        {
            // Called only through a reference typed as ConfigWizardMain.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }    
}
