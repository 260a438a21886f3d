/*
 * Puts a user-authorization check in front of an SCLDispatcher for SCL reads and writes of an IED,
 * and passes file-type queries straight through to it. Each read or write first rebuilds the data
 * helper from the navigator object and reads its IsCommonRWEnabled property. Only when that is
 * false does it fetch the authority service and, if one exists, call DoAuthorityServices, which
 * can throw UnauthorizedAccessException. Reads also skip the check while an IED compare has
 * started. The authority service and data helper are kept in fields that each call overwrites.
 */
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data;
using DRAVEVIO.PCM.CP.CommonResources;
using System;
using System.IO;
using DRAVEVIO.PCM.PCMInterfaces.Communication;

namespace DRAVEVIO.PCM.CP.SCLDS.Dispatchers
{
    public class ProxyDispatcher : ISCLDispatcher_v2, ISCLDispatcher
    {
        /// <summary>
        /// The inner dispatcher that does the actual SCL transfer. It is built in the constructor,
        /// and every public method here forwards to it.
        /// </summary>
        ISCLDispatcher_v2 _dispatcher = null;

        /// <summary>
        /// Set back to null at the start of every read or write, and assigned only on the path
        /// where the authorization check may run. DoAuthorityServices uses it without a null check,
        /// so callers test it first.
        /// </summary>
        IAuthorityService _authorityService = null;

        CommonHelper _shareMethods = null;

        /// <summary>
        /// Protected so subclasses can reach it; it is replaced from nso on each read or write
        /// before any property is checked.
        /// </summary>
        protected DataHelper _dataHelperObject = null;
        public ProxyDispatcher()
        {
            _dispatcher = new SCLDispatcher();
            _shareMethods = new CommonHelper();
        }
        public virtual IEDSCLFileType[] GetFileTypes()
        {
            try
            {
                return _dispatcher.GetFileTypes();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public virtual FileInfo[] ReadIEDSCL(IPCMNavigatorStructureObject nso, IEDSCLFileType[] fileTypes)
        {
            FileInfo[] _fileList = null;

            _authorityService = null;
            try
            {
                _dataHelperObject = _shareMethods.InitializeDataHelper(nso);
                // Convert.ToBoolean turns a null value into false, so a null IsCommonRWEnabled
                // value leads into the authorization path rather than bypassing it.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    // The short-circuit means an absent IsIEDCompareStarted property runs the
                    // check, present and false runs it, and present and true skips it.
                    if (!nso.Dso.HasProperty("IsIEDCompareStarted") || !Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted")))
                    {
                        // If the service is null, no check runs.
                        _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                        if (_authorityService != null)
                        {
                            DoAuthorityServices(nso, Tool.SCL, Operation.Read);
                        }
                    }
                }

                // The delegation comes after the check, so an exception thrown by
                // DoAuthorityServices stops the read before any file is fetched.
                _fileList = _dispatcher.ReadIEDSCL(nso, fileTypes);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _fileList;
        }
        public virtual void WriteIEDSCL(IPCMNavigatorStructureObject nso, FileInfo[] sclFiles, IEDSCLFileType[] fileTypes)
        {
            _authorityService = null;
            try
            {
                _dataHelperObject = _shareMethods.InitializeDataHelper(nso);

                // Unlike reads, writes have no IED-compare exemption; only IsCommonRWEnabled being
                // true bypasses the check.
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(nso, Tool.SCL, Operation.Write);
                    }
                }
                _dispatcher.WriteIEDSCL(nso, sclFiles, fileTypes);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region ISCLDispatcher Members

        public virtual IEDSCLFileType GetFileType()
        {
            try
            {
                // The inner dispatcher is held as the v2 interface, so this cast is needed to
                // reach its single-file ISCLDispatcher members.
                return ((ISCLDispatcher)_dispatcher).GetFileType();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public event SCLTransmissionStatusEventHandler OnSCLTransmissionProgress;
        public virtual FileInfo ReadIEDSCL(IPCMNavigatorStructureObject nso)
        {
            _authorityService = null;
            try
            {
                _dataHelperObject = _shareMethods.InitializeDataHelper(nso);
                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    // Same gating as the multi-file read: only IsCommonRWEnabled or a started IED
                    // compare skips the check.
                    if (!nso.Dso.HasProperty("IsIEDCompareStarted") || !Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted")))
                    {
                        _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                        if (_authorityService != null)
                        {
                            DoAuthorityServices(nso, Tool.SCL, Operation.Read);
                        }
                    }
                }

                return ((ISCLDispatcher)_dispatcher).ReadIEDSCL(nso);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public virtual void WriteIEDSCL(IPCMNavigatorStructureObject nso, FileInfo sclFile)
        {
            _authorityService = null;
            try
            {
                _dataHelperObject = _shareMethods.InitializeDataHelper(nso);

                if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                {
                    _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;
                    if (_authorityService != null)
                    {
                        DoAuthorityServices(nso, Tool.SCL, Operation.Write);
                    }
                }
                ((ISCLDispatcher)_dispatcher).WriteIEDSCL(nso, sclFile);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Two stages: if user management is disabled for nso, every user passes; otherwise
        /// IsValidUser must approve this tool and operation, or the exception ends the caller's
        /// read or write.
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

        #endregion
    }
}
