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
    /// Mediator for the licence update wizard. It is built like ConfigWizardMain, but its prefix is
    /// only the mode selection page and it has no communication wizard.
    /// </summary>
    class LicenseUpdateToolMain : IPCMConfigurationWizard, IConfigWizardMediator,IDisposable 
    {
        #region PrivateVariables
        private int _initialWizardPageCount = 0;
        private Hashtable _wizardPageCollectionList = null;
        private Hashtable _configWizardPropertyList = null;
        private WizardDialog _associatedWizardDialog = null;
        private IPCMNavigatorStructureObject _associatedNSO = null;
        private ICPConfigWizardFacade _cpConfigWizardFacade = null;
        private ConfigWizardMain _associatedWizardMain = null;
        private CommonHelper _sharedMethods = null;
        private NativeLangSupport _langSupport = new NativeLangSupport();
        private string _cultureName = string.Empty;
        private bool disposed = false;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the required private variables.
        /// </summary>
        public LicenseUpdateToolMain()
        { 
            _configWizardPropertyList = new Hashtable();
            // Indexes 0 to 4 are read, so the array needs at least five entries or the constructor
            // throws IndexOutOfRangeException.
            string[] classAndAssemblyInfo = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(classAndAssemblyInfo[0], classAndAssemblyInfo[1], classAndAssemblyInfo[2], classAndAssemblyInfo[3], classAndAssemblyInfo[4]);            
            _wizardPageCollectionList = new Hashtable();            
            _cpConfigWizardFacade = cpSubSystemFactory.GetConfigWizardFacade();
            _sharedMethods = new CommonHelper();
        }

        /// <summary>
        /// Runs only if Dispose was not called, since Dispose suppresses finalization.
        /// Dispose(false) touches no references and only sets the disposed flag.
        /// </summary>
        ~LicenseUpdateToolMain()
        {
            Dispose(false);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// This is a virtual method that prepares and returns the wizard pages of the Configuration  
        /// wizard. Subordinate wizards which inherit this class can override this method to return 
        /// a new set of wizard pages as needed.
        /// </summary>
        /// <returns> An WizardPage[]</returns>
        public virtual WizardPage[] GetWizardPages()
        {
            // Pages go straight into the dialog, so the array is empty. SetWizardControl with a
            // WizardDialog must come first.
            AddWizardPages(WizardVariousStageEnum.InitialStartStage); 
            return new WizardPage[0];
        }


        /// <summary>
        /// Sets the associated <see cref="IPCMNavigatorStructureObject"/> instance for the subordinate wizard's use.
        /// </summary>
        /// <param name="nso"> Input <see cref="IPCMNavigatorStructureObject"/> type instance </param>
        public virtual void SetTargetObject(IPCMNavigatorStructureObject nso)
        {
            _associatedNSO = nso;
            if (string.IsNullOrEmpty(_cultureName))
            {
                // The culture is taken from the first target only; later targets keep it.
                _cultureName = _langSupport.GetCurrentCulture(nso);
            }

            string refId = _sharedMethods.GetLocation(nso, CPFileType.CPIED);
            // Example: a root of C:\Tool and a bitmap name of Dev.bmp give
            // C:\Tool\HardwareDefinitions\Dev.bmp.
            string picturePath = _sharedMethods.GetLocation(nso, CPFileType.CPAppRoot) +
                                  Path.DirectorySeparatorChar + 
                                  "HardwareDefinitions" + 
                                  Path.DirectorySeparatorChar + 
                                  _cpConfigWizardFacade.GetIEDBitmapFile(refId);

            // A missing file leaves the current picture; otherwise the image is scaled into a
            // 105×70 bitmap.
            if (File.Exists(picturePath))
            {
                _associatedWizardDialog.wizardControl.Picture = new Bitmap(Image.FromFile(picturePath),
                                                          new Size(105, 70));
            }
            _associatedWizardDialog.wizardControl.Title = AssociatedNSO.Caption + " " + _langSupport.GetMessages("100836", _cultureName);
            // Help is attached only when the kernel's help file name is non-empty. A null HelpFile
            // is not equal to string.Empty, so it also reaches SetWizardControlHelp.
            if (nso.Kernel.HelpFile != string.Empty)
            {
                AssociatedPCMWizardControl.SetWizardControlHelp(nso.Kernel.HelpFile, (HelpNavigator.Topic), "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.LICENSEUPDATE.html");
            }
        }

        /// <summary>
        /// Sets the associated <see cref="IPCMConfigurationWizardControl"/> instance for the subordinate wizard's use.
        /// </summary>
        /// <param name="wizardControl"> Input <see cref="IPCMConfigurationWizardControl"/>type instance </param>
        public virtual void SetWizardControl(IPCMConfigurationWizardControl wizardControl)
        {
            // Styling applies only to a WizardDialog. The page and picture code reads this field,
            // so it expects a WizardDialog here.
            _associatedWizardDialog = wizardControl as WizardDialog;
            if (_associatedWizardDialog != null)
            {
                _associatedWizardDialog.MaximizeBox = false;
                _associatedWizardDialog.MinimizeBox = false;
                _associatedWizardDialog.Size = new Size(440, 450);
                _associatedWizardDialog.FormBorderStyle = FormBorderStyle.FixedSingle;
                // A manual start position makes the Location below take effect.
                _associatedWizardDialog.StartPosition = FormStartPosition.Manual;
                _associatedWizardDialog.AutoScaleMode = AutoScaleMode.Inherit;
                _associatedWizardDialog.Location = new Point(350, 40);
            }

            // The finish button starts hidden on every update.
            wizardControl.ShowFinishButton = Status.No;
        }

        /// <summary>
        /// Adds the 'WizardPage' instances to the associated 'Wizard' instance depending on the given 
        /// 'wizardVariousStage' parameter. If required, removes the existing 'WizardPages' prior to 
        /// adding the new ones.
        /// </summary>
        /// <param name="wizardVariousStage"><see cref="WizardVariousStageEnum"/></param>
        public void AddWizardPages(WizardVariousStageEnum wizardVariousStage)
        {
            WizardPageCollection wizardPageCollection = _associatedWizardDialog.wizardControl.WizardPages;
            // The prefix is the mode selection page alone, so every mode stage yields 1 + 2 = 3
            // pages: the mode's option or order code page, then the completion page. A stage not
            // listed leaves the pages unchanged.
            switch (wizardVariousStage)
            {
                case WizardVariousStageEnum.InitialStartStage:
                   wizardPageCollection.Clear();
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_ModeSelectionPage));
                   // Always 1 here; the mode stages trim back to this count.
                   _initialWizardPageCount = wizardPageCollection.Count;
                   _associatedWizardDialog.wizardControl.SelectedIndex = 0;
                   break;

                case WizardVariousStageEnum.IED650OfflineModeStage:                   
                   // Removing at the fixed index pulls later pages down, so the loop deletes the
                   // whole tail. If InitialStartStage has not run, the count is 0 and every page
                   // is removed.
                   while (wizardPageCollection.Count > _initialWizardPageCount)
                   {
                       wizardPageCollection.RemoveAt(_initialWizardPageCount);
                   }
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_OrderOptionBrowsePage));
                   // LUT_UpdateCompletePage is one cached instance shared by all four modes.
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_UpdateCompletePage));
                   break;

                case WizardVariousStageEnum.IED650OnlineModeStage:                  
                    while (wizardPageCollection.Count > _initialWizardPageCount)
                    {
                        wizardPageCollection.RemoveAt(_initialWizardPageCount);
                    }
                    wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_OrderOptionScanPage));
                    wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_UpdateCompletePage));
                    break;

                case WizardVariousStageEnum.IED630OfflineModeStage:
                    while (wizardPageCollection.Count > _initialWizardPageCount)
                    {
                        wizardPageCollection.RemoveAt(_initialWizardPageCount);
                    }
                    wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_OrderCodeOfflinePage));
                    wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_UpdateCompletePage));
                    break;

                case WizardVariousStageEnum.IED630OnlineModeStage:                  
                   while (wizardPageCollection.Count > _initialWizardPageCount)
                   {
                       wizardPageCollection.RemoveAt(_initialWizardPageCount);
                   }
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_OrderCodeOnlinePage));
                   wizardPageCollection.Add(WizardPageFactory(PageInternalNameEnum.LUT_UpdateCompletePage));
                   break;
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the associated <see cref="IPCMNavigatorStructureObject"/> instance bundled with this
        /// configuration wizard.
        /// </summary>
        public IPCMNavigatorStructureObject AssociatedNSO
        {
            get { return _associatedNSO; }
        }

        /// <summary>
        /// Gets the <see cref="WizardDialog"/> instance being used to display this configuration wizard.
        /// </summary>
        public WizardDialog AssociatedWizardDialog
        {
            get { return _associatedWizardDialog; }
        }

        /// <summary>
        /// Gets the <see cref="IPCMConfigurationWizardControl"/> instance bundled with this subordinate 
        /// configuration wizard
        /// </summary>
        public IPCMConfigurationWizardControl AssociatedPCMWizardControl
        {
            get { return _associatedWizardDialog as IPCMConfigurationWizardControl; }
        }

        /// <summary>
        /// Gets the <see cref="ICPConfigWizardFacade"/> instance associated with this 
        /// subordinate configuration wizard instance.
        /// </summary>
        public ICPConfigWizardFacade AssociatedWizardFacade
        {
            get { return _cpConfigWizardFacade; }
        }

        /// <summary>
        /// Gets the associated <see cref="ConfigWizardMain"/> instance associated with this
        /// configuration wizard.
        /// </summary>
        public ConfigWizardMain AssociatedWizardMain
        {
            get { return _associatedWizardMain; }
        }

        /// <summary>
        /// Gets the specified configuration wizard properties in <see cref="Hashtable"/> type structure.
        /// </summary>
        public Hashtable ConfigWizardPropertyList
        {
            get { return _configWizardPropertyList; }
        }

        /// <summary>
        /// Gets the <see cref="CommonHelper"/> shared utility instance. This gives the subordinate
        /// configuration wizards, access to the generic methods defined in the 
        /// main configuration wizard.
        /// </summary>
        public CommonHelper SharedMethods
        {
            get { return _sharedMethods; }
        }

        #endregion properties

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) drops the references, then finalization is suppressed so the finalizer
            // does not run afterwards.
            Dispose(true);
            //Take this object off the finalization(Queue) for performance.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        #region IDispose Implementation

        /// <summary>
        ///Performs application-defined tasks associated with 
        ///freeing, releasing, or resetting unmanaged resources.
        ///</summary>
        ///<param name="disposing">Specify True to release both managed and unmanaged resources. 
        /// False to releases only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            //Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                //If disposing equals true, disposes all resources used in this instance.
                if (disposing)
                {
                    // References are only dropped; nothing is disposed. Afterwards any member that
                    // reads these fields, such as AddWizardPages or SetTargetObject, throws
                    // NullReferenceException.
                    _wizardPageCollectionList = null;
                    _configWizardPropertyList = null;
                    _associatedWizardDialog = null;
                    _associatedNSO = null;
                    _cpConfigWizardFacade = null;
                    _associatedWizardMain = null;
                    _sharedMethods = null;
                    _langSupport = null;
                }
                // Set on both paths, so a second call, or the finalizer after Dispose, does
                // nothing.
                disposed = true;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Provides the LUT specilized <see cref="WizardPage"/> instance based on the given LUT <see cref="PageInternalNameEnum"/> name.
        /// </summary>
        /// <param name="pageInternalName">Input <see cref="PageInternalNameEnum"/> type name.</param>
        /// <returns>Output <see cref="WizardPage"/> type instance.</returns>
        private WizardPage WizardPageFactory(PageInternalNameEnum pageInternalName)
        {
            // Pages are cached by internal name, so each is built once and reused across stages.
            CPWizardPage wizardPage = _wizardPageCollectionList[pageInternalName] as CPWizardPage;
            if (wizardPage == null)
            {
                // A name not listed yields null, which is returned without being cached.
                switch (pageInternalName)
                {
                    case PageInternalNameEnum.LUT_ModeSelectionPage:
                        wizardPage = new LUT_ModeSelectionPage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.LUT_OrderOptionBrowsePage:
                        wizardPage = new LUT_OrderOptionBrowsePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.LUT_OrderOptionScanPage:
                        wizardPage = new LUT_OrderOptionScanPage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.LUT_OrderCodeOfflinePage:
                        wizardPage = new LUT_OrderCodeOfflinePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.LUT_OrderCodeOnlinePage:
                        wizardPage = new LUT_OrderCodeOnlinePage().AssociatedCPWizardPage;
                        break;
                    case PageInternalNameEnum.LUT_UpdateCompletePage:
                        wizardPage = new LUT_UpdateCompletePage().AssociatedCPWizardPage;
                        break;                    

                }
                if (wizardPage != null)
                {
                    // Set before caching so the page can reach this wizard as its mediator.
                    wizardPage.AssociatedWizardMediator = this;
                    _wizardPageCollectionList.Add(pageInternalName, wizardPage);
                }
            }
            return wizardPage;
        }
        #endregion
    }
}
