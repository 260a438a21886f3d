using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Tools.PCMEVTAuditLogEventsInterface;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.CP.MTEVT.Dispatchers.EventViewer.UAL
{

    /// <summary>
    /// Wraps a UALDispatcher, re-raising its device and new-event notices and adding a
    /// view-permission check before audit log events are read.
    /// </summary>
    public class UALProxyDispatcher : IPCMAuditLogEventListDispatcher
    {
        private IPCMAuditLogEventListDispatcher _dispatcher = null;
        private IAuthorityService _authorityService = null;
        private CommonHelper _sharedMethods = null;

        #region Constructor

        public UALProxyDispatcher()
        {
            _sharedMethods = new CommonHelper();
            _dispatcher = new UALDispatcher();
            // Handlers are attached once here; the inner dispatcher lives as long as this proxy,
            // so they are never detached.
            _dispatcher.OnDeviceOffline += new DeviceOfflineHandler(_dispatcher_OnDeviceOffline);
            _dispatcher.OnDeviceOnline += new DeviceOnlineHandler(_dispatcher_OnDeviceOnline);
            _dispatcher.OnNewEventsAvailable += new NewEventsAvailableHandler(_dispatcher_OnNewEventsAvailable);
        }
        #endregion

        #region Event Handlers

        private void _dispatcher_OnNewEventsAvailable(UpdatedEventsEventArgs updatedValues)
        {
            // Each handler forwards only when someone has subscribed, so notices with no listener
            // are dropped.
            if (OnNewEventsAvailable != null)
            {
                OnNewEventsAvailable(updatedValues);
            }
        }

        private void _dispatcher_OnDeviceOnline()
        {
            if (OnDeviceOnline != null)
            {
                OnDeviceOnline();
            }
        }

        private void _dispatcher_OnDeviceOffline()
        {
            if (OnDeviceOffline != null)
            {
                OnDeviceOffline();
            }
        }

        #endregion

        #region IPCMAuditLogEventListDispatcher Members

        /// <summary>
        /// Returns false with moreEventsAvailable false when the device is offline or the handshake
        /// fails; any other exception propagates to the caller.
        /// </summary>
        public bool GetAllAuditLogEventsFromIED(IPCMNavigatorStructureObject nso, List<PCMAuditLogEventListEntry> events, out bool moreEventsAvailable)
        {
            bool status = false;
            moreEventsAvailable = false;
            // Reset on each call so a service from an earlier device is never used for this one.
            _authorityService = null;
            try
            {
                DataHelper dataHelper = _sharedMethods.InitializeDataHelper(nso);
                _authorityService = (IAuthorityService)(dataHelper.AuthorityHandlingService);

                // With no authority service the read goes ahead without any permission check.
                if (_authorityService != null)
                {
                    // Runs before the read; a false result of the validity check, or an exception
                    // from it, stops the read.
                    DoAuthorityServices(nso, Tool.UAL, Operation.View);
                }

                // The out flag is set only by this call; if an exception leaves early it stays
                // false.
                status = _dispatcher.GetAllAuditLogEventsFromIED(nso, events, out moreEventsAvailable);
            }
            catch (IedOfflineException iedOfflineExcep)
            {
                status = false;
                // The message object is built but not passed on from here.
                PCMToolMessage message = new PCMToolMessage(iedOfflineExcep.Message, Category.Warning, "", nso.Caption);
            }
            catch (HandshakeFailureException handShakeFailure)
            {
                status = false;
                // A handshake failure is logged at Info level against the device caption, not
                // raised.
                Log.Write(handShakeFailure.Message, SeverityLevel.Info, nso.Caption);
            }
            catch (Exception general)
            {
                throw general;
            }
            return status;
        }

        //DeviceOffline Event object
        public event DeviceOfflineHandler OnDeviceOffline;

        //DeviceOnline Event object
        public event DeviceOnlineHandler OnDeviceOnline;

        //NewEventsAvailable Event object
        public event NewEventsAvailableHandler OnNewEventsAvailable;

        /// <summary>
        /// Forwards cancellation to the inner dispatcher; exceptions reach the caller.
        /// </summary>
        public void UserCancelledAuditLogEventReading(IPCMNavigatorStructureObject nso)
        {
            try
            {
                _dispatcher.UserCancelledAuditLogEventReading(nso);
            }
            catch (Exception general)
            {
                throw general;
            }
        }

        #endregion

        /// <summary>
        /// Virtual so a subclass can change the check; it expects _authorityService to be non-null,
        /// as the caller ensures.
        /// </summary>
        protected virtual void DoAuthorityServices(IPCMNavigatorStructureObject nso, Tool tool, Operation operation)
        {
            if (_authorityService.IsUserManagementEnabled(nso))
            {
                if (!_authorityService.IsValidUser(nso, tool, operation))
                {
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
            }
        }
    }
}
