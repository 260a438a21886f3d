/*
 * A wizard page for online mode that, each time it is entered, reads the stored FTP account, port
 * and data pack settings, shows empty type and version boxes, and keeps the wizard's Next button
 * disabled. ValidateUser then opens a database session: when the data pack supports IED commands
 * it first probes the FTP server with a fixed credential pair and works through DataHelper
 * connections, otherwise it goes through the configuration wizard facade. If the stored account is
 * refused, it asks the user for credentials through the IEDUM service tool and retries with them.
 * A transaction is begun only on a session, and the Cancel handler rolls it back and ends the
 * sessions. Enter must run before ValidateUser, because it fills the facade, NSO, credential and
 * DSN fields that ValidateUser reads.
 */
namespace DRAVEVIO.PCM.CP.ConfigurationWizard.WizardPages
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Data;
    using System.Collections;
    using System.ComponentModel;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Threading;
    using DRAVEVIO.PCM.PCMConfigurationWizard;
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
    using DRAVEVIO.PCM.Tools.IEDUM.BusinessObjects;
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.ConfigurationWizard.UserControls;
    using DRAVEVIO.PCM.CP.CommonResources;
    using System.Globalization;
    using DRAVEVIO.PCM.Utility.Logging;
    using DRAVEVIO.PCM.Utility.Exceptions;
    using DRAVEVIO.PCM.CP.Utilities.Helper;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
    using DRAVEVIO.PCM.CP.Core.Interfaces;
    using DRAVEVIO.PCM.CP.Common.FTPClient;
    using DRAVEVIO.PCM.Communication.ICommunicationManager;
    using DRAVEVIO.PCM.CP.CPDataAccess;

   /// <summary>
   /// Offers a page to the user to select a version to work against when the communication is
   /// to be established in the online mode
   /// </summary>
   public partial class VersionSelectionOnlinePage : CPUserControl
   {
      #region Member declarations

      /// <summary>
      /// Resolves localized message texts from a message code and the cached culture name.
      /// </summary>
      private NativeLangSupport langSupport = new NativeLangSupport();
      /// <summary>
      /// Stays empty until the first Enter, then keeps the culture found there for the life of the
      /// page.
      /// </summary>
      private string cultureName = string.Empty;

      /// <summary>
      /// uid and pwd start as the decrypted data pack account. ValidateUser replaces them with the
      /// interactively entered name and password once a transaction has begun. dsnMemdbVersion
      /// holds the DSN name and driver version built by MemdbVersion.
      /// </summary>
      private string uid = string.Empty,
                     pwd = string.Empty,
                     port = string.Empty,
                     dsnMemdbVersion = string.Empty;

      /// <summary>
      /// Shared helper for file locations, decryption, the IED command check and session cleanup.
      /// </summary>
      private CommonHelper          sharedMethods             = new CommonHelper();
      /// <summary>
      /// parentWizard and associatedPCMWizardControl are set to the same mediator control in Enter.
      /// parentWizard is cast to Form only to walk its control tree.
      /// </summary>
      private IPCMConfigurationWizardControl parentWizard     = null;
      private IPCMNavigatorStructureObject   nsoObject        = null;
      private IPCMConfigurationWizardControl associatedPCMWizardControl = null;
      private ICPConfigWizardFacade configWizardFacade        = null;
      /// <summary>
      /// Refreshed from the data pack on each Enter. It chooses between the DataHelper path and the
      /// facade path, and the retry in ValidateUser can flip it.
      /// </summary>
      private bool isIEDCommandSupported = false;

      #endregion

      /// <summary>
      /// Initializes the object node wizard attributes and registers the events
      /// </summary>
      public VersionSelectionOnlinePage()
      {
         // Only builds the controls. All data loading waits for the Enter event of the associated
         // page, so the data fields stay at their defaults until the page is shown.
         this.InitializeComponent();
      }

      /// <summary>
      /// C#. The InitializeComponent Method for the Control
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionSelectionOnlinePage));
         this.groupBoxVSOnPFirst = new System.Windows.Forms.GroupBox();
         this.groupBoxVSOnPSecond = new System.Windows.Forms.GroupBox();
         this.buttonVSOnP = new System.Windows.Forms.Button();
         this.textBoxVSOnPVersion = new System.Windows.Forms.TextBox();
         this.textBoxVSOnPType = new System.Windows.Forms.TextBox();
         this.labelVSOnPVersion = new System.Windows.Forms.Label();
         this.labelVSOnPType = new System.Windows.Forms.Label();
         this.associatedCPWizardPage.SuspendLayout();
         this.groupBoxVSOnPFirst.SuspendLayout();
         this.groupBoxVSOnPSecond.SuspendLayout();
         this.SuspendLayout();
         // 
         // associatedCPWizardPage
         // 
         resources.ApplyResources(this.associatedCPWizardPage, "associatedCPWizardPage");
         this.associatedCPWizardPage.Controls.Add(this.groupBoxVSOnPFirst);
         this.associatedCPWizardPage.PageInternalName = DRAVEVIO.PCM.CP.ConfigurationWizard.Enums.PageInternalNameEnum.VersionSelectionOnlinePage;
         this.associatedCPWizardPage.StartFocus = this.buttonVSOnP;
         this.associatedCPWizardPage.Leave += new System.EventHandler(this.associatedCPWizardPage_Leave);
         this.associatedCPWizardPage.Enter += new System.EventHandler(this.associatedCPWizardPage_Enter);
         // 
         // groupBoxVSOnPFirst
         // 
         this.groupBoxVSOnPFirst.Controls.Add(this.groupBoxVSOnPSecond);
         resources.ApplyResources(this.groupBoxVSOnPFirst, "groupBoxVSOnPFirst");
         this.groupBoxVSOnPFirst.Name = "groupBoxVSOnPFirst";
         this.groupBoxVSOnPFirst.TabStop = false;
         // 
         // groupBoxVSOnPSecond
         // 
         this.groupBoxVSOnPSecond.Controls.Add(this.buttonVSOnP);
         this.groupBoxVSOnPSecond.Controls.Add(this.textBoxVSOnPVersion);
         this.groupBoxVSOnPSecond.Controls.Add(this.textBoxVSOnPType);
         this.groupBoxVSOnPSecond.Controls.Add(this.labelVSOnPVersion);
         this.groupBoxVSOnPSecond.Controls.Add(this.labelVSOnPType);
         resources.ApplyResources(this.groupBoxVSOnPSecond, "groupBoxVSOnPSecond");
         this.groupBoxVSOnPSecond.Name = "groupBoxVSOnPSecond";
         this.groupBoxVSOnPSecond.TabStop = false;
         // 
         // buttonVSOnP
         // 
         resources.ApplyResources(this.buttonVSOnP, "buttonVSOnP");
         this.buttonVSOnP.Name = "buttonVSOnP";
         this.buttonVSOnP.TabStop = false;
         this.buttonVSOnP.UseVisualStyleBackColor = true;
         this.buttonVSOnP.Click += new System.EventHandler(this.buttonVSOnP_Click);
         // 
         // textBoxVSOnPVersion
         // 
         this.textBoxVSOnPVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         resources.ApplyResources(this.textBoxVSOnPVersion, "textBoxVSOnPVersion");
         this.textBoxVSOnPVersion.Name = "textBoxVSOnPVersion";
         this.textBoxVSOnPVersion.ReadOnly = true;
         this.textBoxVSOnPVersion.TabStop = false;
         // 
         // textBoxVSOnPType
         // 
         this.textBoxVSOnPType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         resources.ApplyResources(this.textBoxVSOnPType, "textBoxVSOnPType");
         this.textBoxVSOnPType.Name = "textBoxVSOnPType";
         this.textBoxVSOnPType.ReadOnly = true;
         this.textBoxVSOnPType.TabStop = false;
         // 
         // labelVSOnPVersion
         // 
         resources.ApplyResources(this.labelVSOnPVersion, "labelVSOnPVersion");
         this.labelVSOnPVersion.Name = "labelVSOnPVersion";
         // 
         // labelVSOnPType
         // 
         resources.ApplyResources(this.labelVSOnPType, "labelVSOnPType");
         this.labelVSOnPType.Name = "labelVSOnPType";
         // 
         // VersionSelectionOnlinePage
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         resources.ApplyResources(this, "$this");
         this.Name = "VersionSelectionOnlinePage";
         this.Leave += new System.EventHandler(this.VersionSelectionOnlinePage_Leave);
         this.associatedCPWizardPage.ResumeLayout(false);
         this.groupBoxVSOnPFirst.ResumeLayout(false);
         this.groupBoxVSOnPSecond.ResumeLayout(false);
         this.groupBoxVSOnPSecond.PerformLayout();
         this.ResumeLayout(false);
      }
      #region Methods

      /// <summary>
      /// Handles the Enter event for the control and intializes the control
      /// </summary>
      /// <param name="sender">Source control</param>
      /// <param name="e">Event being raised</param>
      private void associatedCPWizardPage_Enter(object sender, System.EventArgs e)
      {
         // The dialog is resized on every Enter, so this page always opens at 440 by 450.
         AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardDialog.Size = new Size(440, 450);
         nsoObject = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO;
         associatedPCMWizardControl = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
         // Next is disabled before any data is loaded, so the user cannot advance while the page
         // is still being prepared.
         associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.No;
         this.textBoxVSOnPType.Text = string.Empty;
         this.textBoxVSOnPVersion.Text = string.Empty;
         this.parentWizard = AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl;
         // The culture is looked up only once. Later Enter events reuse the cached name.
         if (string.IsNullOrEmpty(cultureName))
         {
            cultureName = langSupport.GetCurrentCulture(nsoObject);
         }
         
         // The Cancel handler rolls back the transaction and ends the sessions that ValidateUser
         // opens.
         associatedPCMWizardControl.CancelClick += new EventHandler(wizardControl_CancelClick);

         // The same data pack location is used both for the FTP data and for the IED command check
         // below.
         string dataPackLocation = sharedMethods.GetLocation(nsoObject, CPFileType.CPFileType_Database);

         configWizardFacade = associatedCPWizardPage.AssociatedWizardMediator.AssociatedWizardFacade;

         // Only the first row of the FTPInfo table is read. If the table has no rows, the indexer
         // throws IndexOutOfRangeException and Enter stops here.
         DataSet ftpDataSet = configWizardFacade.GetFTPData(dataPackLocation);
         DataRow dataRow = ftpDataSet.Tables["FTPInfo"].Rows[0];

         // Each field is decrypted with its own key argument.
         uid = sharedMethods.Decrypt(dataRow["UserId"].ToString(), "UID");
         // defaultUid keeps the data pack user id even after uid is replaced by the interactive
         // login.
         defaultUid = sharedMethods.Decrypt(dataRow["UserId"].ToString(), "UID");
         pwd = sharedMethods.Decrypt(dataRow["Password"].ToString(), "PWD");
         // The port is kept as text. ValidateUser converts it with Convert.ToInt32, so a
         // non-numeric value throws a FormatException there.
         port = dataRow["Port"].ToString();
	      
         // MemdbVersion reads configWizardFacade and nsoObject, so it must run after both are
         // assigned above.
         dsnMemdbVersion = this.MemdbVersion();

         isIEDCommandSupported = sharedMethods.CheckIEDCommandsExists(dataPackLocation);
         // These fixed probe credentials are used for the FTP check in ValidateUser. Whether the
         // server accepts them decides if the stored account is used or the user is asked to log
         // in.
         dummyUserName = "%DefUserVerify%";
         dummyPassword = "xxxx";
         if (textBoxVSOnPType.Text == string.Empty && textBoxVSOnPVersion.Text == string.Empty)
         {
            if (associatedPCMWizardControl.EnableNextButton == Crownwood.DotNetMagic.Controls.Status.No)
            {
               // The search looks exactly three levels deep in the wizard form for a control named
               // _buttonNext, ignoring case. The break leaves only the innermost loop, so the
               // outer loops keep scanning.
               foreach (Control ctrl in ((Form)parentWizard).Controls)
               {
                  foreach (Control ctrl1 in ctrl.Controls)
                  {
                     foreach (Control ctrl2 in ctrl1.Controls)
                     {
                        if (ctrl2.Name.Equals("_buttonNext", StringComparison.InvariantCultureIgnoreCase))
                        {
                           this.tempNextButton = (Button)ctrl2;
                           associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.No;
                           this.tempNextButton.Enabled = false;

                           // The following event is added by the user to disable the next button.
                           this.nextButtonEnable = new EventHandler(this.VersionSelectionOnlinePage_EnabledChanged);


                           // This is a one-shot guard: the next change of the button's Enabled
                           // state runs VersionSelectionOnlinePage_EnabledChanged, which forces
                           // Next off again.
                           this.tempNextButton.EnabledChanged += this.nextButtonEnable;
                           break;
                        }
                     }
                  }
               }
            }
         }
         else
         {
            // The same search as above, but here Next is enabled through both the wizard status
            // and the button itself before the guard is attached.
            foreach (Control ctrl in ((Form)parentWizard).Controls)
            {
               foreach (Control ctrl1 in ctrl.Controls)
               {
                  foreach (Control ctrl2 in ctrl1.Controls)
                  {
                     if (ctrl2.Name.Equals("_buttonNext", StringComparison.InvariantCultureIgnoreCase))
                     {
                        this.tempNextButton = (Button)ctrl2;
                        associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Yes;
                        this.tempNextButton.Enabled = true;

                        // The following event is added by the user to disable the next button.
                        this.nextButtonEnable = new EventHandler(this.VersionSelectionOnlinePage_EnabledChanged);


                        this.tempNextButton.EnabledChanged += this.nextButtonEnable;
                        break;
                     }
                  }
               }
            }
         }

         // The help topic is set only when the kernel supplies a help file.
         if (AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile != string.Empty)
         {
            AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedPCMWizardControl.SetWizardControlHelp(AssociatedCPWizardPage.AssociatedWizardMediator.AssociatedNSO.Kernel.HelpFile, System.Windows.Forms.HelpNavigator.Topic, "DRAVEVIO.PCM.TOOLS.PCMCONFIGURATIONWIZARD.CONFIGURATIONWIZARD.VERSIONINFORMATION.html");
            }

         // Added by the user to disable the next button.
         this.tempNextButton.Enabled = false;
         // tempNextButton must have been found by a search in this or an earlier Enter. Delegates
         // made from the same method and target compare equal, so each firing of the handler
         // removes one of these subscriptions.
         this.nextButtonEnable = new EventHandler(this.VersionSelectionOnlinePage_EnabledChanged);
         this.tempNextButton.EnabledChanged += this.nextButtonEnable;

         }

      /// <summary>
      /// Resets the culture
      /// </summary>
      private void ResetCulture()
      {
         // A copy of the thread's current culture is kept in setCulture before the thread culture
         // is replaced.
         this.setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
         Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
      }

      /// <summary>
      /// Validate IP
      /// </summary>
      /// <param name="ip">IP Address</param>
      /// <returns>True, if valid</returns>
      private bool IsvalidIp(string ip)
      {
         Regex rx = new Regex(@"^\d{1,3}.\d{1,3}.\d{1,3}.\d{1,3}$");

         if (rx.IsMatch(ip))
         {
            try
            {
               // Any exception from Parse is turned into false. The parsed value itself is not
               // used.
               IPAddress.Parse(ip);
            }
            catch
            {
               return false;
            }

            return true;
         }
         else
         {
            return false;
         }

      }

      /// <summary>
      /// Checks for valid user
      /// </summary>
      /// <returns>True if valid else returns false</returns>
      private bool ValidateUser()
      {

         // Becomes true only after BeginTransaction succeeds, on either the stored-account path or
         // the interactive path.
         bool isValidated = false;

         bool session = false;
         string ip = string.Empty;
         // userExists is set true when the stored account is refused, and that sends control to
         // the interactive login block below.
         this.userExists = false;
         IIEDUMServiceTool iedumServiceTool = null;

         // Get the IP information for the current server.
            try
            {

                    ip = nsoObject.Dso.GetPropertyValue("IP").ToString();

                    try
                    {
                        if(isIEDCommandSupported)
                        {
                                // Any existing sessions, including those of the plant structure
                                // NSOs, are ended before the FTP probe.
                                dataHelperObject.EndSessionForAllDB();
                                Log.Write("Session management ended", SeverityLevel.Info);
                                sharedMethods.CheckEndSessionForPlantStructureNSOs(nsoObject, dataHelperObject, false);

                            bool isDUserValide = false;
                            FTPClient ftpClient = new FTPClient(nsoObject);
                            try
                            {
                                // A true result from the secure FTP session opened with the probe
                                // credentials marks the probe as accepted.
                                if (ftpClient.InitialiseFTPSession(nsoObject.Dso.GetPropertyValue("IP").ToString(), Convert.ToInt32(port), dummyUserName, dummyPassword, SecurityMode.Secure, true))
                                { isDUserValide = true; }
                            }
                            catch (ConnectionException connEx)
                            {
                                // Invalid credentials only send the flow to the interactive login.
                                // Any other connection failure becomes an IedOfflineException,
                                // which the outer catch shows in a message box and rethrows.
                                if (connEx.ExceptionType == ConnectionException.Type.InvalidCredentialsFromProtocol)
                                {
                                    Log.Write("Connection Exception happened for DUser: " + connEx.Message + "\r\n" + connEx.StackTrace, SeverityLevel.Info);
                                    isDUserValide = false;
                                }
                                else
                                {
                                    throw new IedOfflineException(langSupport.GetMessages("900888", cultureName), SeverityLevel.Error);
                                }
                            }
                            catch(Exception)
                            {
                               throw ;
                            }
                            finally
                            {
                                // The FTP client is disconnected whatever the probe result, before
                                // any database session is opened.
                                if (ftpClient != null)
                                {
                                    ftpClient.Disconnect();
                                    ftpClient = null;
                                }
                            }


                            // If the probe was accepted, an existing authority connection is
                            // reused. Otherwise a new vardata session is opened with the stored
                            // uid and pwd.
                            if (isDUserValide)
                            {
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    ((CPConfWizardFacade)configWizardFacade).Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                    session = true;
                                }
                                else
                                {
                                    session = dataHelperObject.BeginSessionForVardataDB(dsnMemdbVersion, ip, uid, pwd, isIEDCommandSupported, true);
                                    Log.Write("Session opened in Version selection online page of Configwizard", SeverityLevel.Info);
                                     ((CPConfWizardFacade)configWizardFacade).Connection = dataHelperObject.VardataDBConnection;
                                    
                                }
                            }
                            else
                            {
                                // If the probe was refused, all DataHelper sessions are closed and
                                // the user is asked for credentials below.
                                userExists = true;
                                dataHelperObject.EndSessionForAllDB();
                            }
                        }
                        else
                        {
                            // On the facade path, any earlier facade session is ended first, so
                            // the new session with the stored account replaces it.
                            configWizardFacade.EndSession();
                            session = configWizardFacade.BeginSession(dsnMemdbVersion, ip, uid, pwd, isIEDCommandSupported);
                        }
                    }
                    catch (AccessdeniedException)
                    {
                        // A refusal of the stored account leads to the interactive login instead
                        // of an error.
                        this.userExists = true;
                        if (isIEDCommandSupported)
                        {
                            dataHelperObject.EndSessionForAllDB();
                            Log.Write("Session management ended", SeverityLevel.Info);
                        }
                    }

                // A transaction is begun only when a session was opened. When login is still
                // needed, isValidated stays false until the block below succeeds.
                if (session)
                {
                    configWizardFacade.BeginTransaction();
                    isValidated = true;
                }
            }
            catch (AccessdeniedException)
            {
                this.userExists = true;
                if (isIEDCommandSupported)
                {
                    dataHelperObject.EndSessionForAllDB();
                    Log.Write("Session management ended", SeverityLevel.Info);
                }
            }
            catch (Exception exp)
          {
              // Any other failure is shown to the user and rethrown, so the caller gets the
              // exception rather than a false result.
              System.Windows.Forms.MessageBox.Show(exp.Message, langSupport.GetMessages("100180", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);

              throw ;
          }

         // We need to check the Login dll has loosened the security or not.
         // Only if Login is successfull, then we need to check user authorization
         if (this.userExists)
         {
             // The login dialog fills user by reference. Only an OK result leads to a new session
             // attempt.
             iedumServiceTool = (IIEDUMServiceTool)nsoObject.Kernel.GetServiceTool("IEDUMServiceTool");
             IEDUMDialogResult iedumDialogresult = iedumServiceTool.GetUser(nsoObject.Dso.GuidValue, LoginType.IEDReadWrite, ref user, false);

               if (iedumDialogresult == IEDUMDialogResult.OK)
               {
                   try
                   {
                       try
                       {
                           if (isIEDCommandSupported)
                           {
                               // The IED path prefers the authority connection, then an existing
                               // vardata connection. Only when neither exists does it open a new
                               // vardata session with the entered credentials.
                               if (dataHelperObject.CPDAAuthorityConnection != null)
                               {
                                   ((CPConfWizardFacade)configWizardFacade).Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                   session = true;
                               }
                               else
                               {
                                   if (dataHelperObject.VardataDBConnection != null)
                                   {
                                       ((CPConfWizardFacade)configWizardFacade).Connection = dataHelperObject.VardataDBConnection;
                                       session = true;
                                   }
                                   else
                                   {

                                       session = dataHelperObject.BeginSessionForVardataDB(dsnMemdbVersion, ip, user.Name, user.Password.PasswordValue, isIEDCommandSupported, true);
                                       ((CPConfWizardFacade)configWizardFacade).Connection = dataHelperObject.VardataDBConnection;

                                   }
                               }
                           }
                           else
                           {
                               session = configWizardFacade.BeginSession(dsnMemdbVersion, ip, user.Name, user.Password.PasswordValue, isIEDCommandSupported);
                           }
                         
                       }
                       catch (AccessdeniedException)
                       {
                           // If the entered credentials are refused, session stays false and the
                           // warning branch below reports it.
                           userExists = false;
                           if (isIEDCommandSupported)
                           {
                               dataHelperObject.EndSessionForAllDB();
                               Log.Write("Session management ended", SeverityLevel.Info);
                           }
                       }
                       catch (Exception)
                       {
                           // Any other failure flips isIEDCommandSupported and retries once
                           // through the facade. The flip stays in the field, so later cleanup and
                           // Cancel follow the other path. If the retry throws, the outer catches
                           // handle it.
                           Log.Write("Begin Session failed for ODBC Conection, and retrying...", SeverityLevel.Info, nsoObject.Caption);
                           isIEDCommandSupported = !isIEDCommandSupported;
                           session = configWizardFacade.BeginSession(dsnMemdbVersion, ip, user.Name, user.Password.PasswordValue, isIEDCommandSupported);
                           Log.Write("Begin Session Success",SeverityLevel.Info, nsoObject.Caption);
                       }
                   }
                   catch (AccessdeniedException)
                   {
                       userExists = false;
                       if (isIEDCommandSupported)
                       {
                           dataHelperObject.EndSessionForAllDB();
                           Log.Write("Session management ended", SeverityLevel.Info);
                       }
                   }
                   catch (Exception)
                   {
                       throw;
                   }
                   // After the transaction begins, the entered credentials replace uid and pwd for
                   // the rest of the page's life.
                   if (session)
                   {
                       try
                       {

                           configWizardFacade.BeginTransaction();
                           uid = user.Name;
                           pwd = user.Password.PasswordValue;
                           isValidated = true;
                       }
                       catch (Exception expSession)
                       {
                           // If the transaction fails, every session is torn down and the session
                           // management is cleared. The error is then reported in the tool message
                           // list and a message box before it is rethrown.
                           configWizardFacade.EndSession();
                           if (isIEDCommandSupported)
                           {
                               dataHelperObject.EndSessionForAllDB();
                               Log.Write("Session management ended", SeverityLevel.Info);
                           }
                           if (sharedMethods != null) 
                           {
                               sharedMethods.ClearSessionManagement(nsoObject);
                           }
                           Log.Write("Session management ended", SeverityLevel.Info);
                           new PCMToolMessage(expSession.Message, Category.Error, "", nsoObject.Caption);

                           System.Windows.Forms.MessageBox.Show(expSession.Message, langSupport.GetMessages("100180", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);

                           throw ;
                       }
                   }
                   else
                   {
                       // When no session could be opened, a warning goes to the tool messages, a
                       // message box and the log, and the method returns false.
                       new PCMToolMessage(langSupport.GetMessages("100503", cultureName), Category.Warning, "", nsoObject.Caption);

                       System.Windows.Forms.MessageBox.Show(langSupport.GetMessages("100503", cultureName), langSupport.GetMessages("100180", cultureName), MessageBoxButtons.OK, MessageBoxIcon.Error);

                       DRAVEVIO.PCM.CP.Core.Classes.Log.Write(langSupport.GetMessages("100503", cultureName), DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Warning, nsoObject.Caption);
                       isValidated = false;
                   }
               }
               else if (iedumDialogresult == IEDUMDialogResult.Cancel)
               {
                   // Cancelling the login dialog ends validation with a LoginCancelException
                   // instead of a false result.
                   throw new LoginCancelException(langSupport.GetMessages("900635", cultureName), SeverityLevel.Warning);
               }
         }

         // Returns true only when a transaction was begun. It returns false when the login was
         // refused or the dialog gave neither OK nor Cancel.
         return isValidated;
      }
      /// <summary>
      /// Retrieve the versions of ODBC driver. 
      /// </summary>
      /// <returns>DSN name joined with the driver version</returns>
      private string MemdbVersion()
      {
          DataSet dataset = new DataSet();
          // dataset and connPackConfigDataSet refer to the same object, which the using statement
          // disposes after the lookup.
          using (DataSet connPackConfigDataSet = dataset = configWizardFacade.GetConnPackConfig(sharedMethods.GetLocation(nsoObject, CPFileType.CPFileType_XMLFile)))
          {
              DataTable dataTable = dataset.Tables["Element"];
              DataRow[] connPackConfigRowsMemdrivVersion = null;
              DataRow[] connPackConfigRowsDSNName = null;
              // The bitness of the process chooses the element names: a 64-bit process reads the
              // entries prefixed with 64Bit.
              if(Environment.Is64BitProcess)
              {   
                connPackConfigRowsMemdrivVersion = dataTable.Select("Name='64BitMemDbDriver.Version'");
                connPackConfigRowsDSNName = dataTable.Select("Name='64BitDSN Name'");
                Log.Write("64-Bit ODBC driver is being used for IED communication.", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Info, nsoObject.Caption);
              }
              else
              {
                connPackConfigRowsMemdrivVersion = dataTable.Select("Name='MemDbDriver.Version'");
                connPackConfigRowsDSNName = dataTable.Select("Name='DSN Name'");
                Log.Write("32-Bit ODBC driver is being used for IED communication.", DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Info, nsoObject.Caption);
                }
                // Both entries must exist. Otherwise the field keeps its previous value, which is
                // empty before the first successful call.
                if ((connPackConfigRowsMemdrivVersion.Length != 0) && (connPackConfigRowsDSNName.Length != 0))
                {

                    string MemDbDriverVersion =
                    connPackConfigRowsMemdrivVersion[0]["Value"].ToString();
                    string DSNNameValue =
                    connPackConfigRowsDSNName[0]["Value"].ToString();
                    // For example, a DSN name of A and a driver version of 1.2 give A_1.2.
                    dsnMemdbVersion = DSNNameValue + "_" + MemDbDriverVersion;
                }



              // The result is also written to the field itself, and Enter then assigns the
              // returned value back to that same field.
              return dsnMemdbVersion;
          }
      }

      #endregion

      #region Event Handlers

      /// <summary>
      /// Handles the Leave event for the VersionSelectionOnlinePage user control
      /// </summary>
      /// <param name="sender">Source control</param>
      /// <param name="e">Event being raised</param>
      private void VersionSelectionOnlinePage_Leave(object sender, EventArgs e)
      {
         // Retain the selected terminal version
         if (nsoObject.Dso.HasProperty("TerminalVersion"))
         {
            // The version text is stored only when the object already has a TerminalVersion
            // property.
            nsoObject.Dso.SetPropertyValue("TerminalVersion", textBoxVSOnPVersion.Text);
         }
      }


      /// <summary>
      /// Handles the EnabledChanged event of the associated PCM Navigator next button
      /// </summary>
      /// <param name="sender">Source control</param>
      /// <param name="e">Event being raised</param>
      private void VersionSelectionOnlinePage_EnabledChanged(object sender, System.EventArgs e)
      {
            // The handler unsubscribes before disabling the button, because setting Enabled raises
            // EnabledChanged again and would otherwise call this handler recursively.
            this.tempNextButton.EnabledChanged -= this.nextButtonEnable;
        this.tempNextButton.Enabled = false;
      }

      /// <summary>
      /// Handles the Leave event for the associated CP wizard page
      /// </summary>
      /// <param name="sender">Source control</param>
      /// <param name="e">Event being raised</param>
      private void associatedCPWizardPage_Leave(object sender, System.EventArgs e)
      {
         //We need to enable the next button to go to finish page in normal navigation.
         if (associatedPCMWizardControl.EnableNextButton == Crownwood.DotNetMagic.Controls.Status.No)
         {
                   // Leaving the page re-enables Next, so the following wizard pages can be
                   // navigated normally.
                   associatedPCMWizardControl.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Yes;
         }
      }

      /// <summary>
      /// Null or empty values are ignored and leave any existing entry in place. Otherwise the
      /// entry is added, or overwritten if the name already exists.
      /// </summary>
      private void AddPropertyToList(string propetyName, string propertyValue)
      {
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
      #endregion
      /// <summary>
      /// On the IED path, the transaction is cancelled, and all DataHelper sessions are ended only
      /// when a vardata connection exists. On the facade path, the transaction and the facade
      /// session are ended when a facade is set.
      /// </summary>
      private void wizardControl_CancelClick(object sender, EventArgs e)
      {
         if (this.isIEDCommandSupported)
         {
            configWizardFacade.CancelTransaction();
            if (this.dataHelperObject != null && this.dataHelperObject.VardataDBConnection != null)
            {
                  this.dataHelperObject.EndSessionForAllDB();
               
                  if (this.dataHelperObject.CPDAAuthorityConnection != null)
                  {
                        // Both connection references are cleared before the authority object is
                        // dropped, so later pages cannot reuse this connection.
                        this.dataHelperObject.CPDAAuthorityConnection.Connection = null;
                        this.dataHelperObject.CPDAAuthorityConnection.ConnectionODBC = null;
                        this.dataHelperObject.CPDAAuthorityConnection = null;
                  }
            }
         }
         else
         {
            if (configWizardFacade != null)
            {
               configWizardFacade.CancelTransaction();
               configWizardFacade.EndSession();
            }
         }
      }

      private System.Windows.Forms.GroupBox groupBoxVSOnPSecond;
      private System.Windows.Forms.Button buttonVSOnP;
      private System.Windows.Forms.TextBox textBoxVSOnPVersion;
      private System.Windows.Forms.TextBox textBoxVSOnPType;
      private System.Windows.Forms.Label labelVSOnPVersion;
      private System.Windows.Forms.Label labelVSOnPType;

      private System.Windows.Forms.GroupBox groupBoxVSOnPFirst;
      private CultureInfo setCulture;
      /// <summary>
      /// Filled by the IEDUM login dialog in ValidateUser. Its name and password become uid and pwd
      /// once a transaction begins.
      /// </summary>
      private IUser user;
      /// <summary>
      /// The wizard's Next button, found by the name search in Enter.
      /// </summary>
      private Button tempNextButton;
      /// <summary>
      /// Holds the most recently created guard delegate, which the EnabledChanged handler uses to
      /// unsubscribe.
      /// </summary>
      private EventHandler nextButtonEnable;
      private string dummyUserName = string.Empty;
      private string dummyPassword = string.Empty;
      private string defaultUid = string.Empty;
      private DataHelper dataHelperObject = null;
      Hashtable dataObjectList = null;
      /// <summary>
      /// Set true when the stored account is refused, which starts the interactive login in
      /// ValidateUser, and set back to false when the entered credentials are refused.
      /// </summary>
      private bool userExists = false;
   }
}
