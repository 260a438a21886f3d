/*
 * Reads user activity (audit log) events from a networked IED over a database connection and turns
 * each returned row into a PCMAuditLogEventListEntry for the event viewer.
 * GetAllAuditLogEventsFromIED drives a run: it switches the thread to the invariant culture, loads
 * the data helper, runs CheckIEDVersion to open or reuse a session and compare interfaces and
 * version, then calls the list-returning GetAuditLogEventsViaODBC. That reader maps each row
 * through FillAuditLogEvents and FormatDateTime, using an event-number-to-string table read from
 * an XML mapping file. Caption, IP, culture, description file path, the data helper and two
 * session flags live in fields, so the helper methods rely on GetAllAuditLogEventsFromIED having
 * set them first. A cancel request from UserCancelledAuditLogEventReading stops the row loops
 * between rows, and results are reported through tool messages and the device online/offline
 * events.
 */
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Enums;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.CP.DataAccess;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Tools.PCMEVTAuditLogEventsInterface;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.UAL
{
    /// <summary>
    /// One instance keeps per-run state in its fields: caption, IP, description path and data
    /// helper are replaced on each run, while _cultureName is kept once set.
    /// </summary>
    public class UALDispatcher : IPCMAuditLogEventListDispatcher
    {
        /// <summary>
        /// Culture saved by ResetCulture before the thread switches to the invariant culture; the
        /// finally block of GetAllAuditLogEventsFromIED puts it back whenever it is non-null.
        /// </summary>
        CultureInfo _setCulture;
        private ICPEVTFacade _eventFacade;
        /// <summary>
        /// Resource lookup built on each run from the device's resource file; FillAuditLogEvents
        /// uses it to turn a mapping StringId into event text, so it must exist before any row is
        /// filled.
        /// </summary>
        NativeLangSupport _fileBasedSupport;
        /// <summary>
        /// Default lookup used for the numbered tool and exception messages, localized by
        /// _cultureName.
        /// </summary>
        NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Filled from the navigator object only while empty, so the first culture found is reused
        /// for later runs on this instance.
        /// </summary>
        string _cultureName = string.Empty;
        string _iedCaption = string.Empty;
        string _ipAddress = string.Empty;
        CommonHelper _sharedMethods = new CommonHelper();
        string _spaActivateParam = string.Empty;
        /// <summary>
        /// Path of the device description XML, set in GetAllAuditLogEventsFromIED; the event
        /// readers pass this field, not their own parameter, to GetUALEventMappingFile and
        /// FillAuditLogEvents.
        /// </summary>
        string _iedDescFile = string.Empty;
        /// <summary>
        /// Cast to CPDADebugFacade wherever a connection or actlog call is needed, so the factory
        /// must supply that concrete type or those casts throw InvalidCastException.
        /// </summary>
        ICPDebugFacade _cpDADebugFacade = null;
        /// <summary>
        /// Null until InitializeDataHelper runs; every IP check, credential and session call below
        /// dereferences it.
        /// </summary>
        DataHelper _dataHelperObject = null;
        IDataAccess _accessXMLData = null; //Used to read the IED description and mapping files
        /// <summary>
        /// Set by UserCancelledAuditLogEventReading, checked before each row in both reader loops,
        /// and cleared at the start of GetAllAuditLogEventsFromIED.
        /// </summary>
        bool _isUserCancelledAuditLogEventReading = false;
        /// <summary>
        /// Only the list-returning reader sets this, and only on its command-interface path;
        /// otherwise it keeps its value from an earlier call, false at first.
        /// </summary>
        bool _isDataBaseConnected = false;
        /// <summary>
        /// True means this class ends the session it used; CheckIEDVersion and the list reader
        /// reset it to true and clear it for command-interface devices, whose session stays open in
        /// the data helper.
        /// </summary>
        bool _isEndSessionNeeded = true;

        /// <summary>
        /// This event is raised in case the device goes offline while reading events..
        /// </summary>
        /// <returns>void</returns>
        public event DeviceOfflineHandler OnDeviceOffline;

        /// <summary>
        /// Raised after CheckIEDVersion succeeds and before any events are read.
        /// </summary>
        public event DeviceOnlineHandler OnDeviceOnline;

        /// <summary>
        /// This event is raised if new events are available and newer than a certain id.
        /// </summary>
        /// <param name="eventId">The id of the event</param>
        /// <returns>void</returns>
        public event NewEventsAvailableHandler OnNewEventsAvailable;

        /// <summary>
        /// Constructor
        /// </summary>
        public UALDispatcher()
        {
            //Load the facade factory 
            string[] subSystemClassNames = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            // The five strings from GetClassAndAssemblyDetails are passed by position, so that
            // call must return at least five entries.
            ICPSubsystemFacadeFactory cpSubSystemFacadeObject = new SubSystemFacade().SelectSubSystemFacadeFactory(subSystemClassNames[0], subSystemClassNames[1], subSystemClassNames[2], subSystemClassNames[3], subSystemClassNames[4]);
            _eventFacade = cpSubSystemFacadeObject.GetEVTFacade();
            _cpDADebugFacade = cpSubSystemFacadeObject.GetDebugFacade();
            // XML reader shared by GetUALEventMappingFile and GetIEDType; each opens it on a file
            // and closes it before returning.
            _accessXMLData = new DataAccessFactory().GetDataAccessObject(DataAccessEnum.DataAccessXML);
        }

        /// <summary>
        /// To get all the Audit log events from the IED
        /// </summary>
        /// <param name="nso"></param>
        /// <param name="auditLogEvents"></param>
        /// <param name="moreEventsAvailable">This flag decides if more audit log events are available to be read from the IED.</param>
        /// <returns>True, if events are available else false.</returns>
        public bool GetAllAuditLogEventsFromIED(IPCMNavigatorStructureObject nso, List<PCMAuditLogEventListEntry> auditLogEvents, out bool moreEventsAvailable)
        {
            //Initialization
            bool bSuccess = false;
            moreEventsAvailable = false;
            // Buffer for the reader's result, copied into the caller's list, so entries already in
            // auditLogEvents are kept.
            List<PCMAuditLogEventListEntry> readEvents = new List<PCMAuditLogEventListEntry>();
            // Cleared here so a cancel from an earlier run does not stop this one.
            _isUserCancelledAuditLogEventReading = false;
            try
            {
                // An empty name means the thread already uses the invariant culture, so nothing is
                // saved or switched.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                };
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                _iedCaption = nso.Caption;
                // Description file path, read later for the mapping file name and the IED type of
                // every entry.
                _iedDescFile = _sharedMethods.GetLocation(nso, CPFileType.PPITAppData); //add IED Desc file
                string resourceFile = _sharedMethods.GetResourceFile(nso);
                // The resource file's name without extension and its folder are passed separately
                // to the lookup.
                _fileBasedSupport = new NativeLangSupport(Path.GetFileNameWithoutExtension(resourceFile), Path.GetDirectoryName(resourceFile));
                //Track the start of the tool 
                new PCMToolMessage(_langSupport.GetMessages("900843", _cultureName), Category.Information, "", _iedCaption);
                // InitializeDataHelper always returns true, so this test never skips the read.
                if (InitializeDataHelper(nso))
                {
                    // CheckIEDVersion returns true only when a session is available and interfaces
                    // and version match; devices without the command interface never start a
                    // session there, so for them nothing is read and false is returned with no
                    // message.
                    if (CheckIEDVersion(nso))
                    {
                        if (OnDeviceOnline != null)
                        {
                            OnDeviceOnline();
                        }
                        // Devices without CSA support get a warning and false; the finally block
                        // still restores the culture.
                        if (_dataHelperObject.IsCSASupported)
                        {
                            // The list-returning overload never returns null and may return a
                            // partial list after a cancel or handshake failure.
                            readEvents = GetAuditLogEventsViaODBC(nso, _iedDescFile);   //Storing Event in Collection
                            if(readEvents != null && readEvents.Count > 0)
                            {
                                foreach(PCMAuditLogEventListEntry readEvent in readEvents)
                                {
                                    auditLogEvents.Add(readEvent);
                                }
                            }

                            // Four outcomes, all counted as success: events read, events read then
                            // cancelled, cancelled with none, and none found; they differ only in
                            // the message shown. The count includes any entries the caller put in
                            // the list before the call.
                            if (auditLogEvents != null && auditLogEvents.Count > 0 && !_isUserCancelledAuditLogEventReading)
                            {
                                new PCMToolMessage(_langSupport.GetMessages("900833", _cultureName), Category.Information, "", _iedCaption);
                                bSuccess = true;
                            }
                            else if (auditLogEvents != null && auditLogEvents.Count > 0 && _isUserCancelledAuditLogEventReading) //Toaster message when user cancels the events
                            {
                                new PCMToolMessage(_langSupport.GetMessages("900834", _cultureName), Category.Information, "", _iedCaption);
                                bSuccess = true;
                            }
                            else if (auditLogEvents != null && auditLogEvents.Count == 0 && _isUserCancelledAuditLogEventReading)
                            {
                                new PCMToolMessage(_langSupport.GetMessages("900898", _cultureName), Category.Information, "", _iedCaption);
                                bSuccess = true;
                            }
                            else
                            {
                                new PCMToolMessage(_langSupport.GetMessages("900842", _cultureName), Category.Information, "", _iedCaption);
                                bSuccess = true;
                            }
                            //Write IEDInteractionTimeStamp and TOOL:CA to INI file if events are read
                            if (bSuccess)
                            {
                                // Runs for each branch above, since every one of them sets
                                // bSuccess.
                                _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataHelperObject.IsIEDCommandSupported, _dataHelperObject.DefaultUid, "900879");
                            }
                        }
                        else
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900835", _cultureName), Category.Warning, "", _iedCaption);
                            return false;
                        }
                    }
                }
            }
            catch (IedOfflineException ex)
            {
                // An offline device is shown with the exception text and reported to listeners,
                // and false is returned instead of throwing.
                bSuccess = false;
                new PCMToolMessage(ex.Message, Category.ErrorWarning, "", nso.Caption);
                if (OnDeviceOffline != null)
                {
                    OnDeviceOffline();
                }
            }
            catch (HandshakeFailureException ex)
            {
                // A handshake failure is logged, reported to listeners as offline and shown, then
                // false is returned.
                bSuccess = false;
                Log.Write(ex.Message, SeverityLevel.Problem, nso.Caption);
                if (OnDeviceOffline != null)
                {
                    OnDeviceOffline();
                }
                new PCMToolMessage(ex.Message, Category.ErrorWarning);
            }
            catch (Exception)
            {
                // Any other exception reaches the caller after the finally block has restored the
                // culture.
                bSuccess = false;
                throw;
            }
            finally
            {
                if(_setCulture != null)
                {
                    // _setCulture is kept across calls, so this restores the culture saved on the
                    // most recent run that started with a non-invariant one.
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return bSuccess;
        }


        /// <summary>
        /// Function to set current and get current culture information
        /// </summary>
        /// <returns></returns>
        private void ResetCulture()
        {
            // Saves a new culture built from the current name, then new CultureInfo(string.Empty)
            // switches the thread to the invariant culture, so the Convert calls in
            // FillAuditLogEvents parse with invariant rules.
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        /// <summary>
        /// This function is used to a perform odbc call for old protection and control IED's.
        /// </summary>
        /// <param name="nso">Instance of PCM's Navigator object</param>
        /// <param name="auditLogEvents">List to store the event list</param>
        /// <param name="iedDescFile">Specific version of IED</param>
        /// <returns>Returns True if events avialable else false.</returns>
        private bool GetUnknownEvents(IPCMNavigatorStructureObject nso, List<PCMAuditLogEventListEntry> auditLogEvents, string iedDescFile)
        {
            // Wraps the out-parameter reader: with rows, a true result shows the success message
            // and updates the interaction time stamp, a false result shows a warning; zero rows
            // show no message.
            bool returnResult = false;
            bool odbcReadResult = false;
            auditLogEvents = new List<PCMAuditLogEventListEntry>();
            List<PCMAuditLogEventListEntry> uALEventListEntryCollection = new List<PCMAuditLogEventListEntry>();     //To get only UAL events, filter other events.
            _iedCaption = nso.Caption;
            odbcReadResult = GetAuditLogEventsViaODBC(nso, out uALEventListEntryCollection, iedDescFile);
            auditLogEvents = uALEventListEntryCollection.ToList();
            if(auditLogEvents.Count != 0) //Toaster is not displayed for zero events
            {
                if (odbcReadResult)
                {
                    new PCMToolMessage(_langSupport.GetMessages("900833", _cultureName), Category.Information, "", _iedCaption);
                    _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataHelperObject.IsIEDCommandSupported, _dataHelperObject.DefaultUid, "900879");
                }
                else
                {
                    new PCMToolMessage(_langSupport.GetMessages("900834", _cultureName), Category.Warning);
                }
            }
            // The result follows only the reader's flag, regardless of the row count.
            if (odbcReadResult) returnResult = true;
            return returnResult;
        }


        /// <summary>
        /// This function is used to a perform odbc call for old protection and control IED's.
        /// </summary>
        /// <param name="nso">Instance of PCM's Navigator object</param>
        /// <param name="eventList">Event object</param>
        /// <param name="iedDescFile">Specific version of IED</param>
        /// <returns>Returns true upon event fetching.</returns>
        private bool GetAuditLogEventsViaODBC(IPCMNavigatorStructureObject nso, out List<PCMAuditLogEventListEntry> eventList, string iedDescFile)
        {
            DataSet listOfevent = null;
            bool bSuccess = false;
            PCMAuditLogEventListEntry pcmAuditLogEventListEntry = null;
            // Older path: connects through OpenConenction, which reuses the authority connection
            // when one exists, and ends the debug session in finally whenever a connection is set.
            eventList = new List<PCMAuditLogEventListEntry>();
            try
            {
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                _iedCaption = nso.Caption;
                // Without an IP property nothing is read and the method still returns true with an
                // empty list.
                if (nso.Dso.HasProperty("IP"))
                {
                    _ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                    //Check if IP address is valid
                    if (_dataHelperObject.IsvalidIp(_ipAddress))
                    {
                        // False means no session could be opened: any connection present is ended
                        // and a warning shown, and execution still reaches bSuccess = true.
                        if (OpenConenction(nso, _ipAddress))
                        {
                            listOfevent = ((CPDADebugFacade)_cpDADebugFacade).GetAuditLogEvents();
                            // Select() with no filter returns every row, so this only checks that
                            // the first table is non-empty.
                            if (listOfevent.Tables != null && listOfevent.Tables[0].Select().Length > 0)
                            {
                                //Get the UAL event mapping file and store events from the file to dictionary
                                string filePathToUalEventMappingFile = Path.Combine(_sharedMethods.GetLocation(nso, CPFileType.CPXSP), GetUALEventMappingFile(_iedDescFile));
                                Dictionary<string, string> securityEventDic = new Dictionary<string, string>();
                                using (DataTable securityEventTable = _eventFacade.ReadEventFile(filePathToUalEventMappingFile, "UserActivityEventMapping", "SecurityEvent"))
                                {
                                    foreach (DataRow row in securityEventTable.Rows)
                                    {
                                        string eventNo = row["EventNumber"].ToString();
                                        string stringId = row["StringId"].ToString();
                                        // Keeps the first StringId for a repeated EventNumber
                                        // instead of throwing.
                                        if (!securityEventDic.ContainsKey(eventNo))
                                        {
                                            securityEventDic.Add(eventNo, stringId);
                                        }
                                    }
                                }
                                foreach (DataRow row in listOfevent.Tables[0].Rows)
                                {
                                    // A cancel stops between rows; rows already added stay in
                                    // eventList.
                                    if (_isUserCancelledAuditLogEventReading)
                                    {
                                        bSuccess = true;
                                        break;
                                    }
                                    FillAuditLogEvents(out pcmAuditLogEventListEntry, nso, row, securityEventDic, _iedDescFile); //Filling up the values required for UAL event list.
                                    eventList.Add(pcmAuditLogEventListEntry);
                                    bSuccess = true;
                                }
                            }
                        }
                        else
                        {
                            if(((CPDADebugFacade)_cpDADebugFacade).Connection != null)
                            {
                                _cpDADebugFacade.EndDebugSession();
                            }
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Warning, _iedCaption);
                            new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Warning, "", _iedCaption);
                        }
                    }
                }
                // Reached on every path without an exception, so false comes only from the catch
                // below.
                bSuccess = true;
            }
            catch (Exception ex)
            {
                Log.Write(ex + " in GetAuditLogEvents method", SeverityLevel.Measurement, _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.ErrorWarning, "", _iedCaption);
            }
            finally
            {
                // Ends the session whether it was newly begun or taken from the authority
                // connection.
                if (((CPDADebugFacade)_cpDADebugFacade).Connection != null)
                {
                    _cpDADebugFacade.EndDebugSession();
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// This function is used to a perform odbc call for old protection and control IED's.
        /// </summary>
        /// <param name="nso">Instance of PCM's Navigator object</param>
        /// <param name="iedDescFile">Specific version of IED</param>
        /// <returns>Returns list of event if events are available else return null.</returns>
        private List<PCMAuditLogEventListEntry> GetAuditLogEventsViaODBC(IPCMNavigatorStructureObject nso, string iedDescFile)
        {
            //Initializing required variables.
            DataSet listOfevent = null;
            PCMAuditLogEventListEntry pcmAuditLogEventListEntry = null;
            // Created once and never replaced, so the method never returns null; an early exit
            // gives an empty list.
            List<PCMAuditLogEventListEntry> eventList = new List<PCMAuditLogEventListEntry>();
            string filePathToUalEventMappingFile = string.Empty;
            Dictionary<string, string> securityEventDic = new Dictionary<string, string>();
            try
            {
                //Get info from navigator
                if(string.IsNullOrEmpty(_cultureName))
                {
                    //Get the current culture info
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                _iedCaption = nso.Caption;
                // Reset for each call; the command-interface branch below clears it.
                _isEndSessionNeeded = true; //to support session managenment
                if (nso.Dso.HasProperty("IP"))
                {
                    _ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                    //Check if IP address is valid
                    if (_dataHelperObject.IsvalidIp(_ipAddress))
                    {
                        //Session management to support IED command interface
                        if (_dataHelperObject.IsIEDCommandSupported)
                        {
                            // Command-interface devices keep the actlog session in the data
                            // helper, reusing its connection when one exists or beginning one
                            // there, and hand that connection to the debug facade.
                            _isEndSessionNeeded = false;
                            if (_dataHelperObject.ActLogDBConnection != null)
                            {
                                ((CPDADebugFacade)_cpDADebugFacade).ActLogDBConnection = _dataHelperObject.ActLogDBConnection;
                                _isDataBaseConnected = true;
                            }
                            else
                            {
                                _isDataBaseConnected = _dataHelperObject.BeginSessionForActlogDB(_dataHelperObject.DSNMemdbVersion, _ipAddress, _dataHelperObject.Uid,
                                    _dataHelperObject.Pwd, _dataHelperObject.IsIEDCommandSupported);
                                ((CPDADebugFacade)_cpDADebugFacade).ActLogDBConnection = _dataHelperObject.ActLogDBConnection;
                            }
                        }
                        // On the path without the command interface nothing above sets this flag,
                        // so the read depends on its value from an earlier call, false initially.
                        if (_isDataBaseConnected)
                        {
                            listOfevent = ((CPDADebugFacade)_cpDADebugFacade).GetAuditLogEvents();
                            if (listOfevent.Tables != null && listOfevent.Tables[0].Select().Length > 0)
                            {
                                filePathToUalEventMappingFile = Path.Combine(_sharedMethods.GetLocation(nso, CPFileType.CPXSP), GetUALEventMappingFile(_iedDescFile));
                                using (DataTable securityEventTable = _eventFacade.ReadEventFile(filePathToUalEventMappingFile, "UserActivityEventMapping", "SecurityEvent"))
                                {
                                    foreach (DataRow row in securityEventTable.Rows)
                                    {
                                        string eventNo = row["EventNumber"].ToString();
                                        string stringId = row["StringId"].ToString();
                                        // Unlike the other overload, Add throws on a repeated
                                        // EventNumber; that exception reaches the general catch,
                                        // which ends and clears sessions for command-interface
                                        // devices and rethrows.
                                        securityEventDic.Add(eventNo, stringId);
                                    }
                                }
                                foreach (DataRow row in listOfevent.Tables[0].Rows)
                                {
                                    // A cancel stops between rows; the rows already gathered are
                                    // returned.
                                    if (_isUserCancelledAuditLogEventReading)
                                    {
                                        break;
                                    }
                                    FillAuditLogEvents(out pcmAuditLogEventListEntry, nso, row, securityEventDic, _iedDescFile);
                                    eventList.Add(pcmAuditLogEventListEntry);
                                }
                            }
                            //to support session managenment
                            if (_isEndSessionNeeded)
                            {
                                ((CPDADebugFacade)_cpDADebugFacade).EndSessionForActlogDB();
                            }
                        }
                        else
                        {
                            // Not connected: a warning is logged and shown, OnDeviceOffline is
                            // raised, and the empty list is returned.
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Warning, _iedCaption);
                            new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Warning, "", _iedCaption);
                            if (OnDeviceOffline != null)
                            {
                                OnDeviceOffline();
                            }
                        }
                    }
                }
                return eventList;
            }
            catch (HandshakeFailureException ex)
            {
                // A handshake failure is reported as offline, sessions are ended and cleared for
                // command-interface devices, and the list built so far is returned.
                if (OnDeviceOffline != null)
                {
                    OnDeviceOffline();
                }
                Log.Write(ex.Message, SeverityLevel.Problem, nso.Caption);
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(ex.Message, Category.ErrorWarning);
            }
            catch (Exception ex)
            {
                // Other failures are logged, sessions cleared the same way, and rethrown to
                // GetAllAuditLogEventsFromIED.
                Log.Write(ex + " in GetAuditLogEvents method", SeverityLevel.Measurement, _iedCaption);
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                // Ends the actlog session only when this class owns it; command-interface sessions
                // stay open for reuse.
                if (((CPDADebugFacade)_cpDADebugFacade).ActLogDBConnection != null)
                {
                    if (_isEndSessionNeeded)
                    {
                        ((CPDADebugFacade)_cpDADebugFacade).EndSessionForActlogDB();
                    }
                }
            }
            // Reached only after the handshake catch.
            return eventList;
        }

        /// <summary>
        /// Read the event data from data base and store them in PCMAuditLogEventListEntry
        /// </summary>
        /// <param name="eventListEntry">Out reference of PCMAuditLogEventListEntry</param>
        /// <param name="nso">Instance of PCM's Navigator object</param>
        /// <param name="eventRow">Event data row from data set</param>
        /// <param name="securityEventDic">Security event dictionary initilized for UAL alone</param>
        /// <param name="iedDescFile">Specific version of IED</param>
        /// <returns></returns>
        private void FillAuditLogEvents(out PCMAuditLogEventListEntry eventListEntry, IPCMNavigatorStructureObject nso, DataRow eventRow, Dictionary<string, string> securityEventDic, string iedDescFile)
        {
            // Stays null if any column read or conversion below throws; the catch logs and shows
            // the message, and the caller adds the entry as it is.
            eventListEntry = null;
            try
            {
                string subStationName = string.Empty;
                string voltageLevel = string.Empty;
                string bayName = string.Empty;
                int eventFilter = 0;
                // SeqNr, EventId and Severity must hold integer text; Severity is cast directly to
                // the enum.
                int seqNr = Convert.ToInt32(eventRow["SeqNr"].ToString());
                int eventID = Convert.ToInt32(eventRow["EventId"].ToString());
                string userName = eventRow["UserName"].ToString();
                Severity severity = (Severity)Convert.ToInt32(eventRow["Severity"].ToString());
                string service = eventRow["Service"].ToString();
                string action = eventRow["Action"].ToString();
                // The first four characters of the Time text are dropped, the rest parsed with the
                // thread culture, written out as yy-MM-dd HH.mm;ss.fff and parsed back by
                // FormatDateTime.
                DateTime eventUTCTime = FormatDateTime(Convert.ToDateTime(eventRow["Time"].ToString().Substring(4)).ToString("yy-MM-dd HH.mm;ss.fff"));
                string eventState = eventRow["State"].ToString();
                string extraInfo = eventRow["ExtraInfo"].ToString();
                string propertyName = string.Empty;
                string eventText = string.Empty;
                // IDs missing from the mapping get empty event text.
                if (securityEventDic.ContainsKey(eventID.ToString()))
                {
                    propertyName = securityEventDic[eventID.ToString()];
                    eventText = _fileBasedSupport.GetResourceString(propertyName);
                }
                //Get details to be shown in Device fieldset
                DateTime writeEventTime = DateTime.Now;
                string networkAccess = string.Empty;
                // Callers reach this only inside their HasProperty("IP") check, so the property
                // exists here.
                string ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                //Add TechKey
                string techKey = string.Empty;
                if (nso.Dso.HasProperty("SCLTechnicalKey"))
                {
                    techKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                }
                //Add IEDType
                string iedType = GetIEDType(iedDescFile);
                IPCMNavigatorStructureObject privateParent = null;
                IPCMNavigatorStructureObject secondParent = null;
                IPCMNavigatorStructureObject thirdParent = null;
                // Walks up at most three levels expecting Bay, then VoltageLevel, then Substation;
                // the walk stops at the first level of another type, leaving the later names
                // empty, and a parent that is not a Bay leaves all three empty.
                privateParent = nso.GetParent();
                if (privateParent != null)
                {
                    if (privateParent.Dso.DataStructureObjectType == DataStructureObjectType.Bay)
                    {
                        //SubstationName:HB, Bay name:Bay, VoltageLevel:VL in navigator
                        bayName = privateParent.Caption; //Hb
                        secondParent = privateParent.GetParent();
                        if (secondParent != null)
                        {
                            if (secondParent.Dso.DataStructureObjectType == DataStructureObjectType.VoltageLevel)
                            {
                                voltageLevel = secondParent.Caption; //Vl
                                thirdParent = secondParent.GetParent(); //Substation 
                                if (thirdParent != null)
                                {
                                    if (thirdParent.Dso.DataStructureObjectType == DataStructureObjectType.Substation)
                                    {
                                        subStationName = thirdParent.Caption; //SB
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        subStationName = string.Empty;
                        voltageLevel = string.Empty;
                        bayName = string.Empty;
                    }
                }
                // eventFilter is 0 and networkAccess empty for every entry.
                eventListEntry = new PCMAuditLogEventListEntry(eventFilter, seqNr, eventUTCTime, severity, userName, eventID, eventText, 
                    extraInfo, techKey, iedType, ipAddress, writeEventTime, networkAccess, subStationName, voltageLevel, bayName);
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message, SeverityLevel.Measurement, _iedCaption);
                new PCMToolMessage(ex.Message, Category.ErrorWarning, "", _iedCaption);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Formats date time from the given string of Datetime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private DateTime FormatDateTime(string dateTime)
        {
            // Expects exactly the pattern built in FillAuditLogEvents: the space splits date from
            // time, the date splits on '-', the time on '.' and ';'. Time text 14.07;09.123 gives
            // 14, 07, 09 and 123 for hours, minutes, seconds and milliseconds. The two-digit year
            // is added to 2000, so results fall in years 2000 to 2099; a missing part throws
            // IndexOutOfRangeException.
            string yy, mm, dd;
            string hh, min, ss, ms;
            string[] splitDatetime = null;
            string[] timeValue = null;
            splitDatetime = dateTime.Split(' ');
            yy = splitDatetime[0].Split('-')[0];
            mm = splitDatetime[0].Split('-')[1];
            dd = splitDatetime[0].Split('-')[2];
            timeValue = splitDatetime[1].Split(new char[] { '.', ';' });
            hh = timeValue[0];
            min = timeValue[1];
            ss = timeValue[2];
            ms = timeValue[3];
            return new DateTime(2000 + Convert.ToInt32(yy), Convert.ToInt32(mm), Convert.ToInt32(dd), Convert.ToInt32(hh), Convert.ToInt32(min), Convert.ToInt32(ss), Convert.ToInt32(ms));
        }

        /// <summary>
        /// Open actlog database coonection
        /// </summary>
        /// <param name="nso">Instance of PCM's Navigator object</param>
        /// <param name="ipAddress">IP Address of the IED</param>
        /// <returns></returns>
        private bool OpenConenction(IPCMNavigatorStructureObject nso, string ipAddress) //Uses the authority connection when available
        {
            //Initializing variables
            bool result = false;

            //Get info from navigator
            _iedCaption = nso.Caption;
            //Checking for authority connection instance is null or not and assigning it to the create setting to reuse the authority connection and enable the ual readings.
            if (_dataHelperObject.CPDAAuthorityConnection != null)
            {
                ((CPDADebugFacade)_cpDADebugFacade).Connection = _dataHelperObject.CPDAAuthorityConnection.Connection;
                // The authority connection is reused as it is and counts as success with no
                // further check.
                result = true;
            }
            else
            {
                // Otherwise a new actlog session is begun with the data helper's DSN version and
                // credentials, and its result is returned.
                result = ((CPDADebugFacade)_cpDADebugFacade).BeginSessionForActlogDB(_dataHelperObject.DSNMemdbVersion, ipAddress, _dataHelperObject.Uid, _dataHelperObject.Pwd,
                _dataHelperObject.IsIEDCommandSupported);
            }
            return result;
        }

        /// <summary>
        /// This function returns the UAL event mapping file name such as SEvRIO600.xml, SEvRER650.xml etc
        /// </summary>
        /// <param name="filePath">File path to get the UAL event file</param>
        /// <returns>Returns UAL event file name</returns>
        public string GetUALEventMappingFile(string filePath)
        {
            //Initializing required varibale
            DataSet dataSet = new DataSet();
            try
            {
                // filePath is the device description XML; the mapping file name is the Path column
                // of the first row of its UALEventMappingFile table under //CSA, and callers join
                // it to the CPXSP folder. A missing table or row throws, and the exception is
                // rethrown after the connection is closed.
                _accessXMLData.OpenConnection(filePath);
                dataSet = _accessXMLData.ExecuteSelect("//CSA");
                return dataSet.Tables["UALEventMappingFile"].Rows[0]["Path"].ToString();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Closes the shared XML reader even on failure, so the next lookup can open
                // another file.
                _accessXMLData.CloseConnection();
                if (dataSet != null)
                {
                    dataSet.Dispose();
                    dataSet = null;
                }
            }
        }

        /// <summary>
        /// This function returns the type of the IED such as REx5xx_1.0, RBx5x_1.0 etc by reading the datahelper
        /// </summary>
        /// <param name="filePath">File path to get the IED Type</param>
        /// <returns>Returns IED Type</returns>
        public string GetIEDType(string filePath)
        {
            //Initializing reuwired variables
            DataSet dataSet = new DataSet();
            try
            {
                // Reads the Name column of the first DeviceType row under //IEDType; errors are
                // rethrown after the connection is closed.
                _accessXMLData.OpenConnection(filePath);
                dataSet = _accessXMLData.ExecuteSelect("//IEDType");
                string iedType = dataSet.Tables["DeviceType"].Rows[0]["Name"].ToString();
                _accessXMLData.CloseConnection();
                return iedType;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                _accessXMLData.CloseConnection();
                if (dataSet != null)
                {
                    dataSet.Dispose();
                    dataSet = null;
                }
            }
        }

        /// <summary>
        /// Checks if there Tech key mismatch
        /// </summary>
        /// <param name="nso">Instance of PCM's Navigator object</param>
        /// <returns></returns>
        private bool CheckIEDVersion(IPCMNavigatorStructureObject nso)
        {
            // Returns true only when a vardata session is available, the interfaces match and the
            // helper's version check passes; devices without the command interface never start a
            // session here, so they always yield false.
            bool result = false;
            bool sessionStarted = false;
            try
            {
                //Get info from navigator
                _ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                _iedCaption = nso.Caption;
                _isEndSessionNeeded = true; //to support session managenment
                //Check if IP address is valid
                if (_dataHelperObject.IsvalidIp(_ipAddress))
                {
                    //Session managenment to support IED command interface
                    if (_dataHelperObject.IsIEDCommandSupported)
                    {
                        // The command-interface session is left to the data helper, so finally
                        // does not end it.
                        _isEndSessionNeeded = false;
                        // Connection choice in order: the authority connection with no
                        // transaction, the data helper's existing vardata connection with a new
                        // transaction, or a new vardata session with a transaction.
                        if (_dataHelperObject.CPDAAuthorityConnection != null)
                        {
                            _eventFacade.Connection = _dataHelperObject.CPDAAuthorityConnection.Connection;
                            sessionStarted = true;
                        }
                        else
                        {
                            if (_dataHelperObject.VardataDBConnection != null)
                            {
                                _eventFacade.Connection = _dataHelperObject.VardataDBConnection;
                                _eventFacade.BeginTransaction();
                                sessionStarted = true;
                            }
                            else
                            {
                                // sessionStarted takes the helper's result, while the connection
                                // and transaction are set up either way.
                                sessionStarted = _dataHelperObject.BeginSessionForVardataDB(_dataHelperObject.DSNMemdbVersion, _ipAddress, _dataHelperObject.Uid,
                                _dataHelperObject.Pwd, _dataHelperObject.IsIEDCommandSupported, true);
                                _eventFacade.Connection = _dataHelperObject.VardataDBConnection;
                                _eventFacade.BeginTransaction();
                            }
                        }
                    }

                    if (sessionStarted)
                    {
                        //Check if IEDInterfaces match between XML file and IED
                        if (_sharedMethods.CheckIEDInterfaces(nso, _dataHelperObject))
                        {
                            if (_sharedMethods.CheckIEDVersion(nso, _eventFacade.Connection, _dataHelperObject, false))
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            // An interface mismatch becomes a general exception with the tech key
                            // message, handled by the last catch below.
                            throw new Exception(_langSupport.GetMessages("800587", _cultureName));  //Message used for tech key mismatch
                        }
                        // The checks only read, so the transaction is rolled back before the
                        // optional 630 step.
                        _eventFacade.RollBackTransaction();
                        //630 activate functionality
                        if (nso.Dso.GetPropertyValue("IEDFamily").ToString().Contains("630") && nso.Dso.GetPropertyValue("TerminalVersion").ToString() == "1.0")
                        {
                            // Only for an IEDFamily containing 630 with TerminalVersion exactly
                            // 1.0: if the SPA activate parameter reads 0 it is set to 1, committed
                            // and the session restarted; otherwise the read transaction is rolled
                            // back.
                            _spaActivateParam = "Conf.SPA.1.PARAM.0.Value";
                            _eventFacade.BeginTransaction();
                            int spaActivateValue = Convert.ToInt32(_eventFacade.ReadSPAActivateValue(_spaActivateParam));
                            if (spaActivateValue == 0)
                            {
                                _eventFacade.WriteSPAActivateValue(_spaActivateParam, 1);
                                _eventFacade.CommitTransaction();
                                _eventFacade.EndSession();
                                // Delay and attempt counts come from the description file's
                                // connection parameters; Thread.Sleep takes the delay in
                                // milliseconds.
                                int readbackDelay = Convert.ToInt32(_eventFacade.GetConnPackParamName(_iedDescFile, "PST.ReadBackDelay"));
                                int readbackAttempts = Convert.ToInt32(_eventFacade.GetConnPackParamName(_iedDescFile, "PST.ReadBackAttempts"));
                                int intCounter = 0;
                                //Start retry mechanism 
                                while (intCounter <= readbackAttempts)
                                {
                                    // The loop runs at most readbackAttempts + 1 times, so 3 gives
                                    // up to 4 tries, each after a sleep; busy, dead or offline
                                    // errors retry, any other exception leaves through the catches
                                    // below, and running out of tries exits silently.
                                    try
                                    {
                                        Thread.Sleep(readbackDelay);
                                        _eventFacade.BeginSession(_dataHelperObject.DSNMemdbVersion, _ipAddress, _dataHelperObject.Uid, _dataHelperObject.Pwd, _dataHelperObject.IsIEDCommandSupported);
                                        break;
                                    }
                                    catch (IEDBusyException)
                                    {
                                        continue;
                                    }
                                    catch (IEDDeadException)
                                    {
                                        continue;
                                    }
                                    catch (IedOfflineException)
                                    {
                                        continue;
                                    }
                                    finally
                                    {
                                        // Counts every try, including the successful one and those
                                        // that hit continue.
                                        ++intCounter;
                                    }
                                }
                            }
                            else
                            {
                                _eventFacade.RollBackTransaction();
                            }
                        }
                    }
                }
                else
                {
                    Log.Write("IED IP Address is not Valid", SeverityLevel.Measurement, _iedCaption);
                    throw new Exception(_langSupport.GetMessages("100016", _cultureName));
                }
            }
            catch (TechKeyMismatchException ex)
            {
                // A tech key mismatch is shown as information, rolled back and rethrown; sessions
                // are not cleared in this case.
                Log.Write(ex, SeverityLevel.Measurement, _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("900594", _cultureName), Category.Information, "", _iedCaption);
                _eventFacade.RollBackTransaction();
                throw;
            }
            catch (HandshakeFailureException ex)
            {
                // A handshake failure is rolled back, sessions are ended and cleared for
                // command-interface devices, and it is rethrown so GetAllAuditLogEventsFromIED
                // reports the device offline.
                Log.Write(ex.Message, SeverityLevel.Problem, nso.Caption);
                _eventFacade.RollBackTransaction();
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            //Handling IED version mismatch exception
            catch (IEDVersionMismatchException ex)
            {
                // A version mismatch shows its own message, then is rolled back, cleared and
                // rethrown like the other failures.
                Log.Write(ex, SeverityLevel.Measurement, _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("800584", _cultureName), Category.ErrorWarning, "", _iedCaption);
                _eventFacade.RollBackTransaction();
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            catch (Exception ex)
            {
                // Everything else, including the IP and interface errors thrown above, is logged,
                // rolled back and rethrown; GetAllAuditLogEventsFromIED rethrows it again.
                Log.Write(ex, SeverityLevel.Measurement, _iedCaption);
                _eventFacade.RollBackTransaction();
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _dataHelperObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                // Ends the event facade session only when this method does not leave it to the
                // data helper.
                if (_isEndSessionNeeded)
                {
                    _eventFacade.EndSession();
                }
            }
            return result;
        }

        /// <summary>
        /// Update data helper instance and assign it to local variable
        /// </summary>
        /// <param name="nso">Instance of PCM's Navigator object</param>
        public bool InitializeDataHelper(IPCMNavigatorStructureObject nso)
        {
            // Replaces the helper on every run; the method always reports true.
            _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);
            return true;
        }

        /// <summary>
        /// Gets called when the user wants to cancel
        /// </summary>
        /// <param name="nso">The navigator structure object that contains the device</param>
        public void UserCancelledAuditLogEventReading(IPCMNavigatorStructureObject nso)
        {
            // Only sets the flag; the read loops see it before their next row, and results already
            // gathered are still returned.
            _isUserCancelledAuditLogEventReading = true;
        }
    }
}
