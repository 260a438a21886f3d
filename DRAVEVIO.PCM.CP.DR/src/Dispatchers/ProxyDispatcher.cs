/*
 * Wraps a Dispatcher behind the same disturbance-recording interface. It forwards every call and
 * adds user-authority checks and, where required, logon and logoff around relay commands.
 * InitializeDRConn must run first, because it sets the data helper that every authority-checking
 * method reads. The inner dispatcher's events are re-raised through this object's own events.
 * Three pieces of shared state coordinate calls: spaLogonRequired decides whether commands run
 * between logon and logoff; needRecordingInfo with autoEvent holds back recording-list reads
 * during a full upload; and the static refresh and called flags let count queries after a manual
 * trigger skip the authority check.
 */
using System;
using System.Collections;
using System.Threading;
using System.Data;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Utilities.Helper;

namespace DRAVEVIO.PCM.CP.DR.Dispatchers
{
    internal class ProxyDispatcher : IPCMDRDispatcher_v3
    {

        /// <summary>
        /// Every public method delegates to this instance; it is created in the constructor and
        /// never replaced.
        /// </summary>
        private IPCMDRDispatcher_v3 dispatcher = null;
        /// <summary>
        /// Reloaded from the data helper at the start of each checked call; DoAuthorityServices
        /// depends on the caller having set it.
        /// </summary>
        IAuthorityService authorityService = null;
        private CommonHelper sharedMethods = null;
        /// <summary>
        /// Set by DoAuthorityServices and reset when the connection is initialised, so once one
        /// action needed a logon, every later action on that connection also logs on and off.
        /// </summary>
        private bool spaLogonRequired = false;
        /// <summary>
        /// True only while the all-recordings upload runs; GetAvailableRecordingsData waits on
        /// autoEvent for as long as it is set.
        /// </summary>
        private bool needRecordingInfo = false;
        /// <summary>
        /// Starts unsignalled; an AutoResetEvent releases one waiting thread per Set and then
        /// resets itself.
        /// </summary>
        AutoResetEvent autoEvent = new AutoResetEvent(false);
        protected DataHelper dataHelperObject = null;
        /// <summary>
        /// Static, so shared by every ProxyDispatcher instance; it tracks whether the first count
        /// query after a manual trigger has already happened.
        /// </summary>
        private static bool called = false;
        /// <summary>
        /// Static and shared by all instances. ExecuteManualTrig sets it, and while it is set
        /// GetNumberOfRecordings skips its authority check.
        /// </summary>
        private static bool refresh = false;

        /// <summary>
        /// Subscribes to the inner dispatcher's events, so each one is re-raised by the matching
        /// private handler below.
        /// </summary>
        public ProxyDispatcher()
        {
            dispatcher = new Dispatcher();
            sharedMethods = new CommonHelper();

            ((IPCMDRDispatcher)dispatcher).onClearLEDs += new ClearLEDsHandler(ClearLEDEvent);
            ((IPCMDRDispatcher)dispatcher).onDeleteRecording += new DeleteRecordingHandler(DeleteRecordingEvent);
            ((IPCMDRDispatcher)dispatcher).OnExecuteManualTrig += new ExecuteManualTrigHandler(ExecuteManualTrigEvent);
            ((IPCMDRDispatcher)dispatcher).onUploadIEDRecording += new UploadIEDRecordingHandler(UploadIEDRecordingEvent);
            ((IPCMDRDispatcher_v2)dispatcher).ReadRecordingsStatusEvent += new ReadRecordingsStatusEventHandler(ReadRecordingPrograssEvent);
            dispatcher.OnCancelIEDCompletedStatus += new CancelIEDCompleteStatusHandler(CancelIEDCompleteStatusEvent);
        }

        /// <summary>
        /// Checks the user for a ProtectionRelay update. If this check, or an earlier one on the
        /// connection, required a logon, the command runs between LogonUser and LogoffUser. If the
        /// inner ClearLEDs throws, LogoffUser is not reached.
        /// </summary>
        public virtual void ClearLEDs(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            // Cleared first, so a failed lookup does not leave the previous call's service in the
            // field.
            authorityService = null;
            try
            {
                authorityService = (IAuthorityService)this.dataHelperObject.AuthorityHandlingService;
                if (authorityService != null)
                {
                    DoAuthorityServices(nsoSelectedObject, Tool.ProtectionRelay, Operation.U_D);
                }
                if (spaLogonRequired)
                {
                    authorityService.LogonUser(nsoSelectedObject, false);
                    ((IPCMDRDispatcher)dispatcher).ClearLEDs(nsoSelectedObject);
                    authorityService.LogoffUser(nsoSelectedObject);
                }
                else
                {
                    ((IPCMDRDispatcher)dispatcher).ClearLEDs(nsoSelectedObject);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks the user for a DisturbanceHandling update, but unlike the overload below it never
        /// logs on, even when spaLogonRequired is set.
        /// </summary>
        public virtual void DeleteRecordings(IPCMNavigatorStructureObject nsoSelectedObject, ArrayList alRecordingIds)
        {
            try
            {
                authorityService = (IAuthorityService)this.dataHelperObject.AuthorityHandlingService;
                if (authorityService != null)
                {
                    DoAuthorityServices(nsoSelectedObject, Tool.DisturbanceHandling, Operation.U_D);
                }

                ((IPCMDRDispatcher)dispatcher).DeleteRecordings(nsoSelectedObject, alRecordingIds);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Follows the same logon pattern as ClearLEDs, checked against the DisturbanceHandling
        /// tool.
        /// </summary>
        public virtual void DeleteRecordings(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            authorityService = null;
            try
            {
                authorityService = (IAuthorityService)this.dataHelperObject.AuthorityHandlingService;
                if (authorityService != null)
                {
                    DoAuthorityServices(nsoSelectedObject, Tool.DisturbanceHandling, Operation.U_D);
                }
                if (spaLogonRequired)
                {
                    authorityService.LogonUser(nsoSelectedObject, false);
                    ((IPCMDRDispatcher)dispatcher).DeleteRecordings(nsoSelectedObject);
                    authorityService.LogoffUser(nsoSelectedObject);
                }
                else
                {
                    ((IPCMDRDispatcher)dispatcher).DeleteRecordings(nsoSelectedObject);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual void ExecuteManualTrig(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            authorityService = null;
            try
            {
                authorityService = (IAuthorityService)this.dataHelperObject.AuthorityHandlingService;
                if (authorityService != null)
                {
                    DoAuthorityServices(nsoSelectedObject, Tool.ProtectionRelay, Operation.U_D);
                }
                if (spaLogonRequired)
                {
                    authorityService.LogonUser(nsoSelectedObject, false);
                    // Set before the trigger runs, so count queries made during or after it skip
                    // the authority check; the catch below clears it if the trigger fails.
                    refresh = true;
                    ((IPCMDRDispatcher)dispatcher).ExecuteManualTrig(nsoSelectedObject);
                    authorityService.LogoffUser(nsoSelectedObject);
                }
                else
                {
                    refresh = true;
                    ((IPCMDRDispatcher)dispatcher).ExecuteManualTrig(nsoSelectedObject);
                }
            }
            catch (Exception)
            {
                refresh = false;
                throw;
            }
        }

        /// <summary>
        /// Blocks while an all-recordings upload is in progress, then reads the list. The finally
        /// signals autoEvent and clears the flag whether the read succeeded or failed.
        /// </summary>
        public virtual DataTable GetAvailableRecordingsData(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                // One event is shared by all calls; each released reader signals it again so the
                // next waiting reader wakes and checks the flag once more.
                while (needRecordingInfo)
                {
                    autoEvent.WaitOne();
                }
                return ((IPCMDRDispatcher)dispatcher).GetAvailableRecordingsData(nsoSelectedObject);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (autoEvent != null)
                {
                    autoEvent.Set();
                }
                needRecordingInfo = false;
            }
        }

        /// <summary>
        /// This and the Is...Possible and Is...Available queries below are forwarded with no
        /// authority check.
        /// </summary>
        public virtual string GetMapFile(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                return ((IPCMDRDispatcher)dispatcher).GetMapFile(nsoSelectedObject);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The authority check is a ProtectionRelay read, done unless a manual trigger set refresh.
        /// Trace after ExecuteManualTrig: the first call sets called and skips the check, the
        /// second clears both flags and also skips it, and the third checks again. A zero count
        /// clears refresh but leaves called unchanged; an exception clears both.
        /// </summary>
        public virtual int GetNumberOfRecordings(IPCMNavigatorStructureObject nsoSelectedObject, ref bool boolPossiblyMore)
        {
            int count = 0;
            authorityService = null;
            try
            {
                authorityService = (IAuthorityService)this.dataHelperObject.AuthorityHandlingService;
                if (authorityService != null)
                {
                    if (refresh == false)
                    {
                        DoAuthorityServices(nsoSelectedObject, Tool.ProtectionRelay, Operation.U_C);
                    }
                    else
                    {
                        if (called == false)
                        {
                            called = true;
                        }
                        else
                        {
                            called = false;
                            refresh = false;
                        }
                    }
                }
                count = ((IPCMDRDispatcher)dispatcher).GetNumberOfRecordings(nsoSelectedObject, ref boolPossiblyMore);
                if (count == 0)
                {
                    refresh = false;
                }
            }
            catch (Exception)
            {
                called = false;
                refresh = false;
                throw;
            }
            return count;
        }

        /// <summary>
        /// Must be called before any method that checks authority, because those methods read
        /// AuthorityHandlingService from the helper built here. The helper is built before the
        /// inner connection is initialised.
        /// </summary>
        public virtual void InitializeDRConn(IPCMNavigatorStructureObject nso)
        {
            try
            {
                this.dataHelperObject = this.sharedMethods.InitializeDataHelper(nso);
                this.spaLogonRequired = false;
                ((IPCMDRDispatcher)dispatcher).InitializeDRConn(nso);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual bool IsClearLEDsPossible(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                return ((IPCMDRDispatcher)dispatcher).IsClearLEDsPossible(nsoSelectedObject);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual bool IsDeleteRecordingSubsetPossible(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                return ((IPCMDRDispatcher)dispatcher).IsDeleteRecordingSubsetPossible(nsoSelectedObject);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual bool IsExecuteManualTrigPossible(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                return ((IPCMDRDispatcher)dispatcher).IsExecuteManualTrigPossible(nsoSelectedObject);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual bool IsMapFileAvailable(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                return ((IPCMDRDispatcher)dispatcher).IsMapFileAvailable(nsoSelectedObject);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual bool IsNumberOfRecordingsAvailable(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                return ((IPCMDRDispatcher)dispatcher).IsNumberOfRecordingsAvailable(nsoSelectedObject);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public virtual bool IsUploadIEDRecordingSubsetPossible(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                return ((IPCMDRDispatcher)dispatcher).IsUploadIEDRecordingSubsetPossible(nsoSelectedObject);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks the user for a ProtectionRelay read, then uploads only the listed recordings; no
        /// logon bracket is used here.
        /// </summary>
        public virtual void UploadIEDRecordings(IPCMNavigatorStructureObject nsoSelectedObject, ArrayList alRecordingIds, string strSavePath)
        {
            try
            {
                authorityService = (IAuthorityService)this.dataHelperObject.AuthorityHandlingService;
                if (authorityService != null)
                {
                    DoAuthorityServices(nsoSelectedObject, Tool.ProtectionRelay, Operation.U_C);
                }
                ((IPCMDRDispatcher)dispatcher).UploadIEDRecordings(nsoSelectedObject, alRecordingIds, strSavePath);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Uploads every recording without an authority check. The flag makes concurrent
        /// GetAvailableRecordingsData calls wait until this call returns.
        /// </summary>
        public virtual void UploadIEDRecordings(IPCMNavigatorStructureObject nsoSelectedObject, string strSavePath)
        {
            try
            {
                needRecordingInfo = true;

                ((IPCMDRDispatcher)dispatcher).UploadIEDRecordings(nsoSelectedObject, strSavePath);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Cleared before Set, so the woken reader sees false and proceeds. This runs even
                // when the upload throws.
                needRecordingInfo = false;
                if (autoEvent != null)
                {
                    autoEvent.Set();
                }
            }
        }

        public virtual void CancelIEDOperation(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            try
            {
                dispatcher.CancelIEDOperation(nsoSelectedObject);
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// These events are raised only by the private forwarding handlers below, with the
        /// arguments received from the inner dispatcher.
        /// </summary>
        public event DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.ClearLEDsHandler onClearLEDs;
        public event DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.DeleteRecordingHandler onDeleteRecording;
        public event DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.UploadIEDRecordingHandler onUploadIEDRecording;
        public event DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.ExecuteManualTrigHandler OnExecuteManualTrig;
        public event DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.ReadRecordingsStatusEventHandler ReadRecordingsStatusEvent;
        public event DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.CancelIEDCompleteStatusHandler OnCancelIEDCompletedStatus;

        /// <summary>
        /// Requires authorityService to be non-null, which every caller checks first. When user
        /// management is disabled for the object, nothing is checked and spaLogonRequired is left
        /// unchanged.
        /// </summary>
        protected virtual void DoAuthorityServices(IPCMNavigatorStructureObject nso, Tool tool, Operation operation)
        {
            if (authorityService.IsUserManagementEnabled(nso))
            {
                // A false result, or an exception from the check, stops the action.
                if (!authorityService.IsValidUser(nso, tool, operation))
                {
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
                // An IED without direct command support needs an explicit logon, so setting this
                // flag switches the logon-aware callers to their LogonUser path.
                if (this.dataHelperObject.IsIEDCommandSupported == false)
                {
                    this.spaLogonRequired = true;
                }
            }
        }

        /// <summary>
        /// Each forwarding handler skips raising its event when nobody has subscribed, because
        /// invoking a null delegate throws NullReferenceException.
        /// </summary>
        private void ExecuteManualTrigEvent(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            if (OnExecuteManualTrig != null)
            {
                OnExecuteManualTrig(nsoSelectedObject);
            }
        }

        private void ClearLEDEvent(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            if (onClearLEDs != null)
            {
                onClearLEDs(nsoSelectedObject);
            }
        }

        private void DeleteRecordingEvent(IPCMNavigatorStructureObject nsoSelectedObject)
        {
            if (onDeleteRecording != null)
            {
                onDeleteRecording(nsoSelectedObject);
            }
        }

        private void UploadIEDRecordingEvent(IPCMNavigatorStructureObject nsoSelectedObject, string strRecordingId)
        {
            if (onUploadIEDRecording != null)
            {
                onUploadIEDRecording(nsoSelectedObject, strRecordingId);
            }
        }

        private void ReadRecordingPrograssEvent(object sender, ReadRecordingsStatusEventArgs e)
        {
            if (ReadRecordingsStatusEvent != null)
            {
                ReadRecordingsStatusEvent(sender, e);
            }
        }

        private void CancelIEDCompleteStatusEvent(object sender, CancelIEDCompleteStatusEventArgs e)
        {
            if (OnCancelIEDCompletedStatus != null)
            {
                OnCancelIEDCompletedStatus(sender, e);
            }
        }
    }
}
