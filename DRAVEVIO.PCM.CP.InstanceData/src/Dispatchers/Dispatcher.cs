/*
 * Moves tool data between the calling tool and an IED in three ways. It reads and writes a zipped
 * graphical XML file over FTP, forces single signal values through a forcing-codes file, and
 * monitors signal values through a debug facade. The data operations switch the thread culture to
 * invariant through ResetCulture and restore the saved culture in their finally blocks. Before
 * touching the device, graphical and forcing calls build a fresh DataHelper, check the IP, pick a
 * database connection and check the IED version. Monitoring gets a client key, registers signals
 * in a debug table keyed by function and attribute OIDs, then polls every 6000 ms from a
 * System.Timers.Timer and raises SignalValueChangeEvent. Fields such as dataObject, nso, the
 * client key and the signal hashtables are shared across calls and with the timer callback, so the
 * order of calls matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using System.Xml;
using System.Data;
using System.Threading;
using System.Globalization;

using DRAVEVIO.PCM.Communication.ICommunicationManager;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.CPDataAccess;

using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.Interfaces;

using PCMToolMessage = DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage;
using Category = DRAVEVIO.PCM.Utility.Logging.Category;
using ConnPackEventArgs = DRAVEVIO.PCM.Tools.ACTInterfaces.ConnPackEventArgs;


namespace DRAVEVIO.PCM.CP.InstanceData.Dispatchers
{
    #region Class Dispatcher

    /// <summary>
    /// Dispatcher wraps the Connection Package methods. Its a single point of 
    /// interface for ACT to talk to CPDataAccess package. All the methods of ACT
    /// has its corresponding handling methods in this Dispatcher class.
    /// </summary>

    #region Verision 3.2.7 No Dependency So common
    internal class Dispatcher : PCM.Tools.ACTInterfaces.IPCMACTDispatcher_v4
    #endregion 

    {
        #region Private Fields

        /// <summary>
        /// Address of the current IED, read from the "IP" property. The session-opening calls use
        /// it here, and so does the timer path when it rebuilds the client key.
        /// </summary>
        private string ipAddress;

        private Hashtable actSignalHashTable = new Hashtable();
        private Hashtable outputSignalHashTableByOID = new Hashtable();
        /// <summary>
        /// Progress holder written by SentStatus. Each graphical read or write creates a new one
        /// before its first SentStatus call, because SentStatus dereferences it.
        /// </summary>
        private ConnPackEventArgs cpEventArgs;

        /// <summary>
        /// App-config facade from the factory built in the constructor. Each read, write and force
        /// call reassigns its Connection to whichever connection the current DataHelper offers.
        /// </summary>
        private ICPAppConfigFacade appConfigFacade;

        /// <summary>
        /// Helper for file locations, temp folders, DataHelper creation, IED version checks,
        /// temp-folder cleanup and interaction timestamps.
        /// </summary>
        private CommonHelper sharedMethods = new CommonHelper();
        private NativeLangSupport langSupport = new NativeLangSupport();

        /// <summary>
        /// Culture saved by ResetCulture. Once set it stays non-null, and every finally block puts
        /// it back on the current thread when it is non-null.
        /// </summary>
        private CultureInfo setCulture;
        /// <summary>
        /// Language used for langSupport.GetMessages lookups. It stays empty until the first
        /// GetCurrentCulture call and then keeps the last value set.
        /// </summary>
        private string cultureName = string.Empty;
        /// <summary>
        /// Key returned by commonDebugFacade.GetNewClientKey. It is passed to every
        /// StartMonitoring, UpdateActionsInDebugTable, GetCurrentSignalValues and StopMonitoring
        /// call, so all debug-table rows of this dispatcher are grouped under it.
        /// </summary>
        private int newClientKey;
        /// <summary>
        /// User tag passed with every debug-table insert and update. No code here changes it from
        /// 0.
        /// </summary>
        private int userTag = 0;

        /// <summary>
        /// Created stopped in the constructor with its Elapsed event wired to
        /// GetMonitoredValuesFromIED. MonitorSignalValues sets the 6000 ms interval and starts it,
        /// and the callback stops and restarts it around each poll.
        /// </summary>
        System.Timers.Timer monitoringTimer = null;
        /// <summary>
        /// Debug facade from the same factory. It owns the debug transactions, client keys and
        /// monitoring rows.
        /// </summary>
        private ICPDebugFacade commonDebugFacade;

        /// <summary>
        /// True at start, after StopMonitoring and when a poll finds no rows. It is cleared only
        /// once a new client key is obtained. While it is true, MonitorSignalValues skips signal
        /// registration and does not start the timer.
        /// </summary>
        private bool isNewClientKeyRequired = true;
        /// <summary>
        /// Active signals from the last successful MonitorSignalValues call; the timer callback
        /// polls them. A null value means there is nothing to poll, and MonitorSignalValues and
        /// StopMonitoring reset it to null.
        /// </summary>
        private PCM.Tools.ACTInterfaces.IACTSignal[] currentActiveSignals = null;
        /// <summary>
        /// Maps each signal key, built as parent block TypeID + InstanceNumber + signal TypeID, to
        /// either "funcOID~attrOID" or an SCL short address. It is cleared whenever a new client
        /// key is taken and in StopMonitoring.
        /// </summary>
        Hashtable actMonitoringSignals = new Hashtable();

        /// <summary>
        /// Name of the safe-file-copy parameter that holds the graphical zip file name. It is
        /// resolved from the IED description file.
        /// </summary>
        private string safeFileCopyFileNameParam;

        /// <summary>
        /// FTP client for a single read or write call. The finally block disconnects it and sets it
        /// back to null.
        /// </summary>
        private FTPClient newFTP = null;
        /// <summary>
        /// Remote name of the graphical zip. FTP GetFile, PutFile, UnZipMultipleFiles and
        /// ZipMultipleFiles all use it.
        /// </summary>
        private string actGraphicalFileName;
        /// <summary>
        /// Path of the IED description file. It is used to resolve parameter names and, when the
        /// port is 0, the FTP node.
        /// </summary>
        private string iedFilePath;

        /// <summary>
        /// Caption of the current IED, passed to most log writes and messages.
        /// </summary>
        private string iedCaption = string.Empty;

        /// <summary>
        /// Set while a timer poll runs; here it is only written to the log.
        /// </summary>
        private bool isSignalValueReadInProgress = false;
        /// <summary>
        /// The timer callback restarts the timer only while this is false.
        /// </summary>
        private bool isBailOut = false;
        /// <summary>
        /// Reset to true at the start of each call and set false on IsIEDCommandSupported paths. It
        /// decides whether EndSession or EndDebugSession runs.
        /// </summary>
        private bool isEndSessionNeeded = true;

        /// <summary>
        /// Set when a timer poll throws; it is also written to the log by the constructor.
        /// </summary>
        private bool isExceptionOccuredInSigValueread = false;

        /// <summary>
        /// Fallback values keyed by debug key or SCL short address. A poll reads them when the
        /// debug table has no row for a signal, and parses them with the current thread culture.
        /// </summary>
        Dictionary<string, string> nonMappedDAsDict = new Dictionary<string, string>();
        /// <summary>
        /// Set of "funcOID~attrOID" keys for which StartMonitoring succeeded. Only key presence
        /// matters; the stored value is a placeholder.
        /// </summary>
        Hashtable signalOIDHashTable = new Hashtable();
        /// <summary>
        /// Set of keys already marked inactive with action "I". A key that is in both tables is
        /// re-activated with action "R" instead of being inserted again.
        /// </summary>
        Hashtable inActiveSignalOIDHashTable = new Hashtable();

        /// <summary>
        /// Navigator object captured by the constructor and replaced by MonitorSignalValues. The
        /// timer path, StopMonitoring and the capability properties use it.
        /// </summary>
        IPCMNavigatorStructureObject nso;

        /// <summary>
        /// DataHelper member object
        /// </summary>
        protected DataHelper dataObject = null;

        #endregion

        #region Public Fields

        public event DRAVEVIO.PCM.Tools.ACTInterfaces.ConnPackEventHandler ConnPackEvent;

        /// <summary>
        /// Raised from the timer callback, which runs on a thread-pool thread, so handlers must not
        /// assume the caller's thread.
        /// </summary>
        public event DRAVEVIO.PCM.Tools.ACTInterfaces.SignalValuesChangedEventHandler SignalValueChangeEvent;

        /// <summary>
        /// Default values of FXDSIGN block signals keyed by "funcOID~attrOID". A poll uses them
        /// when a row's Result is not "0". The dictionary is cleared before a client key is
        /// rebuilt.
        /// </summary>
        Dictionary<string, string> FXDSIGNFunctionSignalsAndDefaultValueDict = new Dictionary<string, string>();

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// The subsystem facade factory is built from the class and assembly details registered
        /// under "SubSystemFacade". The app-config and debug facades are taken from it once and
        /// kept for the dispatcher's lifetime. The timer is only created and wired here; it has no
        /// interval set and does not run until MonitorSignalValues starts it.
        /// </summary>
        public Dispatcher(IPCMNavigatorStructureObject _nso)
        {
            string[] lDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            // The five entries of lDetails are passed by position, so the details array must hold
            // at least five values.
            ICPSubsystemFacadeFactory lFacadeFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(lDetails[0], lDetails[1], lDetails[2], lDetails[3], lDetails[4]);
            this.appConfigFacade = lFacadeFactory.GetAppConfigFacade();
            this.commonDebugFacade = lFacadeFactory.GetDebugFacade();
            monitoringTimer = new System.Timers.Timer();
            monitoringTimer.Elapsed += new ElapsedEventHandler(GetMonitoredValuesFromIED);
            nso = _nso;
            Log.Write("ACT:ctor " + isExceptionOccuredInSigValueread.ToString(), SeverityLevel.info);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// This method will read graphical/connections from project repository IED
        /// </summary>
        /// <param name="nso">NSO object of selected IED</param>
        /// <param name="xmlDocConfig">Xml document with new graphical data</param>
        /// <returns>True if read success else false</returns>
        public bool ReadGraphicalData(IPCMNavigatorStructureObject nso, out XmlDocument xmlDocConfig)
        {
            // The method resets the culture, checks the cancel flag, builds the DataHelper,
            // validates the IP, picks a connection and checks the IED version. It then reuses or
            // downloads and unzips the graphical file and loads it into xmlDocConfig. It returns
            // false after a version mismatch or a handshake failure, and also when unzipping
            // throws. An InvalidOperationException mentioning "file not found" gives true with an
            // empty document.
            bool boolReadSuccess = false;
            int port;
            bool isSoftIED;
            string pwd = string.Empty;
            string uid = string.Empty;
            string iedLocation = string.Empty;
            string iedZipFilepath = string.Empty;
            // Computed before the try block, so a failure here leaves the method before the
            // finally cleanup runs.
            iedFilePath = sharedMethods.GetLocation(nso, CPFileType.Ied);
            // Assigned up front so the out parameter is never null, even when the method exits
            // early. It stays empty unless Load succeeds.
            xmlDocConfig = new XmlDocument();
            DataSet dsFTP = null;
            try
            {
                // Reset for each call. Only the IsIEDCommandSupported branch below clears it, and
                // that makes the later appConfigFacade.EndSession calls skip.
                isEndSessionNeeded = true;
                
                // The invariant culture has an empty Name. In that case the culture is neither
                // saved nor switched, and finally restores whatever setCulture holds from an
                // earlier call.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    // Reset the current execution culture to Invariant Culture so that all
                    // culture dependent operations like string formatting are consistently
                    // done uniform regardless of the target execution machine culture.
                    ResetCulture();
                }
                // Created before the cancel check so the finally block always has a client to
                // disconnect.
                newFTP = new FTPClient(nso);
                iedCaption = nso.Caption;
                // The cancel flag is checked before any connection work. The exception thrown here
                // is caught by the generic catch, logged and rethrown after the finally cleanup.
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write("Failed to connect to IED", SeverityLevel.error, iedCaption);
                    // Constructing PCMToolMessage is what shows the message, so the created object
                    // is not kept.
                    new PCMToolMessage(this.langSupport.GetMessages("100522",this.cultureName), Category.warning);
                    throw new Exception(this.langSupport.GetMessages("100014", this.cultureName));
                }
                // Set after the cancel check, so messages raised in that check use the culture
                // name left by an earlier call.
                this.cultureName = langSupport.GetCurrentCulture(nso);
                Log.Write("Start Reading the Graphical Data", SeverityLevel.info, iedCaption);
                this.cpEventArgs = new ConnPackEventArgs(this.langSupport.GetMessages("100030", this.cultureName), 20);


                // Replaces the shared DataHelper. Monitoring and the capability properties read
                // the same field, so they will see this IED's helper afterwards.
                dataObject = sharedMethods.InitializeDataHelper(nso);







                SentStatus(30, this.langSupport.GetMessages("100031", this.cultureName));

                // A null "IP" property makes ToString throw, and that goes through the generic
                // catch and is rethrown.
                this.ipAddress = nso.Dso.GetPropertyValue("IP").ToString();

                if (dataObject.IsvalidIp(this.ipAddress))
                {
                    this.SentStatus(40, this.langSupport.GetMessages("100011", this.cultureName));


                    // In common read/write mode the shared connection is reused without a
                    // transaction. IEDs with command support use the authority connection if
                    // present; otherwise they use the Vardata connection, opening it if needed and
                    // starting a transaction. Other IEDs use the authority connection or open an
                    // appConfigFacade session, and then always begin a transaction.
                    if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                    {
                        appConfigFacade.Connection = dataObject.CPDACommonRWObject.Connection;
                    }
                    else
                    {
                        if (dataObject.IsIEDCommandSupported)
                        {
                            // On this branch the session is never closed through
                            // appConfigFacade.EndSession later in the method.
                            isEndSessionNeeded = false;
                            if (dataObject.CPDAAuthorityConnection != null)
                            {
                                appConfigFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                            }
                            else if (dataObject.VardataDBConnection != null)
                            {
                                appConfigFacade.Connection = dataObject.VardataDBConnection;
                                appConfigFacade.BeginTransaction();
                            }
                            else
                            {
                                // The final true argument is passed through unchanged. The
                                // connection it opens is then read back from VardataDBConnection.
                                dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, this.ipAddress, dataObject.Uid, dataObject.Pwd, dataObject.IsIEDCommandSupported, true);
                                Log.Write("BeginSessionforVardataDb executed in ReadGraphincalData method of Instance data", SeverityLevel.info);

                                appConfigFacade.Connection = dataObject.VardataDBConnection;
                                appConfigFacade.BeginTransaction();
                            }
                        }
                        else
                        {
                            if (dataObject.CPDAAuthorityConnection != null)
                            {
                                appConfigFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                            }
                            else if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) || !appConfigFacade.BeginSession(dataObject.DSNMemdbVersion, ipAddress, dataObject.Uid, dataObject.Pwd, dataObject.IsIEDCommandSupported))
                            {
                                // Reached when the cancel flag is set, in which case BeginSession
                                // is not attempted because of short-circuiting, or when
                                // BeginSession returns false.
                                Log.Write("Failed to connect to IED", SeverityLevel.error, iedCaption);
                                throw new Exception(this.langSupport.GetMessages("100014", this.cultureName));
                            }

                            appConfigFacade.BeginTransaction();
                        }
                    }

                    // Progress values sent through SentStatus rise through 20, 30, 40, 50, 60, 70,
                    // 80 and 100 and only update cpEventArgs.
                    this.SentStatus(50, this.langSupport.GetMessages("100012", this.cultureName));


                    // The first call maps the key "ACT.GraphicalFileName" through the IED
                    // description file to a parameter name. The second reads that parameter's
                    // value, which becomes the remote zip name used by GetFile and
                    // UnZipMultipleFiles.
                    this.safeFileCopyFileNameParam = appConfigFacade.GetSafeFileCopyFileNameParameter(iedFilePath, "ACT.GraphicalFileName");
                    this.actGraphicalFileName = appConfigFacade.GetSafeFileCopyParameter(this.safeFileCopyFileNameParam);
                    // The final false argument is passed unchanged. On a mismatch the else branch
                    // ends the session, shows an error and lets the method return false without
                    // throwing.
                    if (sharedMethods.CheckIEDVersion(nso, appConfigFacade.Connection, dataObject, false))
                    {
                        this.SentStatus(60, this.langSupport.GetMessages("100032", this.cultureName));

                        // The database session is ended here, before the FTP transfer, except in
                        // common read/write mode or when this call cleared isEndSessionNeeded.
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            if (isEndSessionNeeded)
                            {
                                appConfigFacade.EndSession();
                                Log.Write("EndSession() executed in ReadGraphincalData method of Instance data", SeverityLevel.info);
                            }
                        }

                        this.SentStatus(70, this.langSupport.GetMessages("100033", this.cultureName));
                        iedLocation = this.sharedMethods.GetLocation(nso, CPFileType.IedZip);

                        uid = dataObject.Uid;
                        pwd = dataObject.Pwd;
                        port = this.dataObject.FTPPort;
                        // Temp folder for this IED. The finally block deletes it after the XML has
                        // been loaded or the call has failed.
                        iedZipFilepath = this.sharedMethods.GetTempFolder(nso);
                        isSoftIED = this.appConfigFacade.IsSoftIED(iedLocation);
                        Log.Write("Reading Graphical data Via FTP...", SeverityLevel.info, iedCaption);
                        string graphicalFile = iedZipFilepath + @"\ACTGraphical.xml";
                        // A graphical file already present in the temp folder is used as it is,
                        // and the whole FTP download is skipped.
                        boolReadSuccess = File.Exists(graphicalFile);
                        if (!boolReadSuccess)
                        {
                            // Port 0 falls back to the first row of the "FTPInfo" table from the
                            // description file's "FTP" node. For example, a stored FTPPort of 0
                            // and a row Port of "21" give port 21. An empty table makes Rows[0]
                            // throw.
                            if (port == 0)
                            {
                                if (!string.IsNullOrEmpty(iedFilePath))
                                {
                                    dsFTP = appConfigFacade.GetXMLNodes(iedFilePath, "FTP");
                                    if (dsFTP != null && dsFTP.Tables["FTPInfo"] != null)
                                    {
                                        port = Convert.ToInt32(dsFTP.Tables["FTPInfo"].Rows[0]["Port"]);
                                        Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.warn, iedCaption);
                                    }
                                }
                            }

                            // Secure mode is the default. IEDs with command support switch to Auth
                            // mode.
                            DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.Secure;

                            if (dataObject.IsIEDCommandSupported)
                            {
                                securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.Auth;
                            }

                            // When the session cannot be initialised, boolReadSuccess stays false
                            // and the method later throws the not-found message.
                            if (newFTP.InitialiseFTPSession(ipAddress, port, uid, pwd, securityMode))
                            {
                                boolReadSuccess = this.newFTP.GetFile(actGraphicalFileName, "Active", iedZipFilepath);
                            }


                            // The downloaded zip is unpacked into the same temp folder. Success
                            // then means the zip contained ACTGraphical.xml. If unpacking throws,
                            // the method shows an error and returns false, and finally still
                            // cleans up.
                            if (boolReadSuccess)
                            {
                                try
                                {

                                    ((CPDAAppConfigFacade)appConfigFacade).UnZipMultipleFiles(iedZipFilepath, actGraphicalFileName);
                                    boolReadSuccess = File.Exists(graphicalFile);
                                }
                                catch (Exception)
                                {
                                    new PCMToolMessage(langSupport.GetMessages("670265", cultureName) + " " + actGraphicalFileName, Category.error);
                                    return false;
                                }
                            }

                        }
                        // Load throws XmlException on malformed content. The generic catch logs it
                        // and rethrows it.
                        if (boolReadSuccess)
                        {
                            Log.Write("Read Graphical Information from IED", SeverityLevel.info, iedCaption);
                            this.SentStatus(80, this.langSupport.GetMessages("100036", this.cultureName));
                            xmlDocConfig.Load(graphicalFile);
                            this.SentStatus(100, this.langSupport.GetMessages("100037", this.cultureName));

                            Log.Write("Graphical data read successfully", SeverityLevel.info, iedCaption);

                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                            {
                                // The interaction timestamp is updated only outside common
                                // read/write mode, with the fixed id "900860" passed through.
                                sharedMethods.UpdateIEDInteractionTimeStamp(nso, dataObject.IsIEDCommandSupported, dataObject.DefaultUid, "900860");
                            }
                        }
                        else
                        {
                            Log.Write("Graphical file not found in the IED", SeverityLevel.error, iedCaption);
                            throw new Exception(this.langSupport.GetMessages("100038", this.cultureName));
                        }
                    }
                    else
                    {
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            if (isEndSessionNeeded)
                            {
                                appConfigFacade.EndSession();
                                Log.Write("EndSession() executed in ReadGraphincalData method of Instance data", SeverityLevel.info);
                            }
                        }

                        Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.error, iedCaption);
                        new PCMToolMessage(langSupport.GetMessages("800584",cultureName), Category.error);
                    }
                }
                else
                {
                    Log.Write("IED IP Address is not Valid", SeverityLevel.error, iedCaption);
                    throw new Exception(this.langSupport.GetMessages("100016", this.cultureName));
                }
            }
            catch (InvalidOperationException valx)
            {
                // The InvalidOperationException is classified by its message text. "file not
                // found" shows an information message and returns true with an empty document.
                // "Unable to connect" becomes IedOfflineException, and any other message is
                // rethrown unchanged.
                if (valx.Message.Contains("file not found"))
                {
                    new PCMToolMessage(langSupport.GetMessages("100038", cultureName), Category.information);
                    // Assigns and returns true in one expression. The finally block still runs
                    // before the caller sees the value.
                    return boolReadSuccess = true;
                }
                else if (valx.Message.Contains("Unable to connect"))
                {
                    throw new IedOfflineException(langSupport.GetMessages("100504", cultureName), SeverityLevel.error);
                }
                else
                    throw;
            }
            catch (HandshakeFailureException HExp)
            {
                // A handshake failure is logged at info level and shown, not thrown. The method
                // then returns boolReadSuccess as it stood when the failure happened.
                Log.Write(HExp.Message, SeverityLevel.info, nso.Caption);
                new PCMToolMessage(HExp.Message, Category.error, "", nso.Caption);
            }
            catch (Exception vex)
            {
                // Rethrows with the original stack after logging; the finally cleanup runs first.
                Log.Write((vex), SeverityLevel.error, iedCaption);
                throw;
            }
            finally
            {
                // Cleanup order is culture restore, FTP disconnect, then temp-folder deletion.
                // iedZipFilepath is still empty when the failure happened before the temp folder
                // was chosen.
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }

                if (newFTP != null)
                {
                    newFTP.Disconnect();
                    newFTP = null;
                }
                sharedMethods.DeleteTempFolder(nso, iedZipFilepath);
            }

            return (boolReadSuccess);
        }


        /// <summary>
        /// This method will write graphical/connection data to Project repository IED
        /// </summary>
        /// <param name="nso">NSO object of selected IED</param>
        /// <param name="xmlDocConfig">Xml document with new graphical data</param>
        /// <returns>True if write success else false</returns>
        public bool WriteGraphicalData(IPCMNavigatorStructureObject nso, XmlDocument xmlDocConfig)
        {
            // Uses the same connection and version steps as ReadGraphicalData. It then saves the
            // document as ACTGraphical.xml and uploads only when its MD5 differs from the checksum
            // stored in the IED parameter. After an upload the checksum parameter is updated, and
            // outside common read/write mode the transaction is committed. The method returns true
            // only when PutFile succeeds, so unchanged data returns false even though progress
            // reaches 100.
            int port;
            bool boolWriteSuccess = false;
            bool isSoftIED = false;
            string pwd = string.Empty;
            string uid = string.Empty;
            string iedLocation = string.Empty;
            string iedZipFilepath = string.Empty;
            iedFilePath = sharedMethods.GetLocation(nso, CPFileType.Ied);

            DataSet dsFTP = null;

            try
            {
                // Reset for each call; only the IsIEDCommandSupported branch clears it.
                isEndSessionNeeded = true;
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    // Reset the current execution culture to Invariant Culture so that all
                    // culture dependent operations like string formatting are consistently
                    // done uniform regardless of the target execution machine culture.
                    ResetCulture();
                }

                cultureName = langSupport.GetCurrentCulture(nso);
                // Created before the cancel check so the finally block can always disconnect it.
                newFTP = new FTPClient(nso);
                iedCaption = nso.Caption;
                if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                {
                    Log.Write("Failed to connect to IED", SeverityLevel.error, iedCaption);
                    new PCMToolMessage(this.langSupport.GetMessages("100521", this.cultureName), Category.warning);
                    throw new Exception(this.langSupport.GetMessages("100014", this.cultureName));
                }

                DateTime startTime = DateTime.Now;
                Log.Write("Start writing the Graphical Data", SeverityLevel.info, iedCaption);
                this.cpEventArgs = new ConnPackEventArgs(this.langSupport.GetMessages("100040", this.cultureName), 20);
                this.SentStatus(20, this.langSupport.GetMessages("100040", this.cultureName));

                // Replaces the shared DataHelper, which monitoring and the capability properties
                // also read.
                dataObject = sharedMethods.InitializeDataHelper(nso);

                this.SentStatus(30, this.langSupport.GetMessages("100031", this.cultureName));


                this.ipAddress = nso.Dso.GetPropertyValue("IP").ToString();


                if (dataObject.IsvalidIp(this.ipAddress))
                {
                    this.SentStatus(40, this.langSupport.GetMessages("100011", this.cultureName));


                    if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                    {
                        appConfigFacade.Connection = dataObject.CPDACommonRWObject.Connection;
                    }
                    else
                    {



                        if (dataObject.IsIEDCommandSupported)
                        {
                            // With command support, this method never calls
                            // appConfigFacade.EndSession.
                            isEndSessionNeeded = false;
                            if (dataObject.CPDAAuthorityConnection != null)
                            {
                                appConfigFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                            }
                            else if (dataObject.VardataDBConnection != null)
                            {
                                appConfigFacade.Connection = dataObject.VardataDBConnection;
                                appConfigFacade.BeginTransaction();
                            }
                            else
                            {
                                dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, ipAddress, dataObject.Uid, dataObject.Pwd, dataObject.IsIEDCommandSupported, true);
                                Log.Write("BeginSessionForVardataDB executed in ReadGraphincalData method of Instance data", SeverityLevel.info);

                                appConfigFacade.Connection = dataObject.VardataDBConnection;
                                appConfigFacade.BeginTransaction();
                            }
                        }
                        else
                        {
                            if (dataObject.CPDAAuthorityConnection != null)
                            {
                                appConfigFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                            }
                            else if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")) || !this.appConfigFacade.BeginSession(dataObject.DSNMemdbVersion, this.ipAddress, dataObject.Uid, dataObject.Pwd, dataObject.IsIEDCommandSupported))
                            {

                                Log.Write("Failed to connect to IED", SeverityLevel.error, iedCaption);
                                throw new Exception(this.langSupport.GetMessages("100014", this.cultureName));
                            }

                            // Reached only after the authority connection is assigned or
                            // BeginSession succeeds. Either way a transaction is open from here
                            // on.
                            appConfigFacade.BeginTransaction();
                        }


                    }
                    this.SentStatus(50, this.langSupport.GetMessages("100012", this.cultureName));


                    // On a version mismatch the else branch ends the session, shows an error and
                    // returns false without throwing.
                    if (sharedMethods.CheckIEDVersion(nso, appConfigFacade.Connection, dataObject, false))
                    {
                        this.SentStatus(60, this.langSupport.GetMessages("100039", this.cultureName));

                        uid = dataObject.Uid;
                        pwd = dataObject.Pwd;
                        port = dataObject.FTPPort;
                        iedLocation = sharedMethods.GetLocation(nso, CPFileType.IedZip);
                        iedZipFilepath = sharedMethods.GetTempFolder(nso);

                        // Saved before anything else because both the checksum and the zip are
                        // built from this file in the temp folder.
                        xmlDocConfig.Save(iedZipFilepath + @"\ACTGraphical.xml");

                        this.safeFileCopyFileNameParam = appConfigFacade.GetSafeFileCopyFileNameParameter(iedFilePath, "ACT.GraphicalFileName");
                        actGraphicalFileName = appConfigFacade.GetSafeFileCopyParameter(this.safeFileCopyFileNameParam);

                        // The checksum parameter name comes from the description file key
                        // "ACT.CheckSumParam", and its stored value is read back for comparison.
                        // For example, if the stored value equals the MD5 of the new file, the
                        // zip, upload, parameter update and commit are all skipped.
                        string _safeFileCopyParamName = appConfigFacade.GetConnPackParamName(iedFilePath, "ACT.CheckSumParam");
                        string _newCheckSum = appConfigFacade.ComputeMD5CheckSum(iedZipFilepath + @"\ACTGraphical.xml");
                        string _safeFileCopyValue = appConfigFacade.GetSafeFileCopyParameter(_safeFileCopyParamName);

                        // The comparison is an ordinary string comparison, so the stored and
                        // computed values must use the same text format to match.
                        if (_safeFileCopyValue != _newCheckSum)
                        {
                            isSoftIED = appConfigFacade.IsSoftIED(iedLocation);

                            this.SentStatus(70, this.langSupport.GetMessages("100044", this.cultureName));

                            // The zip holds ACTGraphical.xml and CFBInstanceData.xml from the same
                            // temp folder. It is written under the remote file name so that
                            // PutFile can send it from that folder.
                            string[] files = { iedZipFilepath + @"\ACTGraphical.xml", iedZipFilepath + @"\CFBInstanceData.xml" };
                            ((CPDAAppConfigFacade)appConfigFacade).ZipMultipleFiles(files, iedZipFilepath + "\\" + actGraphicalFileName);

                            this.SentStatus(80, this.langSupport.GetMessages("100045", this.cultureName));

                            Log.Write("Graphical data writting Via FTP...", SeverityLevel.info, iedCaption);

                            // Same port fallback as in reading: port 0 is replaced with the first
                            // FTPInfo row of the description file.
                            if (port == 0)
                            {
                                if (!string.IsNullOrEmpty(iedFilePath))
                                {
                                    dsFTP = appConfigFacade.GetXMLNodes(iedFilePath, "FTP");
                                    if (dsFTP != null && dsFTP.Tables["FTPInfo"] != null)
                                    {
                                        port = Convert.ToInt32(dsFTP.Tables["FTPInfo"].Rows[0]["Port"]);
                                        Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.warn, iedCaption);
                                    }
                                }
                            }

                            // Secure mode is the default. IEDs with command support switch to Auth
                            // mode.
                            DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.Secure;
                            if (dataObject.IsIEDCommandSupported)
                            {
                                securityMode = DRAVEVIO.PCM.Communication.ICommunicationManager.SecurityMode.Auth;
                            }
                            // PutFile sends the zip from the temp folder to the IED's "Tools"
                            // location. Its result is what the method returns.
                            if (newFTP.InitialiseFTPSession(ipAddress, port, uid, pwd, securityMode))
                            {
                                boolWriteSuccess = this.newFTP.PutFile(actGraphicalFileName, iedZipFilepath, "Tools");
                            }

                            //update the checksum in IED.
                            this.appConfigFacade.UpdateFileSafeCopyParameter(_safeFileCopyParamName, _newCheckSum);
                            // In common read/write mode no transaction was begun by this method,
                            // so none is committed here.
                            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                            {
                                appConfigFacade.CommitTransaction();
                            }

                            Log.Write("Graphical data written successfully", SeverityLevel.info, iedCaption);
                        }
                        else
                        {
                            Log.Write("No Change in Graphical Data", SeverityLevel.info, iedCaption);
                        }
                        // Progress reaches 100 whether or not data was uploaded.
                        this.SentStatus(100, this.langSupport.GetMessages("100042", this.cultureName));
                    }
                    else
                    {
                        // Version mismatch: the session is ended when this call owns it, and an
                        // error is shown. boolWriteSuccess stays false.
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            if (isEndSessionNeeded)
                            {
                                appConfigFacade.EndSession();
                                Log.Write("EndSession() executed in ReadGraphincalData method of Instance data", SeverityLevel.info);
                            }
                        }

                        Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.error, iedCaption);
                        new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.error);
                    }

                }
                else
                {
                    Log.Write("IED IP Address is not Valid", SeverityLevel.error, iedCaption);
                    throw new Exception(this.langSupport.GetMessages("100016", this.cultureName));
                }
            }
            catch (InvalidOperationException valx)
            {
                // InvalidOperationException is logged and rethrown as a plain Exception. A message
                // containing "no access" is mapped to a localized text; otherwise only the
                // original message is kept and the exception type and stack are lost.
                boolWriteSuccess = false;
                Log.Write((valx), SeverityLevel.error, iedCaption);
                if(valx.Message.Contains("no access"))
                    throw new Exception(this.langSupport.GetMessages("900581", this.cultureName));
                else
                    throw new Exception(valx.Message);

            }
            catch (HandshakeFailureException HExp)
            {
                // A handshake failure is logged at info level and shown. The method then returns
                // false without throwing.
                boolWriteSuccess = false;
                Log.Write(HExp.Message, SeverityLevel.info, iedCaption);
                new PCMToolMessage(HExp.Message, Category.error, "", iedCaption);
            }
            catch (Exception vex)
            {
                // Same mapping as above: "no access" becomes the localized message and anything
                // else is rethrown as a plain Exception carrying only the message.
                boolWriteSuccess = false;
                Log.Write(vex, SeverityLevel.error, iedCaption);
                
                if (vex.Message.Contains("no access"))
                    throw new Exception(this.langSupport.GetMessages("900581", this.cultureName));
                else
                    throw new Exception(vex.Message);
            }
            finally
            {
                // Cleanup order is culture restore, FTP disconnect, then temp-folder deletion,
                // which gets an empty path if the folder had not been chosen.
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }

                if (newFTP != null)
                {
                    newFTP.Disconnect();
                    newFTP = null;
                }
                sharedMethods.DeleteTempFolder(nso, iedZipFilepath);
            }

            return (boolWriteSuccess);
        }

        /// <summary>
        /// This method will Force an output value
        /// </summary>
        /// <param name="nso">NSO object of selected IED</param>
        /// <param name="signal">Signal to which the Force Off operation is to be done</param>
        /// <returns>True if success else false</returns>
        public bool ForceOff(IPCMNavigatorStructureObject nso, PCM.Tools.ACTInterfaces.IACTSignal signal)
        {
            // Resolves the forcing code for the signal's first force-value OID and sends
            // signal.SignalValue to it through a single ForceSignal call. No session is opened
            // here. Outside common read/write mode only the cancel flag is checked. The method
            // returns true after ForceSignal, and false when the IP is invalid or the version
            // check fails.
            string spaCodesFileName;
            string value;
            string funcOID = string.Empty;
            string attrOID = string.Empty;
            string valueFuncOID = string.Empty;
            string sMsg;
            string instanceNumber;
            string[] forceValueOIDs = null;
            bool result = false;
            string CpDavalue = string.Empty;
            PCMParameterDescription lspaCode = null;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    // Reset the current execution culture to Invariant Culture so that all
                    // culture dependent operations like string formatting are consistently
                    // done uniform regardless of the target execution machine culture.
                    ResetCulture();
                }

                cultureName = langSupport.GetCurrentCulture(nso);
                this.iedCaption = nso.Caption;

                // Replaces the shared DataHelper before the IP and the type data are read from it.
                dataObject = sharedMethods.InitializeDataHelper(nso);

                string iedIpAddress = nso.Dso.GetPropertyValue("IP").ToString();

                if (dataObject.IsvalidIp(iedIpAddress))
                {
                    // In common read/write mode the connection is assigned only when
                    // CPDACommonRWObject exists. Otherwise appConfigFacade keeps the connection
                    // left by an earlier call.
                    if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                    {
                        if (dataObject.CPDACommonRWObject != null)
                            appConfigFacade.Connection = dataObject.CPDACommonRWObject.Connection;
                    }
                    else
                    {
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                        {
                            Log.Write("Failed to connect to IED", SeverityLevel.error, iedCaption);
                            throw new Exception(this.langSupport.GetMessages("100014", this.cultureName));
                        }
                    }

                    Log.Write("Connection Successful", SeverityLevel.info, iedCaption);
                    // The version check decides whether anything is forced. On a mismatch the
                    // method simply returns false without a message.
                    if (sharedMethods.CheckIEDVersion(nso, appConfigFacade.Connection, dataObject, false))
                    {

                        // The path is built from the IED's CP location and its name, version and
                        // revision properties.
                        spaCodesFileName = GetForcingSpaCodesFileName(nso);

                        // For a hardware module, every associated function block is searched for a
                        // signal whose TypeObjectId text equals the signal's TypeID text. The
                        // first match supplies the block FuncOID, force attribute, force-value
                        // OIDs and ForceAppl, and flag stops the outer loop.
                        if (signal.ParentBlock.IsHWModule)
                        {
                            HardwareModule myHW = null;
                            int flag = 0;
                            myHW = (HardwareModule)dataObject.LookUpHardwareBlockTypeFromTypeData(signal.ParentBlock.TypeName);
                            foreach (IFunctionBlockType FB in myHW.AssociatedFunctionBlocks)
                            {
                                FunctionBlock myFB = (FunctionBlock)FB;
                                foreach (ISignalType iSig in myFB.SignalTypeDescriptors)
                                {
                                    Signal mySig = (Signal)iSig;
                                    string SignalId = mySig.TypeObjectId.ToString();
                                    if (SignalId.Equals(signal.TypeID.ToString()))
                                    {
                                        valueFuncOID = myFB.FuncOID;
                                        attrOID = mySig.ForceAttribOID;
                                        forceValueOIDs = mySig.ForceValueOIDs;
                                        CpDavalue = mySig.ForceAppl;
                                        flag = 1;
                                        break;
                                    }
                                }
                                if (flag == 1)
                                {
                                    break;
                                }
                            }

                        }
                        else
                        {
                            // For a function block the FuncOID comes from the block itself, and
                            // the signal match supplies the force attribute, force-value OIDs and
                            // ForceAppl. When no signal matches, forceValueOIDs stays null, and
                            // indexing it below throws. That exception is logged and rethrown.
                            FunctionBlock myFB = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(signal.ParentBlock.TypeName);
                            valueFuncOID = myFB.FuncOID;

                            foreach (ISignalType iSig in myFB.SignalTypeDescriptors)
                            {
                                Signal mySig = (Signal)iSig;
                                string SignalId = Convert.ToString(mySig.TypeObjectId);
                                if (SignalId.Equals(signal.TypeID.ToString()))
                                {
                                    funcOID = mySig.SignalObjOid;
                                    attrOID = mySig.ForceAttribOID;
                                    forceValueOIDs = mySig.ForceValueOIDs;
                                    CpDavalue = mySig.ForceAppl;
                                    break;
                                }
                            }
                        }

                        // The key is ForceAppl.TypeName.InstanceNumber. For example, "A.B.2"
                        // mapped to 5 in GetIEDInstanceNumber gives instance "5". Without a
                        // mapping, the tool's own instance number "2" is used.
                        if(dataObject.GetIEDInstanceNumber.Contains(CpDavalue + "." + signal.ParentBlock.TypeName + "." + signal.ParentBlock.InstanceNumber))
                            instanceNumber = (dataObject.GetIEDInstanceNumber[CpDavalue + "." + signal.ParentBlock.TypeName + "." + signal.ParentBlock.InstanceNumber]).ToString();
                        else
                            instanceNumber = signal.ParentBlock.InstanceNumber.ToString();
                        
                        // The forcing address is ForceAppl.FuncOID.instance.firstForceValueOID,
                        // such as "A.F.5.V". ValueCode looks this text up in the forcing-codes
                        // file to get the code to write.
                        sMsg = CpDavalue + "."
                            + valueFuncOID + "." + instanceNumber + "."
                            + forceValueOIDs[0];

                        value = appConfigFacade.ValueCode(spaCodesFileName, sMsg);

                        // The signal's current value is sent with no job status; the force itself
                        // is carried out by appConfigFacade.ForceSignal.
                        lspaCode = new PCMParameterDescription(value, signal.SignalValue, ParameterJobStatus.ParameterJobStatusNoStatus);

                        appConfigFacade.ForceSignal(nso, lspaCode);

                        result = true;
                    }
                }
            }
            catch (Exception vex)
            {
                // Logged and rethrown with its original stack after the culture is restored in
                // finally.
                Log.Write(vex, SeverityLevel.error, iedCaption);
                throw;
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return (result);
        }

        /// <summary>
        /// This method will SetOff value of all output signals on a particular IED
        /// </summary>
        /// <returns>True if success else false</returns>
        public bool ForceOffAll()
        {
            return false;
        }

        /// <summary>
        /// This method will Force an output value
        /// </summary>
        /// <param name="nso">NSO object of selected IED</param>
        /// <param name="signal">Signal to which the Force Value operation is to be done</param>
        /// <returns>True if success else false</returns>
        public bool ForceValue(IPCMNavigatorStructureObject nso, PCM.Tools.ACTInterfaces.IACTSignal signal)
        {
            // Works like ForceOff but makes two ForceSignal calls with the same value: first to
            // the first force-value OID, then to the force attribute OID under the same function
            // and instance. Any exception is rethrown as a new Exception whose message is the full
            // text of the original, without logging.
            string spaCodesFileName;
            string value;
            string funcOID = string.Empty;
            string attrOID = string.Empty;
            string CpDavalue = string.Empty;
            string sFuncOIDMsg;
            string sAttrOIDMsg;
            string instanceNumber;
            string[] forceValueOIDs = null;
            PCMParameterDescription lspaCode = null;
            bool result = false;

            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    // Reset the current execution culture to Invariant Culture so that all
                    // culture dependent operations like string formatting are consistently
                    // done uniform regardless of the target execution machine culture.
                    ResetCulture();
                }

                cultureName = langSupport.GetCurrentCulture(nso);
                this.iedCaption = nso.Caption;

                dataObject = sharedMethods.InitializeDataHelper(nso);

                string iedIpAddress = nso.Dso.GetPropertyValue("IP").ToString();

                if (dataObject.IsvalidIp(iedIpAddress))
                {
                    // In common read/write mode the connection is assigned only when
                    // CPDACommonRWObject exists; otherwise the previous connection stays in place.
                    if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                    {
                        if (dataObject.CPDACommonRWObject != null)
                            appConfigFacade.Connection = dataObject.CPDACommonRWObject.Connection;
                    }
                    else
                    {
                        if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                        {
                            Log.Write("Failed to connect to IED", SeverityLevel.error, iedCaption);
                            throw new Exception(this.langSupport.GetMessages("100014", this.cultureName));
                        }
                    }

                    Log.Write("Connection Successful", SeverityLevel.info, iedCaption);
                    if (sharedMethods.CheckIEDVersion(nso, appConfigFacade.Connection, dataObject, false))
                    {
                        // Outside common read/write mode, IEDs without command support have their
                        // appConfigFacade session ended here, before forcing starts.
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            if (!dataObject.IsIEDCommandSupported)
                            {
                                appConfigFacade.EndSession();
                            }
                        }

                        spaCodesFileName = GetForcingSpaCodesFileName(nso);

                        // For a hardware module the first matching signal across the associated
                        // function blocks supplies the block FuncOID, ForceAppl, force attribute
                        // and force-value OIDs. flag ends the outer loop after that match.
                        if (signal.ParentBlock.IsHWModule)
                        {
                            HardwareModule myHW = null;
                            int flag = 0;
                            myHW = (HardwareModule)dataObject.LookUpHardwareBlockTypeFromTypeData(signal.ParentBlock.TypeName);
                            foreach (IFunctionBlockType FB in myHW.AssociatedFunctionBlocks)
                            {
                                FunctionBlock myFB = (FunctionBlock)FB;
                                foreach (ISignalType iSig in myFB.SignalTypeDescriptors)
                                {
                                    Signal mySig = (Signal)iSig;
                                    string SignalId = Convert.ToString(mySig.TypeObjectId);
                                    if (SignalId.Equals(signal.TypeID.ToString()))
                                    {
                                        funcOID = myFB.FuncOID;
                                        CpDavalue = mySig.ForceAppl;
                                        attrOID = mySig.ForceAttribOID;
                                        forceValueOIDs = mySig.ForceValueOIDs;
                                        flag = 1;
                                        break;
                                    }
                                }
                                if (flag == 1)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // For a function block the FuncOID comes from the block type. A signal
                            // without a match leaves forceValueOIDs null, so the address build
                            // below throws.
                            FunctionBlock myFB = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(signal.ParentBlock.TypeName);
                            funcOID = myFB.FuncOID;
                            foreach (ISignalType iSig in myFB.SignalTypeDescriptors)
                            {
                                Signal mySig = (Signal)iSig;
                                string SignalId = Convert.ToString(mySig.TypeObjectId);
                                if (SignalId.Equals(signal.TypeID.ToString()))
                                {
                                    attrOID = mySig.ForceAttribOID;
                                    forceValueOIDs = mySig.ForceValueOIDs;
                                    CpDavalue = mySig.ForceAppl;
                                    break;
                                }
                            }
                        }

                        // Same instance mapping as ForceOff: the key
                        // ForceAppl.TypeName.InstanceNumber selects the IED instance when it is
                        // present, otherwise the tool's instance number is used.
                        if (dataObject.GetIEDInstanceNumber.Contains(CpDavalue + "." + signal.ParentBlock.TypeName + "." + signal.ParentBlock.InstanceNumber))
                            instanceNumber = (dataObject.GetIEDInstanceNumber[CpDavalue + "." + signal.ParentBlock.TypeName + "." + signal.ParentBlock.InstanceNumber]).ToString();
                        else
                            instanceNumber = signal.ParentBlock.InstanceNumber.ToString();


                        // First address, for example "A.F.5.V", uses the first force-value OID.
                        sFuncOIDMsg = CpDavalue + "."
                            + funcOID + "." + instanceNumber + "."
                            + forceValueOIDs[0];
                        
                        value = appConfigFacade.ValueCode(spaCodesFileName, sFuncOIDMsg);

                        lspaCode = new PCMParameterDescription(value, signal.SignalValue, ParameterJobStatus.ParameterJobStatusNoStatus);

                        appConfigFacade.ForceSignal(nso, lspaCode);

                        // Second address, for example "A.F.5.Attr", replaces the value OID with
                        // the force attribute OID. It is forced with the same signal value.
                        sAttrOIDMsg = CpDavalue + "."
                            + funcOID + "." + instanceNumber + "."
                            + attrOID;

                        value = appConfigFacade.ValueCode(spaCodesFileName, sAttrOIDMsg);

                        lspaCode = new PCMParameterDescription(value, signal.SignalValue, ParameterJobStatus.ParameterJobStatusNoStatus);

                        appConfigFacade.ForceSignal(nso, lspaCode);

                        result = true;
                    }
                    else
                    {
                        // Version mismatch: the session is ended for IEDs without command support,
                        // an error is shown and false is returned.
                        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                        {
                            if (!dataObject.IsIEDCommandSupported)
                            {
                                appConfigFacade.EndSession();
                            }
                        }
                        Log.Write("Mismatch in IED product data and IED data module", SeverityLevel.error, iedCaption);
                        new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.error);
                    }
                }
            }
            catch (Exception vex)
            {
                // The new exception carries vex.ToString(), so its message includes the original
                // type, message and stack trace.
                throw new Exception(vex.ToString());
            }
            finally
            {
                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }

            return (result);
        }

        /// <summary>
        /// Method to check if constants can be monitored and forced
        /// </summary>
        /// <param name="nso">Node store object</param>
        /// <returns>False</returns>
        public bool CanHandleConstants(IPCMNavigatorStructureObject nso)
        {
            return false;
        }

        /// <summary>
        /// Tells whether an IED supports online monitoring
        /// </summary>
        /// <param name="nso">NSO object</param>
        /// <returns>Always true</returns>
        public bool IsOnlineMonitoringSupported(IPCMNavigatorStructureObject nso)
        {
            return true;
        }

        /// <summary>
        /// This method will monitor the signal values periodically
        /// </summary>
        /// <param name="nso">NSO object of selected IED</param>
        /// <param name="inActiveFunctionBlocks">Inactive blocks</param>
        /// <param name="activeFunctionBlocks">Active blocks</param>
        /// <returns>True if success else false</returns>
        public bool MonitorSignalValues(IPCMNavigatorStructureObject nso, DRAVEVIO.PCM.Tools.ACTInterfaces.IACTBlock[] inActiveFunctionBlocks, DRAVEVIO.PCM.Tools.ACTInterfaces.IACTBlock[] activeFunctionBlocks)
        {
            new PCMToolMessage("This method is not Implemented", Category.error);
            return false;
        }

        /// <summary>
        /// This method will monitor the signal values periodically
        /// </summary>
        /// <param name="nso">NSO object of selected IED</param>
        /// <param name="inActiveSignals">Inactive signals</param>
        /// <param name="activeSignals">Active signals</param>
        /// <returns>True if success else false</returns>
        public bool MonitorSignalValues(IPCMNavigatorStructureObject _nso, DRAVEVIO.PCM.Tools.ACTInterfaces.IACTSignal[] inActiveSignals, DRAVEVIO.PCM.Tools.ACTInterfaces.IACTSignal[] activeSignals)
        {
            // Stops polling and forgets the previous active set first. It then validates the
            // arrays, gets a client key if needed, marks inactive signals, registers active ones
            // and starts the 6000 ms timer. Errors are shown as messages rather than thrown. The
            // result comes from UpdateActiveSignalsInDebugTable.
            bool retValue = false;
            bool isTransactionStarted = false;
            try
            {
                isEndSessionNeeded = true;
                // Replaces the captured navigator object. The timer path and StopMonitoring use it
                // from now on.
                this.nso = _nso;
                // Stopped before reconfiguring so that no new poll tick is raised while signals
                // are re-registered.
                this.monitoringTimer.Stop();
                this.currentActiveSignals = null;
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    // Reset the current execution culture to Invariant Culture so that all
                    // culture dependent operations like string formatting are consistently
                    // done uniform regardless of the target execution machine culture.
                    ResetCulture();
                }

                cultureName = langSupport.GetCurrentCulture(nso);
                iedCaption = nso.Caption;
                this.ipAddress = this.nso.Dso.GetPropertyValue("IP").ToString();



                // A null array throws. The catch below shows the message and the method returns
                // false with the timer stopped.
                if (activeSignals == null || inActiveSignals == null)
                {
                    throw new Exception(langSupport.GetMessages("100523", cultureName));
                }

                // An empty active list shows two messages and returns false. The timer stays
                // stopped and currentActiveSignals stays null.
                if (activeSignals.Length == 0)
                {
                    new PCMToolMessage(langSupport.GetMessages("100524", cultureName), Category.information);
                    new PCMToolMessage(langSupport.GetMessages("100524", cultureName) + ". " + langSupport.GetMessages("100525", cultureName), Category.warning);
                    return false;
                }

                // A client key is needed on the first call and after StopMonitoring or an empty
                // poll. The DataHelper is rebuilt only in that case; otherwise the existing one is
                // reused.
                if (this.isNewClientKeyRequired)
                {
                    dataObject = sharedMethods.InitializeDataHelper(nso);

                    if (dataObject.IsIEDCommandSupported)
                    {
                        isEndSessionNeeded = false;

                        // When the IED has command support and an open connection, that connection
                        // is handed to the debug facade, which must be a CPDADebugFacade for the
                        // cast to succeed. The mapping table is cleared, a transaction is begun
                        // and a new key is taken.
                        if (dataObject.Connection != null)
                        {
                            ((CPDADebugFacade)this.commonDebugFacade).Connection = dataObject.Connection;
                            newClientKey = 0;
                            actMonitoringSignals.Clear();
                            commonDebugFacade.BeginDebugTransaction();
                            isTransactionStarted = true;
                            newClientKey = commonDebugFacade.GetNewClientKey();
                            isNewClientKeyRequired = false;
                        }
                        else
                        {
                            // With command support but no connection yet, DataHelper opens the
                            // debug session and its resulting connection is handed to the debug
                            // facade.
                            if (dataObject.BeginDebugSession(dataObject.DSNMemdbVersion, this.ipAddress, dataObject.Uid, dataObject.Pwd, dataObject.IsIEDCommandSupported))
                            {
                                ((CPDADebugFacade)this.commonDebugFacade).Connection = dataObject.Connection;
                                newClientKey = 0;
                                actMonitoringSignals.Clear();
                                commonDebugFacade.BeginDebugTransaction();
                                isTransactionStarted = true;
                                newClientKey = this.commonDebugFacade.GetNewClientKey();
                                isNewClientKeyRequired = false;
                            }
                            else
                            {
                                // When the session fails, isNewClientKeyRequired stays true, so
                                // registration and the timer start below are skipped and false is
                                // returned.
                                Log.Write("Connection to IED Failed. Please check the IP Address.", SeverityLevel.warn, iedCaption);
                                new PCMToolMessage(langSupport.GetMessages("900915", cultureName), Category.warning);
                            }
                        }
                    }
                    else
                    {
                        // Without command support the debug facade opens its own session, and
                        // StopMonitoring later ends it with EndDebugSession.
                        if (commonDebugFacade.BeginDebugSession(dataObject.DSNMemdbVersion, this.ipAddress, dataObject.Uid, dataObject.Pwd, dataObject.IsIEDCommandSupported))
                        {
                            newClientKey = 0;
                            actMonitoringSignals.Clear();
                            commonDebugFacade.BeginDebugTransaction();
                            isTransactionStarted = true;
                            newClientKey = commonDebugFacade.GetNewClientKey();
                            isNewClientKeyRequired = false;
                        }
                        else
                        {
                            Log.Write("Connection to IED Failed. Please check the IP Address.", SeverityLevel.warn, iedCaption);
                            new PCMToolMessage(langSupport.GetMessages("900915", cultureName), Category.warning);
                        }
                    }
                }

                if (!isNewClientKeyRequired)
                {

                    // A transaction may already be open from the key step; otherwise one is
                    // started so that all table updates share one commit.
                    if (!isTransactionStarted)
                    {
                        commonDebugFacade.BeginDebugTransaction();
                        isTransactionStarted = true;
                    }

                    // Inactive signals are processed first so the keys just marked "I" are in
                    // inActiveSignalOIDHashTable when the active pass decides between
                    // re-activating and inserting.
                    if (inActiveSignals.Length != 0)
                    {
                        retValue = this.UpdateInactiveSignalsInDebugTable(inActiveSignals);
                    }

                    // Overwrites the inactive result, so only the active registration decides the
                    // return value.
                    retValue = this.UpdateActiveSignalsInDebugTable(activeSignals);
                    this.currentActiveSignals = activeSignals;
                    // The interval is measured from each Start, and the callback restarts the
                    // timer after each poll, so polls run about 6000 ms apart.
                    monitoringTimer.Interval = 6000;
                    monitoringTimer.Start();
                }
            }
            catch (Exception iex)
            {
                // After a rollback the flag is cleared so that finally does not also commit.
                if (isTransactionStarted)
                {
                    commonDebugFacade.RollBackDebugTransaction();
                    isTransactionStarted = false;
                }

                Log.Write(iex.Message + "in MonitorSignalValues(nso, inActiveSignals, activeSignals)", SeverityLevel.error, iedCaption);
                new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(iex.Message, Category.error);
            }
            finally
            {
                if (isTransactionStarted)
                {
                    // Commits the key and table updates when no rollback happened.
                    commonDebugFacade.CommitDebugTransaction();
                }

                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return (retValue);
        }

        /// <summary>
        /// Called from the timer path when the debug table returns no rows. It repeats the key
        /// acquisition of MonitorSignalValues, reusing an existing DataHelper, and re-registers all
        /// current active signals under the new key. Inactive signals are not re-sent. Errors are
        /// shown, not thrown.
        /// </summary>
        private bool UpdateNewClientKeyAndActiveSignalsInDebugTable(PCM.Tools.ACTInterfaces.IACTSignal[] activeACTSignals)
        {
            bool retValue = false;

            bool isTransactionStarted = false;

            try
            {
                if (isNewClientKeyRequired)
                {
                    // Created only when missing, because this runs on the timer thread after
                    // MonitorSignalValues normally built it.
                    if (dataObject == null)
                    {
                        dataObject = sharedMethods.InitializeDataHelper(nso);
                    }

                    if (dataObject.IsIEDCommandSupported)
                    {
                        isEndSessionNeeded = false;

                        if (dataObject.Connection != null)
                        {
                            ((CPDADebugFacade)this.commonDebugFacade).Connection = dataObject.Connection;
                            newClientKey = 0;
                            actMonitoringSignals.Clear();
                            commonDebugFacade.BeginDebugTransaction();
                            isTransactionStarted = true;
                            newClientKey = commonDebugFacade.GetNewClientKey();
                            isNewClientKeyRequired = false;
                        }
                        else
                        {
                            // Same three connection paths as in MonitorSignalValues; only the
                            // warning message id differs.
                            if (dataObject.BeginDebugSession(dataObject.DSNMemdbVersion, this.ipAddress, dataObject.Uid, dataObject.Pwd, dataObject.IsIEDCommandSupported))
                            {
                                ((CPDADebugFacade)this.commonDebugFacade).Connection = dataObject.Connection;
                                newClientKey = 0;
                                actMonitoringSignals.Clear();
                                commonDebugFacade.BeginDebugTransaction();
                                isTransactionStarted = true;
                                newClientKey = this.commonDebugFacade.GetNewClientKey();
                                isNewClientKeyRequired = false;
                            }
                            else
                            {
                                Log.Write("Connection to IED Failed. Please check the IP Address.", SeverityLevel.warn, iedCaption);
                                new PCMToolMessage(langSupport.GetMessages("900888", cultureName), Category.warning);
                            }
                        }
                    }
                    else
                    {
                        if (commonDebugFacade.BeginDebugSession(dataObject.DSNMemdbVersion, this.ipAddress, dataObject.Uid, dataObject.Pwd, dataObject.IsIEDCommandSupported))
                        {
                            newClientKey = 0;
                            actMonitoringSignals.Clear();
                            commonDebugFacade.BeginDebugTransaction();
                            isTransactionStarted = true;
                            newClientKey = commonDebugFacade.GetNewClientKey();
                            isNewClientKeyRequired = false;
                        }
                        else
                        {
                            Log.Write("Connection to IED Failed. Please check the IP Address.", SeverityLevel.warn, iedCaption);
                            new PCMToolMessage(langSupport.GetMessages("900888", cultureName), Category.warning);
                        }
                    }
                }

                // Registration runs only once a key is held. A failed session leaves the key flag
                // set, so the caller's reread uses the old key.
                if (!isNewClientKeyRequired)
                {

                    if (!isTransactionStarted)
                    {
                        commonDebugFacade.BeginDebugTransaction();
                        isTransactionStarted = true;
                    }
                    // The return value is that of UpdateActiveSignalsInDebugTable for the
                    // re-registered signals.
                    retValue = this.UpdateActiveSignalsInDebugTable(activeACTSignals);
                }
            }
            catch (Exception iex)
            {
                // After a rollback the flag is cleared so that finally does not commit.
                if (isTransactionStarted)
                {
                    commonDebugFacade.RollBackDebugTransaction();
                    isTransactionStarted = false;
                }

                Log.Write(iex.Message + "in MonitorSignalValues(nso, inActiveSignals, activeSignals)", SeverityLevel.error, iedCaption);
                new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(iex.Message, Category.error);
            }
            finally
            {
                if (isTransactionStarted)
                {
                    commonDebugFacade.CommitDebugTransaction();
                }
            }
            return retValue;
        }

        /// <summary>
        /// This method will stop monitoring signals/channels
        /// </summary>
        /// <returns>True if success</returns>
        public bool StopMonitoring()
        {
            bool retv = true;
            bool isTransactionStarted = false;
            try
            {
                isEndSessionNeeded = true;
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    // Reset the current execution culture to Invariant Culture so that all
                    // culture dependent operations like string formatting are consistently
                    // done uniform regardless of the target execution machine culture.
                    ResetCulture();
                }

                // Built here when missing because the finally block reads
                // dataObject.IsIEDCommandSupported.
                if (dataObject == null)
                {
                    dataObject = sharedMethods.InitializeDataHelper(nso);
                }

                // Acts only while a client key is held. Without one, nothing is cleared and the
                // method returns true.
                if (!isNewClientKeyRequired)
                {
                    // Clears the mappings and the active set and sets the key flag, so the next
                    // MonitorSignalValues call obtains a fresh key and registers everything again.
                    actMonitoringSignals.Clear();
                    monitoringTimer.Stop();
                    currentActiveSignals = null;
                    isNewClientKeyRequired = true;

                    if (nso != null)
                    {
                        // The interaction timestamp is updated with the fixed id "900861" passed
                        // through.
                        sharedMethods.UpdateIEDInteractionTimeStamp(nso, dataObject.IsIEDCommandSupported, dataObject.DefaultUid, "900861");
                    }

                    if (isTransactionStarted)
                    {
                        commonDebugFacade.RollBackDebugTransaction();
                        isTransactionStarted = false;
                    }
                    // BeginDebugTransaction reports success here. Only then are this key's rows
                    // removed through StopMonitoring, and the transaction is committed in finally.
                    if (commonDebugFacade.BeginDebugTransaction())
                    {
                        isTransactionStarted = true;
                        retv = false;
                        retv = commonDebugFacade.StopMonitoring(newClientKey);
                        Log.Write(@"ObjAttrMonitor Table is cleared successfully for " + newClientKey, SeverityLevel.error);
                    }
                    else
                    {
                        Log.Write("Unable to delete signals from debug table", SeverityLevel.error);
                    }
                }
            }
            catch (AccessViolationException ave)
            {
                // An AccessViolationException produces a message only if a transaction was
                // started. The method then returns the current retv.
                if (isTransactionStarted)
                {
                    commonDebugFacade.RollBackDebugTransaction();
                    isTransactionStarted = false;
                    new PCMToolMessage(ave.Message, Category.error);
                }
            }
            catch (HandshakeFailureException HExp)
            {
                if (isTransactionStarted)
                {
                    commonDebugFacade.RollBackDebugTransaction();
                    isTransactionStarted = false;
                }

                Log.Write(HExp.Message, SeverityLevel.info, nso.Caption);
                new PCMToolMessage(HExp.Message, Category.error, "", nso.Caption);
            }
            catch (Exception valx)
            {
                // Other exceptions are shown only when a transaction was open. Those raised before
                // it leave no message and the method returns retv.
                if (isTransactionStarted)
                {
                    commonDebugFacade.RollBackDebugTransaction();
                    isTransactionStarted = false;
                    //calling this method to show user popup message
                    new PCMToolMessage(valx.Message, Category.information);
                }
            }
            finally
            {
                if (isTransactionStarted)
                {
                    commonDebugFacade.CommitDebugTransaction();
                }

                // IEDs with command support never get EndDebugSession here. For the others, the
                // debug session opened by MonitorSignalValues is ended.
                if (dataObject.IsIEDCommandSupported)
                {
                    isEndSessionNeeded = false;
                }

                if (isEndSessionNeeded)
                {
                    commonDebugFacade.EndDebugSession();
                    Log.Write("EndSession() executed in ReadGraphincalData method of Instance data", SeverityLevel.info);
                }

                if (this.setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = this.setCulture;
                }
            }
            return (retv);
        }

        public void OnConnPackEvent(object sender, DRAVEVIO.PCM.Tools.ACTInterfaces.ConnPackEventArgs e)
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// For each active signal it first tries to re-activate a stored mapping with action "R". A
        /// zero result or a missing mapping makes it resolve the OIDs again and insert a monitoring
        /// row. retv is reset for every signal, so the return value shows only whether the last
        /// signal went through a successful StartMonitoring. Errors are logged, not thrown.
        /// </summary>
        private bool UpdateActiveSignalsInDebugTable(PCM.Tools.ACTInterfaces.IACTSignal[] activeACTSignals)
        {
            Log.Write(@"UpdateActiveSignalsInDebugTable", SeverityLevel.info); 
            bool retv = false;
            int result = 0;
            string[] funoIds;
            string appID = string.Empty;
            string channelFuncOID = string.Empty;
            string funcOID = string.Empty;
            string attrOID = string.Empty;
            string instanceno = string.Empty;
            string[] Id = new string[0];
            string instKey = string.Empty;
            FunctionBlock myFB = null;
            HardwareModule myHW = null;
            string iedInstanceno = string.Empty;
            string defaultSignalValue = string.Empty;
            try
            {
                foreach (PCM.Tools.ACTInterfaces.IACTSignal signal in activeACTSignals)
                {
                    defaultSignalValue = string.Empty;
                    retv = false;
                    result = 0;
                    instKey = string.Empty;
                    // GUID text has a fixed length of 36 characters, so the block GUID, the
                    // instance number and the signal GUID cannot run into each other. For example,
                    // the block GUID followed by "2" and then the signal GUID gives a unique key.
                    string actMonKey = signal.ParentBlock.TypeID.ToString() + signal.ParentBlock.InstanceNumber.ToString() + signal.TypeID.ToString();

                    if (actMonitoringSignals.ContainsKey(actMonKey))
                    {
                        attrOID = string.Empty;
                        funcOID = string.Empty;
                        Id = new string[0];
                        instKey = actMonitoringSignals[actMonKey].ToString();
                        Id = instKey.Split('~');

                        // Stored short addresses containing "-1,-1,-1" are left out of debug-table
                        // updates.
                        if (instKey.Contains("-1,-1,-1"))
                        {
                            continue;
                        }

                        funcOID = Id[0];
                        attrOID = Id[1];
                        // Any non-zero result means the existing row was re-activated, and the OID
                        // resolution below is skipped.
                        result = this.commonDebugFacade.UpdateActionsInDebugTable(this.newClientKey, funcOID, attrOID, this.userTag, "R");
                    }

                    if (result == 0)
                    {
                        myFB = null;
                        myHW = null;
                        funoIds = new string[0];
                        attrOID = string.Empty;
                        funcOID = string.Empty;
                        appID = string.Empty;

                        // Hardware channel: the AppID comes from the creation rules and the
                        // channel OIDs from the module type. funcOID is
                        // AppID.channelFuncOID.instance, for example "A1.C.3".
                        if (signal.ParentBlock.IsHWModule)
                        {
                            myHW = (HardwareModule)this.dataObject.LookUpHardwareBlockTypeFromTypeData(signal.ParentBlock.TypeName);
                            appID = GetAppID(signal.ParentBlock.CycleTime, signal.ParentBlock.InstanceNumber, signal.ParentBlock.TypeID, dataObject);
                            GetChannelOIDs(signal.TypeID, myHW, out channelFuncOID, out attrOID);
                            funcOID = appID + "." + channelFuncOID + "." + signal.ParentBlock.InstanceNumber.ToString();

                            // An attribute ending in "Source" is monitored through its "Value"
                            // counterpart. For example, "X.Source" becomes "X.Value".
                            if (attrOID.EndsWith("Source"))
                            {
                                attrOID = attrOID.Replace("Source","Value");
                            }
                        }
                        else
                        {
                            // Signals carrying an SCL primitive data attribute take their OIDs
                            // from its short address instead of from the type data.
                            PCM.Tools.ACTInterfaces.IACTSignal_v3 actSignalVersion3 = signal as PCM.Tools.ACTInterfaces.IACTSignal_v3;
                            if (actSignalVersion3 != null && actSignalVersion3.PrimitiveDaType != null)
                            {
                                GetGOOSESignalOid(actSignalVersion3, out funcOID, out attrOID);
                            }
                            else
                            {
                                FunctionBlock lSignalFunctionBlock = null;
                                instanceno = string.Empty;
                                lSignalFunctionBlock = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(signal.ParentBlock.TypeName);
                                // If the block type is not found, both OIDs stay empty and the
                                // signal falls to the else branch below.
                                if (lSignalFunctionBlock != null)
                                {
                                    appID = GetAppID(signal.ParentBlock.CycleTime, signal.ParentBlock.InstanceNumber, signal.ParentBlock.TypeID, dataObject);

                                    // attrOID briefly holds the block's first function OID to
                                    // build funcOID, for example AppID "A", OID "F" and mapped
                                    // instance 4 give "A.F.4". It is then overwritten with the
                                    // signal's source OID.
                                    funoIds = dataObject.LookUpFunOIds(signal.ParentBlock.TypeName);
                                    attrOID = funoIds[0];

                                    if (dataObject.GetIEDInstanceNumber.Contains(appID + "." + signal.ParentBlock.TypeName + "." + signal.ParentBlock.InstanceNumber.ToString()))
                                        iedInstanceno = (dataObject.GetIEDInstanceNumber[appID + "." + signal.ParentBlock.TypeName + "." + signal.ParentBlock.InstanceNumber.ToString()]).ToString();
                                    else
                                        iedInstanceno = signal.ParentBlock.InstanceNumber.ToString();

                                    funcOID = appID + "." + attrOID + "." + iedInstanceno;
                                    
                                    // FXDSIGN is matched case-insensitively. Its overload also
                                    // returns the signal's default value, which is stored further
                                    // down.
                                    if(!signal.ParentBlock.TypeName.Equals("FXDSIGN",StringComparison.InvariantCultureIgnoreCase))
                                        attrOID = GetSignalSourceOID(signal.TypeID, lSignalFunctionBlock);
                                    else
                                        attrOID = GetSignalSourceOID(signal.TypeID, lSignalFunctionBlock,out defaultSignalValue);
                                    
                                    if (attrOID.EndsWith("Source"))
                                    {
                                        attrOID = attrOID.Replace("Source", "Value");
                                    }
                                }
                            }
                        }

                        // Both OIDs must be non-empty; instKey joins them as "funcOID~attrOID".
                        if (!string.IsNullOrEmpty(funcOID) && !string.IsNullOrEmpty(attrOID))
                        {
                            instKey = funcOID + "~" + attrOID;

                            // A key that was already started is re-activated with "R" if it had
                            // been marked inactive. When that update returns 0 it falls through to
                            // a fresh StartMonitoring. A started key that is not inactive is only
                            // recorded for this signal.
                            if (signalOIDHashTable.ContainsKey(instKey))
                            {
                                if (inActiveSignalOIDHashTable.ContainsKey(instKey))
                                {
                                    result = commonDebugFacade.UpdateActionsInDebugTable(this.newClientKey, funcOID, attrOID, this.userTag, "R");

                                    if (result > 0)
                                    {
                                        if (!actMonitoringSignals.ContainsKey(actMonKey))
                                        {
                                            actMonitoringSignals.Add(actMonKey, instKey);
                                        }
                                        continue;
                                    }
                                }
                                else
                                {
                                    if (!actMonitoringSignals.ContainsKey(actMonKey))
                                    {
                                        actMonitoringSignals.Add(actMonKey, instKey);
                                    }
                                    continue;
                                }
                            }

                            // The first default stored for a key is kept; later signals with the
                            // same key do not replace it.
                            if (signal.ParentBlock.TypeName.Equals("FXDSIGN", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (!FXDSIGNFunctionSignalsAndDefaultValueDict.ContainsKey(instKey))
                                {
                                    FXDSIGNFunctionSignalsAndDefaultValueDict.Add(instKey, defaultSignalValue);
                                }
                            }
                            try
                            {
                                // A failure here is logged and the signal is skipped without a
                                // mapping, so later polls do not report it.
                                retv = this.commonDebugFacade.StartMonitoring(this.newClientKey, funcOID, attrOID, userTag);
                                Log.Write(funcOID + "." + attrOID + " successfully inserted", SeverityLevel.info);
                            }
                            catch (Exception nex)
                            {
                                Log.Write("Exception occurred in CP.InstanceData --> UpdateActiveSignalsInDebugTable at _commonDebugFacade.StartMonitoring try catch block: " + nex.Message, SeverityLevel.error);
                                Log.Write("Stack trace: " + nex.StackTrace, SeverityLevel.error);
                                continue;
                            }
                            if (!actMonitoringSignals.ContainsKey(actMonKey))
                            {
                                actMonitoringSignals.Add(actMonKey, instKey);
                            }


                            // Recorded only after a successful StartMonitoring, so the next call
                            // re-activates the key instead of inserting it again.
                            if (!signalOIDHashTable.ContainsKey(instKey))
                            {
                                signalOIDHashTable.Add(instKey, true);//dummy value
                            }
                        }
                        else
                        {
                            // When the OIDs could not be resolved, a signal with an SCL attribute
                            // is mapped to its short address so that polls can look it up in
                            // nonMappedDAsDict.
                            PCM.Tools.ACTInterfaces.IACTSignal_v3 actSignalVersion3 = signal as PCM.Tools.ACTInterfaces.IACTSignal_v3;
                            if (actSignalVersion3 != null && actSignalVersion3.PrimitiveDaType != null)
                            {
                                if (!actMonitoringSignals.ContainsKey(actMonKey))
                                {
                                    actMonitoringSignals.Add(actMonKey, ((PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLDAType)actSignalVersion3.PrimitiveDaType).ShortAddress);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception vex)
            {
                // An exception here ends the loop, and the remaining signals are not registered.
                Log.Write("Exception occurred in CP.InstanceData --> UpdateActiveSignalsInDebugTable main try catch block: " + vex.Message, SeverityLevel.error);
                Log.Write("Stack trace: " + vex.StackTrace, SeverityLevel.error);
            }
            return (retv);
        }

        /// <summary>
        /// Takes the last "/"-separated segment of the SCL short address. Parts 0 to 2 form oid,
        /// and parts 3 to 5 form attrOid, with part 5 cut at its first comma. For example,
        /// ".../a.b.c.d.e.f,g" gives "a.b.c" and "d.e.f". An empty address, a segment equal to
        /// "-1,-1,-1" or fewer than six parts leave both outputs empty.
        /// </summary>
        private void GetGOOSESignalOid(PCM.Tools.ACTInterfaces.IACTSignal_v3 actSignal, out string oid, out string attrOid)
        {
            oid = string.Empty;
            attrOid = string.Empty;
            try
            {
                PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLPrimitiveDAType primitiveDA = actSignal.PrimitiveDaType;
                string sAddr = ((PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLDAType)primitiveDA).ShortAddress;
                if (!string.IsNullOrEmpty(sAddr))
                {
                    string sAddrLastPortion = sAddr.Split('/')[(sAddr.Split('/').Length - 1)].ToString();
                    if (!sAddrLastPortion.Equals("-1,-1,-1"))
                    {
                        string[] sAddrResult = sAddrLastPortion.Split('.');

                        if (sAddrResult.Length >= 6)
                        {
                            oid = sAddrResult[0] + "." + sAddrResult[1] + "." + sAddrResult[2];
                            attrOid = sAddrResult[3] + "." + sAddrResult[4] + "." + sAddrResult[5].Split(',')[0];
                        }
                        else
                        {
                            Log.Write("sAddr value format is not DRAVEVIO standard format: " + sAddr, SeverityLevel.warn);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// For each inactive signal with a stored mapping, it sends action "I" for its
        /// "funcOID~attrOID" and remembers the key as inactive. The update result is not checked,
        /// and signals without a mapping are only logged. retv is reset for each signal, so it
        /// reports only the last one. IedOfflineException is shown and rethrown; other exceptions
        /// are logged and end the loop.
        /// </summary>
        private bool UpdateInactiveSignalsInDebugTable(PCM.Tools.ACTInterfaces.IACTSignal[] inActiveACTSignals)
        {
            bool retv = false;
            string funcOID = string.Empty;
            string attrOID = string.Empty;
            string[] Id = new string[0];
            try
            {
                foreach (PCM.Tools.ACTInterfaces.IACTSignal signal in inActiveACTSignals)
                {
                    retv = false;
                    string actMonKey = signal.ParentBlock.TypeID.ToString() + signal.ParentBlock.InstanceNumber.ToString() + signal.TypeID.ToString();

                    if (actMonitoringSignals.ContainsKey(actMonKey))
                    {
                        funcOID = string.Empty;
                        attrOID = string.Empty;
                        Id = new string[0];
                        string instKey = actMonitoringSignals[actMonKey].ToString();

                        // Short-address mappings containing "-1,-1,-1" are never sent to the debug
                        // table.
                        if(instKey.Contains("-1,-1,-1"))
                        {
                            continue;
                        }
                        Id = instKey.Split('~');
                        funcOID = Id[0];
                        attrOID = Id[1];
                        this.commonDebugFacade.UpdateActionsInDebugTable(this.newClientKey, funcOID, attrOID, this.userTag, "I");
                        retv = true;

                        if (!inActiveSignalOIDHashTable.ContainsKey(funcOID + "~" + attrOID))
                        {
                            inActiveSignalOIDHashTable.Add(funcOID + "~" + attrOID, true);
                        }
                    }
                    else
                    {
                        Log.Write("Signal (" + signal.TypeID.ToString() + @") was never as an active signal, but currently act as an Inactive Signal, Signal Status Error", SeverityLevel.error);
                    }
                }
            }
            catch (IedOfflineException ex)
            {
                Log.Write(ex.Message, SeverityLevel.info);
                new PCMToolMessage(ex.Message, Category.error);
                throw;
            }
            catch (Exception nex)
            {
                Log.Write("Exception occurred in CP.InstanceData --> UpdateInactiveSignalsInDebugTable: " + nex.Message, SeverityLevel.error);
                Log.Write("Stack trace: " + nex.StackTrace, SeverityLevel.error);
            }
            return retv;
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread. The timer is stopped on entry so the next
        /// tick is counted from the end of this poll. Values for currentActiveSignals are read and
        /// SignalValueChangeEvent is raised. Any exception leaves the timer stopped until
        /// MonitorSignalValues starts it again.
        /// </summary>
        private void GetMonitoredValuesFromIED(object sender, ElapsedEventArgs e)
        {
            monitoringTimer.Stop();
            isSignalValueReadInProgress = true;
            Log.Write("ACT:  GetMonitoredValuesFromIED(): Thread Id: " + Thread.CurrentThread.ManagedThreadId.ToString(), SeverityLevel.info);
            Log.Write("ACT:GetMonitoredValuesFromIED:GetMonitoredValues", SeverityLevel.info);

            Log.Write("ACT:GetMonitoredValuesFromIED:Begin GetMonitoredValues: " + isSignalValueReadInProgress.ToString(), SeverityLevel.info);
            bool result = false;
            PCM.Tools.ACTInterfaces.SignalValuesChangedEventArgs signalValuesArgs = null;
            ArrayList monitoredSignals = new ArrayList();

            try
            {
                if (currentActiveSignals != null)
                {
                    result = this.GetCurrentActiveSignalValues(out monitoredSignals);
                    isSignalValueReadInProgress = false;
                    Log.Write("ACT:GetMonitoredValuesFromIED:End GetMonitoredValues: " + isSignalValueReadInProgress.ToString(), SeverityLevel.info);
                    
                    // The event is raised only when there are subscribers and the read reported
                    // true, and an information message is shown with every raise.
                    if (SignalValueChangeEvent != null && result)
                    {
                        signalValuesArgs = new PCM.Tools.ACTInterfaces.SignalValuesChangedEventArgs(monitoredSignals);
                        new PCMToolMessage(langSupport.GetMessages("100048", cultureName), Category.information);
                        SignalValueChangeEvent(this, signalValuesArgs);
                    }
                    else
                    {
                        Log.Write("Result=" + result.ToString() + ":", SeverityLevel.warn, iedCaption);
                    }
                }
                else
                {
                    Log.Write("Active Signals count equals to 0", SeverityLevel.warn, iedCaption);
                }


                // The timer is restarted only after a poll without an exception.
                if (!isBailOut)
                {
                    monitoringTimer.Start();
                }
            }

            catch (IedOfflineException ex)
            {
                // An offline IED is shown to the user and polling stops.
                isExceptionOccuredInSigValueread = true;
                new PCMToolMessage(ex.Message, Category.error);
                Log.Write("ACT:  GetMonitoredValuesFromIED(): Exception occured", SeverityLevel.error);
                Log.Write(ex.Message, SeverityLevel.error);
                Log.Write("Stack trace: " + ex.StackTrace, SeverityLevel.error);
                Log.Write("ACT:  GetMonitoredValuesFromIED(): Monitoring timer stopped", SeverityLevel.error);
                monitoringTimer.Stop();
            }
            catch (Exception ex)
            {
                // Other failures are only logged, and polling stops.
                isExceptionOccuredInSigValueread = true;
                Log.Write("ACT:  GetMonitoredValuesFromIED(): Exception occured", SeverityLevel.error);
                Log.Write(ex.Message, SeverityLevel.error);
                Log.Write("Stack trace: " + ex.StackTrace, SeverityLevel.error);
                Log.Write("ACT:  GetMonitoredValuesFromIED(): Monitoring timer stopped", SeverityLevel.error);
                monitoringTimer.Stop();
            }
            finally
            {
                isSignalValueReadInProgress = false;
                Log.Write("ACT:GetMonitoredValuesFromIED:End GetMonitoredValues: " + isSignalValueReadInProgress.ToString(), SeverityLevel.info);
            }
        }

        /// <summary>
        /// Reads this key's rows from the debug table inside a transaction that is always rolled
        /// back. An empty table means the key's rows are gone: FXDSIGN defaults are cleared, a new
        /// key is taken, the active signals are re-registered and the table is read again. Each
        /// signal's stored key is then matched to a row by its "Key" column. result is reset for
        /// each signal, so it reflects only the last signal.
        /// </summary>
        private bool GetCurrentActiveSignalValues(out ArrayList monitoredSignals)
        {
            monitoredSignals = new ArrayList();
            bool result = false;

            try
            {
                DataTable resTable;
                try
                {
                    this.commonDebugFacade.BeginDebugTransaction();
                    resTable = commonDebugFacade.GetCurrentSignalValues(this.newClientKey);
                    commonDebugFacade.RollBackDebugTransaction();
                }
                catch (IedOfflineException ioex)
                {
                    throw ioex;
                }
                catch (IEDDeadException)
                {
                    // IEDDeadException is turned into a plain Exception with a localized message,
                    // which the timer callback logs.
                    throw new Exception(this.langSupport.GetMessages("900888", this.cultureName));
                }
                catch (Exception iexp)
                {
                    throw iexp;
                }

                if (resTable != null)
                {
                    // A table with zero rows triggers the rebuild below; a null table skips the
                    // rebuild and logs "No signals".
                    if (resTable.Rows.Count <= 0)
                    {
                        try
                        {
                            this.FXDSIGNFunctionSignalsAndDefaultValueDict.Clear();
                            this.isNewClientKeyRequired = true;
                            // The return value is not checked. If no new key was obtained, the
                            // reread below uses the previous key.
                            UpdateNewClientKeyAndActiveSignalsInDebugTable(currentActiveSignals);

                            this.commonDebugFacade.BeginDebugTransaction();
                            resTable = commonDebugFacade.GetCurrentSignalValues(this.newClientKey);
                            commonDebugFacade.RollBackDebugTransaction();

                        }
                        catch (IedOfflineException ioex)
                        {
                            throw ioex;
                        }
                        catch (IEDDeadException)
                        {
                            throw new Exception(this.langSupport.GetMessages("900888", cultureName));
                        }
                        catch (Exception iexp)
                        {
                            throw iexp;
                        }

                    }
                }
                

                if (resTable != null)
                {
                    if (currentActiveSignals != null)
                    {
                        foreach (PCM.Tools.ACTInterfaces.IACTSignal signal in currentActiveSignals)
                        {
                            result = false;
                            string actMonkey = signal.ParentBlock.TypeID.ToString() + signal.ParentBlock.InstanceNumber.ToString() + signal.TypeID.ToString();

                            if (actMonitoringSignals.ContainsKey(actMonkey))
                            {
                                string key = actMonitoringSignals[actMonkey].ToString();
                                // Single quotes are doubled for the DataTable filter, so a key a'b
                                // becomes Key='a''b'.
                                DataRow[] resRow = resTable.Select("Key='" + key.Replace("'", "''") + "'");

                                if (resRow.Length > 0)
                                {
                                    // A Result of "0" means Data holds the value. It is parsed
                                    // with invariant rules, so "1.5" gives 1.5 whatever the thread
                                    // culture. A failed parse is logged, counted as handled, and
                                    // the signal is not added to the changed list.
                                    if (resRow[0]["Result"].ToString() == "0")
                                    {
                                        try
                                        {
                                            signal.SignalValue = double.Parse(resRow[0]["Data"].ToString(), NumberFormatInfo.InvariantInfo);
                                            Log.Write("Signal: " + signal.Name + " -> " + signal.ParentBlock.InstanceName + " Value: " + resRow[0]["Data"] ?? "", SeverityLevel.info);
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Write(ex.Message + " for Signal: " + signal.Name + "->" + signal.ParentBlock.InstanceName + " Value: " + resRow[0]["Data"] ?? "", SeverityLevel.error);
                                            result = true;
                                            continue;
                                        }
                                        monitoredSignals.Add(signal);
                                        result = true;
                                    }
                                    else if (this.FXDSIGNFunctionSignalsAndDefaultValueDict.ContainsKey(key))
                                    {
                                        try
                                        {
                                            signal.SignalValue = double.Parse(this.FXDSIGNFunctionSignalsAndDefaultValueDict[key].ToString(), NumberFormatInfo.InvariantInfo);
                                            Log.Write("Signal: " + signal.Name + " -> " + signal.ParentBlock.InstanceName + " Value: " + this.FXDSIGNFunctionSignalsAndDefaultValueDict[key].ToString() ?? "", SeverityLevel.info);
                                        }
                                        catch (Exception ex)
                                        {
                                            Log.Write(ex.Message + " for Signal: " + signal.Name + "->" + signal.ParentBlock.InstanceName + " Value: " + FXDSIGNFunctionSignalsAndDefaultValueDict[key].ToString() ?? "", SeverityLevel.error);
                                            result = true;
                                            continue;
                                        }
                                        monitoredSignals.Add(signal);
                                        result = true;
                                    }
                                }
                                else
                                {
                                    // With no row for the key, a fallback value from
                                    // nonMappedDAsDict is used. This parse uses the current thread
                                    // culture, unlike the invariant parses above.
                                    if (nonMappedDAsDict != null && nonMappedDAsDict.ContainsKey(key))
                                    {
                                        try
                                        {
                                            signal.SignalValue = double.Parse(nonMappedDAsDict[key]);
                                            monitoredSignals.Add(signal);
                                            result = true;
                                        }
                                        catch (FormatException ft)
                                        {
                                            result = true;
                                            Log.Write(ft.Message + " sAddr: " + key + ": DA Value:" + nonMappedDAsDict[key].ToString(), SeverityLevel.error);
                                        }
                                    }
                                    else
                                    {
                                        Log.Write("No Data available in Debug Table for attribute: " + key, SeverityLevel.error);
                                    }
                                }
                            }
                            else
                            {
                                // Signals without a mapping but with an SCL attribute are looked
                                // up in nonMappedDAsDict by their short address.
                                PCM.Tools.ACTInterfaces.IACTSignal_v3 actSignalVersion3 = signal as PCM.Tools.ACTInterfaces.IACTSignal_v3;
                                if (actSignalVersion3 != null && actSignalVersion3.PrimitiveDaType != null)
                                {
                                    if (nonMappedDAsDict != null && nonMappedDAsDict.ContainsKey(((PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLDAType)actSignalVersion3.PrimitiveDaType).ShortAddress))
                                    {
                                        try
                                        {
                                            signal.SignalValue = double.Parse(nonMappedDAsDict[((PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLDAType)actSignalVersion3.PrimitiveDaType).ShortAddress]);
                                            monitoredSignals.Add(signal);
                                            result = true;
                                        }
                                        catch (FormatException ft)
                                        {
                                            result = true;
                                            Log.Write(ft.Message + " sAddr: " + ((PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLDAType)actSignalVersion3.PrimitiveDaType).ShortAddress + ": DA Value:" + nonMappedDAsDict[((PCM.PCMInterfaces.SCLDataServerInterfaces.PCMSCLInterfaces.IPCMSCLDAType)actSignalVersion3.PrimitiveDaType).ShortAddress].ToString(), SeverityLevel.error);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached only when the table is null after the read and any rebuild.
                    Log.Write("No signals//channels value available for the Client Key " + newClientKey ?? "", SeverityLevel.error);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (result);
        }

        /// <summary>
        /// Appends the fixed file name ConnPackConfigV13.xml to the ConnPackConfig location from
        /// sharedMethods.
        /// </summary>
        private string GetConnpackConfigFileName(IPCMNavigatorStructureObject nso)
        {
            string Conpackconfigfilename = this.sharedMethods.GetLocation(nso, CPFileType.ConnPackConfig);

            Conpackconfigfilename += @"\ConnPackConfigV13.xml";
            return (Conpackconfigfilename);
        }

        /// <summary>
        /// Returns the "CPLocation" property with "\Temp" appended.
        /// </summary>
        private string GetTempFolderPath(IPCMNavigatorStructureObject nso)
        {
            string strtempfolder = nso.Dso.GetPropertyValue("CPLocation").ToString();
            strtempfolder += @"\Temp";
            return strtempfolder;

        }

        /// <summary>
        /// Uses "CPLocation" unless oldConnPackLocation is non-empty and the CPLocation directory
        /// does not exist. The result has the form
        /// &lt;location&gt;\&lt;IEDNameForConnPack&gt;_&lt;TerminalVersion&gt;_&lt;IEDRevision&gt;_ForcingCodes.xml.
        /// </summary>
        private string GetForcingSpaCodesFileName(IPCMNavigatorStructureObject nso)
        {
            string cpLocation;
            cpLocation = nso.Dso.GetPropertyValue("CPLocation").ToString();

            if (((ICPObjectType)nso.PCMObjectType).oldConnPackLocation != string.Empty && !Directory.Exists(cpLocation))
            {
                cpLocation = ((ICPObjectType)nso.PCMObjectType).oldConnPackLocation;
            }

            return cpLocation 
                                + @"\" + nso.Dso.GetPropertyValue("IEDNameForConnPack").ToString()
                                + "_" + nso.Dso.GetPropertyValue("TerminalVersion").ToString()
                                + "_" + nso.Dso.GetPropertyValue("IEDRevision").ToString()
                                + "_ForcingCodes.xml";
        }

        /// <summary>
        /// Only updates the shared cpEventArgs, which must already be assigned or this throws.
        /// </summary>
        private void SentStatus(int progress, string message)
        {
            this.cpEventArgs.ProgressPercentage = progress;
            this.cpEventArgs.StatusMessage = message;
        }

        /// <summary>
        /// Asks dataObject.LookUpAppId for the cycle time first. If that fails, a hardware module
        /// gets appID as LookUpAppId left it. A function block searches its creation rules for one
        /// whose CycleTimeMs equals cycleTime exactly and that lists the instance number, and
        /// returns that rule's APPID. If nothing matches, an empty string is returned.
        /// </summary>
        private string GetAPPID(double cycleTime, int instanceNo, Guid fnTypeGuid, bool isHwModule)
        {
            string appID = string.Empty;
            bool isfoundinApp = false;
            CreationRule myCreationRule = null;
            FunctionBlock myFB = null;
            if (dataObject.LookUpAppId(cycleTime, ref appID))
            {
                return appID;
            }
            else
            {
                if (isHwModule)
                {
                    return appID;
                }
                else
                {
                    myFB = (FunctionBlock)dataObject.LookUpFunctionBlockTypeFromTypeData(fnTypeGuid);

                    foreach (IFBCreationRule myRule in myFB.GetCreationRules())
                    {
                        if (myRule.CycleTimeMs == cycleTime)
                        {
                            foreach (PIDFnInstance myPIDInstance in myRule.GetPIDInstanceList())
                            {
                                if (myPIDInstance.InstanceNumber == instanceNo)
                                {
                                    myCreationRule = (CreationRule)myRule;
                                    appID = myCreationRule.APPID;
                                    isfoundinApp = true;
                                    break;
                                }
                            }
                        }
                        if (isfoundinApp)
                        {
                            break;
                        }
                    }
                    return appID;
                }
            }
        }
        /// <summary>
        /// Method to reset the culture to Invariant Culture.
        /// </summary>
        private void ResetCulture()
        {
            // Save the current execution culture
            setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);

            // Reset the current execution culture to Invariant Culture so that all
            // culture dependent operations like string formatting are consistently
            // done uniform regardless of the target execution machine culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty); // Set to Invariant Culture
        }

        /// <summary>
        /// Returns the SignalObjOid of the first signal descriptor whose TypeObjectId equals the
        /// GUID, or an empty string when none matches.
        /// </summary>
        private string GetSignalSourceOID(Guid signalGuid, FunctionBlock cpFunctionBlock)
        {
            string result = string.Empty;
            foreach (ISignalType iSig in cpFunctionBlock.SignalTypeDescriptors)
            {
                Signal mySig = (Signal)iSig;
                if (mySig.TypeObjectId.Equals(signalGuid))
                {
                    result = mySig.SignalObjOid;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same search as the two-argument overload; it also returns the matching signal's
        /// DefaultValue, or an empty string when none matches.
        /// </summary>
        private string GetSignalSourceOID(Guid signalGuid, FunctionBlock cpFunctionBlock,out string signalDefaultValue)
        {
            string result = string.Empty;
            signalDefaultValue = string.Empty;
            foreach (ISignalType iSig in cpFunctionBlock.SignalTypeDescriptors)
            {
                Signal mySig = (Signal)iSig;
                if (mySig.TypeObjectId.Equals(signalGuid))
                {
                    result = mySig.SignalObjOid;
                    signalDefaultValue = mySig.DefaultValue;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the first channel descriptor whose TypeObjectId equals the GUID and returns its
        /// function and attribute OIDs. Both stay empty when nothing matches.
        /// </summary>
        private void GetChannelOIDs(Guid channelGuid, HardwareModule cpHardwareModule, out string funcOID, out string attrOID)
        {
            funcOID = string.Empty;
            attrOID = string.Empty;
            foreach (IChannelType IChannel in cpHardwareModule.ChannelTypeDescriptors)
            {
                Channel chlType = (Channel)IChannel;
                if (chlType.TypeObjectId.Equals(channelGuid))
                {
                    funcOID = chlType.AssociatedFuncOID;
                    attrOID = chlType.AttribOID;
                    break;
                }
            }
        }

        /// <summary>
        /// Tries the type as a hardware module first, then as a function block. The first creation
        /// rule with an equal CycleTimeMs that lists the instance number gives the APPID. For
        /// example, cycle 3.0 and instance 2 match a 3.0 rule listing instances 1 and 2. An empty
        /// string is returned when nothing matches, and exceptions are logged and rethrown.
        /// </summary>
        private string GetAppID(double cycleTime, int instanceNumber, Guid typeId, DataHelper dataHelperObject)
        {
            string appId = string.Empty;
            int _instanceCounter;
            CreationRule myCreationRule = null;
            HardwareModule myHW = null;
            FunctionBlock myFB = null;
            try
            {
                myHW = (HardwareModule)dataHelperObject.LookUpHardwareBlockTypeFromTypeData(typeId);

                if (myHW != null)
                {

                    foreach (IFBCreationRule myRule in myHW.GetCreationRules())
                    {

                        if (myRule.CycleTimeMs.Equals(cycleTime))
                        {


                            foreach (PIDFnInstance mypidInstance in myRule.GetPIDInstanceList())
                            {
                                _instanceCounter = mypidInstance.InstanceNumber;
                                if (_instanceCounter.Equals(instanceNumber))
                                {

                                    myCreationRule = (CreationRule)myRule;


                                    return myCreationRule.APPID;
                                }
                            }
                        }
                    }
                }
                else
                {
                    myFB = (FunctionBlock)dataHelperObject.LookUpFunctionBlockTypeFromTypeData(typeId);
                    if (myFB != null)
                    {

                        foreach (IFBCreationRule myRule in myFB.GetCreationRules())
                        {

                            if (myRule.CycleTimeMs.Equals(cycleTime))
                            {


                                foreach (PIDFnInstance mypidInstance in myRule.GetPIDInstanceList())
                                {
                                    _instanceCounter = mypidInstance.InstanceNumber;
                                    if (_instanceCounter.Equals(instanceNumber))
                                    {

                                        myCreationRule = (CreationRule)myRule;


                                        return myCreationRule.APPID;
                                    }
                                }
                            }
                        }
                    }
                }

                return appId;
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message, SeverityLevel.error);
                throw;
            }
        }

        /// <summary>
        /// Builds the DataHelper on first use from the navigator object captured by the constructor
        /// or by the last MonitorSignalValues call.
        /// </summary>
        public bool IsCompositeFunctionblockSupported
        {
            get
            {
                if (dataObject == null)
                {
                    dataObject = sharedMethods.InitializeDataHelper(nso);
                }

                return dataObject.IsCFBCapableIED;
            }
        }


        /// <summary>
        /// Builds the DataHelper on first use in the same way, and then reports the helper's
        /// IsEasyGooseSupported value.
        /// </summary>
        public bool IsEasyGOOOSESupported
        {

            get
            {
                if (dataObject == null)
                {
                    dataObject = sharedMethods.InitializeDataHelper(nso);
                }

                return dataObject.IsEasyGooseSupported;
            }


        }

        #endregion


        #region IPCMACTDispatcher_v3 Members


        public bool BeginForcingTransaction(IPCMNavigatorStructureObject nso)
        {
                return false;
        }

        public bool EndForcingTransaction(IPCMNavigatorStructureObject nso)
        {
            return false;
        }

        public bool ForceOff(IPCMNavigatorStructureObject nso, List<PCM.Tools.ACTInterfaces.IACTSignal> signals)
        {
            return false;
        }

        public bool ForceValue(IPCMNavigatorStructureObject nso, List<PCM.Tools.ACTInterfaces.IACTSignal> signals)
        {
            return false;
        }

        #region BBP VERSION 3.3 ACT_CP CHANGES
        

        #region BBP VERSION 3.3 CP Extented Connector EGH/ EGI
        public bool IsForcingSupported(IPCMNavigatorStructureObject nso)
        {
            return false;
        }


        #endregion
        #endregion

        #endregion
    }

    #endregion
}
