namespace DRAVEVIO.PCM.CP.CommonRW.Dispatcher
{
    using DRAVEVIO.PCM.CP.CommonResources;
    using DRAVEVIO.PCM.CP.Core.Classes;
    using DRAVEVIO.PCM.CP.Core.Interfaces;
    using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
    using DRAVEVIO.PCM.CP.Utilities.Helper;
    using DRAVEVIO.PCM.Data;
    using DRAVEVIO.PCM.PCMInterfaces;
    using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
    using DRAVEVIO.PCM.Utility.Exceptions;
    using DRAVEVIO.PCM.Utility.Logging;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// This class verifies the authority services and dispatches the transaction to the transaction dispatcher
    /// </summary>
    public class ProxyDispatcher : ITransactionDispatcher
    {
        /// <summary>
        /// Interface to call respective transaction dispatcher
        /// </summary>
        ITransactionDispatcher dispatcher = null;

        /// <summary>
        /// Interface to call to get author vendor specific data
        /// </summary>
        IAuthorityService authorityService = null;

        /// <summary>
        /// Shared methods library across the project
        /// </summary>
        CommonHelper sharedMethods = null;

        /// <summary>
        /// Object to help in accessing user defined datatype
        /// </summary>
        protected DataHelper dataHelperObject = null;

        /// <summary>
        /// Initializes a new instance of the ProxyDispatcher class. 
        /// </summary>
        public ProxyDispatcher()
        {
            // The dispatcher is created once per proxy, so every call on this proxy reaches the
            // same TransactionDispatcher and the state it keeps between begin, commit and cancel.
            dispatcher = new TransactionDispatcher();
            sharedMethods = new CommonHelper();
        }

        /// <summary>
        /// Function that is called when read operation request is triggered from the PCM tool
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected for read</param>
        /// <returns>
        /// Returns the list of configuration data types which needs to be read from the IED
        /// </returns>
        public virtual ConfigurationDataType[] BeginReadTransaction(IPCMNavigatorStructureObject iedNso)
        {
            // Cleared first so a service from an earlier IED is never used if InitializeDataHelper
            // throws before the new one is assigned.
            authorityService = null;
            try
            {
                // The data helper is rebuilt for the given IED on every begin call; the authority
                // service is taken from it and not cached across IEDs.
                dataHelperObject = sharedMethods.InitializeDataHelper(iedNso);
                authorityService = (IAuthorityService)dataHelperObject.AuthorityHandlingService;
                // When the helper provides no authority service, the rights check is skipped and
                // the read goes ahead without it.
                if (authorityService != null)
                {
                    // Authority services verified because here START WRITE operation will be done so need Write Access to file before beginning read.
                    DoAuthorityServices(iedNso, Tool.OO_Offline, Operation.WriteToIED);
                }

                // Reached only if DoAuthorityServices did not throw, so a failed rights check
                // stops the transaction before any session is opened.
                return dispatcher.BeginReadTransaction(iedNso);
            }
            catch (Exception)
            {
                // Rethrown unchanged so the caller sees the original exception type and stack.
                throw;
            }
        }

        /// <summary>
        /// The function that is called is called when there is a write operation request triggered from the PCM tool
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected for write</param>
        /// <returns>
        /// Returns the list of configuration data types which needs to be read from the IED
        /// </returns>
        public virtual ConfigurationDataType[] BeginWriteTransaction(IPCMNavigatorStructureObject iedNso)
        {
            // Cleared for the same reason as in BeginReadTransaction: a failure before assignment
            // must not leave the previous IED's service in place.
            authorityService = null;
            try
            {
                dataHelperObject = sharedMethods.InitializeDataHelper(iedNso);
                // The cast throws InvalidCastException if the helper's service does not implement
                // IAuthorityService; that exception reaches the caller through the rethrow below.
                authorityService = (IAuthorityService)dataHelperObject.AuthorityHandlingService;
                if (authorityService != null)
                {
                    // The rights check runs before the dispatcher opens any session, so a rejected
                    // user leaves no open transaction behind.
                    DoAuthorityServices(iedNso, Tool.OO_Offline, Operation.ReadFromIed);
                }

                // Any exception from the rights check or from the dispatcher is passed on
                // unchanged.
                return dispatcher.BeginWriteTransaction(iedNso);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Function called to cancel the current transaction which was triggered with a function call to BeginReadTransaction or BeginWriteTransaction
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected on which the read/write transaction was performed</param>
        /// <returns>
        /// Return true if the transaction is aborted successfully, else return false
        /// </returns>
        public virtual bool CancelTransaction(IPCMNavigatorStructureObject iedNso)
        {
            try
            {
                // No rights check here; cancel only forwards to the dispatcher that began the
                // transaction.
                return dispatcher.CancelTransaction(iedNso);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Function called to commit the current transaction which was triggered with a function call to BeginReadTransaction or BeginWriteTransaction
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected on which the read/write transaction was performed</param>
        /// <returns>
        /// Return true if the transaction is committed successfully, else return false
        /// </returns>
        public virtual bool Commit(IPCMNavigatorStructureObject iedNso)
        {
            try
            {
                // No rights check here; commit relies on the check done when the transaction
                // began.
                return dispatcher.Commit(iedNso);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Function called when user right clicks on a IED and selects the Change IED Properties option 
        /// as well as when the PCM Update and other add-ins are executed.
        /// </summary>
        /// <param name="iedNso">Value containing data of IED structure selected for change iedproperty operation</param>
        public virtual void JobReady(IPCMNavigatorStructureObject iedNso)
        {
            try
            {
                // Forwarded without a rights check.
                dispatcher.JobReady(iedNso);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Verifies Authority Services depending on user management status
        /// </summary>
        /// <param name="nso">Value containing data of IED structure selected for read/write operation</param>
        /// <param name="tool">Defines the type of tool accessed</param>
        /// <param name="operation">Defines the type of operation that was performed i.e. Read or Write</param>
        protected virtual void DoAuthorityServices(IPCMNavigatorStructureObject nso, Tool tool, Operation operation)
        {
            // Authority services verified because here START READ operation will be done so need Write Access to file after successful read.
            if (authorityService.IsUserManagementEnabled(nso))
            {
                // A false result, or an exception from the check, stops the operation.
                if (!authorityService.IsValidUser(nso, tool, operation))
                {
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
            }
        }
    }
}
