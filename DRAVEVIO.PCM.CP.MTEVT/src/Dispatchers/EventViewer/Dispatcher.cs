/*
 * Serves event-list requests for one IED, reading system and process events either through SPA
 * jobs on the EVT facade or, when the data helper reports IED command support, through database
 * sessions on the debug facade. Most public methods switch the thread to the invariant culture,
 * set up the culture name and data helper when missing, route to a system, process or combined
 * reader, and restore the culture in finally. FillSystemEvents and FillProcessEvents turn response
 * text into entries. Fields kept between calls hold the session-ownership flag, the monitoring
 * client key and the last process key, and InitEventListHandling must run first for the SPA paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Data;
using System.Text;
using System.Globalization;
using System.Threading;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.CP.Utilities;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.PCMInterfaces.Tools.EVTCapabilityInterface;
using DRAVEVIO.PCM.Tools.PCMEVTAuditLogEventsInterface;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer
{
    /// <summary>
    /// Represents a dispatcher which is responsible for communicating with a PCM.
    /// </summary>
    public class Dispatcher : IPCMEventListDispatcher
    {
        #region " Variables "

        /// <summary>
        /// Culture that was on the thread when ResetCulture last ran. The finally block of each
        /// public method except StopEventListHandling puts it back whenever it is not null.
        /// </summary>
        private CultureInfo _setCulture;
        /// <summary>
        /// Facade taken from the subsystem factory. It carries the SPA session and job calls, event
        /// definition file reading and the version-check transactions, and CheckIEDVersion
        /// reassigns its Connection property on every check.
        /// </summary>
        private ICPEVTFacade _eventFacade;
        /// <summary>
        /// Path of the IED configuration file, assigned only in InitEventListHandling. GetLocation
        /// and the SPA path of ClearIEDEventBuffers read it, so they see an empty path until that
        /// method has run on this instance.
        /// </summary>
        private string _iedDescFile = string.Empty;
        /// <summary>
        /// Navigator object stored by InitEventListHandling and by nothing else. GetSystemEvents
        /// and GetProcessEvents pass this field, not their own nso argument, to the communication
        /// calls, and UpdateSystemEventsInMonitorTable uses it when clearing session management.
        /// </summary>
        private IPCMNavigatorStructureObject _nso = null;
        private string _startTimeofEvents = string.Empty;
        NativeLangSupport _langSupport = new NativeLangSupport();
        CommonHelper _sharedMethods = new CommonHelper();
        private string _cultureName = string.Empty;
        /// <summary>
        /// Counts SPA read failures of system events. It is only ever incremented, so the failure
        /// message in GetSystemEvents appears at most once per dispatcher instance.
        /// </summary>
        private int _spaFailedCount = 0;
        /// <summary>
        /// Raw responses that came back blank during the latest system-event read. Both system
        /// readers clear it at their start, and GetUnknownEvents adds its count to the parsed
        /// events to decide whether all 40 slots were read.
        /// </summary>
        private List<string> _empSysEvents = new List<string>();
        private string _iedCaption = string.Empty;
        /// <summary>
        /// Address from the last read of the IP property. Methods that find no IP property keep the
        /// previous value, and GetEventsAfterStartTimeFromIED compares the current property against
        /// it to decide whether the version check has to run again.
        /// </summary>
        private string ipAddress = string.Empty;
        private string spaActivateParam = string.Empty;
        /// <summary>
        /// Result of the last CheckIEDVersion run, reused by GetEventsAfterStartTimeFromIED for the
        /// same IP. The untyped GetAllEventsFromIED sets it to true only after a successful check.
        /// </summary>
        private bool _isIEDValidation = false;
        private ICPDebugFacade _cpDADebugFacade = null;
        /// <summary>
        /// Event-list key from which the next incremental process-event read starts.
        /// GetProcessEventsViaODBC sets it to the IED's NextEventListKey after each read, and it is
        /// 0 on a new instance.
        /// </summary>
        private int _nextStartEventKey = 0;
        /// <summary>
        /// Client key under which system-event rows are registered in the monitor table and read
        /// back over the debug connection. It is replaced by a fresh key from the facade whenever
        /// the monitor table is refilled.
        /// </summary>
        private int _newClientKey = 0;
        /// <summary>
        /// Set to true by GetSystemEventsViaODBC before each refill of the monitor table, and set
        /// to false once UpdateSystemEventsInMonitorTable has obtained a new client key.
        /// </summary>
        private bool _isNewClientKeyRequired = true;
        /// <summary>
        /// Session-ownership flag shared by all methods. True means the method that set it expects
        /// to end the session in its finally block; false means the session belongs to the data
        /// helper and stays open. Nested calls overwrite it, so a caller's later check sees the
        /// value left by the last method that ran.
        /// </summary>
        private bool _isEndSessionNeeded = true;
        /// <summary>
        /// Data helper built from the navigator object by CommonHelper. It holds the pooled
        /// connections, the credentials and the IsIEDCommandSupported switch that selects between
        /// database and SPA paths, and most catch and finally blocks read it, so it has to exist
        /// before they run.
        /// </summary>
        protected DataHelper _dataObject = null;
        #endregion
        #region " Constructor "
        /// <summary>
        /// Constructor for Eventviewer Dispatcher
        /// </summary>
        public Dispatcher()
        {
            // The lookup must return at least five strings, which select the subsystem facade
            // factory. Both facades used for the rest of the instance's life come from that
            // factory, and the debug facade is cast to CPDADebugFacade throughout, so any other
            // implementation would fail with InvalidCastException at first use.
            string[] classAndSubsystemFacadeLocation = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory subSystemFacadeFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(classAndSubsystemFacadeLocation[0], classAndSubsystemFacadeLocation[1], classAndSubsystemFacadeLocation[2], classAndSubsystemFacadeLocation[3], classAndSubsystemFacadeLocation[4]);
            _eventFacade = subSystemFacadeFactory.GetEVTFacade();
            _cpDADebugFacade = subSystemFacadeFactory.GetDebugFacade();
        }

        #endregion

        #region IPCMEventListDispatcher Members

        public event NewIEDEventsAvailableHandler OnNewIEDEventsAvailable;
        /// <summary>
        /// A method to start communication with PCM.
        /// </summary>
        /// <param name="nso">NSO for the IED on which communication is to be carried out.</param>
        /// <param name="eventHandlingCapabilities">
        /// Event handling capabilities of the dispatcher.
        /// See <see cref="PCMEventHandlingCapabilities"/> enumeration for details.
        /// </param>
        /// <returns>
        /// true : Successful in establishing communication with the IED to which the NSO belongs.
        /// false : Failed in establishing communication with the IED to which the NSO belongs.
        /// </returns>
        public virtual bool InitEventListHandling(
          IPCMNavigatorStructureObject nso, out int eventHandlingCapabilities)
        {
            try
            {
                // The invariant culture has an empty name, so the reset runs only when some other
                // culture is active. Working under the invariant culture keeps the parsing and
                // formatting of dates and numbers in the readers independent of the thread's
                // regional settings.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                // These assignments are the only place where the navigator object field and the
                // IED description file path are set, so later SPA reads, GetLocation and the SPA
                // clear command rely on this method having run first.
                _nso = nso;
                _iedCaption = nso.Caption;
                _iedDescFile = _sharedMethods.GetLocation(nso, CPFileType.IEDConfigFile);

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                // Support for all events, new events and single events is reported by adding the
                // three enum values as integers.
                eventHandlingCapabilities =
                      Convert.ToInt32(PCMEventHandlingCapabilities.EVTCapabilityAllEvents) +
                      Convert.ToInt32(PCMEventHandlingCapabilities.EVTCapabilityNewEvent) +
                      Convert.ToInt32(PCMEventHandlingCapabilities.EVTCapabilitySingleEvent);
            }
            catch (HandshakeFailureException e)
            {
                // A handshake failure is logged at Info level, passed to a PCMToolMessage and
                // rethrown unchanged. Any other exception is logged and replaced by a plain
                // Exception that carries only the original message, so callers lose the original
                // type and stack trace.
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                new PCMToolMessage(e.Message, Category.Error);
                throw;
            }
            catch (Exception ex)
            {
                Log.Write(ex, SeverityLevel.Error, _iedCaption);
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike and puts back the culture saved by
                // ResetCulture.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            // Reaching this line means no exception occurred, so the method either returns true or
            // throws.
            return true;
        }
        /// <summary>
        /// Method to clear the event buffers of the IED.
        /// </summary>
        /// <param name="nso">NSO for the IED whose event buffers are to be cleared.</param>
        /// <returns>
        /// true : If the IED event buffers were successfully cleared.
        /// false : If cleaing up of IED event buffers failed.
        /// </returns>
        public virtual bool ClearIEDEventBuffers(IPCMNavigatorStructureObject nso)
        {
            // The result becomes true only after the command table update has been verified on the
            // database path, or after a completed SPA write on the other path; every other outcome
            // leaves it false or throws.
            bool cleared = false;
            string create_password_result = string.Empty;
            string session_key = string.Empty;
            string db_table = string.Empty;
            string trig_col = string.Empty;
            string command_location = string.Empty;
            string oidString = string.Empty;
            bool updateCommandTable = false;
            string commandString = string.Empty;
            bool commandStarted = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                _iedCaption = nso.Caption;
                // Reset so that the finally block ends the vardata session, unless the database
                // path below takes ownership by setting the flag to false.
                _isEndSessionNeeded = true;

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                // The helper is created only when missing, so later calls on the same instance
                // reuse it.
                if (_dataObject == null)
                {
                    InitializeDataHelper(nso);
                }
                // Database path: the ClearAllSystemEvents command read from the IED configuration
                // file is written into the IED command table inside a transaction on the vardata
                // connection.
                if (_dataObject.IsIEDCommandSupported)
                {
                    command_location = _sharedMethods.GetLocation(nso, CPFileType.IEDConfigFile);
                    _sharedMethods.GetIEDCommandAttrOidValue(command_location, "ClearAllSystemEvents", ref oidString, ref commandString);
                    // The attribute OID is split on dots: the first three parts name the table and
                    // the next three the trigger column, so an OID a.b.c.d.e.f gives table a.b.c
                    // and trigger d.e.f. An OID with fewer than six parts throws here and ends in
                    // the generic catch below.
                    db_table = oidString.Split('.')[0] + "." + oidString.Split('.')[1] + "." + oidString.Split('.')[2];
                    trig_col = oidString.Split('.')[3] + "." + oidString.Split('.')[4] + "." + oidString.Split('.')[5];
                    // Without an IP property the field keeps the address from an earlier call on
                    // this instance.
                    if (nso.Dso.HasProperty("IP"))
                    {
                        ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                    }

                    // With an invalid address nothing is sent, no message is shown and the method
                    // returns false.
                    if (_dataObject.IsvalidIp(ipAddress))
                    {
                        // The vardata session belongs to the data helper on this path, so the
                        // finally block does not end it.
                        _isEndSessionNeeded = false;
                        // An existing vardata connection is reused and assumed started; otherwise
                        // a new session is opened, and only that branch can report failure through
                        // commandStarted.
                        if (_dataObject.VardataDBConnectionODBC != null)
                        {
                            ((CPDADebugFacade)_cpDADebugFacade).VardataDBConnection = _dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)_cpDADebugFacade).BeginTransactionForVardataDB();
                            commandStarted = true;
                        }
                        else
                        {
                            commandStarted = _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported, false);
                            ((CPDADebugFacade)_cpDADebugFacade).VardataDBConnection = _dataObject.VardataDBConnectionODBC;
                            ((CPDADebugFacade)_cpDADebugFacade).BeginTransactionForVardataDB();
                        }
                        if (commandStarted)
                        {
                            // A successful update is committed and then checked with
                            // GetIEDCommandData, whose result decides cleared; a failed update is
                            // rolled back and cleared stays false.
                            updateCommandTable = ((CPDADebugFacade)_cpDADebugFacade).UpdateCommandsInIEDCommandTable(db_table, trig_col, commandString);
                            if (updateCommandTable)
                            {
                                ((CPDADebugFacade)_cpDADebugFacade).CommitTransactionForVardataDB();
                                cleared = ((CPDADebugFacade)_cpDADebugFacade).GetIEDCommandData(db_table, trig_col);
                            }
                            else
                            {
                                ((CPDADebugFacade)_cpDADebugFacade).RollBackTransactionForVardataDB();
                            }

                            // The flag is still false here, so the vardata session stays open for
                            // the data helper.
                            if (_isEndSessionNeeded)
                            {
                                ((CPDADebugFacade)_cpDADebugFacade).EndSessionForVardataDB();
                            }
                            // A verified clear records an interaction timestamp through
                            // UpdateIEDInteractionTimeStamp with code 900877. An unverified clear
                            // throws, and the generic catch below rolls back, ends the database
                            // sessions and rethrows with message 100166 in front.
                            if (cleared)
                            {
                                Log.Write("Internal IED event buffers is Cleared", SeverityLevel.Info, _iedCaption);
                                new PCMToolMessage(_langSupport.GetMessages("100165", _cultureName), Category.Information, string.Empty, _iedCaption);
                                _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported, _dataObject.DefaultUid, "900877");
                            }
                            else
                            {
                                Log.Write("Internal IED event buffers are Not Cleared", SeverityLevel.Error, _iedCaption);
                                throw new Exception(_langSupport.GetMessages("100166", _cultureName) + _langSupport.GetMessages("100167", _cultureName));
                            }
                        }
                        else
                        {
                            // When no session could be started, the failure is only reported as a
                            // critical message and cleared stays false.
                            if (((CPDADebugFacade)_cpDADebugFacade).VardataDBConnection != null)
                            {
                                if (_isEndSessionNeeded)
                                {
                                    ((CPDADebugFacade)_cpDADebugFacade).EndSessionForVardataDB();
                                }
                            }
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Minor, _iedCaption);
                            new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Critical, string.Empty, _iedCaption);
                        }
                    }
                }
                else
                {
                    // SPA path: the session must open first; if it cannot, a critical message is
                    // shown and false is returned.
                    if (!_eventFacade.SPABeginSession(nso))
                    {
                        Log.Write("IED Offline/SPA Communication with IED failed", SeverityLevel.Minor, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("100141", _cultureName), Category.Critical, string.Empty, _iedCaption);
                        return cleared;
                    }

                    // The parameter name is looked up in the IED description file, which is empty
                    // unless InitEventListHandling ran. It is then written with value 1 in a
                    // synchronous begin-and-write job.
                    create_password_result = _eventFacade.GetSPAAddressValue(_iedDescFile);
                    PCMParameterDescription param = new PCMParameterDescription(create_password_result,
                                                                         1,
                                                                         ParameterJobStatus.NotSet);


                    object ok_result = ((PCMParameterDescription)_eventFacade.SynCommunicationBeginAndWriteJob(nso, param)).Value;

                    // The job counts as successful only when its status is Done and it returned a
                    // value; otherwise the session is closed, a critical message is shown and
                    // false is returned.
                    if (param.Status == ParameterJobStatus.Done && ok_result != null)
                    {
                        create_password_result = ok_result.ToString();
                    }
                    else
                    {
                        _eventFacade.SPAEndSession();
                        Log.Write("IED Offline/SPA Communication with IED failed", SeverityLevel.Minor, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("100141", _cultureName), Category.Critical, string.Empty, _iedCaption);
                        return cleared;
                    }


                    // The session is closed before the result is judged, so the branches below
                    // need no session cleanup.
                    _eventFacade.SPAEndSession();

                    if (create_password_result != null)
                    {
                        cleared = true;
                        Log.Write("Internal IED event buffers is Cleared", SeverityLevel.Info, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("100165", _cultureName), Category.Information, string.Empty, _iedCaption);
                    }
                    else
                    {
                        Log.Write("Internal IED event buffers are Not Cleared", SeverityLevel.Error, _iedCaption);
                        throw new Exception(_langSupport.GetMessages("100166", _cultureName) + _langSupport.GetMessages("100167", _cultureName));
                    }
                }
            }
            catch (HandshakeFailureException ex)
            {
                // Handshake failures are absorbed: the open transaction or SPA session is undone,
                // database sessions are ended when commands are supported, and the method returns
                // the current value of cleared without rethrowing.
                if (_dataObject.IsIEDCommandSupported)
                {
                    ((CPDADebugFacade)_cpDADebugFacade).RollBackTransactionForVardataDB();
                }
                else
                {
                    _eventFacade.SPAEndSession();
                }

                Log.Write(ex.Message, SeverityLevel.Info, nso.Caption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(ex.Message, Category.Error, string.Empty, nso.Caption);
            }
            catch (Exception ex)
            {
                // Any other failure is undone the same way and rethrown as a new Exception whose
                // message is text 100166, a space and the original message.
                if (_dataObject.IsIEDCommandSupported)
                {
                    ((CPDADebugFacade)_cpDADebugFacade).RollBackTransactionForVardataDB();
                }
                else
                {
                    _eventFacade.SPAEndSession();
                }

                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                Log.Write(ex + "Internal IED event buffers are Not Cleared", SeverityLevel.Error, _iedCaption);
                throw new Exception(_langSupport.GetMessages("100166", _cultureName) + " " + ex.Message);
            }
            finally
            {
                // Restores the culture and, on the database path, ends the vardata session only
                // when this method still owns it according to the shared flag.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
                if (_dataObject.IsIEDCommandSupported)
                {
                    if (((CPDADebugFacade)_cpDADebugFacade).VardataDBConnection != null)
                    {
                        if (_isEndSessionNeeded)
                        {
                            ((CPDADebugFacade)_cpDADebugFacade).EndSessionForVardataDB();
                        }
                    }
                }
            }


            return cleared;
        }
        /// <summary>
        /// Method to get all the events from the IED by using SPA
        /// but it will not update the file if any unknown SPA responses found  
        /// And also it will not update IEDInteractionTimeStamp
        /// </summary>
        /// <param name="nso">NSO for the IED for which events are to be retrieved.</param>
        /// <param name="events">Event list fetched from the IED.</param>
        /// <param name="moreEventsAvailable">
        /// Not in use currently. Will always be set to false.
        /// </param>
        /// <returns>
        /// true : If retrieval of events was successful.
        /// false : If retrieval of events failed.
        /// </returns>
        public virtual bool GetAllEventsFromIED(
          IPCMNavigatorStructureObject nso,
          out PCMEventListEntry[] events,
          out bool moreEventsAvailable)
        {
            // All outputs start empty, so the caller gets an empty array and false when the
            // version check fails or a handshake failure is absorbed.
            bool eventsFetched = false;
            events = new PCMEventListEntry[0];
            moreEventsAvailable = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                _iedCaption = nso.Caption;
                // InitializeDataHelper always returns true, so this rebuilds the helper on every
                // call and then always runs the version check.
                if (InitializeDataHelper(nso))
                {
                    if (CheckIEDVersion(nso))
                    {
                        // A valid version is remembered so GetEventsAfterStartTimeFromIED can skip
                        // the check for the same IP. The combined reader then runs with no
                        // single-event limit, no start time and eventsAfterStartTime false, so
                        // process events are read from the first one.
                        _isIEDValidation = true;
                        eventsFetched = GetUnknownEvents(nso, false, DateTime.MinValue, out events, out moreEventsAvailable, false);
                    }
                }
            }
            catch (HandshakeFailureException e)
            {
                // A handshake failure is reported and swallowed, leaving eventsFetched false.
                // Other exceptions end the database sessions when commands are supported and are
                // rethrown unchanged.
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(e.Message, Category.Error);
            }
            catch (Exception)
            {
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            return eventsFetched;
        }
        /// <summary>
        /// Method to get events of the specified type from the IED using SPA
        /// but it will not update the file if any unknown SPA responses found  
        /// And also it will not update IEDInteractionTimeStamp
        /// </summary>
        /// <param name="nso">NSO for the IED for which events are to be retrieved.</param>
        /// <param name="eventType">Event type for which events are to be retrieved.</param>
        /// <param name="events">Event list fetched from the IED.</param>
        /// <param name="moreEventsAvailable">
        /// Not in use currently. Will always be set to false.
        /// </param>
        /// <returns>
        /// true : If retrieval of events was successful.
        /// false : If retrieval of events failed.
        /// </returns>
        public virtual bool GetAllEventsFromIED(
          IPCMNavigatorStructureObject nso,
          PCMEventType eventType,
          out PCMEventListEntry[] events,
          out bool moreEventsAvailable)
        {
            bool eventsFetched = false;
            events = new PCMEventListEntry[0];
            moreEventsAvailable = false;

            List<PCMEventListEntry> retrievedEvents = new List<PCMEventListEntry>();
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                _iedCaption = nso.Caption;
                // The helper is built only when missing, and unlike the untyped overload no
                // version check runs before reading.
                if (_dataObject == null)
                {
                    InitializeDataHelper(nso);
                }

                // System and process events each go to the database reader when the helper reports
                // IED command support and to the SPA reader otherwise; any other event type falls
                // back to the combined reader, which also runs the 40-slot completeness check.
                if (eventType == PCMEventType.SystemEvent)
                {
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        eventsFetched = GetSystemEventsViaODBC(nso, false, DateTime.MinValue, out retrievedEvents, out moreEventsAvailable);
                    }
                    else
                    {
                        eventsFetched = GetSystemEvents(nso, false, DateTime.MinValue, out retrievedEvents, out moreEventsAvailable);
                    }
                    events = retrievedEvents.ToArray();
                }
                else if (eventType == PCMEventType.ProcessEvent)
                {
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        // With eventsAfterStartTime false the database reader fetches all process
                        // events and records the current NextEventListKey as the start of later
                        // incremental reads.
                        eventsFetched = GetProcessEventsViaODBC(nso, false, DateTime.MinValue, out retrievedEvents, out moreEventsAvailable, false);
                    }
                    else
                    {
                        eventsFetched = GetProcessEvents(nso, false, DateTime.MinValue, out retrievedEvents, out moreEventsAvailable, false);
                    }
                    events = retrievedEvents.ToArray();
                }
                else
                {
                    eventsFetched = GetUnknownEvents(nso, false, DateTime.MinValue, out events, out moreEventsAvailable, false);
                }
            }
            catch (HandshakeFailureException e)
            {
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(e.Message, Category.Error);
            }
            catch (Exception)
            {
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            return eventsFetched;
        }

        /// <summary>
        /// This method will provide the eventlist from IED'x event buffers after the given timestamp.
        /// </summary>
        /// <param name="nso">NSO of the object for which events are to be fetched.</param>
        /// <param name="afterTime">
        /// The start time after which events has to be fetched. Events which occured after this time stamp
        /// will be fetched from the IED.
        /// </param>
        /// <param name="events">Array of events fetched from the IED.</param>
        /// <param name="moreEventsAvailable">
        /// Not in use currently. Will always be set to false.
        /// </param>
        /// <returns>
        /// true : If retrieval of events was successful.
        /// false : If retrieval of events failed.
        /// </returns>
        public bool GetEventsAfterStartTimeFromIED(
          IPCMNavigatorStructureObject nso,
          DateTime afterTime,
          out PCMEventListEntry[] events,
          out bool moreEventsAvailable)
        {
            bool eventsFetched = false;
            events = new PCMEventListEntry[0];
            moreEventsAvailable = false;
            string ip = string.Empty;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                _iedCaption = nso.Caption;
                if (_dataObject == null)
                {
                    InitializeDataHelper(nso);
                }

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                // The version check runs again when the IP differs from the one last checked or
                // the stored result is not valid. For the same IP, a valid stored result is reused.
                // A missing IP property throws here.
                ip = nso.Dso.GetPropertyValue("IP").ToString();
                if (ipAddress != ip || !_isIEDValidation)
                {
                    _isIEDValidation = CheckIEDVersion(nso);
                }
                _startTimeofEvents = afterTime.ToString("yyyy-MM-dd hh.mm;ss.fff");

                if (_isIEDValidation)
                {
                    // With eventsAfterStartTime true the process part reads only events after
                    // afterTime on the SPA path, or only the keys added since the stored key on
                    // the database path; the system part still reads every slot.
                    eventsFetched = GetUnknownEvents(nso, false, afterTime, out events, out moreEventsAvailable, true);
                }

            }
            catch (HandshakeFailureException e)
            {
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(e.Message, Category.Error);
            }
            catch (Exception)
            {
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            return eventsFetched;
        }
        /// <summary>
        /// This method will provide the eventlist of specified type, from IED'x event buffers, after the given timestamp.
        /// </summary>
        /// <param name="nso">NSO of the object for which events are to be fetched.</param>
        /// <param name="eventType">Type of event for which events are to be fetched.</param>
        /// <param name="afterTime">Start time after which events are to be fetched.</param>
        /// <param name="events">Array of events fetched from the IED.</param>
        /// <param name="moreEventsAvailable">
        /// Not in use currently. Will always be set to false.
        /// </param>
        /// <returns>
        /// true : If retrieval of events was successful.
        /// false : If retrieval of events failed.
        /// </returns>
        public bool GetEventsAfterStartTimeFromIED(
          IPCMNavigatorStructureObject nso,
          PCMEventType eventType,
          DateTime afterTime,
          out PCMEventListEntry[] events,
          out bool moreEventsAvailable)
        {
            bool eventsFetched = false;
            events = new PCMEventListEntry[0];
            moreEventsAvailable = false;

            List<PCMEventListEntry> retrievedEvents = new List<PCMEventListEntry>();
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                _iedCaption = nso.Caption;
                if (_dataObject == null)
                {
                    InitializeDataHelper(nso);
                }
                _startTimeofEvents = afterTime.ToString("yyyy-MM-dd hh.mm;ss.fff");
                // Every branch below reads for the given type only; the single-type readers skip
                // the 40-slot check that the combined reader applies.
                if (eventType == PCMEventType.SystemEvent)
                {
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        eventsFetched = GetSystemEventsViaODBC(nso, false, afterTime, out retrievedEvents, out moreEventsAvailable);
                    }
                    else
                    {
                        eventsFetched = GetSystemEvents(nso, false, afterTime, out retrievedEvents, out moreEventsAvailable);
                    }
                    events = retrievedEvents.ToArray();
                }
                else if (eventType == PCMEventType.ProcessEvent)
                {
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        // Passing true makes the process readers start from afterTime or from the
                        // stored key instead of from the first event in the list.
                        eventsFetched = GetProcessEventsViaODBC(nso, false, afterTime, out retrievedEvents, out moreEventsAvailable, true);
                    }
                    else
                    {
                        eventsFetched = GetProcessEvents(nso, false, afterTime, out retrievedEvents, out moreEventsAvailable, true);
                    }
                    events = retrievedEvents.ToArray();
                }
                else
                {
                    eventsFetched = GetUnknownEvents(nso, false, afterTime, out events, out moreEventsAvailable, true);
                }
            }
            catch (HandshakeFailureException e)
            {
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(e.Message, Category.Error);
            }
            catch (Exception)
            {
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            return eventsFetched;
        }
        /// <summary>
        /// Gets a single (the latest) available event from the IED.
        /// </summary>
        /// <param name="nso">NSO for the IED/Event viewer object.</param>
        /// <param name="eventEntry">The event fetched from the IED.</param>
        /// <param name="moreEventsAvailable">
        /// Not in use currently. Will always be set to false.
        /// </param>
        /// <returns>
        /// true : If event retrieval was successful.
        /// false : Event retrieval failed.
        /// </returns>
        public bool GetSingleEventFromIED(
          IPCMNavigatorStructureObject nso,
          out PCMEventListEntry eventEntry,
          out bool moreEventsAvailable)
        {
            bool eventsFetched = false;
            PCMEventListEntry[] retrievedEvents = new PCMEventListEntry[0];
            eventEntry = new PCMEventListEntry();
            moreEventsAvailable = false;
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                _iedCaption = nso.Caption;

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                // singleEvent true limits system events to the first definition row and process
                // events to the first read, and the combined array lists system events first. The
                // entry returned is therefore the first system event when there is one and
                // otherwise the first process event; with nothing read, an empty PCMEventListEntry
                // is returned.
                eventsFetched = GetUnknownEvents(nso, true, DateTime.MinValue, out retrievedEvents, out moreEventsAvailable, false);
                if (retrievedEvents.Length != 0)
                {
                    eventEntry = retrievedEvents[0];
                }
                else
                {
                    eventEntry = new PCMEventListEntry();
                }
            }
            catch (HandshakeFailureException e)
            {
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(e.Message, Category.Error);
            }
            catch (Exception)
            {
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            return eventsFetched;
        }

        /// <summary>
        /// Method to get a single event from the IED.
        /// </summary>
        /// <param name="nso">NSO for the IED.</param>
        /// <param name="eventType">Type of event to be fetched.</param>
        /// <param name="eventEntry">The event fetched from the IED.</param>
        /// <param name="moreEventsAvailable">
        /// Not in use currently. Will always be set to false.
        /// </param>
        /// <returns>
        /// true : If event ietrieval was successful.
        /// false : Event retrieval failed.
        /// </returns>
        public bool GetSingleEventFromIED(
          IPCMNavigatorStructureObject nso,
          PCMEventType eventType,
          out PCMEventListEntry eventEntry,
          out bool moreEventsAvailable)
        {
            bool eventsFetched = false;
            PCMEventListEntry[] retrievedEvents = new PCMEventListEntry[0];
            eventEntry = new PCMEventListEntry();
            moreEventsAvailable = false;

            List<PCMEventListEntry> eventFetched = new List<PCMEventListEntry>();
            try
            {
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }

                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                _iedCaption = nso.Caption;
                if (_dataObject == null)
                {
                    InitializeDataHelper(nso);
                }
                if (eventType == PCMEventType.SystemEvent)
                {
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        eventsFetched = GetSystemEventsViaODBC(nso, true, DateTime.MinValue, out eventFetched, out moreEventsAvailable);
                    }
                    else
                    {
                        eventsFetched = GetSystemEvents(nso, true, DateTime.MinValue, out eventFetched, out moreEventsAvailable);
                    }
                    retrievedEvents = eventFetched.ToArray();
                }
                else if (eventType == PCMEventType.ProcessEvent)
                {
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        eventsFetched = GetProcessEventsViaODBC(nso, true, DateTime.MinValue, out eventFetched, out moreEventsAvailable, false);
                    }
                    else
                    {
                        eventsFetched = GetProcessEvents(nso, true, DateTime.MinValue, out eventFetched, out moreEventsAvailable, false);
                    }
                    retrievedEvents = eventFetched.ToArray();
                }
                else
                {
                    eventsFetched = GetUnknownEvents(nso, true, DateTime.MinValue, out retrievedEvents, out moreEventsAvailable, false);
                }

                // Only the first entry is kept; an empty result yields a new empty entry rather
                // than null.
                if (retrievedEvents.Length != 0)
                {
                    eventEntry = retrievedEvents[0];
                }
                else
                {
                    eventEntry = new PCMEventListEntry();
                }
            }
            catch (HandshakeFailureException e)
            {
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(e.Message, Category.Error);
            }
            catch (Exception)
            {
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }

            return eventsFetched;
        }
        /// <summary>
        /// Stops IED event list handling.
        /// No additional functionalities are present in this method in eventViewer.
        /// </summary>
        /// <param name="nso">NSO for the IED being handled.</param>
        /// <returns>Always true</returns>
        public bool StopEventListHandling(IPCMNavigatorStructureObject nso)
        {
            // Nothing is released here: open sessions stay with the data helper and all cached
            // state of the instance is kept.
            return true;
        }
        #endregion

        #region " Helper methods "

       
        /// <summary>
        /// Saves the thread's current culture by name in _setCulture and switches the thread to the
        /// invariant culture, which is what CultureInfo gives for an empty name. Callers reset only
        /// when the current culture is not already invariant and undo the switch in their finally
        /// blocks.
        /// </summary>
        private void ResetCulture()
        {
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }
        /// <summary>
        /// Builds the path of an event definition file: the EventDefinition location of the
        /// navigator object, then an EventDefinitions subfolder, then the file name that the facade
        /// looks up in the IED description file for the given event type. Both event types take the
        /// same steps; only the type string passed to the facade differs.
        /// </summary>
        private string GetLocation(IPCMNavigatorStructureObject nso, string eventType)
        {
            string locationFile = string.Empty;
            PropertyDescriptorCollection properties = nso.PCMObjectType.GetProperties(nso);
            string IEDConfigLocation = _sharedMethods.GetLocation(nso, CPFileType.EventDefinition);
            if (eventType == "SystemEvent")
            {
                locationFile = _eventFacade.EventXMLFile(_iedDescFile, eventType);
                locationFile = IEDConfigLocation + "\\EventDefinitions\\" + locationFile;
            }
            else
            {
                locationFile = _eventFacade.EventXMLFile(_iedDescFile, eventType);
                locationFile = IEDConfigLocation + "\\EventDefinitions\\" + locationFile;
            }

            return locationFile;
        }
        /// <summary>
        /// Opens or borrows a connection, checks the IED's interfaces and version through
        /// CommonHelper, and for one IED family and terminal version ensures a configuration
        /// parameter equals 1, reconnecting afterwards. Returns true only when the version check
        /// passes; an invalid IP, unsupported interfaces and any exception are logged, rolled back
        /// and rethrown.
        /// </summary>
        private bool CheckIEDVersion(IPCMNavigatorStructureObject nso)
        {
            bool isConnctionOpened = false;
            bool ValidVersion = false;
            try
            {
                // Assumes the facade session is ended in finally; only the command-supported
                // branch with a valid IP clears the flag, because that connection belongs to the
                // data helper. No dispatcher method runs in between, so the finally block sees the
                // value set here.
                _isEndSessionNeeded = true;

                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                _iedCaption = nso.Caption;
                if (_dataObject.IsvalidIp(ipAddress))
                {
                    // Connection choice in order of preference: the authority connection with no
                    // new transaction, then an open vardata connection with a new transaction,
                    // then a new vardata session with a transaction. isConnctionOpened can be
                    // false only in the new-session case.
                    if (_dataObject.IsIEDCommandSupported)
                    {
                        _isEndSessionNeeded = false;
                        if (_dataObject.CPDAAuthorityConnection != null)
                        {
                            _eventFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                            isConnctionOpened = true;
                        }
                        else
                        {
                            if (_dataObject.VardataDBConnection != null)
                            {
                                _eventFacade.Connection = _dataObject.VardataDBConnection;
                                _eventFacade.BeginTransaction();
                                isConnctionOpened = true;
                            }
                            else
                            {
                                isConnctionOpened = _dataObject.BeginSessionForVardataDB(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported, true);
                                _eventFacade.Connection = _dataObject.VardataDBConnection;
                                _eventFacade.BeginTransaction();
                            }
                        }
                    }
                    else
                    {
                        // Without command support the authority connection is reused if present;
                        // otherwise a facade session and a transaction are opened, and both must
                        // succeed for the checks to run.
                        if (_dataObject.CPDAAuthorityConnection != null)
                        {
                            _eventFacade.Connection = _dataObject.CPDAAuthorityConnection.Connection;
                            isConnctionOpened = true;
                        }
                        else
                        {
                            isConnctionOpened = _eventFacade.BeginSession(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported) && _eventFacade.BeginTransaction();
                        }
                    }

                    if (isConnctionOpened)
                    {
                        // Unsupported interfaces throw with message 800587, which the generic
                        // catch logs, rolls back and rethrows. A failed version check that does
                        // not throw simply leaves the result false.
                        if (_sharedMethods.CheckIEDInterfaces(nso, _dataObject))
                        {
                            if (_sharedMethods.CheckIEDVersion(nso, _eventFacade.Connection, _dataObject, false))
                            {
                                ValidVersion = true;
                            }
                        }
                        else
                        {
                            throw new Exception(_langSupport.GetMessages("800587", _cultureName));
                        }

                        // The checks only read, so their transaction is rolled back before any
                        // write happens.
                        _eventFacade.RollBackTransaction();
                        // Only when IEDFamily contains 630 and TerminalVersion equals 1.0 exactly
                        // is the parameter Conf.SPA.1.PARAM.0.Value read; the string comparison is
                        // ordinal, so 1.00 or 1.0.0 skip this block.
                        if (nso.Dso.GetPropertyValue("IEDFamily").ToString().Contains("630") && nso.Dso.GetPropertyValue("TerminalVersion").ToString() == "1.0")
                        {
                            spaActivateParam = "Conf.SPA.1.PARAM.0.Value";
                            _eventFacade.BeginTransaction();
                            int SPAactivateValue = Convert.ToInt32(_eventFacade.ReadSPAActivateValue(spaActivateParam));

                            // A value of 0 is changed to 1, committed, and the session is ended
                            // and then reopened by the loop below; any other value leaves the
                            // parameter untouched and rolls the read transaction back.
                            if (SPAactivateValue == 0)
                            {
                                _eventFacade.WriteSPAActivateValue(spaActivateParam, 1);
                                _eventFacade.CommitTransaction();
                                _eventFacade.EndSession();
                                // Delay in milliseconds, as passed to Thread.Sleep, and the
                                // attempt count come from connection package parameters in the IED
                                // description file; Convert.ToInt32 throws on non-numeric text,
                                // which ends in the generic catch.
                                int Delay = Convert.ToInt32(_eventFacade.GetConnPackParamName(_iedDescFile, "PST.ReadBackDelay"));
                                int attempt = Convert.ToInt32(_eventFacade.GetConnPackParamName(_iedDescFile, "PST.ReadBackAttempts"));
                                // The condition !(i > attempt) makes the loop run attempt + 1
                                // times: with attempt 3, i takes 0 to 3, so the IED is tried four
                                // times with a Delay sleep before each try. The first BeginSession
                                // call that does not throw a busy, dead or offline exception ends
                                // the loop, whatever it returns; if every try throws, the method
                                // carries on without a session.
                                for (int i = 0; !(i > attempt); i++)
                                {
                                    try
                                    {
                                        Thread.Sleep(Delay);
                                        _eventFacade.BeginSession(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                        break;
                                    }
                                    catch (IEDBusyException) { }
                                    catch (IEDDeadException) { }
                                    catch (IedOfflineException) { }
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
                    // An invalid IP is logged and thrown with message 100016; the generic catch
                    // rolls back, ends the database sessions and rethrows it.
                    Log.Write("IED IP Address is not Valid", SeverityLevel.Error, _iedCaption);
                    throw new Exception(_langSupport.GetMessages("100016", _cultureName));
                }
            }
            catch (TechKeyMismatchException e)
            {
                // A technical key mismatch shows information message 900594 and rolls back, but
                // unlike the other handlers does not end the data helper's sessions.
                Log.Write(e, SeverityLevel.Error, _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("900594", _cultureName), Category.Information, string.Empty, _iedCaption);
                _eventFacade.RollBackTransaction();
                throw;
            }
            catch (HandshakeFailureException e)
            {
                // Handshake and version-mismatch failures both roll back, end all database
                // sessions when commands are supported and rethrow; the version mismatch also
                // shows message 800584.
                _eventFacade.RollBackTransaction();
                Log.Write(e.Message, SeverityLevel.Info, _iedCaption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            catch (IEDVersionMismatchException vmue)
            {
                Log.Write(vmue, SeverityLevel.Error, _iedCaption);
                new PCMToolMessage(_langSupport.GetMessages("800584", _cultureName), Category.Error, string.Empty, _iedCaption);
                _eventFacade.RollBackTransaction();
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            catch (Exception e)
            {
                Log.Write(e, SeverityLevel.Error, _iedCaption);
                _eventFacade.RollBackTransaction();
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                throw;
            }
            finally
            {

                // Ends the facade session on the non-command path and when the IP was invalid; on
                // the command path with a valid IP the connection stays with the data helper.
                if (_isEndSessionNeeded)
                {
                    _eventFacade.EndSession();
                }
            }
            return ValidVersion;
        }
        /// <summary>
        /// Replaces the cached data helper with a new one from CommonHelper on every call and
        /// always returns true, so the return value carries no success information.
        /// </summary>
        public bool InitializeDataHelper(IPCMNavigatorStructureObject nso)
        {
            _dataObject = _sharedMethods.InitializeDataHelper(nso);
            return true;
        }
        /// <summary>
        /// Reads system events over SPA: one job per row of the SystemEventList definition file,
        /// sent together in one synchronous batch, then each completed response is parsed with
        /// FillSystemEvents. Blank responses go to _empSysEvents instead of becoming entries.
        /// Returns true once at least one event was parsed; exceptions are logged and swallowed,
        /// and the entries parsed before the failure are kept.
        /// </summary>
        private bool GetSystemEvents(IPCMNavigatorStructureObject nso, bool singleEvent, DateTime eventTime, out List<PCMEventListEntry> eventList, out bool moreEventsAvailable)
        {
            bool GotEvent = false;
            string rxResult = string.Empty;
            PCMParameterDescription[] parameterDescriptions = null;
            PCMEventListEntry eventlstEntry = null;
            eventList = new List<PCMEventListEntry>();
            string locationFile = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                // Cleared on each read so that GetUnknownEvents counts only the blank slots of
                // this call.
                _empSysEvents.Clear();
                _iedCaption = nso.Caption;
                if (!_eventFacade.SPABeginSession(nso))
                {
                    Log.Write("IED Offline/SPA Communication with  IED failed", SeverityLevel.Error, _iedCaption);
                    new PCMToolMessage(_langSupport.GetMessages("100141", _cultureName), Category.Critical, string.Empty, _iedCaption);
                    moreEventsAvailable = false;
                    return GotEvent;
                }

                locationFile = GetLocation(nso, "SystemEvent");
                object o_result;
                int sysEventCount;
                using (DataTable sysEventsTable = _eventFacade.ReadEventFile(locationFile, "SystemEventList", "SystemEvent"))
                {
                    sysEventCount = 0;
                    // A single-event read asks for the first definition row only; with an empty
                    // definition table that row is missing, the indexing throws and the catch
                    // returns false.
                    if (singleEvent)
                    {
                        sysEventCount = 1;
                    }
                    else
                    {
                        sysEventCount = sysEventsTable.Rows.Count;
                    }

                    parameterDescriptions = new PCMParameterDescription[sysEventCount];
                    for (int i = 0; i < sysEventCount; i++)
                    {
                        parameterDescriptions[i] = new PCMParameterDescription(
                            sysEventsTable.Rows[i]["SPA"].ToString(),
                            1,
                            ParameterJobStatus.NotSet);
                    }
                }
                // The batch is sent for _nso, the navigator object stored by
                // InitEventListHandling, rather than for the nso argument.
                o_result = _eventFacade.CommunicationSynchro_New(_nso, parameterDescriptions);

                // The session is closed before parsing, so the statuses and values below come from
                // the completed batch.
                _eventFacade.SPAEndSession();

                for (int i = 0; i < parameterDescriptions.Length; i++)
                {
                    // Failed or collided jobs add no entry and are not counted as blank; the
                    // critical message for them appears only while _spaFailedCount is 0, that is
                    // once per dispatcher instance.
                    if (parameterDescriptions[i].Status == ParameterJobStatus.Failed || parameterDescriptions[i].Status == ParameterJobStatus.Collision)
                    {
                        if (_spaFailedCount < 1)
                        {
                            Log.Write(" Failed to read SystemEvents from IED", SeverityLevel.Minor, _iedCaption);
                            new PCMToolMessage(_langSupport.GetMessages("100508", _cultureName), Category.Critical, string.Empty, _iedCaption);
                            _spaFailedCount++;
                        }
                    }
                    else
                    {
                        rxResult = parameterDescriptions[i].Value.ToString();

                        // Responses are trimmed before the emptiness check and before parsing, so
                        // an all-space response counts as blank; the untrimmed text is what goes
                        // into _empSysEvents.
                        if (!string.IsNullOrEmpty(rxResult.Trim()))
                        {
                            FillSystemEvents(out eventlstEntry, nso, rxResult.Trim());

                            eventList.Add(eventlstEntry);
                            GotEvent = true;
                        }
                        else
                        {
                            _empSysEvents.Add(rxResult);
                            Log.Write(_empSysEvents.Count + "SystemEvent SPA Responses are empty strings from IED", SeverityLevel.Info, _iedCaption);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a parse error in FillSystemEvents, closes the session
                // again and returns the entries and the flag reached so far.
                _eventFacade.SPAEndSession();
                moreEventsAvailable = false;
                Log.Write(e + " in GetSystemEvents method", SeverityLevel.Error, _iedCaption);
            }
            moreEventsAvailable = false;
            return GotEvent;
        }
        /// <summary>
        /// Parses a system event line made of a yy-MM-dd date, a space, an HH.mm;ss.fff time, a
        /// space, the signal name, a space and a status token. Date, space and time fill 8 + 1 + 12
        /// = 21 characters and index 21 is a space, so the signal name starts at index 22. Missing
        /// tokens or non-numeric fields throw to the caller.
        /// </summary>
        private void FillSystemEvents(out PCMEventListEntry eventListEntry, IPCMNavigatorStructureObject nso, string eventResult)
        {
            string[] splitResult = null;
            string addYear, addMonth, addDay, addHour, addMin, addSec, addMilSec;
            string uniqueString = string.Empty;
            string[] splitTime = null;
            eventListEntry = new PCMEventListEntry();
            splitResult = eventResult.Split(new char[] { ' ' });
            addYear = splitResult[0].Split('-')[0];
            addMonth = splitResult[0].Split('-')[1];
            addDay = splitResult[0].Split('-')[2];
            // Splitting the time token on both '.' and ';' yields hour, minute, second and
            // millisecond, in that order.
            splitTime = splitResult[1].Split(new char[] { '.', ';' });
            addHour = splitTime[0];
            addMin = splitTime[1];
            addSec = splitTime[2];
            addMilSec = splitTime[3];

            // The signal name runs from index 22 up to the space before the last token. If the
            // part after the time is 'Breaker trip On', the line is 22 + 12 + 1 + 2 = 37 long, and
            // 37 - 23 - 2 = 12 characters give 'Breaker trip'. When only a status follows the
            // time, the line is shorter than 23 plus the token length, and the first branch copies
            // the token itself from index 22.
            if (eventResult.Length < 23 + splitResult[splitResult.Length - 1].Length)
            {
                eventListEntry.SignalName = eventResult.Substring(22, splitResult[splitResult.Length - 1].Length);
            }
            else
            {
                eventListEntry.SignalName = eventResult.Substring(22, eventResult.Length - 23 - splitResult[splitResult.Length - 1].Length);
            }

            uniqueString = eventListEntry.SignalName;

            // The signal GUID depends only on the signal name, so the same name always maps to the
            // same GUID, whatever its time or status.
            eventListEntry.SignalGuid = GetUniqueGUID(uniqueString);
            eventListEntry.StructureDso = new Guid(nso.Dso.GuidValue.ToString());
            // The two-digit year is added to 2000, so years map into 2000 to 2099; the seven
            // parsed fields must form a valid date and time, or the DateTime constructor throws.
            eventListEntry.Timestamp = new DateTime(2000 + Convert.ToInt32(addYear), Convert.ToInt32(addMonth), Convert.ToInt32(addDay), Convert.ToInt32(addHour), Convert.ToInt32(addMin), Convert.ToInt32(addSec), Convert.ToInt32(addMilSec));
            eventListEntry.EventType = PCMEventType.SystemEvent;

            eventListEntry.EventStatus = PCMEventStatus.Active;
            // The last space-separated token sets the status: On and Off, compared without regard
            // to case, select texts 100494 and 100495; Changed is appended to the signal name; any
            // other token leaves StatusText unset.
            string eventStatus = splitResult[splitResult.Length - 1].ToString();
            if (eventStatus.Equals("On", StringComparison.InvariantCultureIgnoreCase))
            {
                eventListEntry.StatusText = _langSupport.GetMessages("100494", _cultureName);
            }
            else if (eventStatus.Equals("Off", StringComparison.InvariantCultureIgnoreCase))
            {
                eventListEntry.StatusText = _langSupport.GetMessages("100495", _cultureName);
            }
            else if (eventStatus.Equals("Changed", StringComparison.InvariantCultureIgnoreCase))
            {
                eventListEntry.SignalName = eventListEntry.SignalName + " " + eventStatus;
            }

            eventListEntry.Value = string.Empty;

            eventListEntry.CustomInfoText = string.Empty;
        }

        /// <summary>
        /// Reads process events over SPA as a command sequence named in the ProcessEventList
        /// definition file: update, then select-first or select-start-time carrying the start time,
        /// then read, and for multi-event reads a next-and-read pair repeated until the IED answers
        /// with an empty string. Each step needs status Done and a non-null value; the first
        /// failing step shows message 100169 and returns with the entries read so far.
        /// </summary>
        private bool GetProcessEvents(
            IPCMNavigatorStructureObject nso, bool singleEvent, DateTime eventTime,
            out List<PCMEventListEntry> eventList, out bool moreEventsAvailable, bool eventsAfterStartTime)
        {
            bool gotEvent = false;
            string rxResult = string.Empty;
            DataTable eventControls = null;
            PCMParameterDescription parameterDescription = null;
            string eventResult = null;
            PCMEventListEntry eventlstEntry = null;
            eventList = new List<PCMEventListEntry>();
            string debugFilelocation = string.Empty;
            object o_result = null;
            try
            {
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                _iedCaption = nso.Caption;
                // The session opened here is closed in the finally block whenever the facade still
                // holds a connection, including on the early returns below.
                if (!_eventFacade.SPABeginSession(nso))
                {
                    Log.Write("IED Offline/SPA Communication with  IED failed", SeverityLevel.Error, _iedCaption);
                    new PCMToolMessage(_langSupport.GetMessages("100141", _cultureName), Category.Critical, string.Empty, _iedCaption);
                    moreEventsAvailable = false;
                    return gotEvent;
                }

                debugFilelocation = GetLocation(nso, "ProcessEvent");

                eventControls = _eventFacade.ReadEventFile(debugFilelocation, "ProcessEventList", "ProcessEvent");
                // Each command's SPA text is looked up by its Name column, trying the short name
                // first and the longer name second; when neither row exists a critical message
                // 900697 with the file path is shown. An empty definition table skips all steps
                // with a debug message.
                if (eventControls.Rows.Count != 0)
                {
                    if (eventControls.Select("Name='Update'").Length != 0)
                    {
                        rxResult = eventControls.Select("Name='Update'")[0]["SPA"].ToString();
                    }
                    else if (eventControls.Select("Name='Update Eventlist'").Length != 0)
                    {
                        rxResult = eventControls.Select("Name='Update Eventlist'")[0]["SPA"].ToString();
                    }
                    else
                    {
                        new PCMToolMessage(_langSupport.GetMessages("900697", _cultureName) + debugFilelocation, Category.Critical, string.Empty, _iedCaption);
                    }
                    parameterDescription = new PCMParameterDescription(rxResult, 1, ParameterJobStatus.NotSet);

                    // The response to the update command is stored but overwritten by the next
                    // step; only its status and non-null value decide whether reading continues.
                    o_result = ((PCMParameterDescription)_eventFacade.SynCommunicationBeginAndWriteJob(_nso, parameterDescription)).Value;
                    if (parameterDescription.Status == ParameterJobStatus.Done && o_result != null)
                    {
                        eventResult = o_result.ToString();
                    }
                    else
                    {
                        Log.Write(" Failed to read ProcessEvents from IED", SeverityLevel.Minor, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("100169", _cultureName), Category.Critical, string.Empty, _iedCaption);
                        moreEventsAvailable = false;
                        return gotEvent;
                    }

                    // Without a start time the reader selects the first event with value 1; with
                    // one, the start-time command is sent with the text from
                    // ConvertDateTimeToString as its value, and the step is echoed as debug
                    // messages.
                    if (!eventsAfterStartTime)
                    {
                        if (eventControls.Select("Name='First'").Length != 0)
                        {
                            rxResult = eventControls.Select("Name='First'")[0]["SPA"].ToString();
                        }
                        else if (eventControls.Select("Name='Select first event'").Length != 0)
                        {
                            rxResult = eventControls.Select("Name='Select first event'")[0]["SPA"].ToString();
                        }
                        else
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900697", _cultureName) + debugFilelocation, Category.Critical, string.Empty, _iedCaption);
                        }
                        parameterDescription = new PCMParameterDescription(rxResult, 1, ParameterJobStatus.NotSet);
                    }
                    else
                    {
                        string SpaEventstarttime = ConvertDateTimeToString(eventTime);
                        new PCMToolMessage("event time :" + SpaEventstarttime, Category.Debug, string.Empty, _iedCaption);
                        Log.Write("event time :" + SpaEventstarttime, SeverityLevel.Info, _iedCaption);

                        if (eventControls.Select("Name='Starttime'").Length != 0)
                        {
                            rxResult = eventControls.Select("Name='Starttime'")[0]["SPA"].ToString();
                            new PCMToolMessage("event SPA :" + rxResult.ToString(), Category.Debug, string.Empty, _iedCaption);
                        }
                        else if (eventControls.Select("Name='Select event starttime'").Length != 0)
                        {
                            rxResult = eventControls.Select("Name='Select event starttime'")[0]["SPA"].ToString();
                            new PCMToolMessage("event SPA :" + rxResult.ToString(), Category.Debug, string.Empty, _iedCaption);
                        }
                        else
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900697", _cultureName) + debugFilelocation, Category.Critical, string.Empty, _iedCaption);
                        }
                        parameterDescription = new PCMParameterDescription(rxResult, SpaEventstarttime, ParameterJobStatus.NotSet);

                        new PCMToolMessage("event SPA parameter :" + parameterDescription.Value.ToString(), Category.Debug, string.Empty, _iedCaption);
                        new PCMToolMessage("event SPA parameter :" + parameterDescription.Name.ToString(), Category.Debug, string.Empty, _iedCaption);
                        new PCMToolMessage("event SPA parameter :" + parameterDescription.Status, Category.Debug, string.Empty, _iedCaption);
                    }

                    o_result = ((PCMParameterDescription)_eventFacade.SynCommunicationBeginAndWriteJob(_nso, parameterDescription)).Value;
                    if (parameterDescription.Status == ParameterJobStatus.Done && o_result != null)
                    {
                        eventResult = o_result.ToString();
                    }
                    else
                    {
                        Log.Write(" Failed to read ProcessEvents from IED", SeverityLevel.Minor, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("100169", _cultureName), Category.Critical, string.Empty, _iedCaption);
                        moreEventsAvailable = false;
                        return gotEvent;
                    }
                    new PCMToolMessage("event SPA parameter :" + parameterDescription.Value.ToString(), Category.Debug, string.Empty, _iedCaption);
                    new PCMToolMessage("event SPA parameter :" + parameterDescription.Name.ToString(), Category.Debug, string.Empty, _iedCaption);
                    new PCMToolMessage("event SPA parameter :" + parameterDescription.Status, Category.Debug, string.Empty, _iedCaption);

                    if (eventControls.Select("Name='Read'").Length != 0)
                    {
                        rxResult = eventControls.Select("Name='Read'")[0]["SPA"].ToString();
                    }
                    else if (eventControls.Select("Name='Read Eventlist event'").Length != 0)
                    {
                        rxResult = eventControls.Select("Name='Read Eventlist event'")[0]["SPA"].ToString();
                    }
                    else
                    {
                        new PCMToolMessage(_langSupport.GetMessages("900697", _cultureName) + debugFilelocation, Category.Critical, string.Empty, _iedCaption);
                    }
                    parameterDescription = new PCMParameterDescription(rxResult, 1, ParameterJobStatus.NotSet);

                    // Read steps go through CommunicationSynchro, while the update, select and
                    // next steps use SynCommunicationBeginAndWriteJob.
                    o_result = ((PCMParameterDescription)_eventFacade.CommunicationSynchro(_nso, parameterDescription)).Value;
                    if (parameterDescription.Status == ParameterJobStatus.Done && o_result != null)
                    {
                        eventResult = o_result.ToString();
                    }
                    else
                    {
                        Log.Write(" Failed to read ProcessEvents from IED", SeverityLevel.Minor, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("100169", _cultureName), Category.Critical, string.Empty, _iedCaption);
                        moreEventsAvailable = false;
                        return gotEvent;
                    }


                    // Always true here, because the failure branch above returned; gotEvent
                    // becomes true even when the first read was empty and no entry was added.
                    if (parameterDescription.Status == ParameterJobStatus.Done)
                    {
                        if (eventResult != null && eventResult != string.Empty)
                        {
                            FillProcessEvents(out eventlstEntry, nso, eventResult);

                            eventList.Add(eventlstEntry);
                            // Loop trace: the first read gives event A, which is added; Next and
                            // Read give B, which is added; a further Next and Read give an empty
                            // string, which ends the loop with A and B. A single-event read skips
                            // the loop and keeps only A.
                            if (!singleEvent)
                            {
                                while (eventResult != null && eventResult != string.Empty)
                                {
                                    if (eventControls.Select("Name='Next'").Length != 0)
                                    {
                                        rxResult = eventControls.Select("Name='Next'")[0]["SPA"].ToString();
                                    }
                                    else if (eventControls.Select("Name='Select next event'").Length != 0)
                                    {
                                        rxResult = eventControls.Select("Name='Select next event'")[0]["SPA"].ToString();
                                    }
                                    else
                                    {
                                        new PCMToolMessage(_langSupport.GetMessages("900697", _cultureName) + debugFilelocation, Category.Critical, string.Empty, _iedCaption);
                                    }

                                    parameterDescription = new PCMParameterDescription(rxResult, 1, ParameterJobStatus.NotSet);

                                    o_result = ((PCMParameterDescription)_eventFacade.SynCommunicationBeginAndWriteJob(_nso, parameterDescription)).Value;
                                    if (parameterDescription.Status == ParameterJobStatus.Done && o_result != null)
                                    {
                                        eventResult = o_result.ToString();
                                    }
                                    else
                                    {
                                        Log.Write(" Failed to read ProcessEvents from IED", SeverityLevel.Minor, _iedCaption);
                                        new PCMToolMessage(_langSupport.GetMessages("100169", _cultureName), Category.Critical, string.Empty, _iedCaption);
                                        moreEventsAvailable = false;
                                        return gotEvent;
                                    }

                                    if (eventControls.Select("Name='Read'").Length != 0)
                                    {
                                        rxResult = eventControls.Select("Name='Read'")[0]["SPA"].ToString();
                                    }
                                    else if (eventControls.Select("Name='Read Eventlist event'").Length != 0)
                                    {
                                        rxResult = eventControls.Select("Name='Read Eventlist event'")[0]["SPA"].ToString();
                                    }
                                    else
                                    {
                                        new PCMToolMessage(_langSupport.GetMessages("900697", _cultureName) + debugFilelocation, Category.Critical, string.Empty, _iedCaption);
                                    }

                                    parameterDescription = new PCMParameterDescription(rxResult, 1, ParameterJobStatus.NotSet);

                                    o_result = ((PCMParameterDescription)_eventFacade.CommunicationSynchro(_nso, parameterDescription)).Value;
                                    if (parameterDescription.Status == ParameterJobStatus.Done && o_result != null)
                                    {
                                        eventResult = o_result.ToString();
                                    }
                                    else
                                    {
                                        Log.Write(" Failed to read ProcessEvents from IED", SeverityLevel.Minor, _iedCaption);
                                        new PCMToolMessage(_langSupport.GetMessages("100169", _cultureName), Category.Critical, string.Empty, _iedCaption);
                                        moreEventsAvailable = false;
                                        return gotEvent;
                                    }

                                    if (eventResult != null && eventResult != string.Empty)
                                    {
                                        FillProcessEvents(out eventlstEntry, nso, eventResult);

                                        eventList.Add(eventlstEntry);
                                        gotEvent = true;
                                    }
                                }
                            }
                        }
                        gotEvent = true;
                    }
                }
                else
                {
                    new PCMToolMessage(_langSupport.GetMessages("900721", _cultureName) + debugFilelocation, Category.Debug, string.Empty, _iedCaption);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, and the entries and gotEvent value reached so
                // far are returned.
                moreEventsAvailable = false;
                Log.Write(e + " in GetProcessEvents method", SeverityLevel.Error, _iedCaption);
            }
            finally
            {
                // Object.Equals with null tests the reference without any overloaded operator; the
                // SPA session is ended only when the facade still holds a connection.
                if (!Object.Equals(_eventFacade.Connection, null)) _eventFacade.SPAEndSession();
            }
            moreEventsAvailable = false;
            return gotEvent;
        }
        /// <summary>
        /// Parses a process event line 'date time,signal,value': the text before the first comma
        /// holds the yy-MM-dd date and HH.mm;ss.fff time, the text between the first and last comma
        /// is the signal name, and the text after the last comma is the value. Only the outermost
        /// commas count, so a signal name may contain commas itself; a line without a comma makes
        /// IndexOf return -1 and Substring throw.
        /// </summary>
        private void FillProcessEvents(out PCMEventListEntry eventListEntry, IPCMNavigatorStructureObject nso, string eventResult)
        {
            string addYear, addMonth, addDay, addHour, addMin, addSec, addMilSec;
            string uniqueString = string.Empty;
            string[] splitResult = null;
            string[] splitTime = null;
            eventListEntry = new PCMEventListEntry();
            int signalNameStart = eventResult.IndexOf(',');
            int signalNameEnd = eventResult.LastIndexOf(',');
            splitResult = eventResult.Substring(0, signalNameStart).Split(new char[] { ' ' });
            addYear = splitResult[0].Split('-')[0];
            addMonth = splitResult[0].Split('-')[1];
            addDay = splitResult[0].Split('-')[2];
            splitTime = splitResult[1].Split(new char[] { '.', ';' });
            addHour = splitTime[0];
            addMin = splitTime[1];
            addSec = splitTime[2];
            addMilSec = splitTime[3];

            // Example: for '<date> <time>,Input 3,1' the signal name is 'Input 3' and the status
            // text is '1'.
            eventListEntry.SignalName = eventResult.Substring(signalNameStart + 1, signalNameEnd - signalNameStart - 1);
            uniqueString = eventListEntry.SignalName;
            eventListEntry.SignalGuid = GetUniqueGUID(uniqueString);
            eventListEntry.StructureDso = new Guid(nso.Dso.GuidValue.ToString());
            eventListEntry.Timestamp = new DateTime(2000 + Convert.ToInt32(addYear), Convert.ToInt32(addMonth),
                Convert.ToInt32(addDay), Convert.ToInt32(addHour), Convert.ToInt32(addMin), Convert.ToInt32(addSec),
                Convert.ToInt32(addMilSec));
            eventListEntry.EventType = PCMEventType.ProcessEvent;
            eventListEntry.EventStatus = PCMEventStatus.Active;
            string eventStatus = eventResult.Substring(signalNameEnd + 1);
            // Values 1 and 0 become status texts 100494 and 100495 with an empty Value; any other
            // text, such as 42.5, is kept as the Value and StatusText stays unset.
            if (eventStatus == "1")
            {
                eventListEntry.StatusText = _langSupport.GetMessages("100494", _cultureName);
                eventListEntry.Value = string.Empty;
            }
            else if (eventStatus == "0")
            {
                eventListEntry.StatusText = _langSupport.GetMessages("100495", _cultureName);
                eventListEntry.Value = string.Empty;
            }
            else
            {
                eventListEntry.Value = eventResult.Substring(signalNameEnd + 1);
            }
            eventListEntry.CustomInfoText = string.Empty;
        }
        /// <summary>
        /// Combined reader: reads system events, judges whether the whole 40-slot buffer came back,
        /// reads process events and returns both in one array, system events first. The database or
        /// SPA reader is chosen per part by IsIEDCommandSupported. Returns true, and records an
        /// interaction timestamp with code 900878, only when both parts count as complete.
        /// </summary>
        private bool GetUnknownEvents(IPCMNavigatorStructureObject nso, bool singleEvent, DateTime eventTime, out PCMEventListEntry[] eventEntry, out bool moreEventsAvailable, bool eventsAfterStartTime)
        {
            bool getEvent = false;
            bool gotSystemEvents = false;
            bool gotProcessEvents = false;
            eventEntry = new PCMEventListEntry[0];

            PCMEventListEntry[] systemEvents = new PCMEventListEntry[0];
            PCMEventListEntry[] processEvents = new PCMEventListEntry[0];
            moreEventsAvailable = true;
            List<PCMEventListEntry> returnListEntries = new List<PCMEventListEntry>();
            _iedCaption = nso.Caption;
            // Message 100509 is shown at the start of every combined read.
            new PCMToolMessage(_langSupport.GetMessages("100509", _cultureName), Category.Information, string.Empty, _iedCaption);
            if (_dataObject == null)
            {
                InitializeDataHelper(nso);
            }

            if (_dataObject.IsIEDCommandSupported)
            {
                // returnListEntries serves as the out target of both readers and is converted to
                // an array right after each call, so the second call cannot disturb the first
                // result.
                gotSystemEvents = GetSystemEventsViaODBC(nso, singleEvent, eventTime, out returnListEntries, out moreEventsAvailable);
            }
            else
            {
                gotSystemEvents = GetSystemEvents(nso, singleEvent, eventTime, out returnListEntries, out moreEventsAvailable);
            }

            systemEvents = returnListEntries.ToArray();
            // The relay's system event buffer is treated as exactly 40 slots. The system part
            // counts as complete when the 40 slots are all parsed events, all empty, or a mix
            // adding up to 40. A single-event read counts as complete when its one slot was read.
            // Any other total is reported as partial, with the number that was read.
            if (systemEvents.Length == 40)
            {
                gotSystemEvents = true;
                new PCMToolMessage(_langSupport.GetMessages("100510", _cultureName), Category.Information, string.Empty, _iedCaption);
            }
            else if (_empSysEvents.Count == 40)
            {
                gotSystemEvents = true;
                new PCMToolMessage(_langSupport.GetMessages("900723", _cultureName), Category.Information, string.Empty, _iedCaption);
            }
            else if (systemEvents.Length + _empSysEvents.Count == 40 || (singleEvent && systemEvents.Length + _empSysEvents.Count == 1))
            {
                gotSystemEvents = true;
                new PCMToolMessage(_langSupport.GetMessages("100510", _cultureName), Category.Information, string.Empty, _iedCaption);
            }
            else
            {
                // Example: 30 parsed events and 5 blank slots total 35, so the system part is
                // partial and the critical message reports 30; when nothing was parsed, the
                // message is skipped.
                gotSystemEvents = false;
                if (systemEvents.Length != 0)
                {
                    new PCMToolMessage(_langSupport.GetMessages("900547", _cultureName) + systemEvents.Length + _langSupport.GetMessages("900548", _cultureName), Category.Critical, string.Empty, _iedCaption);
                }
            }
            if (_dataObject.IsIEDCommandSupported)
            {
                gotProcessEvents = GetProcessEventsViaODBC(nso, singleEvent, eventTime, out returnListEntries, out moreEventsAvailable, eventsAfterStartTime);
            }
            else
            {
                gotProcessEvents = GetProcessEvents(nso, singleEvent, eventTime, out returnListEntries, out moreEventsAvailable, eventsAfterStartTime);
            }

            processEvents = returnListEntries.ToArray();
            // Process completeness is reported only when at least one process event came back:
            // message 900567 when the reader succeeded, a critical 900804 when it did not.
            if (processEvents.Length != 0)
            {
                if (gotProcessEvents)
                {
                    new PCMToolMessage(_langSupport.GetMessages("900567", _cultureName), Category.Information, string.Empty, _iedCaption);
                }
                else
                {
                    new PCMToolMessage(_langSupport.GetMessages("900804", _cultureName), Category.Critical);
                }
            }

            int eventsIndex = 0;
            // Example: 3 system and 2 process events give an array of 5, with system events at
            // indices 0 to 2 and process events at 3 and 4.
            int allEventsCount = systemEvents.Length + processEvents.Length;
            eventEntry = new PCMEventListEntry[allEventsCount];

            foreach (PCMEventListEntry systems in systemEvents)
            {
                eventEntry[eventsIndex] = systems;
                eventsIndex++;
            }

            foreach (PCMEventListEntry processes in processEvents)
            {
                eventEntry[eventsIndex] = processes;
                eventsIndex++;
            }
            // A partial system read or a failed process read leaves the result false, although the
            // merged events are still returned through eventEntry.
            if (gotSystemEvents && gotProcessEvents)
            {
                getEvent = true;
                _sharedMethods.UpdateIEDInteractionTimeStamp(nso, _dataObject.IsIEDCommandSupported, _dataObject.DefaultUid, "900878");
            }

            moreEventsAvailable = false;
            return getEvent;
        }
        /// <summary>
        /// Hashes the ASCII bytes of the signal name with MD5, writes the 16 bytes as 32 lowercase
        /// hex digits and parses them as a Guid, so equal names always give equal GUIDs.
        /// Encoding.ASCII turns each character outside ASCII into '?', so names that differ only in
        /// such characters give the same GUID.
        /// </summary>
        private Guid GetUniqueGUID(string signalName)
        {
            byte[] result;
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            try
            {
                result = md5.ComputeHash(Encoding.ASCII.GetBytes(signalName));


                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < result.Length; i++)
                    sb.AppendFormat("{0:x2}", result[i]);
                return new Guid(sb.ToString());
            }
            finally
            {
                // The provider is disposed in finally, so it is released even when hashing throws.
                if (md5 != null)
                    ((IDisposable)md5).Dispose();
            }
        }
        /// <summary>
        /// Formats a DateTime for the SPA start-time command with zero padding: four-digit year,
        /// two-digit month, day, hour, minute and second, three-digit milliseconds, and a 24-hour
        /// clock from DateTime.Hour. For example 14 h, 5 min, 7 s and 42 ms give the time part
        /// 14.05;07.042. Unlike the parsed responses, the year here has four digits.
        /// </summary>
        private string ConvertDateTimeToString(DateTime dateTime)
        {
            int month, day, year;
            int hour, min, sec, milSec;
            string eventTime = string.Empty;
            try
            {
                month = dateTime.Month;
                day = dateTime.Day;
                year = dateTime.Year;
                hour = dateTime.Hour;
                min = dateTime.Minute;
                sec = dateTime.Second;
                milSec = dateTime.Millisecond;
                //Format should be in yyyy-mm-dd hh.mm;ss.fff
                eventTime = year.ToString("0000") + "-" + month.ToString("00") + "-" + day.ToString("00") + " " + hour.ToString("00") + "." + min.ToString("00") + ";" + sec.ToString("00") + "." + milSec.ToString("000");
            }
            catch (Exception)
            {
                // The fallback formats with the thread culture, which the public callers have set
                // to invariant.
                eventTime = dateTime.ToString();
            }
            return eventTime;
        }
        /// <summary>
        /// Reads process events from the IED's runtime database. The event list info gives
        /// StartEventListKey and NextEventListKey; a full read fetches all events and stores
        /// NextEventListKey, while an incremental read fetches only the keys between the stored key
        /// and the current next key, in two ranges when the keys have wrapped. Returns true once
        /// the connection is up, even when no new events exist.
        /// </summary>
        private bool GetProcessEventsViaODBC
            (IPCMNavigatorStructureObject nso, bool singleEvent, DateTime eventTime,
            out List<PCMEventListEntry> eventList, out bool moreEventsAvailable, bool eventsAfterStartTime)
        {
            int startEventListKey = 0;
            int nextEventListKey = 0;
            DataSet eventListInfo = null;
            DataSet processEventsFromIED = null;
            bool eventRetrived = false;
            string eventResult = null;
            PCMEventListEntry eventlstEntry = null;
            eventList = new List<PCMEventListEntry>();
            bool runtimeDBConnectionStarted = false;
            try
            {
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }

                _iedCaption = nso.Caption;
                _isEndSessionNeeded = true;
                // Without an IP property nothing is read and false is returned.
                if (nso.Dso.HasProperty("IP"))
                {
                    ipAddress = nso.Dso.GetPropertyValue("IP").ToString();

                    if (_dataObject.IsvalidIp(ipAddress))
                    {
                        _isEndSessionNeeded = false;
                        // An existing runtime connection is reused; otherwise a new session is
                        // opened through the data helper. The flag was cleared just above, so the
                        // finally block leaves either connection open.
                        if (_dataObject.RuntimeDBConnection != null)
                        {
                            ((CPDADebugFacade)_cpDADebugFacade).RuntimeDBConnection = _dataObject.RuntimeDBConnection;
                            runtimeDBConnectionStarted = true;
                        }
                        else
                        {
                            runtimeDBConnectionStarted = _dataObject.BeginSessionForRunTimeDB(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                            ((CPDADebugFacade)_cpDADebugFacade).RuntimeDBConnection = _dataObject.RuntimeDBConnection;
                        }
                        if (runtimeDBConnectionStarted)
                        {

                            eventListInfo = ((CPDADebugFacade)_cpDADebugFacade).GetEventListInfo();
                            // Only the first row of the first table is used, and both keys must
                            // parse as integers; an empty result skips all reads but still returns
                            // true.
                            if (eventListInfo.Tables != null && eventListInfo.Tables[0].Select().Length != 0)
                            {
                                DataRow row = eventListInfo.Tables[0].Rows[0];
                                startEventListKey = int.Parse(row["StartEventListKey"].ToString());
                                nextEventListKey = int.Parse(row["NextEventListKey"].ToString());

                                if (!eventsAfterStartTime)
                                {
                                    // A full read records the current next key before fetching, so
                                    // the following incremental read starts from this point.
                                    _nextStartEventKey = nextEventListKey;
                                    processEventsFromIED = ((CPDADebugFacade)_cpDADebugFacade).GetProcessEvents();

                                    if (processEventsFromIED.Tables != null && processEventsFromIED.Tables[0].Select().Length != 0)
                                    {
                                        foreach (DataRow processEvents in processEventsFromIED.Tables[0].Rows)
                                        {
                                            // The Time text is read from its fifth character on,
                                            // parsed by Convert.ToDateTime under the thread
                                            // culture and reformatted as yy-MM-dd HH.mm;ss.fff,
                                            // then joined with InputSignal and Value by commas.
                                            // FillProcessEvents adds 2000 to the two-digit year,
                                            // so only years 2000 to 2099 come back unchanged.
                                            eventResult = Convert.ToDateTime(processEvents["Time"].ToString().Substring(4)).ToString("yy-MM-dd HH.mm;ss.fff") + "," + processEvents["InputSignal"].ToString() + "," + processEvents["Value"].ToString();
                                            FillProcessEvents(out eventlstEntry, nso, eventResult);
                                            eventList.Add(eventlstEntry);
                                            eventRetrived = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (_nextStartEventKey != nextEventListKey)
                                    {
                                        // Equal keys mean no new events. A stored key below the
                                        // next key reads that one range. Otherwise the keys have
                                        // wrapped: with stored key 995, start key 1 and next key
                                        // 4, keys from 995 up to 1000 are read, then keys from 1
                                        // up to 4, and 4 becomes the stored key. On a new instance
                                        // the stored key is 0, so the first incremental read
                                        // covers 0 up to the next key.
                                        if (_nextStartEventKey < nextEventListKey)
                                        {
                                            processEventsFromIED = ((CPDADebugFacade)_cpDADebugFacade).GetProcessEventsByKey(_nextStartEventKey, nextEventListKey);
                                            _nextStartEventKey = nextEventListKey;

                                            if (processEventsFromIED.Tables != null && processEventsFromIED.Tables[0].Select().Length != 0)
                                            {
                                                foreach (DataRow processEvents in processEventsFromIED.Tables[0].Rows)
                                                {
                                                    eventResult = Convert.ToDateTime(processEvents["Time"].ToString().Substring(4)).ToString("yy-MM-dd HH.mm;ss.fff") + "," + processEvents["InputSignal"].ToString() + "," + processEvents["Value"].ToString();
                                                    FillProcessEvents(out eventlstEntry, nso, eventResult);
                                                    eventList.Add(eventlstEntry);
                                                    eventRetrived = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // overflow case
                                            processEventsFromIED = ((CPDADebugFacade)_cpDADebugFacade).GetProcessEventsByKey(_nextStartEventKey, 1000);
                                            if (processEventsFromIED.Tables != null && processEventsFromIED.Tables[0].Select().Length != 0)
                                            {
                                                foreach (DataRow processEvents in processEventsFromIED.Tables[0].Rows)
                                                {
                                                    eventResult = Convert.ToDateTime(processEvents["Time"].ToString().Substring(4)).ToString("yy-MM-dd HH.mm;ss.fff") + "," + processEvents["InputSignal"].ToString() + "," + processEvents["Value"].ToString();
                                                    FillProcessEvents(out eventlstEntry, nso, eventResult);
                                                    eventList.Add(eventlstEntry);
                                                    eventRetrived = true;
                                                }
                                            }

                                            processEventsFromIED = ((CPDADebugFacade)_cpDADebugFacade).GetProcessEventsByKey(startEventListKey, nextEventListKey);
                                            if (processEventsFromIED.Tables != null && processEventsFromIED.Tables[0].Select().Length != 0)
                                            {
                                                foreach (DataRow processEvents in processEventsFromIED.Tables[0].Rows)
                                                {
                                                    eventResult = Convert.ToDateTime(processEvents["Time"].ToString().Substring(4)).ToString("yy-MM-dd HH.mm;ss.fff") + "," + processEvents["InputSignal"].ToString() + "," + processEvents["Value"].ToString();
                                                    FillProcessEvents(out eventlstEntry, nso, eventResult);
                                                    eventList.Add(eventlstEntry);
                                                    eventRetrived = true;
                                                }
                                            }
                                            _nextStartEventKey = nextEventListKey;
                                        }
                                    }
                                }
                            }
                            eventRetrived = true;
                        }
                        else
                        {
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Minor, _iedCaption);
                            new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Critical, string.Empty, _iedCaption);
                        }
                    }
                }
            }
            catch (HandshakeFailureException e)
            {
                // Both catch blocks log, end all database sessions when commands are supported and
                // swallow the error; the method returns whatever eventRetrived held when the
                // failure occurred.
                moreEventsAvailable = false;
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
                new PCMToolMessage(e.Message, Category.Error);
            }
            catch (Exception e)
            {
                moreEventsAvailable = false;
                Log.Write(e + " in GetProcessEvents method", SeverityLevel.Error, _iedCaption);

                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
            }
            finally
            {

                // Ends the runtime session only while the flag is still true, which happens when
                // the IP property is missing or the address is invalid.
                if (((CPDADebugFacade)_cpDADebugFacade).RuntimeDBConnection != null)
                {
                    if (_isEndSessionNeeded)
                    {
                        ((CPDADebugFacade)_cpDADebugFacade).EndSessionForRuntimeDB();
                    }
                }
            }
            moreEventsAvailable = false;
            return eventRetrived;
        }
        /// <summary>
        /// Reads system events over a debug connection under the client key in _newClientKey. When
        /// nothing is registered for that key, the definition rows are written to the monitor table
        /// under a fresh key, the method waits two seconds and reads again. Rows whose Object
        /// column is 0 are skipped, non-blank Data is parsed with FillSystemEvents, and blank Data
        /// goes to _empSysEvents for the 40-slot check in GetUnknownEvents.
        /// </summary>
        private bool GetSystemEventsViaODBC(IPCMNavigatorStructureObject nso, bool singleEvent, DateTime eventTime, out List<PCMEventListEntry> eventList, out bool moreEventsAvailable)
        {
            bool gotEvent = false;
            string sysEventsRead = string.Empty;
            PCMEventListEntry eventlstEntry = null;
            eventList = new List<PCMEventListEntry>();
            string locationFile = string.Empty;
            DataSet sysevents = new DataSet();
            bool isDataInserted = false;
            bool sysEventConnection = false;
            try
            {
                if (string.IsNullOrEmpty(_cultureName))
                {
                    _cultureName = _langSupport.GetCurrentCulture(nso);
                }
                _empSysEvents.Clear();
                _iedCaption = nso.Caption;
                _isEndSessionNeeded = true;
                locationFile = GetLocation(nso, "SystemEvent");

                // Without an IP property the address from an earlier call is used; an invalid
                // address skips the read and returns false.
                if (nso.Dso.HasProperty("IP"))
                {
                    ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                }

                if (_dataObject.IsvalidIp(ipAddress))
                {
                    using (DataTable sysEventsTable = _eventFacade.ReadEventFile(locationFile, "SystemEventList", "SystemEvent"))
                    {
                        _isEndSessionNeeded = false;
                        // An open debug connection on the data helper is reused, otherwise a debug
                        // session is started through the helper; either way the flag is false, so
                        // this method does not end it.
                        if (_dataObject.Connection != null)
                        {
                            ((CPDADebugFacade)_cpDADebugFacade).Connection = _dataObject.Connection;
                            sysEventConnection = true;
                        }
                        else
                        {
                            sysEventConnection = _dataObject.BeginDebugSession(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                            ((CPDADebugFacade)_cpDADebugFacade).Connection = _dataObject.Connection;
                        }
                        if (sysEventConnection)
                        {
                            sysevents = ((CPDADebugFacade)_cpDADebugFacade).GetSystemEvents(_newClientKey);

                            // An empty result means nothing is registered under the current client
                            // key, which on a new instance is 0.
                            if (sysevents.Tables[0].Select().Length == 0)
                            {
                                // The flag is false at this point, so the guard does not end the
                                // session. Requesting a new key makes
                                // UpdateSystemEventsInMonitorTable fetch one before it writes the
                                // rows.
                                if (_isEndSessionNeeded) _cpDADebugFacade.EndDebugSession();
                                _isNewClientKeyRequired = true;
                                isDataInserted = UpdateSystemEventsInMonitorTable(sysEventsTable);

                                if (isDataInserted)
                                {
                                    // Waits 2000 ms before reading back with the new client key.
                                    // UpdateSystemEventsInMonitorTable leaves the flag false after
                                    // fetching a key, so the read reuses the open connection.
                                    Thread.Sleep(2000);
                                    if (_dataObject.IsIEDCommandSupported)
                                    {
                                        _isEndSessionNeeded = false;
                                    }
                                    if (_isEndSessionNeeded)
                                    {
                                        _cpDADebugFacade.BeginDebugSession(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                                        sysevents = ((CPDADebugFacade)_cpDADebugFacade).GetSystemEvents(_newClientKey);
                                        _cpDADebugFacade.EndDebugSession();
                                    }
                                    else
                                    {
                                        sysevents = ((CPDADebugFacade)_cpDADebugFacade).GetSystemEvents(_newClientKey);
                                    }
                                }
                            }
                            else
                            {
                                if (_isEndSessionNeeded)
                                {
                                    _cpDADebugFacade.EndDebugSession();
                                }
                            }
                            // If the monitor update failed, sysevents still holds the empty first
                            // result, so no entries are added and false is returned.
                            foreach (DataRow rows in sysevents.Tables[0].Rows)
                            {
                                if (!rows["Object"].ToString().Equals("0"))
                                {
                                    sysEventsRead = rows["Data"].ToString();
                                    if (!string.IsNullOrEmpty(sysEventsRead.Trim()))
                                    {
                                        FillSystemEvents(out eventlstEntry, nso, sysEventsRead.Trim());
                                        eventList.Add(eventlstEntry);
                                        gotEvent = true;
                                    }
                                    else
                                    {
                                        _empSysEvents.Add(sysEventsRead);
                                        Log.Write("No Data present for the System Event #" + _empSysEvents.Count, SeverityLevel.Info, _iedCaption);

                                    }
                                }
                            }
                        }
                        else
                        {
                            Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Minor, _iedCaption);
                            new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Critical, string.Empty, _iedCaption);
                            // A failed connection is reported as a critical message and returns
                            // before any row is read.
                            moreEventsAvailable = false;
                            return gotEvent;
                        }
                    }
                }
            }
            catch (HandshakeFailureException e)
            {
                // Handshake failures are reported; both catch blocks end all database sessions
                // when commands are supported and return the events parsed so far.
                Log.Write(e.Message, SeverityLevel.Info, nso.Caption);
                new PCMToolMessage(e.Message, Category.Error);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
            }
            catch (Exception e)
            {
                moreEventsAvailable = false;
                Log.Write(e + " in GetSystemEventsViaODBC method", SeverityLevel.Error, _iedCaption);
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(nso);
                }
            }
            finally
            {
                if (_cpDADebugFacade != null)
                {
                    if (_isEndSessionNeeded)
                    {
                        _cpDADebugFacade.EndDebugSession();
                    }
                }
            }
            moreEventsAvailable = false;
            return gotEvent;
        }
        /// <summary>
        /// Registers every row of the system event definition table in the IED's monitor table
        /// under one client key inside a debug transaction, getting a new key first when one is
        /// required. The commit result is returned; any exception rolls back, ends the database
        /// sessions and returns false.
        /// </summary>
        private bool UpdateSystemEventsInMonitorTable(DataTable sysEventsTable)
        {
            int valid = 1;
            bool isDataUpdated = false;
            string diff = string.Empty;
            string DBTable = string.Empty;
            bool isNewClientKeyGenerated = false;
            string attribute = string.Empty;
            string trigger = string.Empty;
            bool isConnectionStarted = false;
            try
            {
                _isEndSessionNeeded = true;
                if (_isNewClientKeyRequired)
                {
                    // The debug connection belongs to the data helper on this path, so the finally
                    // block leaves it open and the flag stays false for the caller.
                    _isEndSessionNeeded = false;
                    if (_dataObject.Connection != null)
                    {
                        ((CPDADebugFacade)_cpDADebugFacade).Connection = _dataObject.Connection;
                        _cpDADebugFacade.BeginDebugTransaction();
                        isConnectionStarted = true;
                    }
                    else
                    {
                        isConnectionStarted = _dataObject.BeginDebugSession(_dataObject.DSNMemdbVersion, ipAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                        ((CPDADebugFacade)_cpDADebugFacade).Connection = _dataObject.Connection;
                        _cpDADebugFacade.BeginDebugTransaction();
                    }
                    // When no connection could be started, _isNewClientKeyRequired stays true, no
                    // rows are written, and the result is whatever CommitDebugTransaction reports.
                    if (isConnectionStarted)
                    {
                        _newClientKey = 0;
                        isNewClientKeyGenerated = true;
                        _newClientKey = _cpDADebugFacade.GetNewClientKey();
                        _isNewClientKeyRequired = false;
                    }
                    else
                    {
                        Log.Write("IED Cannot be Connected, ODBC Error", SeverityLevel.Minor);
                        new PCMToolMessage(_langSupport.GetMessages("100051", _cultureName), Category.Critical, string.Empty);
                    }
                }

                if (!_isNewClientKeyRequired)
                {
                    // When the key was already known, no transaction has been begun yet, so one is
                    // started before writing.
                    if (!isNewClientKeyGenerated)
                    {
                        _cpDADebugFacade.BeginDebugTransaction();
                        isNewClientKeyGenerated = true;
                    }
                    foreach (DataRow irows in sysEventsTable.Rows)
                    {
                        // Each AttributeOID is split like the command OID in ClearIEDEventBuffers:
                        // parts one to three name the table and parts four to six the trigger, so
                        // x.y.z.p.q.r gives table x.y.z and trigger p.q.r. Each row is registered
                        // with valid 1 and type SysEvent; a shorter OID throws and the transaction
                        // is rolled back.
                        attribute = irows["AttributeOID"].ToString();
                        DBTable = attribute.Split('.')[0] + "." + attribute.Split('.')[1] + "." + attribute.Split('.')[2];
                        trigger = attribute.Split('.')[3] + "." + attribute.Split('.')[4] + "." + attribute.Split('.')[5];
                        ((CPDADebugFacade)_cpDADebugFacade).UpdateSystemEvents(_newClientKey, DBTable, trigger, valid, "SysEvent");
                    }
                }

                isDataUpdated = _cpDADebugFacade.CommitDebugTransaction();
                return isDataUpdated;
            }
            catch (Exception e)
            {
                Log.Write(e, SeverityLevel.Error);
                new PCMToolMessage(e.Message, Category.Error, string.Empty);
                _cpDADebugFacade.RollBackDebugTransaction();
                if (_dataObject.IsIEDCommandSupported)
                {
                    _dataObject.EndSessionForAllDB();
                    _sharedMethods.ClearSessionManagement(_nso);
                }
                isDataUpdated = false;
            }
            finally
            {
                // The session is ended only on the path that did not fetch a new key, because the
                // key path clears the flag.
                if (((CPDADebugFacade)_cpDADebugFacade).Connection != null)
                {
                    if (_isEndSessionNeeded)
                    {
                        _cpDADebugFacade.EndDebugSession();
                    }
                }
            }
            return isDataUpdated;
        }

        #endregion
    }
}
