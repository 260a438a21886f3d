using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using System;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer
{
    /// <summary>
    /// Wraps the inner event dispatcher with a user-rights check before each read or clear; every
    /// request is forwarded to the inner dispatcher once the check passes. Fields are shared across
    /// calls, so one instance keeps state between requests.
    /// </summary>
    public class ProxyDispatcher : IPCMEventListDispatcher
    {
        #region Variables


        IPCMEventListDispatcher _dispatcher = null;
        IAuthorityService _authorityService = null;
        CommonHelper _sharedMethods = null;
        /// <summary>
        /// Set by DoAuthorityServices when user management is on and the device has no command
        /// support. It is reset at the start of each clear request, so it reflects only that
        /// request.
        /// </summary>
        bool _spaLogonRequired = false;
        /// <summary>
        /// Set after a full read with an authority service present. It lets cyclic reads on devices
        /// without command support skip the repeated rights check.
        /// </summary>
        bool _toolInitialized = false;
        /// <summary>
        /// Set once the first cyclic read has done its rights check, so later polls do not repeat
        /// it.
        /// </summary>
        bool _timerMCalled = false;
        /// <summary>
        /// The device that the two flags above were set for. A cyclic read on another device is
        /// checked again.
        /// </summary>
        IPCMNavigatorStructureObject _checkedNso = null;

        protected DataHelper _dataHelperObject = null;
        #endregion Variables

        #region Supported PCM Interface

        public ProxyDispatcher()
        {
            _dispatcher = new Dispatcher();
            _sharedMethods = new CommonHelper();
        }

        /// <summary>  
        /// This function will clear the event buffers of the specified IED 
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <returns> Returns true on the successful completion.</returns>
        public virtual bool ClearIEDEventBuffers(IPCMNavigatorStructureObject nso)
        {
            bool returnValue = false;
            // Cleared first so a service from an earlier device is not reused if the new data
            // helper yields none.
            _authorityService = null;
            _spaLogonRequired = false;
            try
            {
                _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);
                _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;

                if (_authorityService != null)
                {
                    // Control, not Read, is required because clearing removes events from the
                    // device. An unauthorized user gets an exception here and nothing is cleared.
                    DoAuthorityServices(nso, Tool.EVT, Operation.Control);
                }
                // Only reached as true after a check in this call on a device without command
                // support. LogonUser is called on
                // _authorityService without a null check, so this path needs a service to be
                // present.
                if (_spaLogonRequired)
                {
                    _authorityService.LogonUser(nso, false);
                    returnValue = _dispatcher.ClearIEDEventBuffers(nso);
                    // Log-off only runs when the clear returns normally; if the clear throws, the
                    // user stays logged on.
                    _authorityService.LogoffUser(nso);
                }
                else
                {
                    returnValue = _dispatcher.ClearIEDEventBuffers(nso);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }

        /// <summary>
        /// This function gets all the events of the specified type from the specified IED.
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <param name="eventType">The event type</param>
        /// <param name="events">The events with their metadata</param>
        /// <param name="moreEventsAvailable">Will be set to true if there are mor events available to be fetched</param>
        /// <returns>Returns true on the successful opertation</returns>
        public virtual bool GetAllEventsFromIED(IPCMNavigatorStructureObject nso, PCMEventType eventType, out PCMEventListEntry[] events, out bool moreEventsAvailable)
        {
            bool returnValue = false;
            _authorityService = null;
            try
            {
                _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);
                _authorityService = (IAuthorityService)(_dataHelperObject.AuthorityHandlingService);
                if (_authorityService != null)
                {
                    DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                    // Marks the tool as initialized so later cyclic time-based reads skip the
                    // check.
                    _toolInitialized = true;
                    _checkedNso = nso;
                }
                returnValue = _dispatcher.GetAllEventsFromIED(nso, eventType, out events, out moreEventsAvailable);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }

        /// <summary>
        /// This function will fetch all events saved in the specified IED's database.
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <param name="events">The events with their metadata</param>
        /// <param name="moreEventsAvailable">Will be set to true if there are mor events available to be fetched</param>
        /// <returns>Returns true on the successful operation</returns>

        public bool GetAllEventsFromIED(IPCMNavigatorStructureObject nso, out PCMEventListEntry[] events, out bool moreEventsAvailable)
        {
            bool returnValue = false;
            _authorityService = null;
            try
            {
                _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);
                _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                if (_authorityService != null)
                {
                    DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                    _toolInitialized = true;
                    _checkedNso = nso;
                }
                returnValue = _dispatcher.GetAllEventsFromIED(nso, out events, out moreEventsAvailable);
            }

            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }

        /// <summary>
        /// This function fetches all events of the specified type seen after the given point in time.
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <param name="eventType">The event type</param>
        /// <param name="afterTime">Defines the optimel_bottom point in time that define the start of the perios of interest</param>
        /// <param name="events">The events with their metadata</param>
        /// <param name="moreEventsAvailable">Will be set to true if there are mor events available to be fetched</param>
        /// <returns>Returns true on the successful operation.</returns>

        public bool GetEventsAfterStartTimeFromIED(IPCMNavigatorStructureObject nso, PCMEventType eventType, DateTime afterTime, out PCMEventListEntry[] events, out bool moreEventsAvailable)
        {
            try
            {
                _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);

                // Devices with command support are checked on every call. Others are checked at
                // most once per device, because this method is polled cyclically.
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                    }
                    return _dispatcher.GetEventsAfterStartTimeFromIED(nso, eventType, afterTime, out events, out moreEventsAvailable);
                }
                else
                {
                    // Authority handling for cyclic event reading. 
                    if ((!_toolInitialized && !_timerMCalled) || _checkedNso != nso)
                    {
                        _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                        if (_authorityService != null)
                        {
                            DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                            _timerMCalled = true;
                            _checkedNso = nso;
                        }
                    }
                    return _dispatcher.GetEventsAfterStartTimeFromIED(nso, eventType, afterTime, out events, out moreEventsAvailable);

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// This function fetches all events seen after the startup given point in time.
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <param name="afterTime">Defines the optimel_bottom point in time that define the start of the perios of interest</param>
        /// <param name="events">The events with their metadata</param>
        /// <param name="moreEventsAvailable">Will be set to true if there are mor events available to be fetched</param>
        /// <returns>Returns true on the successful operation.</returns>
        public bool GetEventsAfterStartTimeFromIED(IPCMNavigatorStructureObject nso, DateTime afterTime, out PCMEventListEntry[] events, out bool moreEventsAvailable)
        {
            try
            {
                _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);

                // Same split as the typed overload: check per call with command support, at most
                // once otherwise.
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                    }
                    return _dispatcher.GetEventsAfterStartTimeFromIED(nso, afterTime, out events, out moreEventsAvailable);
                }
                else
                {
                    // Authority handling for cyclic event reading. 
                    if ((!_toolInitialized && !_timerMCalled) || _checkedNso != nso)
                    {
                        _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                        if (_authorityService != null)
                        {
                            DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                            _timerMCalled = true;
                            _checkedNso = nso;

                        }
                    }

                    return _dispatcher.GetEventsAfterStartTimeFromIED(nso, afterTime, out events, out moreEventsAvailable);
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// This function shall get one event of the specified type from the identified IED 
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <param name="eventType">The event type</param>
        /// <param name="eventEntry">The next event entry</param>
        /// <param name="moreEventsAvailable">Will be set to true if there are mor events available to be fetched</param>
        /// <returns>Returns true on the successful </returns>
        public bool GetSingleEventFromIED(IPCMNavigatorStructureObject nso, PCMEventType eventType, out PCMEventListEntry eventEntry, out bool moreEventsAvailable)
        {
            try
            {
                _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);



                // Without command support, the single-event read is still checked before it is
                // forwarded.
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    //Handle UAC with CmdEx
                    _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                    }
                    return _dispatcher.GetSingleEventFromIED(nso, eventType, out eventEntry, out moreEventsAvailable);

                }
                _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                if (_authorityService != null)
                {
                    DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                }
                return _dispatcher.GetSingleEventFromIED(nso,eventType,out eventEntry, out moreEventsAvailable);

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// This function gets one event of the specified type from the specified IED 
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <param name="eventEntry">The next event entry</param>
        /// <param name="moreEventsAvailable">Will be set to true if there are mor events available to be fetched</param>
        /// <returns>Returns true on the successful opertation.</returns>

        public bool GetSingleEventFromIED(IPCMNavigatorStructureObject nso, out PCMEventListEntry eventEntry, out bool moreEventsAvailable)
        {
            try
            {
                _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);
                // Without command support the read is checked before it goes to the inner
                // dispatcher.
                if (_dataHelperObject.IsIEDCommandSupported)
                {
                    //Handle UAC with CmdEx
                    _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                    }

                    return _dispatcher.GetSingleEventFromIED(nso, out eventEntry, out moreEventsAvailable);

                }
                _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                if (_authorityService != null)
                {
                    DoAuthorityServices(nso, Tool.EVT, Operation.Read);
                }
                return _dispatcher.GetSingleEventFromIED(nso, out eventEntry, out moreEventsAvailable);

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// This function will Initialize PCM event handling in the specified IED
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <param name="eventHandlingCapabilities">Will be set to uniquely identify the identified IED's capabilities</param>
        /// <returns>Returns true on the after successful operation</returns>
        public bool InitEventListHandling(IPCMNavigatorStructureObject nso, out int eventHandlingCapabilities)
        {
            try
            {
                // Passed straight through with no rights check; capabilities come from the inner
                // dispatcher.
                return _dispatcher.InitEventListHandling(nso, out eventHandlingCapabilities);
            }
            catch (Exception ex)
            {

                throw ex;
            }


        }
        /// <summary>Represents the method that will handle the OnNewIEDEventsAvailable event.</summary>
        public event NewIEDEventsAvailableHandler OnNewIEDEventsAvailable;
        /// <summary>
        /// Stop the event handling on Event list dispatcher API
        /// </summary>
        /// <param name="nso">The IED's NavigatorstructureObject</param>
        /// <returns>Returns true after successfull execution</returns>
        public bool StopEventListHandling(IPCMNavigatorStructureObject nso)
        {
            try
            {
                return _dispatcher.StopEventListHandling(nso);
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        #endregion
        
        #region Authority Handling

        /// <summary>
        /// Does nothing when user management is disabled for the device. Otherwise it throws
        /// UnauthorizedAccessException for a user lacking rights to this tool and operation.
        /// Callers must assign _authorityService and _dataHelperObject before calling.
        /// </summary>
        protected virtual void DoAuthorityServices(IPCMNavigatorStructureObject nso, DRAVEVIO.PCM.CP.Core.Interfaces.Tool tool, DRAVEVIO.PCM.CP.Core.Interfaces.Operation operation)
        {
            if (_authorityService.IsUserManagementEnabled(nso))
            {
                if (!_authorityService.IsValidUser(nso, tool, operation))
                {
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
                // Devices without command support need an explicit log-on around clear operations,
                // so this records that requirement.
                if (!_dataHelperObject.IsIEDCommandSupported)
                {
                    _spaLogonRequired = true;
                }
            }
        }
        #endregion
    }
}
