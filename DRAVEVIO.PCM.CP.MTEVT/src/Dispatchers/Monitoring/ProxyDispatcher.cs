/*
 * Wraps an inner signal-monitoring dispatcher and adds a user-authority check in front of most of
 * its operations before forwarding each call. For most guarded calls a DataHelper is built from
 * the navigator object that InitSignalMonitoringHandling stored in _nso, so that method has to run
 * first. The authority service is read from that helper and, when user management is enabled, the
 * check throws UnauthorizedAccessException for a user who lacks the needed tool and operation
 * rights. The four events of the inner dispatcher are re-raised through this proxy's own events.
 * Offline failures while reading or selecting values set a flag on the DataHelper, and the next
 * page query reads that flag to skip its authority check once.
 */
using System;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.DataAccess;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.Monitoring
{
    /// <summary>
    /// Implements the v20 monitoring interface by holding one inner dispatcher and casting it to
    /// older interface versions for calls that belong to them; callers see only this proxy.
    /// </summary>
    public class ProxyDispatcher : IPCMSignalMonitoringDispatcher_v20
    {
        #region private variables
        /// <summary>
        /// Navigator object saved by InitSignalMonitoringHandling; the force, unforce, value and
        /// stop methods build their DataHelper from it rather than from an argument, so it stays
        /// null until InitSignalMonitoringHandling has run.
        /// </summary>
        private IPCMNavigatorStructureObject _nso = null;
        /// <summary>
        /// Each guarded method resets this to null and then reloads it from the current DataHelper;
        /// DoAuthorityServices reads it without a null check, so callers only invoke it after
        /// confirming it is non-null.
        /// </summary>
        private DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService _authorityService = null;
        /// <summary>
        /// Declared as the v20 interface; members of earlier interface versions are reached by
        /// casting it at each call.
        /// </summary>
        private IPCMSignalMonitoringDispatcher_v20 _dispatcher = null;
        private CommonHelper _sharedMethods = null;
        /// <summary>
        /// Set true only when BeginForcingTransaction succeeds, and set false by
        /// EndForcingTransaction on the command-supported path; StopSignalMonitoringHandling passes
        /// it to DoCommonAuthorityServices.
        /// </summary>
        private bool _isForcing = false;
        /// <summary>
        /// Holds the DataHelper from the most recent guarded call; the offline catch blocks write
        /// the offline flag through it, and it keeps its earlier value (or null) if the newest
        /// InitializeDataHelper call threw before assignment.
        /// </summary>
        protected DataHelper dataHelperObject = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Subscribes once, at construction, to all four inner events with private forwarders, so
        /// anything attached to this proxy's events receives what the inner dispatcher raises; no
        /// unsubscription is shown.
        /// </summary>
        public ProxyDispatcher()
        {
            _dispatcher = new Dispatcher();
            _sharedMethods = new CommonHelper();
            ((IPCMSignalMonitoringDispatcher)_dispatcher).OnCriticalErrorReport += new CriticalErrorReportHandler(CriticalErrorReportEvent);
            ((IPCMSignalMonitoringDispatcher)_dispatcher).OnDeviceOffline += new DeviceOfflineHandler(DeviceOfflineEvent);
            ((IPCMSignalMonitoringDispatcher)_dispatcher).OnDeviceOnline += new DeviceOnlineHandler(DeviceOnlineEvent);
            ((IPCMSignalMonitoringDispatcher)_dispatcher).OnNewValuesAvailable += new NewValuesAvailableHandler(NewValuesAvailableEvent);
        }
        #endregion

        //code added for handling dispatcher events and exceptions 
        #region IPCMSignalMonitoringDispatcher Members
        public virtual bool GetPagesAndDefaultConfiguration(IPCMNavigatorStructureObject nso, ref Page[] pages, ref ValueMode defaultValueMode, ref int monitoringCapability, ref bool isDeviceOnline, DRAVEVIO.PCM.PCMInterfaces.FunctionNamingStyle functionNamingStyle)
        {
            // Checks Monitoring/Write authority and then forwards the page query; several
            // communication or key errors are absorbed by raising events or logging and then
            // repeating the inner query without the authority step.
            bool result = false;
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                m_oDataHelper = _sharedMethods.InitializeDataHelper(nso);
                this.dataHelperObject = m_oDataHelper;
                _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                if (_authorityService != null)
                {
                    // When a previous GetSignalValues or SetValuesToBeMonitored call raised the
                    // offline event, this call skips the authority check once and clears the flag,
                    // so the following page query checks again.
                    if (!m_oDataHelper.IsDeviceOfflineEventRaisedForMT)
                    {
                        DoAuthorityServices(nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.Write);
                    }
                    else
                    {
                        m_oDataHelper.IsDeviceOfflineEventRaisedForMT = false;
                    }
                }
                // The ref arguments are passed straight through, so whatever the inner dispatcher
                // writes into pages, value mode, capability and online state reaches the caller
                // unchanged.
                result = this._dispatcher.GetPagesAndDefaultConfiguration(nso, ref pages, ref defaultValueMode, ref monitoringCapability, ref isDeviceOnline, functionNamingStyle);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.IedOfflineException)
            {
                // Subscribers are told the device is offline, and the inner query is then repeated
                // so the caller still receives a result; an exception from this second call
                // propagates out of the catch block.
                if (this.OnDeviceOffline != null)
                {
                    this.OnDeviceOffline();
                }
                result = this._dispatcher.GetPagesAndDefaultConfiguration(nso, ref pages, ref defaultValueMode, ref monitoringCapability, ref isDeviceOnline, functionNamingStyle);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.TechKeyMismatchException)
            {
                // A key mismatch thrown by the setup, the authority check or the first inner call
                // is not reported; the inner query is simply repeated without the authority step.
                result = this._dispatcher.GetPagesAndDefaultConfiguration(nso, ref pages, ref defaultValueMode, ref monitoringCapability, ref isDeviceOnline, functionNamingStyle);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.IEDVersionMismatchException)
            {
                result = this._dispatcher.GetPagesAndDefaultConfiguration(nso, ref pages, ref defaultValueMode, ref monitoringCapability, ref isDeviceOnline, functionNamingStyle);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.LoginCancelException)
            {
                // The core login-cancel exception is replaced by the interface-level
                // LoginCancelledException built with no arguments, so the original exception is
                // not passed on to the caller.
                throw new LoginCancelledException();
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.HandshakeFailureException ex)
            {
                // The handshake failure is logged as an error under the navigator object's caption
                // before the query is repeated; nso must be non-null here or the log call itself
                // throws.
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(ex.Message, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Error, nso.Caption);
                result = this._dispatcher.GetPagesAndDefaultConfiguration(nso, ref pages, ref defaultValueMode, ref monitoringCapability, ref isDeviceOnline, functionNamingStyle);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public virtual bool BeginForcingTransaction(IPCMNavigatorStructureObject nso)
        {
            // Unlike the force and unforce methods, this one builds the DataHelper and runs the
            // check from its own nso argument, with Monitoring_Forcing/WriteSetting rights and no
            // IsIEDCommandSupported test.
            _authorityService = null;
            bool result = false;
            try
            {
                DataHelper m_oDataHelper = null;
                m_oDataHelper = _sharedMethods.InitializeDataHelper(nso);
                this.dataHelperObject = m_oDataHelper;
                _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                if (_authorityService != null)
                {
                    DoAuthorityServices(nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring_Forcing, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.WriteSetting);
                }
                result = ((IPCMSignalMonitoringDispatcher_v15)_dispatcher).BeginForcingTransaction(nso);
                // A false result leaves _isForcing unchanged, so a failed begin does not clear a
                // forcing state that is already active.
                if (result == true)
                {
                    _isForcing = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public virtual bool EndForcingTransaction(IPCMNavigatorStructureObject nso)
        {
            bool result = false;
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                // The DataHelper and the authority check come from the stored _nso, while the
                // inner EndForcingTransaction receives the nso argument; the two are the same only
                // when the caller passes the object it used for InitSignalMonitoringHandling.
                m_oDataHelper = _sharedMethods.InitializeDataHelper(this._nso);
                this.dataHelperObject = m_oDataHelper;
                // The forcing authority check and the reset of _isForcing happen only when the
                // device supports the command; otherwise the call is forwarded unchecked and
                // _isForcing keeps its value.
                if (m_oDataHelper.IsIEDCommandSupported)
                {
                    _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring_Forcing, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.WriteSetting);
                    }
                    result = ((IPCMSignalMonitoringDispatcher_v15)_dispatcher).EndForcingTransaction(nso);
                    // Cleared whatever the inner result, so a false return from
                    // EndForcingTransaction still marks the forcing session as over.
                    _isForcing = false;
                }
                else
                {
                    result = ((IPCMSignalMonitoringDispatcher_v15)_dispatcher).EndForcingTransaction(nso);
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool ForceMultipleSignalValue(ref Signal[] signals)
        {
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                // The multi-signal, single-signal and unforce methods share one pattern: build the
                // DataHelper from _nso, run the Monitoring_Forcing/WriteSetting check only when
                // IsIEDCommandSupported is true and a service exists, then forward the call; both
                // branches make the same inner call.
                m_oDataHelper = _sharedMethods.InitializeDataHelper(this._nso);
                this.dataHelperObject = m_oDataHelper;
                if (m_oDataHelper.IsIEDCommandSupported)
                {
                    _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring_Forcing, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.WriteSetting);
                    }
                    // The multi-signal force and unforce calls and the forcing transactions are
                    // v15 members and are reached through that cast; the ref array lets the inner
                    // dispatcher write back updated signal entries.
                    return ((IPCMSignalMonitoringDispatcher_v15)_dispatcher).ForceMultipleSignalValue(ref signals);
                }
                else
                    return ((IPCMSignalMonitoringDispatcher_v15)_dispatcher).ForceMultipleSignalValue(ref signals);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool UnForceMultipleSignalValue(ref Signal[] signals)
        {
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                m_oDataHelper = _sharedMethods.InitializeDataHelper(this._nso);
                this.dataHelperObject = m_oDataHelper;
                if (m_oDataHelper.IsIEDCommandSupported)
                {
                    _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring_Forcing, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.WriteSetting);
                    }
                    return ((IPCMSignalMonitoringDispatcher_v15)_dispatcher).UnForceMultipleSignalValue(ref signals);
                }
                else
                    return ((IPCMSignalMonitoringDispatcher_v15)_dispatcher).UnForceMultipleSignalValue(ref signals);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool ChangeReferenceChannel(ref Channel channel)
        {
            try
            {
                // Reference-channel and value-mode calls are plain pass-throughs with no
                // DataHelper setup and no authority check.
                return ((IPCMSignalMonitoringDispatcher)_dispatcher).ChangeReferenceChannel(ref channel);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool ChangeValueMode(ValueMode valueMode)
        {
            try
            {
                return ((IPCMSignalMonitoringDispatcher)_dispatcher).ChangeValueMode(valueMode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool ForceSignalValue(ref Signal signal)
        {
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                m_oDataHelper = _sharedMethods.InitializeDataHelper(this._nso);
                this.dataHelperObject = m_oDataHelper;
                if (m_oDataHelper.IsIEDCommandSupported)
                {
                    _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring_Forcing, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.WriteSetting);
                    }
                    // Single-signal forcing uses the base interface cast; the ref signal is passed
                    // through so values written by the inner dispatcher reach the caller.
                    return ((IPCMSignalMonitoringDispatcher)_dispatcher).ForceSignalValue(ref signal);
                }
                else
                    return ((IPCMSignalMonitoringDispatcher)_dispatcher).ForceSignalValue(ref signal);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool GetCurrentReferenceChannel(ref Channel channel)
        {
            try
            {
                return ((IPCMSignalMonitoringDispatcher)_dispatcher).GetCurrentReferenceChannel(ref channel);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool GetCurrentValueMode(ref ValueMode valueMode)
        {
            try
            {
                return ((IPCMSignalMonitoringDispatcher)_dispatcher).GetCurrentValueMode(ref valueMode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool GetPagesAndDefaultConfiguration(IPCMNavigatorStructureObject nso, ref Page[] pages, ref ValueMode defaultValueMode, ref int monitoringCapability, ref bool isDeviceOnline)
        {
            try
            {
                // This five-argument overload goes directly to the base-interface version, so it
                // has none of the authority check, offline-flag handling or retries of the
                // overload that takes a naming style.
                return ((IPCMSignalMonitoringDispatcher)_dispatcher).GetPagesAndDefaultConfiguration(nso, ref pages, ref defaultValueMode, ref monitoringCapability, ref isDeviceOnline);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool GetRefreshingRateBoundaries(ref double minRateInMillisecond, ref double maxRateInMillisecond)
        {
            try
            {
                // The ref boundaries are filled by the inner dispatcher; the proxy neither
                // validates nor orders the minimum and maximum it returns.
                return ((IPCMSignalMonitoringDispatcher)_dispatcher).GetRefreshingRateBoundaries(ref minRateInMillisecond, ref maxRateInMillisecond);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool GetSignalValues(ref Module[] allSignalSupervised)
        {
            bool result = false;
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                // Every value poll builds a DataHelper from _nso and runs the Monitoring/Write
                // check when a service exists, with no IsIEDCommandSupported test, so a user check
                // runs on each refresh.
                m_oDataHelper = _sharedMethods.InitializeDataHelper(_nso);
                dataHelperObject = m_oDataHelper;
                _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                if (_authorityService != null)
                {
                    DoAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.Write);
                }
                result = (this._dispatcher).GetSignalValues(ref allSignalSupervised);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.IedOfflineException ex)
            {
                // The offline flag is set before the event is raised so that the next
                // GetPagesAndDefaultConfiguration skips its authority check once; both flag and
                // event are skipped when nobody subscribes, and the exception is rethrown so the
                // poll still fails for the caller.
                if (OnDeviceOffline != null)
                {
                    if (this.dataHelperObject != null)
                    {
                        this.dataHelperObject.IsDeviceOfflineEventRaisedForMT = true;
                    }
                    OnDeviceOffline();
                }
                throw (ex);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.IEDDeadException ex)
            {
                // A dead-device exception is handled exactly like an offline one: flag, event,
                // then rethrow.
                if (OnDeviceOffline != null)
                {
                    if (this.dataHelperObject != null)
                    {
                        this.dataHelperObject.IsDeviceOfflineEventRaisedForMT = true;
                    }
                    OnDeviceOffline();
                }
                throw (ex);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.HandshakeFailureException ex)
            {
                // Here a handshake failure is treated as going offline and rethrown, unlike the
                // page query, which logs it and retries.
                if (OnDeviceOffline != null)
                {
                    if (this.dataHelperObject != null)
                    {
                        this.dataHelperObject.IsDeviceOfflineEventRaisedForMT = true;
                    }
                    OnDeviceOffline();
                }
                throw (ex);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.LoginCancelException ex)
            {
                PCMToolException PCMException = new PCMToolException(ex.Message, Category.IEDCommunication);
                // The caller receives LoginCancelledException whatever the core exception's
                // message was.
                throw new LoginCancelledException();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public virtual bool InitSignalMonitoringHandling(IPCMNavigatorStructureObject nso)
        {
            try
            {
                // The navigator object is stored before forwarding, so it stays in place for later
                // calls even when the inner initialization throws.
                _nso = nso;
                return ((IPCMSignalMonitoringDispatcher)_dispatcher).InitSignalMonitoringHandling(nso);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Event raised by dispatcher to notify about critical error
        /// </summary>
        public event CriticalErrorReportHandler OnCriticalErrorReport;

        /// <summary>
        /// Event raised by dispatcher to notify that device became offline
        /// </summary>
        public event DeviceOfflineHandler OnDeviceOffline;

        /// <summary>
        /// Event raised by dispatcher to notify that device had came back online
        /// </summary>
        public event DeviceOnlineHandler OnDeviceOnline;

        /// <summary>
        /// Event raised by dispatcher to notify that new values are available
        /// </summary>
        public event NewValuesAvailableHandler OnNewValuesAvailable;

        public virtual bool SetRefreshingRate(ref double milliseconds)
        {
            try
            {
                // The ref rate is passed through, so the inner dispatcher can write back the rate
                // it actually applied.
                return ((IPCMSignalMonitoringDispatcher)_dispatcher).SetRefreshingRate(ref milliseconds);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool SetValuesToBeMonitored(Module[] valuesToBeMonitored)
        {
            bool result = false;
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                m_oDataHelper = _sharedMethods.InitializeDataHelper(_nso);
                this.dataHelperObject = m_oDataHelper;
                if (m_oDataHelper.IsIEDCommandSupported)
                {
                    _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                    if (_authorityService != null)
                    {
                        // The Monitoring/Write check runs only for a non-null, non-empty selection
                        // outside the default page; for example, an empty array or a default-page
                        // selection is forwarded with no check, so clearing the monitored set
                        // needs no rights.
                        if (valuesToBeMonitored != null && valuesToBeMonitored.Length > 0 && !m_oDataHelper.IsDefaultPage)
                        {
                            DoAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.Write);
                        }
                    }
                    result = ((IPCMSignalMonitoringDispatcher)_dispatcher).SetValuesToBeMonitored(valuesToBeMonitored);
                }
                else
                {
                    result = ((IPCMSignalMonitoringDispatcher)_dispatcher).SetValuesToBeMonitored(valuesToBeMonitored);
                }
                return result;
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.IedOfflineException ex)
            {
                // Offline handling here matches GetSignalValues: the flag is set on the latest
                // DataHelper, subscribers are told, and the exception is rethrown to the caller.
                if (OnDeviceOffline != null)
                {
                    if (this.dataHelperObject != null)
                    {
                        this.dataHelperObject.IsDeviceOfflineEventRaisedForMT = true;
                    }
                    OnDeviceOffline();
                }
                throw (ex);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.IEDDeadException ex)
            {
                if (OnDeviceOffline != null)
                {
                    if (this.dataHelperObject != null)
                    {
                        this.dataHelperObject.IsDeviceOfflineEventRaisedForMT = true;
                    }
                    OnDeviceOffline();
                }
                throw (ex);
            }
            catch (DRAVEVIO.PCM.CP.Core.Classes.HandshakeFailureException ex)
            {
                if (OnDeviceOffline != null)
                {
                    if (this.dataHelperObject != null)
                    {
                        this.dataHelperObject.IsDeviceOfflineEventRaisedForMT = true;
                    }
                    OnDeviceOffline();
                }
                throw (ex);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool StopSignalMonitoringHandling(IPCMNavigatorStructureObject nso)
        {
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                // The DataHelper comes from the stored _nso while the inner stop call receives the
                // nso argument.
                m_oDataHelper = _sharedMethods.InitializeDataHelper(_nso);
                this.dataHelperObject = m_oDataHelper;
                if (m_oDataHelper.IsIEDCommandSupported)
                {
                    _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                    if (_authorityService != null)
                    {
                        // Stopping passes both the Monitoring/Write and the
                        // Monitoring_Forcing/WriteSetting pairs plus the current forcing state, so
                        // an override can decide which rights are needed depending on whether a
                        // forcing session is open.
                        DoCommonAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring,
                        DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring_Forcing, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.Write,
                        DRAVEVIO.PCM.CP.Core.Interfaces.Operation.WriteSetting, _isForcing);

                    }
                    return ((IPCMSignalMonitoringDispatcher)_dispatcher).StopSignalMonitoringHandling(nso);
                }
                else
                    return ((IPCMSignalMonitoringDispatcher)_dispatcher).StopSignalMonitoringHandling(nso);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool UnForceSignalValue(ref Signal signal)
        {
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                // Unforcing one signal uses the same forcing rights and IsIEDCommandSupported
                // gating as forcing it.
                m_oDataHelper = _sharedMethods.InitializeDataHelper(this._nso);
                this.dataHelperObject = m_oDataHelper;
                if (m_oDataHelper.IsIEDCommandSupported)
                {
                    _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring_Forcing, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.WriteSetting);
                    }
                    return ((IPCMSignalMonitoringDispatcher)_dispatcher).UnForceSignalValue(ref signal);
                }
                else
                    return ((IPCMSignalMonitoringDispatcher)_dispatcher).UnForceSignalValue(ref signal);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public virtual bool UnforceAll(ref Module[] fullSpectrum)
        {
            _authorityService = null;
            try
            {
                DataHelper m_oDataHelper = null;
                // Unforce-all follows the same gating; the ref module array lets the inner
                // dispatcher return the updated spectrum of signals.
                m_oDataHelper = _sharedMethods.InitializeDataHelper(this._nso);
                this.dataHelperObject = m_oDataHelper;
                if (m_oDataHelper.IsIEDCommandSupported)
                {
                    _authorityService = m_oDataHelper.AuthorityHandlingService as DRAVEVIO.PCM.CP.Core.Interfaces.IAuthorityService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(_nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool.Monitoring_Forcing, DRAVEVIO.PCM.CP.Core.Interfaces.Operation.WriteSetting);
                    }
                    return ((IPCMSignalMonitoringDispatcher)_dispatcher).UnforceAll(ref fullSpectrum);
                }
                else
                    return ((IPCMSignalMonitoringDispatcher)_dispatcher).UnforceAll(ref fullSpectrum);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region AuthorityServices
        /// <summary>
        /// Does the authority services.
        /// </summary>
        /// <param name="nso">The nso.</param>
        /// <param name="tool">The tool.</param>
        /// <param name="operation">The operation.</param>
        protected virtual void DoAuthorityServices(IPCMNavigatorStructureObject nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool tool, DRAVEVIO.PCM.CP.Core.Interfaces.Operation operation)
        {
            // When user management is disabled for the navigator object, the method returns
            // without checking the user; it reads _authorityService without a null check, so each
            // caller tests it first.
            if (_authorityService.IsUserManagementEnabled(nso))
            {
                if (!_authorityService.IsValidUser(nso, tool, operation))
                {
                    // In most callers this exception passes out through the general catch; in the
                    // naming-style page query it also reaches the caller because none of the
                    // specific catch clauses there matches it.
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
            }

        }

        /// <summary>
        /// Does the common authority services.
        /// Do Common auth servcies made into virtual function to overwrite the function if necessary
        /// </summary>
        /// <param name="nso">The nso.</param>
        /// <param name="monTool">The monitoring tool.</param>
        /// <param name="monForcingTool">The monitoring forcing tool.</param>
        /// <param name="monToolOperation">The monitoring tool operation.</param>
        /// <param name="monforcingToolOperation">The monitoring forcing tool operation.</param>
        /// <param name="isForcingSessionStarted">if set to <c>true</c> [is forcing session started].</param>
        protected virtual void DoCommonAuthorityServices(IPCMNavigatorStructureObject nso,
        DRAVEVIO.PCM.CP.Core.Interfaces.Tool monTool,
        DRAVEVIO.PCM.CP.Core.Interfaces.Tool monForcingTool,
        DRAVEVIO.PCM.CP.Core.Interfaces.Operation monToolOperation,
        DRAVEVIO.PCM.CP.Core.Interfaces.Operation monforcingToolOperation,
        bool isForcingSessionStarted)
        {
            // In this base version only the user-management query runs and nothing depends on its
            // result, so no rights are checked here; the virtual method lets a subclass use the
            // two tool/operation pairs and the forcing flag.
            _authorityService.IsUserManagementEnabled(nso);
        }
        #endregion

        /// <summary>
        /// Reporting proxy that a critical error occurred
        /// </summary>
        /// <param name="errorReport">Error details</param>
        private void CriticalErrorReportEvent(CriticalErrorReportEventArgs errorReport)
        {
            //Report this new event.
            if (OnCriticalErrorReport != null)
            {
                // The null check avoids invoking the event when no handler is attached, in which
                // case the report is dropped.
                OnCriticalErrorReport(errorReport);
            }
        }

        /// <summary>
        /// Notifying proxy that IED has become offline
        /// </summary>
        private void DeviceOfflineEvent()
        {
            // Forwarding the inner offline event does not set IsDeviceOfflineEventRaisedForMT;
            // only the catch blocks in GetSignalValues and SetValuesToBeMonitored set that flag.
            if (OnDeviceOffline != null)
            {
                OnDeviceOffline();
            }
        }

        /// <summary>
        /// Notifying proxy that IED has become online once more
        /// </summary>
        private void DeviceOnlineEvent()
        {
            // The online notification is forwarded as is; no DataHelper flag is reset here.
            if (OnDeviceOnline != null)
            {
                OnDeviceOnline();
            }
        }

        /// <summary>
        /// Notifying proxy that new monitored data is available
        /// </summary>
        /// <param name="updatedValues">Updated monitored data</param>
        private void NewValuesAvailableEvent(UpdatedValuesEventArgs updatedValues)
        {
            if (OnNewValuesAvailable != null)
            {
                // The updated values object from the inner dispatcher is handed to subscribers
                // unchanged.
                OnNewValuesAvailable(updatedValues);
            }
        }
        #endregion
    }
}
