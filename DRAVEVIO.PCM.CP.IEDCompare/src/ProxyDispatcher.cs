/*
 * Wraps an inner dispatcher for IED compare transactions and adds a user-rights check before a
 * transaction starts. StartIEDCompareTransaction builds a data helper from the nso and takes its
 * authority service. If there is one, it checks Start rights and then forwards the call.
 * FinishIEDCompareTransaction forwards without any check. DoAuthorityServices reads the service
 * field, so that field must be set first.
 */
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using System;

namespace DRAVEVIO.PCM.CP.IEDCompare.Dispatcher
{
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.Tools.IEDCompareInterfaces;

    /// <summary>
    /// Proxy Functions
    /// </summary>
    internal class ProxyDispatcher : IPCMIEDCompareDispatcher
    {
        #region private declaration
        IPCMIEDCompareDispatcher _dispatcher = null;
        CommonHelper _sharedMethods = null;
        IAuthorityService _authorityService = null;
        DataHelper _dataHelperObject = null;

        #endregion

        #region constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public ProxyDispatcher()
        {
            _dispatcher = new Dispatcher();
            _sharedMethods = new CommonHelper();
        }

        #endregion

        #region public methods

        public virtual bool? StartIEDCompareTransaction(IPCMNavigatorStructureObject nso, bool? SessionStarted)
        {
            bool returnValue = false;
            // Cleared on each start, so a service left from an earlier call is never checked.
            _authorityService = null;

            try
            {
                // A null SessionStarted skips both the rights check and the inner dispatcher, and
                // false is returned.
                if (SessionStarted.HasValue)
                {
                    _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);
                    _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                    // With no authority service available, the transaction starts without a rights
                    // check.
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(nso, Tool.IEDCompare, Operation.Start);
                    }
                    return _dispatcher.StartIEDCompareTransaction(nso, SessionStarted);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return returnValue;
        }

        /// <summary>
        /// Finishing needs no rights check and goes straight to the inner dispatcher.
        /// </summary>
        public virtual bool? FinishIEDCompareTransaction(IPCMNavigatorStructureObject nso, bool? SessionEnded)
        {
            try
            {
                return _dispatcher.FinishIEDCompareTransaction(nso, SessionEnded);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected virtual void DoAuthorityServices(IPCMNavigatorStructureObject nso, Tool tool, Operation operation)
        {

            // Rights are checked only when user management is enabled for this object. A false
            // IsValidUser result blocks the operation with UnauthorizedAccessException.
            if (_authorityService.IsUserManagementEnabled(nso))
            {
                if (!_authorityService.IsValidUser(nso, tool, operation))
                {
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
            }
        }
        #endregion
    }
}
