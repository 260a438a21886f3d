using System;
using PCMI = DRAVEVIO.PCM.PCMInterfaces;
using CPCF = DRAVEVIO.PCM.CP.Core.Interfaces;
using CPSM = DRAVEVIO.PCM.CP.Utilities.Helper;
using System.Globalization;

namespace DRAVEVIO.PCM.CP.IEDConfigurationIdentifier.Classes
{
	/// <summary>
	/// This class is used to interact between UI and PCM Services
	/// </summary>
	public class ProxyDispatcher : ConfigurationIdentifier
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// This is cleared on every call so a service from an earlier call is never used.
        /// </summary>
        private CPCF.IAuthorityService _authorityService = null;
        private CPSM.CommonHelper _sharedMethods = new CPSM.CommonHelper();
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor for ProxyDispatcher
        /// </summary>
        public ProxyDispatcher() :  base()
        { }


        #endregion
        #region PUBLIC INTERFACE
        /// <summary>
        /// This function used to call the base class method GetConfigIdentifierFromIED.
        /// </summary>
        /// <param name="nso">PCMI.IPCMNavigatorStructureObject</param>
        /// <returns>SetData</returns>
        public override string GetConfigIdentifierFromIED(PCMI.IPCMNavigatorStructureObject nso)
        {
            string templateIdentifier = string.Empty;
            // UI culture is saved here and restored in finally. CurrentCulture is handled
            // separately in the base class.
            System.Globalization.CultureInfo setCulture = System.Threading.Thread.CurrentThread.CurrentUICulture ;
            this._authorityService = null;
            try
            {
                
                // The project's culture name sets the UI culture for this call; an unrecognised
                // name throws before any device access.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(((nso.Dso.GetPropertyValue("CurrentCultureName")).ToString()));
                
                
                // Get Dataobject
                this._dataObject = this._sharedMethods.InitializeDataHelper(nso);


                // When no authority service is available, the rights check is skipped and the read
                // proceeds.
                this._authorityService = (CPCF.IAuthorityService) this._dataObject.AuthorityHandlingService;
                if (this._authorityService != null)
                {
                    // Read rights are checked before the device is contacted. A false result, or
                    // an exception from the check, stops the read.
                    this.DoAuthorityServices(nso, CPCF.Tool.ConfigurationIdentifier, CPCF.Operation.Read);
                }
                templateIdentifier = base.GetConfigIdentifierFromIED(nso);
                
            }

            #region EXCEPTION CATCH CLAUSE

            catch (System.Exception ex)
            {

                throw ex;

            }

            #endregion
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = setCulture;
              
            }
            
            return templateIdentifier;
        }

		/// <summary>
		/// This function used to call the base class method SetConfigIdentifierFromIED
		/// </summary>
		/// <param name="nso"></param>
		/// <returns>SetData</returns>
        public override bool SetConfigIdentifierFromIED(PCMI.IPCMNavigatorStructureObject nso,string configIdentifier)
        {
            bool status = false;
            System.Globalization.CultureInfo setCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            this._authorityService = null;
            try
            {
                
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(((nso.Dso.GetPropertyValue("CurrentCultureName")).ToString()));

                
               
                this._dataObject = this._sharedMethods.InitializeDataHelper(nso);

                

               
                this._authorityService = (CPCF.IAuthorityService)this._dataObject.AuthorityHandlingService;
                if (this._authorityService != null)
                {
                    // Write rights are checked before the base method opens a session or changes
                    // the device.
                    this.DoAuthorityServices(nso, CPCF.Tool.ConfigurationIdentifier, CPCF.Operation.Write);
                }
                status = base.SetConfigIdentifierFromIED(nso,configIdentifier);
            }

            #region EXCEPTION CATCH CLAUSE
            // Catch the Exception
            catch (System.Exception ex)
            {

                throw ex;

            }

            #endregion
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = setCulture;
              
            }

            return status;

        }

        /// <summary>
        ///  This  method does authority services for
        ///  the coressponding operations.
        /// </summary>
        /// <param name="nso">IPCMNavigatorStructureObject</param>
        /// <param name="tool">Tool</param>
        /// <param name="operation">Operation</param>
        protected virtual void DoAuthorityServices(PCMI.IPCMNavigatorStructureObject nso, CPCF.Tool tool, CPCF.Operation operation)
        {
            // Rights are checked only when user management is enabled for this object. A false
            // result from IsValidUser, or an exception from it, blocks the operation.
            if (this._authorityService.IsUserManagementEnabled(nso))
            {
                if (!this._authorityService.IsValidUser(nso, tool, operation))
                {
                    throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
                }
            }
        }
        #endregion

    }
}
