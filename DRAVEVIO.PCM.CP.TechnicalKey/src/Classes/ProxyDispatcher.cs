/*
 * Wraps the base technical-key read and write with a user-rights check and a temporary switch of
 * the UI culture. Each override saves the thread's UI culture and sets it from the object's
 * CurrentCultureName property. It then builds a data helper and, when that helper exposes an
 * authority service, checks whether the user may read (one tool) or write (two tools) before
 * calling the base class. A failed check throws UnauthorizedAccessException, so the base call
 * never runs. The finally blocks restore the saved UI culture on every exit path.
 */
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using System;
using System.Collections;
using System.Globalization;
using System.Threading;

namespace DRAVEVIO.PCM.CP.TechnicalKey.Classes
{
    public class ProxyDispatcher : TechKeyAccess
    {
        /// <summary>
        /// Fetched again on every call from the data helper; null means no rights check is made.
        /// </summary>
        private IAuthorityService _authorityService = null;

        private CommonHelper _sharedMethods = new CommonHelper();

        /// <summary>
        /// Get tech key value from IED
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <returns>string</returns>
        public override string GetTechKeyFromIED(IPCMNavigatorStructureObject nso)
        {
            string techKey = string.Empty;
            CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
            // Cleared first, so a service from an earlier call is not checked if
            // InitializeDataHelper throws this time.
            _authorityService = null;

            try
            {
                // Only the UI culture is switched here; the base class handles the formatting
                // culture (CurrentCulture) on its own.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(nso.Dso.GetPropertyValue("CurrentCultureName").ToString());
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                _authorityService = (IAuthorityService)_dataObject.AuthorityHandlingService;
                if (_authorityService != null)
                {
                    DoAuthorityServices(nso, Tool.IEDConfigurator, Operation.IEDRead);
                }

                // The base method calls InitializeDataHelper again and replaces the _dataObject
                // used for the check above.
                techKey = base.GetTechKeyFromIED(nso);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = currentUICulture;
            }

            return techKey;
        }

        /// <summary>
        /// Set tech key in IED
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <param name="techKey">string</param>
        /// <returns>True/False</returns>
        public override bool SetTechKeyInIED(IPCMNavigatorStructureObject nso, string techKey)
        {
            bool status = false;
            CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
            _authorityService = null;

            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(nso.Dso.GetPropertyValue("CurrentCultureName").ToString());
                _dataObject = _sharedMethods.InitializeDataHelper(nso);
                _authorityService = (IAuthorityService)_dataObject.AuthorityHandlingService;
                // A failed rights check, a false result or an exception from IsValidUser, stops
                // the write.
                if (_authorityService != null)
                {
                    // The write is checked against both tools in a single IsValidUser call, while
                    // the read checks IEDConfigurator alone.
                    ArrayList toolList = new ArrayList();
                    toolList.Add(Tool.IEDConfigurator);
                    toolList.Add(Tool.ArgusConfigurator);
                    DoCommonAuthorityServices(nso, toolList, Operation.IEDWrite);
                }

                // Runs only when the rights check above did not throw.
                status = base.SetTechKeyInIED(nso, techKey);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = currentUICulture;
            }
            return status;
        }

        /// <summary>
        /// Call IsValidUser method of IAuthorityService
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <param name="tool">Tool</param>
        /// <param name="operation">Operation</param>
        protected virtual void DoAuthorityServices(IPCMNavigatorStructureObject nso, Tool tool, Operation operation)
        {
            // When user management is off for this object, IsValidUser is not called and the
            // operation goes ahead.
            if (_authorityService.IsUserManagementEnabled(nso))
            {
                if (!_authorityService.IsValidUser((object)nso, tool, operation))
                {
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
            }
        }

        /// <summary>
        /// Call IsValidUser method of IAuthorityService
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <param name="toolList">ArrayList</param>
        /// <param name="operation">Operation</param>
        protected virtual void DoCommonAuthorityServices(IPCMNavigatorStructureObject nso, ArrayList toolList, Operation operation)
        {
            // Same gate as DoAuthorityServices, but the whole tool list is passed to one
            // IsValidUser call.
            if (_authorityService.IsUserManagementEnabled(nso))
            {
                if (!_authorityService.IsValidUser((object)nso, toolList, operation))
                {
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
            }
        }
    }
}
