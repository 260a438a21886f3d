namespace DRAVEVIO.PCM.CP.DR.Dispatchers
{
    using System;
    using System.IO;
    using System.Data;
    using System.Globalization;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.Core.Enums;
    using DRAVEVIO.PCM.CP.Core.Helper;
    using DRAVEVIO.PCM.CP.Core.Interfaces;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
    using DRAVEVIO.PCM.CP.Common.FTPClient;
    using DRAVEVIO.PCM.CP.Utilities.Helper;
    using DRAVEVIO.PCM.CP.CommonResources;
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.Communication;
    using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
    using DRAVEVIO.PCM.CP.DR.Classes;
    using PCMToolMessage = DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage;
    using Category = DRAVEVIO.PCM.Utility.Logging.Category;
    using DRAVEVIO.PCM.CP.Core.Loader;
    using DRAVEVIO.PCM.CP.DataAccess;
    using DRAVEVIO.PCM.CP.CPDataAccess;
    using DRAVEVIO.PCM.CP.IEDConnection.Dispatchers;
    using DRAVEVIO.PCM.Communication;
    using ICommunicationManager = DRAVEVIO.PCM.Communication.ICommunicationManager;

    /// <summary>
    /// Class Dispatcher implements IPCMDRDispatcher, IPCMDRDispatcher_v2,IPCMDRDispatcher_v3
    /// </summary>
    public class Dispatcher : IPCMDRDispatcher_v3, IPCMDRDispatcher_v2, IPCMDRDispatcher
    {
        #region Variable Declarations

        /// <summary>
        /// connection status flag checks wether ied is online or not.
        /// </summary>
        private bool isIEDOnline = false;
        /// <summary>
        /// dr possibility table get the possibilities available from DRProperties in des file
        /// </summary>
        private DataTable drPossibilityTable;
        /// <summary>
        /// drFileNameHashTable holds hash table containing header file name and its corresponding data file names
        /// </summary>
        private Hashtable drFileNameHashTable;
        /// <summary>
        /// CultureInfo to set thread culture with global setting
        /// </summary>
        private CultureInfo setCulture;
        /// <summary>
        /// cpDRFacade helps Dispatcher to get run time data from Cold Start Pack
        /// </summary>
        private ICPDRFacade cpDRFacade = null;
        /// <summary>
        /// allFileEndsWith Specifies file type
        /// </summary>
        private const string allFileEndsWith = ".zip";
        /// <summary>
        /// allFileStartsWith specifies file type...
        /// </summary>
        private const string allFileStartsWith = "drec";
        /// <summary>
        /// headerFileEndsWith specifies file type...
        /// </summary>
        private const string headerFileEndsWith = "h.zip";
        /// <summary>
        /// drSourceFolder specifies the source folder for DR files-used only for communication to SoftIEDs
        /// </summary>
        private const string drSourceFolder = "//flash//drec";
        /// <summary>
        /// comtradeHeaderFileExtension specifies the extension of extracted header files
        /// </summary>
        private const string comtradeHeaderFileExtension = ".hdr";

        /// <summary>
        /// ipAddress holds the ip address....
        /// </summary>
        private string ipAddress = string.Empty;
        /// <summary>
        /// cpLocation holds the cold start pack location...
        /// </summary>
        private string cpLocation = string.Empty;
        /// <summary>
        /// iedDesFilePath holds the ied file path...
        /// </summary>
        private string iedDesFilePath = string.Empty;
        /// <summary>
        /// cpConfigFile holds the config file...
        /// </summary>
        private string cpConfigFileName = string.Empty;
        /// <summary>
        /// connectionStatus holds network dispatcher object
        /// </summary>
        private ConnectionStatus connectionStatus = null;

        /// <summary>
        /// drAllFileArray stores name of all the DR files in Arraylist
        /// </summary>
        private ArrayList drAllFileArray = new ArrayList();
        /// <summary>
        /// drHeaderFileArray stores name of only header files in Arraylist
        /// </summary>
        private ArrayList drHeaderFileArray = new ArrayList();

        /// <summary>
        /// Variable declaration to read its value from IED
        /// </summary>
        private int intDistId = -1;
        /// <summary>
        /// Number of the newest disturbance. The SPA walks read it after SelectNewestDisturbance
        /// and stop stepping when intDistId reaches it. Both numbers start at -1 and are
        /// overwritten by every walk, so each holds the value from the most recent SPA listing,
        /// count or upload.
        /// </summary>
        private int intLastDistId = -1;

        /// <summary>
        /// Variable declaration to assign attribute name for map file 
        /// </summary>
        private string mapFileTagName = "MapFileName";
        /// <summary>
        /// Variable declaration to read communication protocol for data providers
        /// </summary>
        private string strProtocol = string.Empty;

        /// <summary>
        /// To convert 3 byte values to 2 byte.
        /// </summary>
        private ArrayList alHdrTwoByteData = new ArrayList();
        /// <summary>
        /// To detect that which language has been selected.
        /// </summary>
        private string cultureName = string.Empty;
        /// <summary>
        /// An instance of NativeLangSupport class is created to avail native language support methods and variables.
        /// </summary>
        private NativeLangSupport langSupport = new NativeLangSupport();
        /// <summary>
        /// Data helper of the selected IED
        /// </summary>
        protected DataHelper dataObject = null;
        /// <summary>
        /// Instance of CommonHelper class.
        /// </summary>
        CommonHelper sharedMethods = new CommonHelper();

        /// <summary>
        /// IED Caption to know which IED is OFFline
        /// </summary>
        private string iedCaption = string.Empty;

        /// <summary>
        /// cpDebugFacade helps Dispatcher to get debug information from Connective Pack
        /// </summary>
        private ICPDebugFacade cpDebugFacade = null;
        /// <summary>
        /// Set to true only by the SPA branches of DeleteRecordings, ClearLEDs and
        /// ExecuteManualTrig, and set back to false by GetNumberOfRecordings, both
        /// UploadIEDRecordings overloads and the selective DeleteRecordings.
        /// OnlineVersionRevisionCheck reads it to decide whether to run its SPA activation step, so
        /// the value left by the last command carries over until one of those calls clears it.
        /// </summary>
        private bool SPAActivateOperation = false;
        /// <summary>
        /// Path of the SPA activation parameter inside the facade's data model. It is assigned
        /// inside OnlineVersionRevisionCheck just before being read and written, and nothing else
        /// uses it.
        /// </summary>
        private string spaActivateParam = string.Empty;
        /// <summary>
        /// Database connection status of the IED
        /// </summary>
        private bool isDataBaseConnected = false;
        /// <summary>
        /// Indicates whether the session has to be ended by this dispatcher
        /// </summary>
        private bool isEndSessionNeeded = true;
        #region FTPClient
        /// <summary>
        /// new ftp client
        /// </summary>
        private FTPClient newFTP = null;
        /// <summary>
        /// FTP connection is exist or not
        /// </summary>
        private bool ftpSession = false;

        /// <summary>
        /// Created in AddDRFilesToArrayList only when the data helper reports FTP port 0; it then
        /// opens the IED description file to read the port. It stays in this field after that use.
        /// </summary>
        IDataAccess dataAccess = null;
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// initializes a new instance of Dispatcher...
        /// </summary>
        public Dispatcher()
        {
            // CoreHelper returns the class and assembly details registered under SubSystemFacade.
            // The first five entries select the facade factory, so the array must hold at least
            // five items or the indexing throws IndexOutOfRangeException.
            string[] contents = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory cpSubSystemFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(contents[0], contents[1], contents[2], contents[3], contents[4]);
            // Both facades come from the same factory. The command code in DeleteRecordings,
            // ClearLEDs and ExecuteManualTrig casts cpDebugFacade to CPDADebugFacade, so the
            // factory selected here has to supply that concrete type or those casts throw
            // InvalidCastException.
            cpDRFacade = cpSubSystemFactory.GetDRecordingFacade();
            cpDebugFacade = cpSubSystemFactory.GetDebugFacade();

            // The thread culture is replaced only when NativeLangSupport provides a system
            // culture; otherwise the constructing thread keeps the culture it already had.
            if (NativeLangSupport.SystemCulture != null)
            {
                Thread.CurrentThread.CurrentCulture = NativeLangSupport.SystemCulture;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// OnClearLEDs is an event where suscribers can idenfity wether 
        /// ClearLED operation is done or not.
        /// </summary>
        public event ClearLEDsHandler onClearLEDs;

        /// <summary>
        /// OnDeleteRecording is an event where suscribers can idenfity wether 
        /// delete recording operation is done or not.
        /// </summary>
        public event DeleteRecordingHandler onDeleteRecording;

        /// <summary>
        /// OnExecuteManualTrig is an event where suscribers can idenfity wether 
        /// manual trigger operation is done or not.
        /// </summary>
        public event ExecuteManualTrigHandler OnExecuteManualTrig;

        /// <summary>
        /// OnUploadIEDRecording is an event where suscribers can idenfity wether 
        /// upload recording operation is done or not.
        /// </summary>
        public event UploadIEDRecordingHandler onUploadIEDRecording;
        /// <summary>
        /// ReadRecordingsStatusEvent is an event where suscribers can identify wether it's going to listing ,uploading or deleting DR files.
        /// </summary>
        public event ReadRecordingsStatusEventHandler ReadRecordingsStatusEvent;
        /// <summary>
        /// OnCancelIEDCancelledStatus is an event where suscribers can idenfity wether 
        /// DR operation is interrupted or not.
        /// </summary>
        public event CancelIEDCompleteStatusHandler OnCancelIEDCompletedStatus;
        #endregion

        #region DR Interface Implementation Functions
        /// <summary>
        /// InitializeDRConn Initializes DR Dispatcher Settings and DRProperties from DES file.
        /// </summary>
        /// <param name="nso">instance of IPCMNavigatorStructureObject</param>
        public virtual void InitializeDRConn(IPCMNavigatorStructureObject nso)
        {
            // Must be called before the other public methods, because the fields set here are what
            // they read: caption, description path, configuration file name, data helper,
            // possibility table (loaded inside CheckIEDOnlineStatus) and protocol. A failure is
            // logged as critical and rethrown, and any fields assigned before the failing step
            // keep their new values.
            try
            {
                // The invariant culture has an empty name, so this test is true for any specific
                // culture. ResetCulture then saves that culture in setCulture and switches the
                // thread to invariant for the rest of the call, and finally puts the saved culture
                // back. When the thread is already invariant, setCulture still holds the value
                // saved by an earlier call, and finally restores that one. Every public method in
                // this class follows the same pattern.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                iedCaption = nso.Caption;
                // Two locations are resolved from the navigator object. The IED description file
                // is later read for SPA addresses, command OIDs, the possibility table and the FTP
                // port. The cold start pack configuration file is what IsSoftIED inspects to
                // choose the FTP source folder.
                iedDesFilePath = sharedMethods.GetLocation(nso, CPFileType.IED);
                cpConfigFileName = sharedMethods.GetLocation(nso, CPFileType.ColdStartPack);
                // The data helper is created here once. The command methods recreate it only if it
                // is still null, but GetNumberOfRecordings, the upload methods and the catch
                // blocks dereference it without a check, so calling them before this method raises
                // NullReferenceException.
                dataObject = sharedMethods.InitializeDataHelper(nso);
                // CheckIEDOnlineStatus also loads drPossibilityTable, so this call is what makes
                // the capability checks and map-file lookups work. The online result is read only
                // by GetNumberOfRecordingsViaSPA, and it is not refreshed until InitializeDRConn
                // runs again.
                isIEDOnline = CheckIEDOnlineStatus(nso);
                #region Fetching communication Protocol
                // The OPCObjectType value is stored as text and later compared with the exact
                // string "IEC61850 IED". Any other value, including a differently cased one, sends
                // every dispatching method down the SPA route.
                this.strProtocol = nso.Dso.GetPropertyValue("OPCObjectType").ToString();
                #endregion
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Critical, iedCaption);
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the thread culture is restored even when the
                // exception above is rethrown.
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }

        /// <summary>
        /// IsNumberOfRecordingsAvailable identifies wether ListingRecording possible or not
        /// </summary>
        /// <param name="nso"> Navigator Structure object.</param>
        /// <returns> true or false indicates wether possible or not to list DR recording</returns>
        public virtual bool IsNumberOfRecordingsAvailable(IPCMNavigatorStructureObject nso)
        {
            // Name of the column in the possibility table that holds this capability flag. Only
            // the first row of the table is consulted.
            string tagName = "IsNumberOfRecordingsAvailable";
            string drPoss = null;
            bool boolIsGetNumberofDRFilesPossible = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // cultureName is looked up only while it is still empty. After that, every
                // localized message of this instance uses the cached value, so a later language
                // change on the navigator object is not picked up.
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // Row 0 is read by column name. A null table (InitializeDRConn not yet called), an
                // empty table or a missing column all throw here, and the catch logs the exception
                // and rethrows it.
                drPoss = drPossibilityTable.Rows[0][tagName].ToString();
                // Only the exact text "1" counts as possible. "0", "true", an empty cell or a
                // DBNull value, whose ToString gives an empty string, all yield false.
                if (drPoss.Equals("1"))
                {
                    boolIsGetNumberofDRFilesPossible = true;
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc + " in IsNumberOfRecordingsAvailable method", SeverityLevel.Critical, iedCaption);
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            // Reached only after finally has restored the culture, so the caller gets the flag
            // with its own culture back in place.
            return boolIsGetNumberofDRFilesPossible;
        }

        /// <summary>
        /// GetNumberOfRecordings function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <param name="boolPossiblyMore">Bool to indicates wether result can have more recordings, value can be true or false</param>
        /// <returns>returns the total number of DR files that are present</returns>
        public virtual int GetNumberOfRecordings(IPCMNavigatorStructureObject nso, ref bool boolPossiblyMore)
        {
            // Starts at zero, so the method returns 0 when the connection check below returns
            // false without throwing.
            int drRecordingsCount = 0;
            // boolPossiblyMore is cleared here and never set again in this method, so callers
            // always receive false.
            boolPossiblyMore = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                // Clearing the flag keeps OnlineVersionRevisionCheck from running its SPA
                // activation step for this listing call.
                SPAActivateOperation = false; 
                // After a manual trigger, short-circuit evaluation skips the online check and the
                // count is taken directly. Otherwise OnlineVersionRevisionCheck must return true;
                // a false result leaves the count at 0 and raises no event.
                if (this.dataObject.IsManualTrigDone || OnlineVersionRevisionCheck(nso))
                {
                    // An exact protocol match counts header archives over FTP; any other protocol
                    // counts disturbances by walking the SPA list from oldest to newest.
                    switch (this.strProtocol)
                    {
                        case "IEC61850 IED":
                            GetNumberOfRecordingsViaIEC61850(nso, ref drRecordingsCount);
                            break;
                        default:
                            GetNumberOfRecordingsViaSPA(nso, ref drRecordingsCount);
                            break;
                    }
                    // An empty device clears the manual-trigger state, so the next count goes
                    // through the online check again, and an interaction time stamp is recorded
                    // with code 900869.
                    if (drRecordingsCount == 0)
                    {
                        this.dataObject.IsManualTrigDone = false;
                        sharedMethods.UpdateIEDInteractionTimeStamp(nso, this.dataObject.IsIEDCommandSupported, this.dataObject.DefaultUid, "900869");
                    }
                    // A positive count only raises progress. After a manual trigger it reports 40
                    // percent with the uploading text; otherwise it reports 10 percent with the
                    // listing text and records the time stamp. The time stamp is written only on
                    // the path without a manual trigger.
                    if (drRecordingsCount > 0)
                    {
                        if (this.dataObject.IsManualTrigDone)
                        {
                            // 900750 = Uploading DR Data Files
                            //raise event for uploading to Recording Explorer(RE) on UI
                            if (this.ReadRecordingsStatusEvent != null)
                                this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(40, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));
                        }
                        else
                        {
                            // 900749 = Listing DR Files 
                            //raise event for listing list to Recording Explorer(RE) on UI
                            if (this.ReadRecordingsStatusEvent != null)
                                this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(10, ReadRecordingsStatus.Started, langSupport.GetMessages("900749", cultureName)));
                            sharedMethods.UpdateIEDInteractionTimeStamp(nso, this.dataObject.IsIEDCommandSupported, this.dataObject.DefaultUid, "900869");
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // 900753 = Could not communicate with the IED
                //raise event for failure to Recording Explorer(RE) on UI
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900753", cultureName)));
                // For IED-command devices the data helper's sessions are ended through
                // EndSessionForAllDB and session management is cleared before the exception is
                // rethrown, so the caller sees the error after the sessions of this call were
                // closed.
                if (dataObject.IsIEDCommandSupported)
                {
                    dataObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            // Placed after finally, so the culture is already restored when the count is returned.
            return drRecordingsCount;
        }

        /// <summary>
        /// GetAvailableRecordingsData function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <returns>return AvailableRecordings in the form of Datatable.</returns>
        public virtual DataTable GetAvailableRecordingsData(IPCMNavigatorStructureObject nso)
        {
            // Stays null unless a protocol helper builds the header table; the end of the method
            // turns a null into an exception instead of returning it.
            DRHeaderInfo drHeaderInfo = null;
            // Start time for the duration that is logged on success. The TimeSpan is written with
            // its default ToString text followed by the word Seconds.
            DateTime timeOne = DateTime.Now;
            DateTime timeTwo;
            TimeSpan totTime;
            bool executionStatus = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // No online check is made here. The IEC route depends on AddDRFilesToArrayList
                // reaching the device over FTP, and the SPA route depends on its read and write
                // jobs succeeding.
                switch (this.strProtocol)
                {
                    case "IEC61850 IED":
                        GetAvailableRecordingsDataViaIEC61850(nso, ref drHeaderInfo);
                        executionStatus = true;
                        break;
                    default:
                        GetAvailableRecordingsDataViaSPA(nso, ref drHeaderInfo);
                        executionStatus = true;
                        break;
                }
                // Listing consumes the manual-trigger state. Once the headers have been read,
                // GetNumberOfRecordings again requires the online check before counting.
                dataObject.IsManualTrigDone = false;
                timeTwo = DateTime.Now;
                totTime = timeTwo.Subtract(timeOne);
                // executionStatus is true whenever a helper returned normally, so in practice the
                // success log and message depend on a header table having been built.
                if (executionStatus&&drHeaderInfo!=null)
                {
                    Log.Write("DR Header Files Listed in Time: " + totTime.ToString() + "Seconds", SeverityLevel.Info, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages("100118", cultureName), Category.Success, "", iedCaption);
                }
            }
            catch (Exception exc)
            {
                //Raise Event for Failure state in Recording Explorer....
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900753", cultureName)));
                // The failure event is raised before logging, so listeners see the failure status
                // even if logging itself throws.
                Log.Write(exc, SeverityLevel.Critical, iedCaption);
                if (dataObject.IsIEDCommandSupported)
                {
                    dataObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            // Evaluated after finally, with the culture already restored. A null header object is
            // reported by throwing the localized message 900814 rather than returning null.
            if (drHeaderInfo != null)
            {
                return drHeaderInfo.DRHeaderTable;
            }
            else
            {
                throw new Exception(langSupport.GetMessages("900814", cultureName));
            }
        }
        #endregion

        #region UploadIEDRecordings Related functions
        /// <summary>
        /// IsUploadIEDRecordingSubsetPossible function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <returns>bool value return wether UploadIEDRecordingSubset possible or not</returns>
        public virtual bool IsUploadIEDRecordingSubsetPossible(IPCMNavigatorStructureObject nso)
        {
            // The column name is spelled SubSet with a capital S, unlike the method name; it has
            // to match a column of the possibility table.
            string tagName = "IsUploadIEDRecordingSubSetPossible";
            string drPoss = null;
            bool boolIsUploadDRFilesPossible = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                iedCaption = nso.Caption;
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                // Same rule as the other capability checks: only the text "1" in the first row
                // enables the subset upload, and lookup failures are logged and rethrown.
                drPoss = drPossibilityTable.Rows[0][tagName].ToString();
                if (drPoss.Equals("1"))
                {
                    boolIsUploadDRFilesPossible = true;
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc + " in IsUploadIEDRecordingSubsetPossible method", SeverityLevel.Critical, iedCaption);
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return boolIsUploadDRFilesPossible;
        }

        /// <summary>
        /// UploadIEDRecordings function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <param name="selectedRecordings"> Array list that contains recordings selected by user .</param>
        /// <param name="strSavePath"> string which specifies location to save the DR recordings </param>
        public virtual void UploadIEDRecordings(IPCMNavigatorStructureObject nso, ArrayList selectedRecordings, string strSavePath)
        {
            // Timing for the success log, measured across the online check and the protocol helper
            // together.
            DateTime timeOne = DateTime.Now;
            DateTime timeTwo;
            TimeSpan totTime;
            bool executionStatus = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // Uploading is not an SPA command, so the activation step inside
                // OnlineVersionRevisionCheck is switched off for this call.
                SPAActivateOperation = false;
                // An existing authority connection on the data helper skips the online check
                // entirely. Otherwise a false check skips the upload silently, with no event, log
                // entry or exception.
                if (dataObject.CPDAAuthorityConnection != null || OnlineVersionRevisionCheck(nso))
                {
                    // Progress starts at 10 percent with the listing text before either helper
                    // runs; both helpers continue from 30 percent.
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(10, ReadRecordingsStatus.Started, langSupport.GetMessages("900749", cultureName)));
                    switch (this.strProtocol)
                    {
                        case "IEC61850 IED":
                            UploadIEDRecordingsViaIEC61850(nso, selectedRecordings, strSavePath);
                            executionStatus = true;
                            break;
                        default:
                            UploadIEDRecordingsViaSPA(nso, selectedRecordings, strSavePath);
                            executionStatus = true;
                            break;
                    }
                }
                timeTwo = DateTime.Now;
                totTime = timeTwo.Subtract(timeOne);
                // executionStatus is set only after a helper returned normally, so the duration
                // log and success message are skipped both when the check failed and when a helper
                // threw.
                if (executionStatus)
                {
                    Log.Write("DR Data Files Uploaded in Time: " + totTime.ToString() + "Seconds", SeverityLevel.Info, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages("100120", cultureName), Category.Success, "", iedCaption);
                }
            }
            catch (Exception exc)
            {
                //900753 = Could not communicate with the IED
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900753", cultureName)));
                Log.Write(exc, SeverityLevel.Critical, iedCaption);
                // For IED-command devices the data helper's sessions end and session management is
                // cleared before rethrowing, matching the cleanup of the other public operations.
                if (dataObject.IsIEDCommandSupported)
                {
                    dataObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }

        /// <summary>
        /// UploadIEDRecordings function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <param name="strSavePath"> string which specifies location to save the DR recordings </param>
        public virtual void UploadIEDRecordings(IPCMNavigatorStructureObject nso, string strSavePath)
        {
            // Same flow as the overload with a selection, except that the helpers fetch every
            // recording they find instead of the selected ones.
            DateTime timeOne = DateTime.Now;
            DateTime timeTwo;
            TimeSpan totTime;
            bool executionStatus = false;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                iedCaption = nso.Caption;
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                SPAActivateOperation = false; 
                // Same gate as the selective upload: an authority connection bypasses the check,
                // and a false result makes the whole call a silent no-op.
                if (dataObject.CPDAAuthorityConnection != null || OnlineVersionRevisionCheck(nso))
                {
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(10, ReadRecordingsStatus.Started, langSupport.GetMessages("900749", cultureName)));
                    // Dispatch to the helpers without a selection list. The IEC helper downloads
                    // every listed archive that is not a header archive, and the SPA helper walks
                    // the disturbance list.
                    switch (this.strProtocol)
                    {
                        case "IEC61850 IED":
                            UploadIEDRecordingsViaIEC61850(nso, strSavePath);
                            executionStatus = true;
                            break;
                        default:
                            UploadIEDRecordingsViaSPA(nso, strSavePath);
                            executionStatus = true;
                            break;
                    }
                }
                timeTwo = DateTime.Now;
                totTime = timeTwo.Subtract(timeOne);
                if (executionStatus)
                {
                    Log.Write("DR Data Files Uploaded in Time: " + totTime.ToString() + "Seconds", SeverityLevel.Info, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages("100120", cultureName), Category.Success, "", iedCaption);
                }
            }
            catch (Exception exc)
            {
                //900753 = Could not communicate with the IED
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900753", cultureName)));
                Log.Write(exc, SeverityLevel.Critical, iedCaption);
                if (dataObject.IsIEDCommandSupported)
                {
                    dataObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }
        #endregion

        #region DeleteRecordings Related functions
        /// <summary>
        /// IsDeleteRecordingSubsetPossible function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <returns>bool value return wether DeleteRecordingSubset possible or not</returns>
        public virtual bool IsDeleteRecordingSubsetPossible(IPCMNavigatorStructureObject nso)
        {
            // Unlike the other capability checks, a lookup failure in this method is not rethrown.
            string tagName = "IsDeleteRecordingSubSetPossible";
            string drPoss = null;
            bool boolIsDeleteDRFilesPossible = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                iedCaption = nso.Caption;
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                drPoss = drPossibilityTable.Rows[0][tagName].ToString();
                if (drPoss.Equals("1"))
                {
                    boolIsDeleteDRFilesPossible = true;
                }
            }
            catch (Exception exc)
            {
                // The error is logged and shown as a failure message, and execution falls through
                // to return false, so a missing table or column reads as "not possible" rather
                // than raising an exception.
                Log.Write(exc + " in IsDeleteRecordingSubsetPossible method", SeverityLevel.Critical, iedCaption);
                new PCMToolMessage(exc.Message, Category.Failure, "", iedCaption);
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return boolIsDeleteDRFilesPossible;
        }

        /// <summary>
        /// DeleteRecordings function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <param name="selectedRecordings"> Array list that contains recordings selected by user .</param>
        public virtual void DeleteRecordings(IPCMNavigatorStructureObject nso, ArrayList selectedRecordings)
        {
            // Index of the trailing h in a header archive name; it is used to derive the name of
            // the matching data archive.
            int strLocation;
            string strdrHeaderFileName = string.Empty;
            string strdrDataFileName = string.Empty;
            // This local ipAddress hides the field of the same name, so the field is not updated
            // by this method.
            string ipAddress = string.Empty;
            bool isSoftIED = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // Deleting files is not an SPA command, so the activation step in the online check
                // is skipped.
                SPAActivateOperation = false; 
                // Files are deleted only when the check succeeds and the protocol is IEC 61850.
                // For other protocols the method only runs the check and then ends the SPA session
                // in finally.
                if (OnlineVersionRevisionCheck(nso))
                {
                    if (this.strProtocol == "IEC61850 IED")
                    {
                        // A null or empty selection is rejected before any FTP traffic: the reason
                        // is logged and the localized text 100122 is thrown.
                        if (selectedRecordings == null || selectedRecordings.Count == 0)
                        {
                            Log.Write("Atleast One DR File should be Selected in order to Delete", SeverityLevel.Critical, iedCaption);
                            throw new Exception(langSupport.GetMessages("100122", cultureName));
                        }
                        #region Making use of FTP client to add DR files to ArrayList
                        ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                        isSoftIED = cpDRFacade.IsSoftIED(cpConfigFileName);
                        // This FTP client is used only to list the device's files into
                        // drAllFileArray. The deletes themselves go through cpDRFacade's own FTP
                        // session.
                        newFTP = new FTPClient(nso);
                        // isAllArrayAdded is true, so drAllFileArray holds every drec*.zip name
                        // from the device. The existence checks below compare against it with
                        // ArrayList.Contains, which uses exact string equality, so a selected name
                        // must match the listed spelling and case.
                        if (AddDRFilesToArrayList(ipAddress, true, isSoftIED))
                        {
                            // The session opened by this call serves the first header delete; the
                            // count > 0 test below reopens it before the header delete of each
                            // later selection.
                            if (cpDRFacade.InitialiseFTPSession(ipAddress, dataObject.FTPPort, dataObject.Uid, dataObject.Pwd))
                            {
                                // Soft IEDs keep their recordings under drSourceFolder and other
                                // IEDs under the drec folder. Every FTP helper in this class makes
                                // the same choice.
                                string strSource = allFileStartsWith;
                                if (isSoftIED)
                                {
                                    strSource = drSourceFolder;
                                }
                                for (int count = 0; count < selectedRecordings.Count; count++)
                                {
                                    strLocation = 0;
                                    strdrHeaderFileName = string.Empty;
                                    strdrDataFileName = string.Empty;
                                    // Only entries whose lower-cased name starts with drec and
                                    // ends with h.zip are processed. Any other selected name is
                                    // skipped without a message.
                                    if (selectedRecordings[count].ToString().ToLower().StartsWith(Dispatcher.allFileStartsWith) && selectedRecordings[count].ToString().ToLower().EndsWith(Dispatcher.headerFileEndsWith))
                                    {
                                        strdrHeaderFileName = selectedRecordings[count].ToString();

                                        // A header that is no longer on the device is reported,
                                        // but the loop does not stop, and the matching data
                                        // archive is still looked up next.
                                        if (drAllFileArray.Contains(strdrHeaderFileName))
                                        {
                                            // For the first selection the session opened before
                                            // the loop is still available; from the second
                                            // selection on it is reopened before the header is
                                            // deleted.
                                            if (count > 0)
                                            {
                                                cpDRFacade.InitialiseFTPSession(ipAddress, dataObject.FTPPort, dataObject.Uid, dataObject.Pwd);
                                            }
                                            cpDRFacade.DeleteDRFile(strdrHeaderFileName, strSource);
                                        }
                                        else
                                        {
                                            Log.Write("DR Header File   " + strdrHeaderFileName + " currently doesn't exist in the IED", SeverityLevel.Critical, iedCaption);
                                            new PCMToolMessage(langSupport.GetMessages("100123", cultureName) + strdrHeaderFileName + langSupport.GetMessages("100125", cultureName), Category.Failure, "", iedCaption);
                                        }
                                        // The search runs on the lower-cased name and the removal
                                        // on the original. Because the name ends with h.zip, the
                                        // last h is always the one just before .zip: drec0012h.zip
                                        // gives index 8 and the data name drec0012.zip.
                                        strLocation = strdrHeaderFileName.ToLower().LastIndexOf("h");
                                        strdrDataFileName = selectedRecordings[count].ToString().Remove(strLocation, 1);
                                        if (drAllFileArray.Contains(strdrDataFileName))
                                        {
                                            // Each delete ends the FTP session, so the next one opens it again.
                                            cpDRFacade.InitialiseFTPSession(ipAddress, dataObject.FTPPort, dataObject.Uid, dataObject.Pwd);
                                            cpDRFacade.DeleteDRFile(strdrDataFileName, strSource);
                                        }
                                        else
                                        {
                                            Log.Write("DR Data File " + strdrDataFileName + " currently doesn't exist in the IED", SeverityLevel.Critical, iedCaption);
                                            new PCMToolMessage(langSupport.GetMessages("100124", cultureName) + strdrDataFileName + langSupport.GetMessages("100125", cultureName), Category.Failure, "", iedCaption);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Log.Write("FTP Session is not able to initialise", SeverityLevel.Critical, iedCaption);
                                // A failed FTP login aborts the whole delete with the localized
                                // text 100126; at that point no file has been deleted.
                                throw new Exception(langSupport.GetMessages("100126", cultureName));
                            }
                            // Raise Delete event for Recording explorer to update folder on UI/PAE
                            if (this.onDeleteRecording != null)
                                this.onDeleteRecording(nso);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Critical, iedCaption);
                throw;
            }
            finally
            {
                // Runs even after a failure: the listing client is disconnected and cleared,
                // ftpSession is reset, and the SPA session is ended regardless of protocol.
                if (this.newFTP != null)
                {
                    newFTP.Disconnect(); this.newFTP = null; ftpSession = false;
                }
                cpDRFacade.SPAEndSession();
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }

        /// <summary>
        /// DeleteRecordings function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        public virtual void DeleteRecordings(IPCMNavigatorStructureObject nso)
        {
            // Tag looked up in the IED description file. As an IED-command entry it yields a
            // six-part OID and the value to write; as an SPA entry it yields an address and a
            // value.
            string tagName = "DeleteRec";
            string strAttrDesOid = string.Empty;
            string strAttrPath = string.Empty;
            string strValue = string.Empty;
            bool boolCPDADBCommandsUpdateVal = false;
            string strAttrConfOid = string.Empty;
            string strAttrInstOid = string.Empty;
            string strAttrInst = string.Empty;
            string strAttrConf = string.Empty;
            bool boolDeleteRecordingsStatus = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // At first this method assumes it must end the session itself; the command route
                // below turns the flag off so the database session stays open after the command.
                this.isEndSessionNeeded = true;
                // The data helper is created lazily if InitializeDRConn did not run, but the other
                // fields that InitializeDRConn sets, such as iedDesFilePath, are not filled here.
                if (this.dataObject == null)
                {
                    dataObject = sharedMethods.InitializeDataHelper(nso);
                }

                if (this.dataObject.IsIEDCommandSupported)
                { 
                    sharedMethods.GetIEDCommandAttrOidValue(iedDesFilePath, tagName, ref strAttrInstOid, ref strValue);
                    // The OID is split on dots into two three-part halves. For a.b.c.d.e.f the
                    // instance key is a.b.c and the configuration key is d.e.f. An OID with fewer
                    // than six parts throws IndexOutOfRangeException, and parts after the sixth
                    // are ignored.
                    strAttrInst = strAttrInstOid.Split('.')[0] + "." + strAttrInstOid.Split('.')[1] + "." + strAttrInstOid.Split('.')[2];
                    strAttrConf = strAttrInstOid.Split('.')[3] + "." + strAttrInstOid.Split('.')[4] + "." + strAttrInstOid.Split('.')[5];
                    // The online check opens or reuses the database connection and verifies
                    // interfaces and version. A false result means no command is written and the
                    // method throws.
                    if (OnlineVersionRevisionCheck(nso))
                    {
                        ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                        // With the flag now false, neither the commit path below nor finally ends
                        // the database session; it is left open for later operations.
                        this.isEndSessionNeeded = false;
                        // An ODBC connection already held by the data helper is reused. Otherwise
                        // a vardata session is opened with the IED address and credentials. In
                        // both cases the debug facade receives the connection before its
                        // transaction begins.
                        if (dataObject.VardataDBConnectionODBC != null)
                        {
                            ((CPDADebugFacade)cpDebugFacade).VardataDBConnection = dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)cpDebugFacade).BeginTransactionForVardataDB();
                            this.isDataBaseConnected = true;
                        }
                        else
                        {
                            this.dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, ipAddress, dataObject.Uid, dataObject.Pwd, this.dataObject.IsIEDCommandSupported, false);
                            ((CPDADebugFacade)cpDebugFacade).VardataDBConnection = dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)cpDebugFacade).BeginTransactionForVardataDB();
                            this.isDataBaseConnected = true;
                        }
                        if (this.isDataBaseConnected)
                        {
                            // The command value is written into the IED command table, keyed by
                            // the two OID halves, inside the transaction. The result decides
                            // between commit and rollback.
                            boolCPDADBCommandsUpdateVal = ((CPDADebugFacade)cpDebugFacade).UpdateCommandsInIEDCommandTable(strAttrInst, strAttrConf, strValue);
                            if (boolCPDADBCommandsUpdateVal)
                            {
                                ((CPDADebugFacade)cpDebugFacade).CommitTransactionForVardataDB();
                                // After the commit, GetIEDCommandData reports whether the command
                                // was carried out. Only a true result raises onDeleteRecording and
                                // records the interaction time stamp.
                                boolDeleteRecordingsStatus = ((CPDADebugFacade)cpDebugFacade).GetIEDCommandData(strAttrInst, strAttrConf);
                                if (this.isEndSessionNeeded)
                                {
                                    ((CPDADebugFacade)cpDebugFacade).EndSessionForVardataDB();
                                }
                                if (boolDeleteRecordingsStatus)
                                {
                                    // Raise Delete event for Recording explorer to update folder on UI/PAE
                                    if (this.onDeleteRecording != null)
                                        this.onDeleteRecording(nso);
                                    sharedMethods.UpdateIEDInteractionTimeStamp(nso, this.dataObject.IsIEDCommandSupported, this.dataObject.DefaultUid, "900870");
                                }
                                else
                                {
                                    Log.Write("Delete Recordings is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                                    throw new Exception(langSupport.GetMessages("100127", cultureName));
                                }
                            }
                            else
                            {
                                ((CPDADebugFacade)cpDebugFacade).RollBackTransactionForVardataDB();
                                // The flag is false on this route, so the session is not ended
                                // here. The failure is logged and thrown, and the catch then ends
                                // the data helper's sessions through EndSessionForAllDB.
                                if (this.isEndSessionNeeded)
                                {
                                    ((CPDADebugFacade)cpDebugFacade).EndSessionForVardataDB();
                                }
                                Log.Write("Delete Recordings is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                                throw new Exception(langSupport.GetMessages("100127", cultureName));
                            }
                        }
                        else
                        {
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Error, iedCaption);
                            new PCMToolMessage(langSupport.GetMessages("100051", cultureName), Category.Error, "", iedCaption);
                        }
                    }
                    else
                    {
                        // A failed online check on the command route is logged as a possibly
                        // offline IED and raises the localized text 100127.
                        Log.Write("Delete Recordings is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                        throw new Exception(langSupport.GetMessages("100127", cultureName));
                    }
                }
                else
                {
                    // Marks this as an SPA command, so OnlineVersionRevisionCheck writes the SPA
                    // activation parameter on matching IEDs before the command is sent. The flag
                    // stays set until a listing, upload or file-delete call clears it.
                    SPAActivateOperation = true;
                    if (this.OnlineVersionRevisionCheck(nso))
                    {
                        // The SPA address and value for the DeleteRec tag are read from the
                        // description file before the SPA session begins.
                        cpDRFacade.GetSPAAddressValue(iedDesFilePath, tagName, ref strAttrDesOid, ref strValue);
                        if (cpDRFacade.SPABeginSession(nso))
                        {
                            // The write job is sent with the extra arguments 20000 and 5, unlike
                            // ClearLEDs, which uses the overload without them. Success requires a
                            // Success status on the description passed in and a non-null value on
                            // the description returned.
                            PCMParameterDescription parmTriggerIED = new PCMParameterDescription(strAttrDesOid, strValue);
                            object valueWritten = ((PCMParameterDescription)cpDRFacade.CommunicationWriteJob(nso, parmTriggerIED, 20000, 5)).Value;
                            if (parmTriggerIED.Status == PCMInterfaces.Communication.ParameterJobStatus.Success && valueWritten != null)
                            {
                                // Raise Delete event for Recording explorer to update folder on UI/PAE
                                if (this.onDeleteRecording != null)
                                    this.onDeleteRecording(nso);
                            }
                            else
                            {
                                Log.Write("IED Offline/SPA Communication with IED failed", SeverityLevel.Critical, iedCaption);
                                throw new Exception(langSupport.GetMessages("100141", cultureName));
                            }
                        }
                        else
                        {
                            Log.Write("Delete Recordings is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                            throw new Exception(langSupport.GetMessages("100127", cultureName));
                        }
                    }
                    else
                    {
                        Log.Write("Delete Recordings is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                        throw new Exception(langSupport.GetMessages("100127", cultureName));
                    }
                }
            }
            catch (Exception exc)
            {
                // Only the message text is logged, followed by the method name. For IED-command
                // devices the data helper's sessions are then ended and session management is
                // cleared before rethrowing.
                Log.Write(exc.Message + " in DeleteRecordings method", SeverityLevel.Critical, iedCaption);
                if (dataObject.IsIEDCommandSupported)
                {
                    dataObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                // Cleanup depends on the route. On the command route the vardata session is ended
                // only when a connection exists and the flag is still true, which after a
                // successful online check it is not. On the SPA route the SPA session is always
                // ended.
                if (this.dataObject.IsIEDCommandSupported)
                {
                    if (((CPDADebugFacade)cpDebugFacade).VardataDBConnection != null)
                    {
                        if (this.isEndSessionNeeded)
                        {
                            ((CPDADebugFacade)cpDebugFacade).EndSessionForVardataDB();
                        }
                    }
                }
                else
                {
                    cpDRFacade.SPAEndSession();
                }
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }
        #endregion

        #region ClearLEDs Related functions
        /// <summary>
        /// IsClearLEDsPossible function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <returns>bool value return wether isClearLEDsPossible or not</returns>
        public virtual bool IsClearLEDsPossible(IPCMNavigatorStructureObject nso)
        {
            // Reads the IsClearLEDsPossible column of the possibility table's first row.
            string tagName = "IsClearLEDsPossible";
            string drPoss = null;
            bool boolIsClearLEDsPossible = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // The text "1" enables LED clearing; a missing table or column is logged and
                // rethrown.
                drPoss = drPossibilityTable.Rows[0][tagName].ToString();
                if (drPoss.Equals("1"))
                {
                    boolIsClearLEDsPossible = true;
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc + " in IsClearLEDsPossible method", SeverityLevel.Critical, iedCaption);
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return boolIsClearLEDsPossible;
        }

        /// <summary>
        /// ClearLEDs function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        public virtual void ClearLEDs(IPCMNavigatorStructureObject nso)
        {
            // Tag of the clear-LED command in the description file, resolved either as an
            // IED-command OID or as an SPA address.
            string tagName = "ClearLED";
            string strAttrDesOid = string.Empty;
            string strAttrPath = string.Empty;
            string strValue = string.Empty;
            bool boolCPDADBCommandsUpdateVal = false;
            string strAttrConfOid = string.Empty;
            string strAttrInstOid = string.Empty;
            string strAttrInst = string.Empty;
            string strAttrConf = string.Empty;
            bool boolClearLED = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // cultureName is not looked up in this method, so localized messages use the value
                // cached by an earlier call on this instance.
                iedCaption = nso.Caption;
                this.isEndSessionNeeded = true;
                if (this.dataObject == null)
                {
                    dataObject = sharedMethods.InitializeDataHelper(nso);
                }
                if (this.dataObject.IsIEDCommandSupported)
                {
                    sharedMethods.GetIEDCommandAttrOidValue(iedDesFilePath, tagName, ref strAttrInstOid, ref strValue);
                    // Same split as in DeleteRecordings: the first three dotted parts form the
                    // instance key and the next three the configuration key, and at least six
                    // parts are required.
                    strAttrInst = strAttrInstOid.Split('.')[0] + "." + strAttrInstOid.Split('.')[1] + "." + strAttrInstOid.Split('.')[2];
                    strAttrConf = strAttrInstOid.Split('.')[3] + "." + strAttrInstOid.Split('.')[4] + "." + strAttrInstOid.Split('.')[5];
                    if (OnlineVersionRevisionCheck(nso))
                    {
                        ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                        // The vardata session is kept open after the command, as in
                        // DeleteRecordings, so finally does not end it.
                        this.isEndSessionNeeded = false;
                        if (dataObject.VardataDBConnectionODBC != null)
                        {
                            ((CPDADebugFacade)cpDebugFacade).VardataDBConnection = dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)cpDebugFacade).BeginTransactionForVardataDB();
                            this.isDataBaseConnected = true;
                        }
                        else
                        {
                            this.dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, ipAddress, dataObject.Uid, dataObject.Pwd, this.dataObject.IsIEDCommandSupported, false);
                            ((CPDADebugFacade)cpDebugFacade).VardataDBConnection = dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)cpDebugFacade).BeginTransactionForVardataDB();
                            this.isDataBaseConnected = true;
                        }
                        if (this.isDataBaseConnected)
                        {
                            // The command is committed only after the table update succeeds. A
                            // failed update rolls back and throws 100130, and a committed command
                            // that GetIEDCommandData does not confirm also throws 100130.
                            boolCPDADBCommandsUpdateVal = ((CPDADebugFacade)cpDebugFacade).UpdateCommandsInIEDCommandTable(strAttrInst, strAttrConf, strValue);
                            if (boolCPDADBCommandsUpdateVal)
                            {
                                ((CPDADebugFacade)cpDebugFacade).CommitTransactionForVardataDB();
                                boolClearLED = ((CPDADebugFacade)cpDebugFacade).GetIEDCommandData(strAttrInst, strAttrConf);
                                if (this.isEndSessionNeeded)
                                {
                                    ((CPDADebugFacade)cpDebugFacade).EndSessionForVardataDB();
                                }
                                if (boolClearLED)
                                {
                                    // Raise ClearLEDs event to inform Recording explorer on UI/PAE
                                    if (this.onClearLEDs != null)
                                        this.onClearLEDs(nso);
                                    // The interaction time stamp is recorded only after a
                                    // confirmed command, with code 900871.
                                    sharedMethods.UpdateIEDInteractionTimeStamp(nso, this.dataObject.IsIEDCommandSupported, this.dataObject.DefaultUid, "900871");
                                }
                                else
                                {
                                    Log.Write("Clear LEDs Is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                                    throw new Exception(langSupport.GetMessages("100130", cultureName));
                                }
                            }
                            else
                            {
                                ((CPDADebugFacade)cpDebugFacade).RollBackTransactionForVardataDB();
                                if (this.isEndSessionNeeded)
                                {
                                    ((CPDADebugFacade)cpDebugFacade).EndSessionForVardataDB();
                                }
                                Log.Write("Clear LEDs Is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                                throw new Exception(langSupport.GetMessages("100130", cultureName));
                            }
                        }
                        else
                        {
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Error, iedCaption);
                            new PCMToolMessage(langSupport.GetMessages("100051", cultureName), Category.Error, "", iedCaption);
                        }
                    }
                    else
                    {
                        Log.Write("Clear LEDs Is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                        throw new Exception(langSupport.GetMessages("100130", cultureName));
                    }
                }
                else
                {
                    // As in DeleteRecordings, the SPA route enables the activation step of the
                    // online check before the command is sent.
                    SPAActivateOperation = true;
                    if (this.OnlineVersionRevisionCheck(nso))
                    {
                        cpDRFacade.GetSPAAddressValue(iedDesFilePath, tagName, ref strAttrDesOid, ref strValue);
                        if (cpDRFacade.SPABeginSession(nso))
                        {
                            PCMParameterDescription parmTriggerIED = new PCMParameterDescription(strAttrDesOid, strValue);
                            // Uses the write overload without timeout arguments. Success requires
                            // a Success status on parmTriggerIED and a non-null value on the
                            // returned description.
                            object valueWritten = ((PCMParameterDescription)cpDRFacade.CommunicationWriteJob(nso, parmTriggerIED)).Value;
                            if (parmTriggerIED.Status == PCMInterfaces.Communication.ParameterJobStatus.Success && valueWritten != null)
                            {
                                // Raise ClearLEDs event to inform Recording explorer on UI/PAE
                                if (this.onClearLEDs != null)
                                    this.onClearLEDs(nso);
                            }
                            else
                            {
                                Log.Write("IED Offline/SPA Communication with IED failed", SeverityLevel.Critical, iedCaption);
                                throw new Exception(langSupport.GetMessages("100141", cultureName));
                            }
                        }
                        else
                        {
                            Log.Write("Clear LEDs Is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                            throw new Exception(langSupport.GetMessages("100130", cultureName));
                        }
                    }
                    else
                    {
                        Log.Write("Clear LEDs Is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                        throw new Exception(langSupport.GetMessages("100130", cultureName));
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Critical, iedCaption);
                // The full exception is logged first, then its message with the method name.
                Log.Write(exc.Message + " in ClearLEDs method", SeverityLevel.Critical,iedCaption);
                if (dataObject.IsIEDCommandSupported)
                {
                    dataObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (this.dataObject.IsIEDCommandSupported)
                {
                    if (((CPDADebugFacade)cpDebugFacade).VardataDBConnection != null)
                    {
                        if (this.isEndSessionNeeded)
                        {
                            ((CPDADebugFacade)cpDebugFacade).EndSessionForVardataDB();
                        }
                    }
                }
                else
                {
                    // Unlike DeleteRecordings, the SPA session is ended only while the DR facade
                    // still holds a connection.
                    if (cpDRFacade.Connection != null)
                    {
                        cpDRFacade.SPAEndSession();
                    }
                }
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }
        #endregion

        #region ExecuteManualTrigger Related functions
        /// <summary>
        /// IsExecuteManualTrigPossible function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <returns>bool value return wether ExecuteManualTrigger possible or not</returns>
        public virtual bool IsExecuteManualTrigPossible(IPCMNavigatorStructureObject nso)
        {
            // Column that enables the manual trigger in the first row of the possibility table.
            string tagName = "IsExecuteManualTriggerPossible";
            string drPoss = null;
            bool boolIsExecuteManualTriggerPossible = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // Only the text "1" returns true; a missing table or column is logged and
                // rethrown.
                drPoss = drPossibilityTable.Rows[0][tagName].ToString();
                if (drPoss.Equals("1"))
                {
                    boolIsExecuteManualTriggerPossible = true;
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc + " in IsExecuteManualTrigPossible method", SeverityLevel.Critical, iedCaption);
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return boolIsExecuteManualTriggerPossible;
        }

        /// <summary>
        /// ExecuteManualTrigger function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        public virtual void ExecuteManualTrig(IPCMNavigatorStructureObject nso)
        {
            // Tag whose IED-command OID or SPA address carries the trigger command.
            string tagName = "ManualTrig";
            string strAttrDesOid = string.Empty;
            string strAttrConfOid = string.Empty;
            // On the SPA route these hold the newest disturbance time read before and after the
            // trigger; the trigger counts as successful only when the two differ.
            string strFirstRec = string.Empty;
            string strSecondRec = string.Empty;
            string strValue = string.Empty;
            bool boolCPDADBCommandsUpdateVal = false;
            string strAttrInstOid = string.Empty;
            string strAttrInst = string.Empty;
            string strAttrConf = string.Empty;
            bool boolManualTrig = false;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // Reset for each call; the command route turns it off once the online check has
                // passed.
                this.isEndSessionNeeded = true;
                if (this.dataObject == null)
                {
                    dataObject = sharedMethods.InitializeDataHelper(nso);
                }
                if (this.dataObject.IsIEDCommandSupported)
                {
                    sharedMethods.GetIEDCommandAttrOidValue(iedDesFilePath, tagName, ref strAttrInstOid, ref strValue);
                    strAttrInst = strAttrInstOid.Split('.')[0] + "." + strAttrInstOid.Split('.')[1] + "." + strAttrInstOid.Split('.')[2];
                    strAttrConf = strAttrInstOid.Split('.')[3] + "." + strAttrInstOid.Split('.')[4] + "." + strAttrInstOid.Split('.')[5];
                    if (OnlineVersionRevisionCheck(nso))
                    {
                        ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                        this.isEndSessionNeeded = false;
                        if (dataObject.VardataDBConnectionODBC != null)
                        {
                            ((CPDADebugFacade)cpDebugFacade).VardataDBConnection = dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)cpDebugFacade).BeginTransactionForVardataDB();
                            this.isDataBaseConnected = true;
                        }
                        else
                        {
                            this.dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, ipAddress, dataObject.Uid, dataObject.Pwd, this.dataObject.IsIEDCommandSupported, false);
                            ((CPDADebugFacade)cpDebugFacade).VardataDBConnection = dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)cpDebugFacade).BeginTransactionForVardataDB();
                            this.isDataBaseConnected = true;
                        }
                        if (this.isDataBaseConnected)
                        {
                            // Progress is reported at 10 percent before the command is written, 20
                            // after the commit and 30 after the IED confirms it.
                            if (this.ReadRecordingsStatusEvent != null)
                                this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(10, ReadRecordingsStatus.Started, langSupport.GetMessages("900749", cultureName)));
                            boolCPDADBCommandsUpdateVal = ((CPDADebugFacade)cpDebugFacade).UpdateCommandsInIEDCommandTable(strAttrInst, strAttrConf, strValue);
                            if (boolCPDADBCommandsUpdateVal)
                            {
                                ((CPDADebugFacade)cpDebugFacade).CommitTransactionForVardataDB();
                                if (this.ReadRecordingsStatusEvent != null)
                                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(20, ReadRecordingsStatus.Running, langSupport.GetMessages("900779", cultureName)));
                                // GetIEDCommandData reports whether the committed trigger was
                                // executed; a false result is treated as a failed trigger.
                                boolManualTrig = ((CPDADebugFacade)cpDebugFacade).GetIEDCommandData(strAttrInst, strAttrConf);
                                if (boolManualTrig)
                                {
                                    if (this.ReadRecordingsStatusEvent != null)
                                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(30, ReadRecordingsStatus.Running, langSupport.GetMessages("900779", cultureName)));
                                    // IsManualTrigDone is set only when a handler is attached to
                                    // OnExecuteManualTrig. Without a subscriber, a confirmed
                                    // trigger still records the time stamp but leaves the flag
                                    // false, so GetNumberOfRecordings keeps requiring the online
                                    // check.
                                    if (this.OnExecuteManualTrig != null)
                                    {
                                        this.dataObject.IsManualTrigDone = true;
                                        this.OnExecuteManualTrig(nso);
                                    }
                                    sharedMethods.UpdateIEDInteractionTimeStamp(nso, this.dataObject.IsIEDCommandSupported, this.dataObject.DefaultUid, "900872");

                                }
                                else
                                {
                                    // An unconfirmed trigger raises a failure event, clears the
                                    // flag and throws 900780; the catch then reports the failure
                                    // again.
                                    Log.Write("Execute Manual Trig  operation Failed", SeverityLevel.Critical, iedCaption);
                                    if (this.ReadRecordingsStatusEvent != null)
                                    {
                                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                    }
                                    this.dataObject.IsManualTrigDone = false;
                                    throw new Exception(langSupport.GetMessages("900780", cultureName));
                                }
                            }
                            else
                            {
                                ((CPDADebugFacade)cpDebugFacade).RollBackTransactionForVardataDB();
                                // After a failed table update the transaction has been rolled back
                                // and 900777 is thrown. On this route the flag is false, so the
                                // session is not ended here.
                                if (this.isEndSessionNeeded)
                                {
                                    ((CPDADebugFacade)cpDebugFacade).EndSessionForVardataDB();
                                }
                                Log.Write("Failed to communicate with  IED, Manual Trigger Is Not Done", SeverityLevel.Critical, iedCaption);
                                if (this.ReadRecordingsStatusEvent != null)
                                {
                                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                }
                                this.dataObject.IsManualTrigDone = false;
                                throw new Exception(langSupport.GetMessages("900777", cultureName));
                            }
                        }
                        else
                        {
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Error, iedCaption);
                            new PCMToolMessage(langSupport.GetMessages("100051", cultureName), Category.Error, "", iedCaption);
                        }
                    }
                    else
                    {
                        // A failed online check raises the failure event, clears the
                        // manual-trigger flag and throws 100133.
                        Log.Write("Manual Trigger Is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                        if (this.ReadRecordingsStatusEvent != null)
                        {
                            this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                        }
                        this.dataObject.IsManualTrigDone = false;
                        throw new Exception(langSupport.GetMessages("100133", cultureName));
                    }
                }
                else
                {
                    // SPA route: enable the activation step, open an SPA session, select the
                    // newest disturbance and remember its time, write the trigger, wait, then
                    // select the newest disturbance again and compare the two times.
                    SPAActivateOperation = true;
                    if (this.OnlineVersionRevisionCheck(nso))
                    {
                        if (cpDRFacade.SPABeginSession(nso))
                        {
                            // MoveToDisturbance throws when the select job fails, and that
                            // exception goes straight to the catch below, which raises the failure
                            // event.
                            if (this.MoveToDisturbance(nso, "SelectNewestDisturbance"))
                            {

                                if (this.ReadRecordingsStatusEvent != null)
                                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(10, ReadRecordingsStatus.Started, langSupport.GetMessages("900749", cultureName)));
                                // To get latest SPA AddressValue(DesOID,strValue, DataType)
                                cpDRFacade.GetSPAAddressValue(iedDesFilePath, "DisturbanceTime", ref strAttrDesOid, ref strValue);
                                // The DisturbanceTime read after selecting the newest disturbance
                                // gives the reference time before the trigger.
                                PCMParameterDescription parmTriggerIED = new PCMParameterDescription(strAttrDesOid, strValue);
                                object valueRead = ((PCMParameterDescription)cpDRFacade.CommunicationReadJob(nso, parmTriggerIED)).Value;
                                if (parmTriggerIED.Status == PCMInterfaces.Communication.ParameterJobStatus.Success && valueRead != null)
                                {
                                    strFirstRec = valueRead.ToString();
                                }
                                else
                                {
                                    Log.Write("IED Offline/SPA Communication with IED failed", SeverityLevel.Critical, iedCaption);
                                    if (this.ReadRecordingsStatusEvent != null)
                                    {
                                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                    }
                                    this.dataObject.IsManualTrigDone = false;
                                    throw new Exception(langSupport.GetMessages("100141", cultureName));
                                }
                                if (this.ReadRecordingsStatusEvent != null)
                                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(20, ReadRecordingsStatus.Running, langSupport.GetMessages("900779", cultureName)));
                                // To get latest SPA AddressValue(jobName, desOID, strValue, DataType)
                                cpDRFacade.GetSPAAddressValue(iedDesFilePath, tagName, ref strAttrDesOid, ref strValue);
                                // Writing the value configured for the ManualTrig tag sends the
                                // trigger. The echoed value only has to be present and the status
                                // successful.
                                PCMParameterDescription parmTrigIED = new PCMParameterDescription(strAttrDesOid, strValue);
                                object strWrtValue = ((PCMParameterDescription)cpDRFacade.CommunicationWriteJob(nso, parmTrigIED)).Value;
                                if (parmTrigIED.Status == PCMInterfaces.Communication.ParameterJobStatus.Success && strWrtValue != null)
                                {
                                    strSecondRec = strWrtValue.ToString();
                                }
                                else
                                {
                                    Log.Write("IED Offline/SPA Communication with IED failed", SeverityLevel.Critical, iedCaption);
                                    if (this.ReadRecordingsStatusEvent != null)
                                    {
                                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                    }
                                    this.dataObject.IsManualTrigDone = false;
                                    throw new Exception(langSupport.GetMessages("100141", cultureName));
                                }
                                if (strSecondRec != null && parmTrigIED.Status == PCMInterfaces.Communication.ParameterJobStatus.Success)
                                {
                                    // Sleeps 15000 ms, blocking the calling thread for 15 seconds,
                                    // before the newest disturbance is selected and its time read
                                    // again.
                                    Thread.Sleep(15000);
                                    if (MoveToDisturbance(nso, "SelectNewestDisturbance"))
                                    {
                                        cpDRFacade.GetSPAAddressValue(iedDesFilePath, "DisturbanceTime", ref strAttrDesOid, ref strValue);
                                        PCMParameterDescription parmNewTrigger = new PCMParameterDescription(strAttrDesOid, strValue);
                                        object newValueRead = ((PCMParameterDescription)cpDRFacade.CommunicationReadJob(nso, parmNewTrigger)).Value;
                                        if (parmNewTrigger.Status == PCMInterfaces.Communication.ParameterJobStatus.Success && newValueRead != null)
                                        {
                                            strSecondRec = newValueRead.ToString();
                                        }
                                        else
                                        {
                                            Log.Write("IED Offline/SPA Communication with IED failed", SeverityLevel.Critical, iedCaption);
                                            if (this.ReadRecordingsStatusEvent != null)
                                            {
                                                this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                            }
                                            this.dataObject.IsManualTrigDone = false;
                                            throw new Exception(langSupport.GetMessages("100141", cultureName));
                                        }
                                        if (this.ReadRecordingsStatusEvent != null)
                                            this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(30, ReadRecordingsStatus.Running, langSupport.GetMessages("900779", cultureName)));
                                        // Example: a newest time T1 before the write and T2 after
                                        // the wait means a new disturbance exists, so the trigger
                                        // counts as done. Reading T1 again raises the failure
                                        // event and throws 900778.
                                        if (!strSecondRec.Equals(strFirstRec))
                                        {
                                            if (this.OnExecuteManualTrig != null)
                                            {
                                                this.dataObject.IsManualTrigDone = true;
                                                this.OnExecuteManualTrig(nso);
                                            }
                                        }
                                        else
                                        {
                                            Log.Write("Failed to execute manual trig! Either DREP component is off or DataProvider not instantiated or may be other recording under execution", SeverityLevel.Critical, iedCaption);
                                            //900780 = manual trig execution failed, open dr-log for more info
                                            if (this.ReadRecordingsStatusEvent != null)
                                            {
                                                this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                            }
                                            this.dataObject.IsManualTrigDone = false;
                                            throw new Exception(langSupport.GetMessages("900778", cultureName));
                                        }
                                    }
                                    else
                                    {
                                        Log.Write("Failed to communicate with  IED, Manual Trigger Is Not Done", SeverityLevel.Critical, iedCaption);
                                        if (this.ReadRecordingsStatusEvent != null)
                                        {
                                            this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                        }
                                        this.dataObject.IsManualTrigDone = false;
                                        throw new Exception(langSupport.GetMessages("900777", cultureName));
                                    }
                                }
                                else
                                {
                                    Log.Write("Failed to communicate with  IED, Manual Trigger Is Not Done", SeverityLevel.Critical, iedCaption);
                                    if (this.ReadRecordingsStatusEvent != null)
                                    {
                                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                    }
                                    this.dataObject.IsManualTrigDone = false;
                                    throw new Exception(langSupport.GetMessages("900777", cultureName));
                                }
                            }
                            else
                            {
                                Log.Write(" Failed to communicate with  IED, Manual Trigger Is Not Done ", SeverityLevel.Info);
                                if (this.ReadRecordingsStatusEvent != null)
                                {
                                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                                }
                                this.dataObject.IsManualTrigDone = false;
                                throw new Exception(langSupport.GetMessages("100141", cultureName));
                            }
                        }
                        else
                        {
                            Log.Write("Manual Trigger Is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                            if (this.ReadRecordingsStatusEvent != null)
                            {
                                this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                            }
                            this.dataObject.IsManualTrigDone = false;
                            throw new Exception(langSupport.GetMessages("100133", cultureName));
                        }
                    }
                    else
                    {
                        Log.Write("Manual Trigger Is Not Done, IED May Be Offline", SeverityLevel.Critical, iedCaption);
                        if (this.ReadRecordingsStatusEvent != null)
                        {
                            this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                        }
                        this.dataObject.IsManualTrigDone = false;
                        throw new Exception(langSupport.GetMessages("100133", cultureName));
                    }
                }
            }
            catch (Exception exc)
            {
                // The catch raises the failure event and clears IsManualTrigDone for every error,
                // including those already reported in the branches above, so listeners can receive
                // the failure status more than once.
                Log.Write(exc, SeverityLevel.Critical, iedCaption);
                Log.Write(exc.Message + " in ExecuteManualTrig method", SeverityLevel.Critical,iedCaption);
                //raise an event here to update statusbar on RecordingExplorer
                if (this.ReadRecordingsStatusEvent != null)
                {
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(0, ReadRecordingsStatus.Failure, langSupport.GetMessages("900780", cultureName)));
                }
                this.dataObject.IsManualTrigDone = false;
                if (dataObject.IsIEDCommandSupported)
                {
                    dataObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                // Same cleanup as ClearLEDs: the vardata session ends only if this call still owns
                // it, and the SPA session ends only while a facade connection exists.
                if (this.dataObject.IsIEDCommandSupported)
                {
                    if (((CPDADebugFacade)cpDebugFacade).VardataDBConnection != null)
                    {
                        if (this.isEndSessionNeeded)
                        {
                            ((CPDADebugFacade)cpDebugFacade).EndSessionForVardataDB();
                        }
                    }
                }
                else
                {
                    if (cpDRFacade.Connection != null)
                    {
                        cpDRFacade.SPAEndSession();
                    }
                }
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }
        #endregion

        /// <summary>
        /// IsMapFileAvailable function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <returns>bool value return wether MapFile is available or not</returns>
        public virtual bool IsMapFileAvailable(IPCMNavigatorStructureObject nso)
        {
            // Column that tells whether a map file is defined for this IED.
            string tagName = "IsMapFileAvailable";
            string drPoss = null;
            bool boolIsMapFileExist = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // Only the text "1" returns true; lookup failures are logged and rethrown.
                drPoss = drPossibilityTable.Rows[0][tagName].ToString();
                if (drPoss.Equals("1"))
                {
                    boolIsMapFileExist = true;
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc + "in IsMapFileAvailable method", SeverityLevel.Critical, iedCaption);
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return boolIsMapFileExist;
        }

        /// <summary>
        /// GetMapFile function
        /// </summary>
        /// <param name="nso"> Navigator Structure object.</param>
        /// <returns>Returns Mapfile path</returns>
        public virtual string GetMapFile(IPCMNavigatorStructureObject nso)
        {
            // Column of the possibility table that names the map file; the value is a file name
            // joined to one of two folders.
            string tagName = "MapFileName";
            string toolDefinitionLocation = string.Empty;
            string mapFilePath = string.Empty;
            string toolDefValue = string.Empty;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                iedCaption = nso.Caption;
                // The tool definition location decides where the map file is expected.
                toolDefinitionLocation = sharedMethods.GetLocation(nso, CPFileType.ToolDefinition);
                toolDefValue = drPossibilityTable.Rows[0][tagName].ToString();
                // When <tool definition location>\ToolDefinitions\DR exists, the file name is
                // joined to that folder; otherwise it is joined to the install directory's
                // PCMFrame\3.9 folder. Only the folder's existence is tested; whether the map file
                // itself exists is not checked.
                if (Directory.Exists(toolDefinitionLocation + "\\ToolDefinitions\\DR"))
                {
                    //define new location for extracting map files...
                    mapFilePath = toolDefinitionLocation + Path.DirectorySeparatorChar + "ToolDefinitions\\DR" + Path.DirectorySeparatorChar + toolDefValue;
                }
                else
                {
                    //keep this logic as it is for tools released prior to 2.0R2...
                    mapFilePath = sharedMethods.GetLocation(nso, CPFileType.PCMInstallDir) + "\\PCMFrame\\3.9\\" + toolDefValue;
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc + " in GetMapFile method", SeverityLevel.Critical, iedCaption);
                // This method opens no session, yet a failure still ends the data helper's
                // sessions for IED-command devices before rethrowing.
                if (dataObject.IsIEDCommandSupported)
                {
                    dataObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return mapFilePath;
        }

        /// <summary>
        /// CancelIEDOperation function...
        /// </summary>
        /// <param name="nsoSelectedObject">Navigator Structure object as IPCMNavigatorStructureObject</param>
        public virtual void CancelIEDOperation(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            // Cancels by tearing down what the DR facade holds: its transaction, sessions and FTP
            // session. The original exception is reported through OnCancelIEDCompletedStatus and
            // is not rethrown.
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                if (string.IsNullOrEmpty(cultureName))
                {
                    cultureName = langSupport.GetCurrentCulture(nsoSelectedObject);
                }
                iedCaption = nsoSelectedObject.Caption;
                Log.Write("DR Interrupting Operation Started", SeverityLevel.Info, iedCaption);
                // Without a facade connection nothing is torn down, but the Cancelled event is
                // still raised.
                if (cpDRFacade.Connection != null)
                {
                    cpDRFacade.RollBackTransaction();

                    // For IED-command devices the session is kept, and the flag remains false
                    // afterwards until another method sets it again.
                    if (this.dataObject.IsIEDCommandSupported)
                    {
                        this.isEndSessionNeeded = false;
                    }
                    if (this.isEndSessionNeeded)
                    {
                        cpDRFacade.EndSession();
                    }
                    cpDRFacade.SPAEndSession();
                    // The facade's FTP session is aborted; an FTPClient held in newFTP by a
                    // running listing or upload is not touched here.
                    cpDRFacade.AbortFTPSession();
                }
                if (this.OnCancelIEDCompletedStatus != null)
                {
                    // Cancelled is raised only when a handler is attached, and the completion log
                    // entry is written inside the same check.
                    this.OnCancelIEDCompletedStatus(this, new CancelIEDCompleteStatusEventArgs(CancelIEDCompleteStatus.Cancelled, "operation stopped"));
                    Log.Write("DR Interrupting Operation Completed", SeverityLevel.Info, iedCaption);
                }
            }
            catch (Exception exc)
            {
                // On failure, Failed is reported and the teardown is repeated. This time the
                // facade session is ended unconditionally and, for IED-command devices, the data
                // helper's sessions as well. An exception thrown during this second teardown
                // leaves the method.
                if (this.OnCancelIEDCompletedStatus != null)
                    this.OnCancelIEDCompletedStatus(this, new CancelIEDCompleteStatusEventArgs(CancelIEDCompleteStatus.Failed, "operation failed"));
                if (cpDRFacade.Connection != null)
                {
                    cpDRFacade.RollBackTransaction();
                    cpDRFacade.EndSession();
                    if (dataObject.IsIEDCommandSupported)
                    {
                        dataObject.EndSessionForAllDB();
                        sharedMethods.ClearSessionManagement(nsoSelectedObject);
                    }
                    cpDRFacade.SPAEndSession();
                    cpDRFacade.AbortFTPSession();
                }
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
        }
        #region Private Methods

        #region FTP Common Methods
        /// <summary>
        /// AddDRFilesToArrayList function ... to add DR files to array list with the help of FTP client...
        /// </summary>
        /// <param name="ipAddress">string value holding the IP address...</param>
        /// <param name="isAllArrayAdded">boolean to denote whether only the header files are taken out or all files are taken out...</param>
        /// <param name="isSoftIED">boolean to denote whether the combination is the soft ied or not</param>
        /// <returns>A boolean value indicating if the process is successful or not...</returns>
        private bool AddDRFilesToArrayList(string ipAddress, bool isAllArrayAdded, bool isSoftIED)
        {
            string extractedFileName;
            ArrayList arrlistDrFiles;
            bool boolListed = false;
            DataSet ftpInfo = null;
            try
            {
                // Both lists are cleared on entry, so after any call they reflect only this
                // listing; drAllFileArray stays empty when isAllArrayAdded is false.
                arrlistDrFiles = new ArrayList();
                drHeaderFileArray.Clear();
                drAllFileArray.Clear();
                Log.Write("Using FTP Client for Getting DR Files...", SeverityLevel.Info);

                #region Reading FTP Port from the configuration file (*.dfc file). This is applicable only when port information is not found in the configuration file of particular IED.
                // A port of 0 from the data helper triggers a lookup in the IED description file.
                // The port is written back into the data helper, so later calls reuse it.
                if (dataObject.FTPPort == 0)
                {
                    if (!string.IsNullOrEmpty(iedDesFilePath))
                    {
                        dataAccess = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.XML);
                        dataAccess.OpenConnection(iedDesFilePath);
                        ftpInfo = dataAccess.ExecuteSelect("//FTP");
                        if (ftpInfo != null && ftpInfo.Tables["FTPInfo"] != null)
                        {
                            // Only the first FTPInfo row is read. An empty table or a missing Port
                            // column throws, and a missing FTPInfo table leaves the port at 0.
                            dataObject.FTPPort = Convert.ToInt32(ftpInfo.Tables["FTPInfo"].Rows[0]["Port"]);
                            Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.Error, iedCaption);
                        }
                    }
                }
                #endregion
                // Security mode of the FTP login: HIGH for IED-command devices, OLD for all
                // others.
                ICommunicationManager.SecurityMode mode = ICommunicationManager.SecurityMode.OLD;

                if (dataObject.IsIEDCommandSupported)
                {
                    mode = ICommunicationManager.SecurityMode.HIGH;
                }
                // ftpSession records a successful login. The IEC helpers test it after this method
                // returns, because a failed login here only logs and shows a message, and the
                // method still returns true with empty lists.
                if (this.newFTP.InitialiseFTPSession(ipAddress, dataObject.FTPPort, dataObject.Uid, dataObject.Pwd, mode))
                {
                    ftpSession = true;
                    string strSource = allFileStartsWith;
                    if (isSoftIED)
                    {
                        strSource = drSourceFolder;
                    }
                    arrlistDrFiles = newFTP.GetDirectoryFiles(strSource);
                    // A listing that ends with ListReadyEventStatus "Failed" becomes an
                    // InvalidOperationException carrying the localized text 900914.
                    if (this.newFTP.ListReadyEventStatus.Equals("Failed"))
                    {
                        throw (new InvalidOperationException(langSupport.GetMessages("900914", cultureName)));
                    }
                }
                else
                {
                    Log.Write("FTP Session is not able to initialise", SeverityLevel.Critical);
                    new PCMToolMessage(langSupport.GetMessages("100126", cultureName), Category.Success, "", iedCaption);
                }
                // Filtering example: drec0012h.zip goes into both lists, drec0012.zip only into
                // drAllFileArray, and a name not starting with drec into neither. Matching ignores
                // case, but names are stored exactly as listed.
                for (int i = 0; i < arrlistDrFiles.Count; i++)
                {
                    extractedFileName = arrlistDrFiles[i].ToString();
                    if (extractedFileName.ToLower().StartsWith(allFileStartsWith) && extractedFileName.ToLower().EndsWith(headerFileEndsWith))
                    {
                        drHeaderFileArray.Add(extractedFileName);
                    }
                    // if boolAllFile is set true then add the zip files to another list else only header files are stored in this list...
                    if (isAllArrayAdded)
                    {
                        if (extractedFileName.ToLower().StartsWith(allFileStartsWith) && extractedFileName.ToLower().EndsWith(allFileEndsWith))
                        {
                            drAllFileArray.Add(extractedFileName);
                        }
                    }
                }
                // True whenever no exception occurred, including after a failed login.
                boolListed = true;
            }
            catch (InvalidOperationException icx)
            {
                // Only an InvalidOperationException whose message contains "Unable to connect"
                // becomes an IedOfflineException with text 100504. Other cases, including the
                // 900914 listing failure, are rethrown unchanged.
                if (icx.Message.Contains("Unable to connect"))
                {
                    throw new IedOfflineException(langSupport.GetMessages("100504", cultureName), SeverityLevel.Critical);
                }
                else
                    throw;
            }
            catch (Exception exc)
            {
                throw;
            }
            return boolListed;
        }

        /// <summary>
        /// ExtractZIPFilesAndRename function ... to extract ZIPFiles from a given folder...
        /// It takes as parameter the path in which to extract the ZIP files...
        /// </summary>
        /// <param name="zipFilesFolder">string value containing the folder path...</param>
        /// <param name="addNameToHashTable">boolean to specify whether the name of the files are to be added to the hashtable or not</param>
        /// <param name="iedName">string value of the IED name connected</param>
        /// <returns>A list of zip files that are corrupted... in string format...</returns>
        private ArrayList ExtractZIPFilesAndRename(string zipFilesFolder, bool addNameToHashTable, string iedName)
        {
            DirectoryInfo objDirectoryInfo;
            ArrayList arrlistDamagedFiles;
            string newFileGenName = string.Empty;
            string strZipFilesTempFolder = string.Empty;
            try
            {
                arrlistDamagedFiles = new ArrayList();
                // The name map is replaced on every call, so after an extraction it maps only this
                // call's header files to their archive names.
                drFileNameHashTable = new Hashtable();
                objDirectoryInfo = new DirectoryInfo(zipFilesFolder);
                // A Temp subfolder under zipFilesFolder receives each archive's contents. It is
                // deleted first if one was left over, and removed again in finally.
                strZipFilesTempFolder = zipFilesFolder + Path.DirectorySeparatorChar + "Temp";
                if (Directory.Exists(strZipFilesTempFolder))
                {
                    Directory.Delete(strZipFilesTempFolder, true);
                }
                Directory.CreateDirectory(strZipFilesTempFolder);
                //Raise a event to update recording explorer that about to extract zip files
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(60, ReadRecordingsStatus.Running, langSupport.GetMessages("900751", cultureName)));
                // Only top-level *.zip files are processed, and the renamed outputs are written
                // next to them, not into Temp.
                foreach (FileSystemInfo fileInfo in objDirectoryInfo.GetFileSystemInfos("*.zip"))
                {
                    //each file to extract...
                    int NoOfFiles = 0;
                    newFileGenName = string.Empty;
                    string[] fileArry = new string[0];
                    try
                    {
                        // An archive that cannot be unzipped is reported and skipped: a message
                        // containing EOF uses the damaged-file text 900800, and any other uses
                        // 670265. The archive stays in the folder.
                        fileArry = cpDRFacade.UnzipOneFile(fileInfo.FullName, strZipFilesTempFolder);
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("EOF"))
                        {
                            //900800 = damaged zip file
                            new PCMToolMessage(fileInfo.Name + " " + langSupport.GetMessages("900800", cultureName), Category.Error, iedCaption);
                            continue;
                        }
                        else
                        {
                            new PCMToolMessage(langSupport.GetMessages("670265", cultureName) + " " + fileInfo.Name, Category.Error, iedCaption);
                            //Skip to next zip file
                            continue;
                        }
                    }
                    foreach (string extractedFile in fileArry)
                    {
                        NoOfFiles++;
                        // The first extracted .hdr file names the whole recording. The name
                        // generated from it, prefixed with iedName, becomes the base name of every
                        // file from the same archive.
                        if (extractedFile.EndsWith(comtradeHeaderFileExtension))
                        {
                            // Logic to generate the file names directly from the bit...
                            newFileGenName = iedName + cpDRFacade.GenerateUniqueFileName(extractedFile);
                            // Key is the base name plus .hdr and value is the archive name, so
                            // base X from drec0012h.zip maps X.hdr to drec0012h.zip. Hashtable.Add
                            // throws ArgumentException when two archives produce the same base
                            // name, and that aborts the whole extraction.
                            if (addNameToHashTable)
                            {
                                drFileNameHashTable.Add(newFileGenName + comtradeHeaderFileExtension, fileInfo.Name);
                            }
                            foreach (string extractedFileIn in fileArry)
                            {
                                // for renaming the file...
                                string strFileNameToRenameLoc = string.Empty;
                                // Each file keeps its last four characters as extension, so an
                                // extracted a.cfg becomes <base>.cfg in zipFilesFolder and
                                // replaces any file already there. The header therefore ends up as
                                // <base>.hdr, matching the key added above, which lets the listing
                                // helpers find the archive name from the header file's name.
                                strFileNameToRenameLoc = zipFilesFolder + Path.DirectorySeparatorChar + newFileGenName + extractedFileIn.Substring((extractedFileIn.Length - 4), 4);
                                if (File.Exists(strFileNameToRenameLoc))
                                    File.Delete(strFileNameToRenameLoc);
                                if (File.Exists(extractedFileIn))
                                    File.Move(extractedFileIn, strFileNameToRenameLoc);
                                
                            }

                            // Once its files are renamed the archive is deleted, and break stops
                            // scanning this archive's list because all of its files have already
                            // been moved.
                            File.Delete(fileInfo.FullName);
                            break;
                        }
                        else if (NoOfFiles >= fileArry.Length)
                        {
                            arrlistDamagedFiles.Add(fileInfo.FullName);
                        }
                    }
                }
                //Raise a event to update recording explorer about completion of ZIP file extraction
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(70, ReadRecordingsStatus.Running, langSupport.GetMessages("900751", cultureName)));
            }
            catch (Exception exc)
            {
                throw;
            }
            finally
            {
                // Temp is removed even after an exception, together with anything still in it.
                if (Directory.Exists(strZipFilesTempFolder))
                    Directory.Delete(strZipFilesTempFolder, true);
            }
            return arrlistDamagedFiles;
        }

        /// <summary>
        /// CheckIEDOnlineStatus function
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject navigator object instance </param>
        /// <returns> variable indicates wether IED is Online or not</returns>
        private bool CheckIEDOnlineStatus(IPCMNavigatorStructureObject nso)
        {
            // Besides the online test, this loads drPossibilityTable from the description file,
            // which every capability check and map-file lookup later reads.
            bool connStatus = false;
            drPossibilityTable = cpDRFacade.GetDRPossibilityTable(iedDesFilePath);
            if (nso.Dso.HasProperty("IP"))
            {
                // One ConnectionStatus instance is created on first use and kept for later calls.
                if (connectionStatus == null)
                {
                    connectionStatus = new ConnectionStatus();
                }
                connStatus = this.connectionStatus.GetConnectionStatus(nso);
            }
            else // if IP property is not there
            {
                // Without an IP property the IED is reported as offline (false) after showing text
                // 900529.
                Log.Write("IP Address is not set.", SeverityLevel.Critical);
                new PCMToolMessage(langSupport.GetMessages("900529", cultureName), Category.Failure, "", iedCaption);
            }
            return connStatus;
        }
        #endregion

        #region Common Methods
        /// <summary>
        /// To open connection
        /// </summary>
        /// <param name="nso"> current navigator structure object</param>
        /// <param name="ipAddress">IED ip address</param>
        /// <returns>True,IED is connected; otherwise error</returns>
        bool OpenConenction(IPCMNavigatorStructureObject nso, string ipAddress)
        {
            // Returns whether cpDRFacade now has a usable connection. It chooses an authority
            // connection, an existing vardata connection or a new session, and sets
            // isEndSessionNeeded for the finally of OnlineVersionRevisionCheck.
            bool connection = false;
            this.isEndSessionNeeded = true;
            // IED-command devices keep their session beyond this operation, so the flag is turned
            // off and OnlineVersionRevisionCheck does not end the session.
            if (this.dataObject.IsIEDCommandSupported)
            {
                this.isEndSessionNeeded = false;
                // An authority connection is handed to the facade as it is, without beginning a
                // transaction, and counts as connected.
                if (this.dataObject.CPDAAuthorityConnection != null)
                {
                    cpDRFacade.Connection = this.dataObject.CPDAAuthorityConnection.Connection;
                    connection = true;
                }
                else
                {
                    if (this.dataObject.VardataDBConnection != null)
                    {
                        cpDRFacade.Connection = this.dataObject.VardataDBConnection;
                        cpDRFacade.BeginTransaction();
                        connection = true;
                    }
                    else
                    {
                        // A new vardata session is opened with its last argument true, while the
                        // command methods pass false. The transaction is begun even if this
                        // returns false, and that return value is what the method reports.
                        connection = this.dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, ipAddress, dataObject.Uid, dataObject.Pwd, this.dataObject.IsIEDCommandSupported, true);
                        cpDRFacade.Connection = this.dataObject.VardataDBConnection;
                        cpDRFacade.BeginTransaction();
                    }
                }
            }
            else
            {
                if (this.dataObject.CPDAAuthorityConnection != null)
                {
                    cpDRFacade.Connection = this.dataObject.CPDAAuthorityConnection.Connection;
                    connection = true;
                }
                else
                {
                    // Short-circuit: BeginTransaction runs only if BeginSession succeeded, and
                    // both must succeed for a true result.
                    if (cpDRFacade.BeginSession(dataObject.DSNMemdbVersion, ipAddress, dataObject.Uid, dataObject.Pwd, this.dataObject.IsIEDCommandSupported) && cpDRFacade.BeginTransaction())
                    {
                        connection = true;
                    }
                    else
                    {
                        connection = false;
                    }
                }
            }
            return connection;
        }

        /// <summary>
        /// To check online version with revision
        /// </summary>
        /// <param name="nso"> current navigator structure object</param>
        /// <returns>bool result in online revision matches or not</returns>
        bool OnlineVersionRevisionCheck(IPCMNavigatorStructureObject nso)
        {
            // Returns true only when the IED has an IP property, the address is valid, a
            // connection opens, and both the interface and version checks pass. A failed interface
            // or version check throws instead of returning false.
            bool executionResult = false;
            string ipAddress = string.Empty;
            try
            {
                if (nso.Dso.HasProperty("IP"))
                {
                    ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                    // An invalid address or a failed connection returns false after a user
                    // message; neither raises an exception.
                    if (this.dataObject.IsvalidIp(ipAddress))
                    {
                        if (OpenConenction(nso, ipAddress))
                        {
                            if (this.sharedMethods.CheckIEDInterfaces(nso, this.dataObject))
                            {
                                if (this.sharedMethods.CheckIEDVersion(nso, cpDRFacade.Connection, this.dataObject, false))
                                {
                                    executionResult = true;
                                }
                                else
                                {
                                    Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.Info);
                                    throw new Exception(langSupport.GetMessages("800584", cultureName));
                                }
                            }
                            else
                            {
                                throw new Exception(langSupport.GetMessages("800587", cultureName));
                            }
                            // The transaction used by the checks is rolled back on success as
                            // well, so nothing from the check is committed.
                            cpDRFacade.RollBackTransaction();
                            // The activation step runs only for SPA commands on IEDs whose
                            // IEDFamily contains 630 and whose TerminalVersion is exactly 1.0.
                            if (SPAActivateOperation && (nso.Dso.GetPropertyValue("IEDFamily").ToString().Contains("630") && nso.Dso.GetPropertyValue("TerminalVersion").ToString() == "1.0"))
                            {
                                spaActivateParam = "Conf.SPA.1.PARAM.0.Value";
                                cpDRFacade.BeginTransaction();
                                // If the parameter reads 0 it is set to 1 and committed, then the
                                // session is ended if this call owns it and reopened in the retry
                                // loop. Any non-zero value just rolls back.
                                int iSPAValue = Convert.ToInt32(cpDRFacade.ReadSPAActivateValue(spaActivateParam));
                                if (iSPAValue == 0)
                                {
                                    cpDRFacade.WriteSPAActivateValue(spaActivateParam, 1);
                                    cpDRFacade.CommitTransaction();
                                    if (this.isEndSessionNeeded)
                                    {
                                        cpDRFacade.EndSession();
                                    }
                                    // Delay and attempt count come from PST.ReadBackDelay and
                                    // PST.ReadBackAttempts in the description file. The delay is
                                    // passed to Thread.Sleep, so it is a number of milliseconds.
                                    int iSleepningTime = Convert.ToInt32(cpDRFacade.GetConnPackParamName(iedDesFilePath, "PST.ReadBackDelay"));
                                    int iNoOfAttempts = Convert.ToInt32(cpDRFacade.GetConnPackParamName(iedDesFilePath, "PST.ReadBackAttempts"));
                                    int iCnt = 0;
                                    // The loop allows iNoOfAttempts + 1 tries: with 3 attempts and
                                    // a 500 ms delay, BeginSession is tried up to four times with
                                    // a 500 ms sleep before each try. Busy, dead and offline
                                    // exceptions end both sessions and retry, any other exception
                                    // leaves the loop and reaches the outer catch, and running out
                                    // of tries ends the loop without an error.
                                    while (iCnt <= iNoOfAttempts)
                                    {
                                        try
                                        {
                                            Thread.Sleep(iSleepningTime);
                                            cpDRFacade.BeginSession(dataObject.DSNMemdbVersion, ipAddress, dataObject.Uid, dataObject.Pwd, this.dataObject.IsIEDCommandSupported);
                                            break;
                                        }
                                        catch (IEDBusyException){cpDRFacade.EndSession();this.dataObject.EndSessionForAllDB();}
                                        catch (IEDDeadException){cpDRFacade.EndSession(); this.dataObject.EndSessionForAllDB(); }
                                        catch (IedOfflineException){cpDRFacade.EndSession();this.dataObject.EndSessionForAllDB();}
                                        iCnt++;
                                    }
                                }
                                else
                                {
                                    cpDRFacade.RollBackTransaction();
                                }
                            }
                        }
                        else
                        {
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Error);
                            new PCMToolMessage(langSupport.GetMessages("100051", cultureName), Category.Error, "", iedCaption);
                        }
                    }
                    else
                    {
                        Log.Write("IED IP Address is not Valid", SeverityLevel.Error);
                        new PCMToolMessage(langSupport.GetMessages("100016", cultureName), Category.Error, "", iedCaption);
                    }
                }
                else // if IP property is not there
                {
                    Log.Write("IP Address is not set.", SeverityLevel.Critical);
                     new PCMToolMessage(langSupport.GetMessages("900529", cultureName), Category.Failure, "", iedCaption);
                }
                return executionResult;
            }
            catch (TechKeyMismatchException exc)
            {
                // Each known mismatch is logged, shown to the user and rolled back before being
                // rethrown; the technical-key path also shows text 900594.
                Log.Write(exc, SeverityLevel.Critical);
                new PCMToolMessage(exc.Message, Category.Failure, "", iedCaption);
                new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Success, "", iedCaption);
                cpDRFacade.RollBackTransaction();
                throw;
            }
            catch (IEDVersionMismatchException exc)
            {
                Log.Write(exc, SeverityLevel.Critical);
                new PCMToolMessage(exc.Message, Category.Failure, "", iedCaption);
                new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Failure, "", iedCaption);
                cpDRFacade.RollBackTransaction();
                throw;
            }
            catch (HandshakeFailureException Hex)
            {
                Log.Write(Hex.Message, SeverityLevel.Info, nso.Caption);
                new PCMToolMessage(Hex.Message, Category.Failure, "", iedCaption);
                cpDRFacade.RollBackTransaction();
                throw;
            }
            catch (Exception exc)
            {
                // Any other exception only rolls back the transaction before rethrowing.
                cpDRFacade.RollBackTransaction();
                throw;
            }
            finally
            {
                // Runs on every exit. For non-command devices the flag is true, so the facade
                // session is ended here, including a session reopened by the retry loop.
                if (this.isEndSessionNeeded)
                {
                    cpDRFacade.EndSession();
                }
            }
        }

        /// <summary>
        /// To reset culture
        /// </summary>
        private void ResetCulture()
        {
            // Saves the current culture by name into setCulture and switches the thread to the
            // culture with an empty name, the invariant culture. Only CurrentCulture changes;
            // CurrentUICulture is left as it is.
            this.setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }
        #endregion
        /// <summary>
        /// Retrives total number of recordings in IED recoding directory
        /// </summary>
        /// <param name="nso">Navigator structure object of selected object</param>
        /// <param name="headerFileCount">Total number dr recordings in IED</param>
        internal void GetNumberOfRecordingsViaIEC61850(IPCMNavigatorStructureObject nso, ref int headerFileCount)
        {
            string strHeaderFileName = string.Empty;
            string ipAddress = string.Empty;
            bool isSoftIED = false;
            try
            {
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                // A new FTP client for each call; finally disconnects it and resets ftpSession, so
                // no FTP state outlives the count.
                newFTP = new FTPClient(nso);
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                isSoftIED = cpDRFacade.IsSoftIED(cpConfigFileName);
                // The count needs only headers, so isAllArrayAdded is false. headerFileCount
                // becomes the number of drec*h.zip entries, so three recordings each stored as a
                // header and a data archive give 3. A failed FTP login returns true with an empty
                // list, which gives 0.
                if (AddDRFilesToArrayList(ipAddress, false, isSoftIED))
                {
                    headerFileCount = drHeaderFileArray.Count;
                }
            }
            catch (Exception exc)
            {
                throw;
            }
            finally
            {
                if (this.newFTP != null)
                {
                    newFTP.Disconnect(); this.newFTP = null; ftpSession = false;
                }
            }
        }

        /// <summary>
        /// Retrives total number of recordings in IED recoding directory
        /// </summary>
        /// <param name="nso">Navigator structure object of selected object</param>
        /// <param name="headerFileCount">Total number dr recordings in IED</param>
        internal void GetNumberOfRecordingsViaSPA(IPCMNavigatorStructureObject nso, ref int headerFileCount)
        {
            // Counting starts at 1 because the oldest disturbance is counted before the walk
            // begins.
            int intCount = 1;
            try
            {
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                // isIEDOnline was captured by InitializeDRConn. If the IED was offline then, no
                // count is attempted and headerFileCount keeps its value, even if the device is
                // reachable now.
                if (this.isIEDOnline)
                {
                    // The newest disturbance's number is read first as the stop mark, then the
                    // list is rewound to the oldest, and each SelectNextDisturbance step adds one.
                    // Example: oldest 7 and newest 9 read 7, then 8 (count 2), then 9 (count 3),
                    // giving 3.
                    this.MoveToDisturbance(nso, "SelectNewestDisturbance");
                    this.GetDisturbanceId(nso, "RecordingNumber", out intLastDistId);
                    this.MoveToDisturbance(nso, "SelectOldestDisturbance");
                    this.GetDisturbanceId(nso, "RecordingNumber", out intDistId);
                    while (intDistId != intLastDistId)
                    {
                        this.MoveToDisturbance(nso, "SelectNextDisturbance");
                        this.GetDisturbanceId(nso, "RecordingNumber", out intDistId);
                        intCount += 1;
                    }
                    // Both numbers equal to -1 mean an empty list and give 0; equal numbers
                    // otherwise give 1.
                    if (intLastDistId == -1 && intDistId == -1)
                        intCount = 0;
                    headerFileCount = intCount;
                }
                else
                {
                    Log.Write("SPA Communication with  IED failed", SeverityLevel.Info);
                    new PCMToolMessage(langSupport.GetMessages("100141", cultureName), Category.Success, "", iedCaption);
                }
            }
            catch (Exception exc)
            {
                // Errors are logged, shown to the user and rethrown to GetNumberOfRecordings,
                // which raises the failure event.
                Log.Write(exc, SeverityLevel.Critical);
                new PCMToolMessage(exc.Message, Category.Failure, "", iedCaption);
                throw;
            }
        }

        /// <summary>
        /// ToGet List of Available Recordings
        /// </summary>
        /// <param name="nso">Navigator structure object of selected object</param>
        /// <param name="drHeaderInfo">Available Recordings Details</param>
        internal void GetAvailableRecordingsDataViaSPA(IPCMNavigatorStructureObject nso, ref DRHeaderInfo drHeaderInfo)
        {
            // SPA job names passed to GetRecordingInfo for each visited disturbance.
            string[] jobNameArr = { "RecordingNumber", "SelectDisturbanceInList", "UploadHeaderOfDisturbanceData", "UploadLineHeaderDisturbanceData" };
            string strAttrConfigOID = string.Empty;
            string strValue = string.Empty;
            string mapFilePath = string.Empty;
            string defaultMapFile = string.Empty;
            string tempFolderPath = string.Empty;
            string toolDefinitionLocation = string.Empty;
            DirectoryInfo objDirectoryInfo = null;
            string strScldKey = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                // The SCL technical key becomes the prefix of every renamed file produced by the
                // extraction below.
                strScldKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                // The stop mark and the start point are read into the shared fields intLastDistId
                // and intDistId, which the SPA count and the SPA upload also overwrite.
                MoveToDisturbance(nso, "SelectNewestDisturbance");
                //to Get Last Recoed No
                GetDisturbanceId(nso, "RecordingNumber", out intLastDistId);
                MoveToDisturbance(nso, "SelectOldestDisturbance");
                //to Get recording No
                GetDisturbanceId(nso, "RecordingNumber", out intDistId);
                // After a manual trigger, GetNumberOfRecordings has already reported upload
                // progress at 40 percent, so the 30 percent event is skipped here.
                if (!this.dataObject.IsManualTrigDone)
                {
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(30, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));
                }
                // When the oldest number equals the newest, GetRecordingInfo runs once.
                if (intLastDistId == intDistId)
                {
                    GetRecordingInfo(nso, jobNameArr);
                }
                else
                {
                    // The break ends the loop after one pass. GetRecordingInfo runs for the oldest
                    // disturbance, and once more only when the disturbance after it is the newest.
                    while (intLastDistId != intDistId)
                    {
                        GetRecordingInfo(nso, jobNameArr);
                        MoveToDisturbance(nso, "SelectNextDisturbance");
                        GetDisturbanceId(nso, "RecordingNumber", out intDistId);
                        if (intLastDistId == intDistId)
                            GetRecordingInfo(nso, jobNameArr);
                        break;
                    }
                }

                //Read the MAP file inorder to read the DR Record data              
                toolDefinitionLocation = sharedMethods.GetLocation(nso, CPFileType.ToolDefinition);
                // Same two-folder rule as GetMapFile: the DR tool-definition folder if it exists,
                // else the install directory's PCMFrame\3.9 folder.
                defaultMapFile = drPossibilityTable.Rows[0][mapFileTagName].ToString();
                if (Directory.Exists(toolDefinitionLocation + "\\ToolDefinitions\\DR"))
                {
                    mapFilePath = toolDefinitionLocation + "\\ToolDefinitions\\DR\\" + defaultMapFile;
                }
                else
                {
                    mapFilePath = sharedMethods.GetLocation(nso, CPFileType.PCMInstallDir) + "\\PCMFrame\\3.9\\" + defaultMapFile;
                }

                //Assign a variable for location for extracting the zip files
                tempFolderPath = sharedMethods.GetTempFolder();

                //Raise With the Event wit 50% Completion
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(50, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));
                // Archives in the temp folder are unzipped and renamed, and the header-to-archive
                // map is rebuilt for the lookup below.
                ExtractZIPFilesAndRename(tempFolderPath, true, strScldKey);
                //Raise the event with 80% completion...
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(80, ReadRecordingsStatus.Running, langSupport.GetMessages("900751", cultureName)));
                // DRHeaderInfo is built from the map file path. Each .hdr file then adds its row
                // together with the name of the archive it came from, and is deleted right after.
                drHeaderInfo = new DRHeaderInfo(mapFilePath);
                objDirectoryInfo = new DirectoryInfo(tempFolderPath);
                if (objDirectoryInfo.Exists)
                {
                    //extracts *.hdr files from the location...
                    foreach (FileSystemInfo hdrinfo in objDirectoryInfo.GetFileSystemInfos("*.hdr"))
                    {
                        // If a header's name is not in drFileNameHashTable, the Hashtable indexer
                        // returns null and the row gets a null archive name.
                        drHeaderInfo.AddRowsForDRHeaderTable(hdrinfo.FullName, (string)drFileNameHashTable[hdrinfo.Name]);
                        File.Delete(hdrinfo.FullName);
                    }
                    //Raise the event with 100% completion...
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(100, ReadRecordingsStatus.Success, langSupport.GetMessages("900752", cultureName)));
                }
                else
                {
                    // A temp folder that does not exist is reported as an SPA failure with text
                    // 100141.
                    Log.Write(objDirectoryInfo.FullName + "SPA Communication with  IED failed", SeverityLevel.Critical);
                    throw (new Exception(objDirectoryInfo.FullName + langSupport.GetMessages("100141", cultureName)));
                }
            }
            catch (Exception exc)
            {

                throw;
            }
            finally
            {
                // The temp folder is removed on every exit.
                sharedMethods.DeleteTempFolder(tempFolderPath);
            }
        }

        /// <summary>
        /// ToGet List of Available Recordings
        /// </summary>
        /// <param name="nso">Navigator structure object of selected object</param>
        /// <param name="drHeaderInfo">Available Recordings Details</param>
        internal void GetAvailableRecordingsDataViaIEC61850(IPCMNavigatorStructureObject nso, ref DRHeaderInfo drHeaderInfo)
        {
            string strFileName = string.Empty;
            string ipAddress;
            string toolDefinitionLocation = string.Empty;
            string mapFilePath = string.Empty;
            string defaultMapFile = string.Empty;
            string tempFolderPath = string.Empty;
            DirectoryInfo objDirectoryInfo = null;
            bool isSoftIED = false;
            string strScldKey = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(this.cultureName))
                {
                    this.cultureName = langSupport.GetCurrentCulture(nso);
                }
                // The client is created for each call and torn down in finally;
                // AddDRFilesToArrayList logs in with it and fills both file lists.
                newFTP = new FTPClient(nso);
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                isSoftIED = cpDRFacade.IsSoftIED(cpConfigFileName);
                strScldKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                // Listing also returns true after a failed login; in that case the ftpSession test
                // further down throws text 100126.
                if (AddDRFilesToArrayList(ipAddress, true, isSoftIED))
                {
                    //900750 = Uploading DR Data Files
                    if (!this.dataObject.IsManualTrigDone)
                    {
                        // Skipped after a manual trigger, whose upload progress
                        // GetNumberOfRecordings has already announced.
                        if (this.ReadRecordingsStatusEvent != null)
                            this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(30, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));
                    }

                    //Read the MAP file inorder to read the DR Record data              
                    toolDefinitionLocation = sharedMethods.GetLocation(nso, CPFileType.ToolDefinition);
                    // Map file resolved as in GetMapFile: the DR tool-definition folder if it
                    // exists, else the install directory's PCMFrame\3.9 folder.
                    defaultMapFile = drPossibilityTable.Rows[0][mapFileTagName].ToString();
                    if (Directory.Exists(toolDefinitionLocation + "\\ToolDefinitions\\DR"))
                    {
                        mapFilePath = toolDefinitionLocation + "\\ToolDefinitions\\DR\\" + defaultMapFile;
                    }
                    else
                    {
                        mapFilePath = sharedMethods.GetLocation(nso, CPFileType.PCMInstallDir) + "\\PCMFrame\\3.9\\" + defaultMapFile;
                    }

                    //Assign a variable for location for extracting the zip files
                    tempFolderPath = sharedMethods.GetTempFolder();

                    if (this.ftpSession)
                    {
                        string strSource = allFileStartsWith;
                        if (isSoftIED)
                        {
                            strSource = drSourceFolder;
                        }
                        // Only header archives are downloaded; data archives stay on the device
                        // until an upload asks for them.
                        for (int count = 0; count < this.drHeaderFileArray.Count; count++)
                        {
                            try
                            {
                                strFileName = drHeaderFileArray[count].ToString();
                                newFTP.GetFile(strFileName, strSource, tempFolderPath);
                            }
                            catch (Exception ex)
                            {
                                // A failure whose message contains 550 skips that header with text
                                // 900799. Any other failure is rethrown as a new Exception
                                // carrying only the message, which ends the listing.
                                if (ex.Message.Contains("550"))
                                {
                                    new PCMToolMessage(strFileName + " " + langSupport.GetMessages("900799", cultureName), Category.Error, iedCaption);
                                    continue;
                                }
                                else
                                {
                                    throw (new Exception(ex.Message));
                                }
                            }
                        }
                    }
                    else
                    {
                        Log.Write("FTP Session is not able to initialise", SeverityLevel.Critical);
                        throw (new Exception(langSupport.GetMessages("100126", cultureName)));
                    }
                    //Raise With the Event wit 50% Completion
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(50, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));
                    // Extraction renames each header to <SCL key><generated name>.hdr and records
                    // which archive it came from.
                    ExtractZIPFilesAndRename(tempFolderPath, true, strScldKey);
                    //Raise the event with 80% completion...
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(80, ReadRecordingsStatus.Running, langSupport.GetMessages("900751", cultureName)));
                    drHeaderInfo = new DRHeaderInfo(mapFilePath);
                    objDirectoryInfo = new DirectoryInfo(tempFolderPath);
                    if (objDirectoryInfo.Exists)
                    {
                        //extracts *.hdr files from the location...
                        foreach (FileSystemInfo hdrinfo in objDirectoryInfo.GetFileSystemInfos("*.hdr"))
                        {
                            // The archive name is found by the header's file name in the map built
                            // during extraction; a missing key gives null.
                            drHeaderInfo.AddRowsForDRHeaderTable(hdrinfo.FullName, (string)drFileNameHashTable[hdrinfo.Name]);
                            File.Delete(hdrinfo.FullName);
                        }
                    }
                    else
                    {
                        // A missing temp folder raises text 100142 after logging.
                        Log.Write(objDirectoryInfo.FullName + "is not a Valid Directory", SeverityLevel.Critical);
                        throw (new Exception(objDirectoryInfo.FullName + langSupport.GetMessages("100142", cultureName)));
                    }
                    //Raise the event with 100% completion...
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(100, ReadRecordingsStatus.Success, langSupport.GetMessages("900752", cultureName)));
                }
            }
            catch (Exception exc)
            {
                // Logs, shows the message to the user and rethrows, so GetAvailableRecordingsData
                // also raises its failure event.
                Log.Write(exc + "in GetAvailableRecordingsData method", SeverityLevel.Critical);
                new PCMToolMessage(exc.Message, Category.Failure, "",iedCaption);
                throw;
            }
            finally
            {
                // The FTP client is disconnected and the temp folder deleted on every exit.
                if (this.newFTP != null)
                {
                    newFTP.Disconnect();
                    this.newFTP = null;
                    ftpSession = false;
                }
                sharedMethods.DeleteTempFolder(tempFolderPath);
            }
        }

        /// <summary>
        /// GetRecordingInfo function
        /// </summary>
        /// <param name="nso"> Navigator structure object.</param>
        /// <param name="recordingInfo"> just text view info...</param>
        internal void GetRecordingInfo(IPCMNavigatorStructureObject nso, string[] recordingInfo)
        {

        }

        /// <summary>
        /// To Upload IED Recordings from IED
        /// </summary>
        /// <param name="nso"> current navigator structure object</param>
        /// <param name="selectedRecordings"> list of DR recordings..</param>
        /// <param name="strSavePath">Location where to save the DR recordings in the system..</param>
        internal void UploadIEDRecordingsViaIEC61850(IPCMNavigatorStructureObject nso, ArrayList selectedRecordings, string strSavePath)
        {
            int strLocation;
            string strFileName;
            string ipAddress;
            ArrayList strModFileName;
            bool isSoftIED = false;
            string strScldKey = string.Empty;
            string strTemporaryFolderPath = string.Empty;
            try
            {
                // The SCL technical key becomes the prefix of every uploaded file name.
                strScldKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                newFTP = new FTPClient(nso);
                // strSavePath must be rooted. A relative path is rejected with text 900544 before
                // any transfer and before a temp folder is obtained.
                if (Path.IsPathRooted(strSavePath))
                {
                    strTemporaryFolderPath = sharedMethods.GetTempFolder();
                }
                else
                {
                    Log.Write(strSavePath + " is not a Vaild Path", SeverityLevel.Critical);
                    throw (new Exception(strSavePath + langSupport.GetMessages("900544", cultureName)));
                }
                //900750 = Uploading DR Data Files
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(30, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));
                strModFileName = new ArrayList();
                // Selected header names are turned into data archive names by removing the h
                // before .zip, so drec0012h.zip becomes drec0012.zip. Other selected names are
                // ignored.
                for (int count = 0; count < selectedRecordings.Count; count++)
                {
                    strLocation = 0;
                    if (selectedRecordings[count].ToString().ToLower().StartsWith(allFileStartsWith) && selectedRecordings[count].ToString().ToLower().EndsWith(headerFileEndsWith))
                    {
                        strLocation = selectedRecordings[count].ToString().ToLower().LastIndexOf("h");
                        strModFileName.Add(selectedRecordings[count].ToString().Remove(strLocation, 1));
                    }
                }
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                isSoftIED = cpDRFacade.IsSoftIED(cpConfigFileName);
                // The device listing is taken after the selection is converted, so only archives
                // still present on the device are fetched.
                if (AddDRFilesToArrayList(ipAddress, true, isSoftIED))
                {
                    //Raise With the Event with 50% Completion...
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(50, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));

                    if (this.ftpSession)
                    {
                        string strSource = allFileStartsWith;
                        if (isSoftIED)
                        {
                            strSource = drSourceFolder;
                        }
                        for (int count = 0; count < strModFileName.Count; count++)
                        {
                            strFileName = string.Empty;
                            strFileName = strModFileName[count].ToString();
                            // Missing archives are reported one by one and skipped. The comparison
                            // with the listed names is exact and case-sensitive.
                            if (this.drAllFileArray.Contains(strFileName))
                            {
                                newFTP.GetFile(strFileName, strSource, strTemporaryFolderPath);
                            }
                            else
                            {
                                Log.Write("DR File " + strFileName + "  currently doesn't exist in the IED", SeverityLevel.Critical);
                                new PCMToolMessage(langSupport.GetMessages("900545", cultureName) + strFileName + langSupport.GetMessages("900546", cultureName), Category.Failure, "", iedCaption);
                            }
                        }
                    }
                    else
                    {
                        Log.Write("FTP Session is not able to initialise", SeverityLevel.Critical);
                        throw (new Exception(langSupport.GetMessages("100126", cultureName)));
                    }
                    // No name map is needed when uploading, only the renamed files.
                    ExtractZIPFilesAndRename(strTemporaryFolderPath, false, strScldKey);
                    DirectoryInfo objDirectoryInfo = new DirectoryInfo(strTemporaryFolderPath);
                    // Every top-level file left in the temp folder is copied to the save folder,
                    // overwriting files of the same name. The Temp subfolder has already been
                    // removed by the extraction's finally.
                    foreach (FileInfo fileInfo in objDirectoryInfo.GetFiles())
                    {
                        fileInfo.CopyTo(System.IO.Path.Combine(strSavePath.ToString(), fileInfo.Name), true);
                    }
                    //Raise With the Event with 80% Completion...
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(80, ReadRecordingsStatus.Running, langSupport.GetMessages("900751", cultureName)));
                    // Raise Load recording event for Recording explorer to update files in UI/PAE
                    if (this.onUploadIEDRecording != null)
                    {
                        // The handler receives null as its second argument. The 100 percent event
                        // and the time stamp follow only when a handler is attached.
                        this.onUploadIEDRecording(nso, null);
                        if (this.ReadRecordingsStatusEvent != null)
                            this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(100, ReadRecordingsStatus.Success, langSupport.GetMessages("900752", cultureName)));
                        sharedMethods.UpdateIEDInteractionTimeStamp(nso, this.dataObject.IsIEDCommandSupported, this.dataObject.DefaultUid, "900873");
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Critical);
                new PCMToolMessage(exc.Message, Category.Failure, "", iedCaption);
                throw;
            }
            finally
            {
                // The FTP client is disconnected and the temp folder deleted whether or not the
                // upload succeeded.
                if (this.newFTP != null)
                {
                    newFTP.Disconnect();
                    this.newFTP = null;
                    ftpSession = false;
                }
                sharedMethods.DeleteTempFolder(strTemporaryFolderPath);
            }
        }

        /// <summary>
        /// To Upload IED Recordings from IED
        /// </summary>
        /// <param name="nso"> current navigator structure object</param>
        /// <param name="selectedRecordings"> list of DR recordings..</param>
        /// <param name="strSavePath">Location where to save the DR recordings in the system..</param>
        internal void UploadIEDRecordingsViaSPA(IPCMNavigatorStructureObject nso, ArrayList selectedRecordings, string strSavePath)
        {
            int strLocation;
            ArrayList strModFileName;
            // Job names for the SPA data upload passed to GetRecordingInfo; they differ from the
            // jobs used for the header listing.
            string[] jobNameArr = { "RecordingNumber", "SelectDisturbanceInList", "UploadOfDisturbanceData", "UploadNewLineOfDisturbanceData" };
            string strScldKey = string.Empty;
            string strTemporaryFolderPath = string.Empty;
            try
            {
                strScldKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                // The save path must be rooted, checked as in the IEC upload before a temp folder
                // is obtained.
                if (Path.IsPathRooted(strSavePath))
                {
                    strTemporaryFolderPath = sharedMethods.GetTempFolder();
                }
                else
                {
                    Log.Write(strSavePath + " is not a Vaild Path", SeverityLevel.Critical);
                    throw (new Exception(strSavePath + langSupport.GetMessages("900544", cultureName)));
                }
                //900750 = Uploading DR Data Files
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(30, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));
                strModFileName = new ArrayList();
                // Each selected header name is converted to its data archive name, and
                // GetRecordingInfo runs once for each such name.
                for (int count = 0; count < selectedRecordings.Count; count++)
                {
                    strLocation = 0;
                    if (selectedRecordings[count].ToString().ToLower().StartsWith(Dispatcher.allFileStartsWith) && selectedRecordings[count].ToString().ToLower().EndsWith(Dispatcher.headerFileEndsWith))
                    {
                        strLocation = selectedRecordings[count].ToString().ToLower().LastIndexOf("h");
                        strModFileName.Add(selectedRecordings[count].ToString().Remove(strLocation, 1));
                        GetRecordingInfo(nso, jobNameArr);
                    }
                }

                //Raise With the Event with 50% Completion...
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(50, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));

                // Extraction and copying run on the temp folder's archives as in the IEC upload,
                // without a name map.
                ExtractZIPFilesAndRename(strTemporaryFolderPath, false, strScldKey);
                DirectoryInfo objDirectoryInfo = new DirectoryInfo(strTemporaryFolderPath);
                foreach (FileInfo fileInfo in objDirectoryInfo.GetFiles())
                {
                    fileInfo.CopyTo(System.IO.Path.Combine(strSavePath.ToString(), fileInfo.Name), true);
                }
                //Raise With the Event with 80% Completion...
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(80, ReadRecordingsStatus.Running, langSupport.GetMessages("900751", cultureName)));

                // Raise Load recording event for Recording explorer to update files in UI/PAE
                if (this.onUploadIEDRecording != null)
                {
                    // The handler gets null as its second argument; the 100 percent event is
                    // raised only when a handler exists.
                    this.onUploadIEDRecording(nso, null);
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(100, ReadRecordingsStatus.Success, langSupport.GetMessages("900752", cultureName)));
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Critical);
                new PCMToolMessage(exc.Message, Category.Failure, "", iedCaption);
                throw;
            }
            finally
            {
                sharedMethods.DeleteTempFolder(strTemporaryFolderPath);
            }
        }

        /// <summary>
        /// To Upload IED Recordings from IED
        /// </summary>
        /// <param name="nso"> current navigator structure object</param>
        /// <param name="strSavePath">Location where to save the DR recordings in the system..</param>
        internal void UploadIEDRecordingsViaIEC61850(IPCMNavigatorStructureObject nso, string strSavePath)
        {
            string strFileName = string.Empty;
            String ipAddress = string.Empty;
            bool isSoftIED = false;
            string strScldKey = string.Empty;
            string strTemporaryFolderPath = string.Empty;
            try
            {
                // The SCL technical key becomes the prefix of every uploaded file name.
                strScldKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                newFTP = new FTPClient(nso);
                if (Path.IsPathRooted(strSavePath))
                {
                    strTemporaryFolderPath = sharedMethods.GetTempFolder();
                }
                else
                {
                    Log.Write(strSavePath + " is not a Vaild Path", SeverityLevel.Critical);
                    throw (new Exception(strSavePath + langSupport.GetMessages("900544", cultureName)));
                }
                //900750 = Uploading DR Data Files
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(30, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                isSoftIED = cpDRFacade.IsSoftIED(cpConfigFileName);
                if (AddDRFilesToArrayList(ipAddress, true, isSoftIED))
                {
                    if (this.ftpSession)
                    {
                        //Raise With the Event with 50% Completion...
                        if (this.ReadRecordingsStatusEvent != null)
                            this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(50, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));

                        string strSource = allFileStartsWith;
                        if (isSoftIED)
                        {
                            strSource = drSourceFolder;
                        }
                        // Every entry of drAllFileArray whose name does not end with h.zip,
                        // compared case-sensitively, is downloaded into the temp folder.
                        for (int count = 0; count < this.drAllFileArray.Count; count++)
                        {
                            try
                            {
                                strFileName = string.Empty;
                                strFileName = drAllFileArray[count].ToString();
                                if (!strFileName.EndsWith(Dispatcher.headerFileEndsWith))
                                {
                                    newFTP.GetFile(strFileName, strSource, strTemporaryFolderPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Same rule as the header download: a message containing 550 skips
                                // the file with text 900799, and anything else ends the upload as
                                // a new Exception carrying only the message.
                                if (ex.Message.Contains("550"))
                                {
                                    new PCMToolMessage(strFileName + " " + langSupport.GetMessages("900799", cultureName), Category.Error, iedCaption);
                                    continue;
                                }
                                else
                                {
                                    throw (new Exception(ex.Message));
                                }
                            }
                        }
                    }
                    else
                    {
                        Log.Write("FTP Session is not able to initialise", SeverityLevel.Critical);
                        throw (new Exception(langSupport.GetMessages("100126", cultureName)));
                    }
                    ExtractZIPFilesAndRename(strTemporaryFolderPath, false, strScldKey);
                    DirectoryInfo objDirectoryInfo = new DirectoryInfo(strTemporaryFolderPath);
                    foreach (FileInfo fileInfo in objDirectoryInfo.GetFiles())
                    {
                        fileInfo.CopyTo(System.IO.Path.Combine(strSavePath.ToString(), fileInfo.Name), true);
                    }
                    //Raise With the Event with 80% Completion...
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(80, ReadRecordingsStatus.Running, langSupport.GetMessages("900751", cultureName)));

                    // Raise Load recording event for Recording explorer to update files in UI/PAE
                    if (this.onUploadIEDRecording != null)
                    {
                        this.onUploadIEDRecording(nso, null);
                        if (this.ReadRecordingsStatusEvent != null)
                            this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(100, ReadRecordingsStatus.Success, langSupport.GetMessages("900752", cultureName)));
                        // The interaction time stamp is recorded only when an upload handler is
                        // attached, with code 900874.
                        sharedMethods.UpdateIEDInteractionTimeStamp(nso, this.dataObject.IsIEDCommandSupported, this.dataObject.DefaultUid, "900874");
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Critical);
                new PCMToolMessage(exc.Message, Category.Failure, "", iedCaption);
                throw;
            }
            finally
            {
                if (this.newFTP != null)
                {
                    newFTP.Disconnect();
                    this.newFTP = null;
                    ftpSession = false;
                }
                sharedMethods.DeleteTempFolder(strTemporaryFolderPath);
            }
        }

        /// <summary>
        /// To Upload IED Recordings from IED
        /// </summary>
        /// <param name="nso"> current navigator structure object</param>
        /// <param name="strSavePath">Location where to save the DR recordings in the system..</param>
        internal void UploadIEDRecordingsViaSPA(IPCMNavigatorStructureObject nso, string strSavePath)
        {
            // Job names passed to GetRecordingInfo during the disturbance walk.
            string[] jobNameArr = { "RecordingNumber", "SelectDisturbanceInList", "UploadOfDisturbanceData", "UploadNewLineOfDisturbanceData" };
            string strScldKey = string.Empty;
            string strTemporaryFolderPath = string.Empty;
            try
            {
                strScldKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();

                // The walk reads the newest number as the stop mark and then starts from the
                // oldest, overwriting the shared fields.
                MoveToDisturbance(nso, "SelectNewestDisturbance");
                //To Get Last Recoed No
                GetDisturbanceId(nso, "RecordingNumber", out intLastDistId);
                MoveToDisturbance(nso, "SelectOldestDisturbance");
                //To Get recording No
                GetDisturbanceId(nso, "RecordingNumber", out intDistId);
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(30, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));

                // One pass when oldest equals newest; otherwise the loop below ends after its
                // first pass because of the break.
                if (intLastDistId == intDistId)
                {
                    GetRecordingInfo(nso, jobNameArr);
                }
                else
                {
                    while (intLastDistId != intDistId)
                    {
                        GetRecordingInfo(nso, jobNameArr);
                        MoveToDisturbance(nso, "SelectNextDisturbance");
                        GetDisturbanceId(nso, "RecordingNumber", out intDistId);
                        if (intLastDistId == intDistId)
                            GetRecordingInfo(nso, jobNameArr);
                        break;
                    }
                }
                //Raise With the Event with 50% Completion...
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(50, ReadRecordingsStatus.Running, langSupport.GetMessages("900750", cultureName)));

                //Start reading of Files :
                strTemporaryFolderPath = sharedMethods.GetTempFolder();
                // Extraction and copying then follow the same steps as the IEC upload, without a
                // name map.
                ExtractZIPFilesAndRename(strTemporaryFolderPath, false, strScldKey);
                DirectoryInfo objDirectoryInfo = new DirectoryInfo(strTemporaryFolderPath);
                foreach (FileInfo fileInfo in objDirectoryInfo.GetFiles())
                {
                    // Files are copied to strSavePath with overwrite; this overload does not test
                    // whether the path is rooted.
                    fileInfo.CopyTo(System.IO.Path.Combine(strSavePath.ToString(), fileInfo.Name), true);
                }
                //Raise the event with 80% completion...
                if (this.ReadRecordingsStatusEvent != null)
                    this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(80, ReadRecordingsStatus.Running, langSupport.GetMessages("900751", cultureName)));
                // Raise Load recording event for Recording explorer to update files in UI/PAE
                if (this.onUploadIEDRecording != null)
                {
                    this.onUploadIEDRecording(nso, null);
                    if (this.ReadRecordingsStatusEvent != null)
                        this.ReadRecordingsStatusEvent(this, new ReadRecordingsStatusEventArgs(100, ReadRecordingsStatus.Success, langSupport.GetMessages("900752", cultureName)));
                }
            }
            catch (Exception exc)
            {
                Log.Write(exc, SeverityLevel.Critical);
                new PCMToolMessage(exc.Message, Category.Failure, "", iedCaption);
                throw;
            }
            finally
            {
                // The temp folder is deleted on every exit.
                sharedMethods.DeleteTempFolder(strTemporaryFolderPath);
            }
        }

        /// <summary>
        /// ToConvert 3bytes to 1 Byte
        /// </summary>
        /// <param name="strKey">Scl technical key of selected device</param>
        internal void Convert3To2Byte(string strKey)
        {
            string strAsciival = string.Empty;
            string strHeaderFileName = string.Empty;
            byte[] bytValue = new byte[2];
            string strRightAsciCode = string.Empty;
            string strSclxGenericCode = string.Empty;
            byte[] twoByteData = null;
            // Processes strKey in groups of three characters. Length / 3 truncates, so a
            // 7-character key gives two groups and its last character is not used.
            for (int count = 1; count <= (strKey.Length / 3); count++)
            {
                strRightAsciCode = strKey.Substring((count * 3) - 3);
                if (strRightAsciCode.Length >= 3)
                {
                    strAsciival = strKey.Substring((count * 3) - 3, 3);
                    ConvertByte(strAsciival);
                }
                else
                {
                    ConvertByte(strRightAsciCode);
                }
            }
            // The bytes accumulate in the field alHdrTwoByteData, which this method never clears,
            // so repeated calls append to earlier results. twoByteData is a byte array copied from
            // the whole list.
            twoByteData = new byte[alHdrTwoByteData.Count];
            for (int count = 0; count < alHdrTwoByteData.Count; count++)
            {
                twoByteData[count] = Convert.ToByte(alHdrTwoByteData[count]);
            }
            return;
        }

        /// <summary>
        /// ToConvert 3bytes to 1 Byte
        /// </summary>
        /// <param name="strThreeBytes">Set of string</param>
        internal void ConvertByte(string strThreeBytes)
        {
            int intSixBytes = 0, intFirstByte = 0, intSecndByte = 0;
            string strAscii;
            // Packs the low six bits of up to three characters into two bytes: bits 0-5 of the
            // first character go to bits 2-7 of the first byte, and bits 4-5 of the second go to
            // bits 0-1 of the first byte. Bits 0-1 of the second go to bits 6-7 of the second
            // byte, and bits 0-5 of the third go to bits 0-5 of the second byte. Bits 2-3 of the
            // second character and all bits above 5 are dropped.
            for (int count = 1; count <= strThreeBytes.Length; count++)
            {
                strAscii = strThreeBytes.Substring(count - 1, 1);
                char[] ch = strAscii.ToCharArray();
                intSixBytes = ch[0];
                if (count == 1)
                {
                    for (int i = 0; i <= 5; i++)
                    {
                        if (IsBitSet(intSixBytes, i))
                        {
                            intFirstByte |= (int)Math.Pow(2, i + 2);
                        }
                    }
                }
                else if (count == 2)
                {
                    for (int j = 0; j <= 1; j++)
                    {
                        if (IsBitSet(intSixBytes, j))
                        {
                            intSecndByte |= (int)Math.Pow(2, j + 6);
                        }
                    }
                    for (int i = 4; i <= 5; i++)
                    {
                        if (IsBitSet(intSixBytes, i))
                        {
                            intFirstByte |= (int)Math.Pow(2, i - 4);
                        }
                    }
                }
                else if (count == 3)
                {
                    for (int j = 0; j <= 5; j++)
                    {
                        if (IsBitSet(intSixBytes, j))
                        {
                            intSecndByte |= (int)Math.Pow(2, j);
                        }
                    }
                }
            }
            // Example: "AAA" (65 each, bits 0 and 6 set) gives a first byte of 4 and a second byte
            // of 64 + 1 = 65. Missing characters contribute 0, and both bytes are appended to
            // alHdrTwoByteData.
            byte[] bytArray = new byte[2];
            bytArray[0] = (byte)(intFirstByte);
            bytArray[1] = (byte)(intSecndByte);

            alHdrTwoByteData.Add(bytArray[0]);
            alHdrTwoByteData.Add(bytArray[1]);
        }

        /// <summary>
        /// To Know the Bits in an Integer is Set or not.
        /// </summary>
        /// <param name="intAsciival">Integer Value</param>
        /// <param name="iCounter">Integer Counter to check weather its set.</param>
        /// <returns>True : if the value set,False: if the bit not set</returns>
        internal bool IsBitSet(int intAsciival, int iCounter)
        {
            // Math.Pow(2, iCounter) gives the mask: IsBitSet(65, 6) tests 65 & 64 and returns
            // true, and IsBitSet(65, 1) tests 65 & 2 and returns false.
            return (intAsciival & (int)(Math.Pow(2, iCounter))) != 0;
        }

        /// <summary>
        /// GetDisturbanceId function
        /// </summary>
        /// <param name="nso"> Navigator structure object.</param>
        /// <param name="jobName"> attribute name to read recording id(desoid)</param>
        /// <param name="intDistId"> reference value of the distance id</param>
        /// <returns>returns bool as true on success or false on failure</returns>
        internal bool GetDisturbanceId(IPCMNavigatorStructureObject nso, string jobName, out int intDistId)
        {
            string strAttrDesOid = string.Empty;
            string strValue = string.Empty;
            string strReadValue = string.Empty;
            // Sets default false value...
            bool boolStatus = false;
            try
            {
                // Resolves the SPA address for jobName from the description file, reads it from
                // the IED, and converts the value to an integer disturbance number.
                cpDRFacade.GetSPAAddressValue(iedDesFilePath, jobName, ref strAttrDesOid, ref strValue);
                PCMParameterDescription parmDRRead = new PCMParameterDescription(strAttrDesOid, strValue);
                object valRead = ((PCMParameterDescription)cpDRFacade.CommunicationReadJob(nso, parmDRRead)).Value;
                // A read counts only when the status on parmDRRead is Success and the returned
                // value is not null.
                if(parmDRRead.Status == PCMInterfaces.Communication.ParameterJobStatus.Success && valRead != null)
                {
                strReadValue = valRead.ToString();
                }
                
                if (strReadValue != null)
                {
                    // Convert.ToInt32 throws for non-numeric text, and the catch rethrows the
                    // exception to the caller unchanged.
                    intDistId = Convert.ToInt32(strReadValue);
                    boolStatus = true;
                }
                else
                {
                    intDistId = 0;
                    boolStatus = false;
                }
                return boolStatus;
            }
            catch (Exception exc)
            {
                throw;
            }
        }

        /// <summary>
        /// MoveToDisturbance function
        /// </summary>
        /// <param name="nso"> Navigator structure object.</param>
        /// <param name="jobName"> attribute name to read recording id(desoid)</param>
        /// <returns>returns bool as true on success or false on failure</returns>
        internal bool MoveToDisturbance(IPCMNavigatorStructureObject nso, string jobName)
        {
            string strAttrDesOid = string.Empty;
            string strAttrPath = string.Empty;
            string strValue = string.Empty;
            // Sets default false value...
            bool boolStatus = false;
            try
            {
                // Sends the select command named by jobName, such as SelectNewestDisturbance or
                // SelectNextDisturbance, as an SPA write job.
                cpDRFacade.GetSPAAddressValue(iedDesFilePath, jobName, ref strAttrDesOid, ref strValue);
                PCMParameterDescription parmDRSelect = new PCMParameterDescription(strAttrDesOid, strValue);
                object valWrite = ((PCMParameterDescription)cpDRFacade.CommunicationWriteJob(nso, parmDRSelect)).Value;               
                // Returns true on success. Any failure is logged and thrown as text 100141, so
                // callers never receive false.
                if (parmDRSelect.Status == PCMInterfaces.Communication.ParameterJobStatus.Success && valWrite != null)
                {
                    boolStatus = true;
                }
                else
                {
                    Log.Write("IED Offline/SPA Communication with IED failed", SeverityLevel.Critical, iedCaption);
                    throw new Exception(langSupport.GetMessages("100141", cultureName));
                }
                return boolStatus;
            }
            catch (Exception exc)
            {
                boolStatus = false;
                throw;
            }
        }

        #endregion
    }
}
