/*
 * Decides whether an IED's configuration has changed by comparing the modification time PCM holds
 * with the one read from the device. The constructor gets the app-config and GDE facades from a
 * factory. HasIEDConfigurationChanged then checks the IP and interface versions, and reuses or
 * opens a database session for the facade. It checks the IED version, compares the two timestamps
 * as strings and cleans the session up on every path. Per-call state such as dataHelperObject,
 * iedCaption and isEndSessionNeeded lives in fields, so each call overwrites what the previous
 * call left. GetConnectionStatus and GetIEDHealthStatus return constants.
 */
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.TypeData.Classes;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using TYPEDATA = DRAVEVIO.PCM.CP.TypeData.Classes;
using System.Threading;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using System.Data;
using DRAVEVIO.PCM.CP.CommonResources;
using System.Globalization;
namespace DRAVEVIO.PCM.CP.VALBERIX.Dispatchers
{
    public partial class ConfigurationDispatcher : IPCMConfigurationDispatcher_v2
    {
        private IPCMConfigurationDataServer cds = null;
        protected string ipAddress = string.Empty;
        private DataRow[] invertedSignalInfo;
        private string tempAttrOid = string.Empty;
        private BasicConnection[] basicConnections = null;
        private string buildVersion = string.Empty;
        private string iedConfigurationVersion = string.Empty;
        private string filterObjAttrOid = string.Empty;
        protected NativeLangSupport langSupport = new NativeLangSupport();
        protected CommonHelper sharedMethods = new CommonHelper();
        protected string cultureName = string.Empty;
        private Dictionary<string, List<string>> newfilterInfo = null;
        private bool isPouCreate = false;
        protected string iedCaption = string.Empty;
        private Dictionary<string, string> fbTypeId = null;
        private Dictionary<string, string> typeIdFBnameDict = null;
        protected ICPAppConfigFacade appConfigFacade;
        private FTPClient newFTP = null;
        private string tempFolder = string.Empty;
        protected DataHelper dataHelperObject = null;
        protected CultureInfo setCulture;
        DataRow[] visibleInfo;
        /// <summary>
        /// Starts true and is set false when the session belongs to the data helper rather than the
        /// facade, so the success path then skips appConfigFacade.EndSession.
        /// </summary>
        private bool isEndSessionNeeded = true;
        private string _iedFamilyPath = string.Empty;
        protected ICPGDEFacade _cpGDEFacade = null;
        private int _attrGrpCount = 0;
        public ConfigurationDispatcher()
        {
            // The returned array must hold at least five entries, because indexes 0 to 4 are all
            // passed to the factory and a shorter array throws IndexOutOfRangeException here.
            string[] assemblyTypeNames = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory factory = new SubSystemFacade().SelectSubSystemFacadeFactory(assemblyTypeNames[0], assemblyTypeNames[1], assemblyTypeNames[2], assemblyTypeNames[3], assemblyTypeNames[4]);
            appConfigFacade = factory.GetAppConfigFacade();
            _cpGDEFacade = factory.GetGDEFacade();
        }
        /// <summary>
        /// Always reports connected, whatever nso is.
        /// </summary>
        public bool GetConnectionStatus(object nso)
        {
            return true;
        }
        /// <summary>
        /// Always reports 0, whatever nso is.
        /// </summary>
        public int GetIEDHealthStatus(object nso)
        {
            return 0;
        }
        public virtual bool HasIEDConfigurationChanged(IPCMNavigatorStructureObject nso, IIED currentIED)
        {
            bool retVal = false;
            bool isSessionInitiated = false;
            string appCfgPath = string.Empty;
            string modDatetimeParameter = string.Empty;
            string readModDatetime = string.Empty;
            string lastModDatetime = string.Empty;
            // Set before the try so every catch block can log against the IED's caption.
            iedCaption = nso.Caption;
            try
            {
                // The invariant culture has an empty Name, so ResetCulture runs only when the
                // thread carries a named culture.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                // Reset on each call because the field keeps the value from the previous call.
                isEndSessionNeeded = true;
                dataHelperObject = sharedMethods.InitializeDataHelper(nso);
                ipAddress = nso.Dso.GetPropertyValue("IP").ToString();
                if (dataHelperObject.IsvalidIp(ipAddress))
                {
                    if (sharedMethods.CheckIEDInterfaces(nso, dataHelperObject))
                    {
                        // On IEDs that support commands, the connection comes from one of three
                        // places. It reuses the authority connection as it stands, or reuses the
                        // open Vardata connection inside a new transaction, or opens a new Vardata
                        // session through the data helper.
                        if (dataHelperObject.IsIEDCommandSupported)//Check for IED35 //Begin Session
                        {
                            isEndSessionNeeded = false;
                            if (dataHelperObject.CPDAAuthorityConnection != null)
                            {
                                appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;
                                isSessionInitiated = true;
                            }
                            else
                            {
                                if (dataHelperObject.VardataDBConnection != null)
                                {
                                    appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                    appConfigFacade.BeginTransaction();
                                    isSessionInitiated = true;
                                }
                                else
                                {
                                    // Whether the session counts as started depends only on this
                                    // call's result. The connection and transaction are set up in
                                    // either case.
                                    isSessionInitiated = dataHelperObject.BeginSessionForVardataDB(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported, true);
                                    appConfigFacade.Connection = dataHelperObject.VardataDBConnection;
                                    appConfigFacade.BeginTransaction();
                                }
                            }
                        }
                        else
                        {
                            // Without command support, the facade opens its own session.
                            // isEndSessionNeeded stays true, so the same facade ends that session
                            // below.
                            if (dataHelperObject.CPDAAuthorityConnection != null)
                            {
                                appConfigFacade.Connection = dataHelperObject.CPDAAuthorityConnection.Connection;//Connection
                                isSessionInitiated = true;
                            }
                            else
                            {
                                isSessionInitiated = appConfigFacade.BeginSession(dataHelperObject.DSNMemdbVersion, ipAddress, dataHelperObject.Uid, dataHelperObject.Pwd, dataHelperObject.IsIEDCommandSupported);//Connection
                                appConfigFacade.BeginTransaction();
                            }
                        }

                        // When no session could be started, the user gets a warning, nothing is
                        // thrown and the method returns false.
                        if (isSessionInitiated)
                        {
                            if (sharedMethods.CheckIEDVersion(nso, appConfigFacade.Connection, dataHelperObject, false))
                            {
                                // Both times go through the same ConvertDateTimeToString, so the
                                // check is plain string equality. Strings that differ in any
                                // character set retVal to true, and equal strings leave it false.
                                lastModDatetime = ConvertDateTimeToString(currentIED.LastModification);
                                // The IED1 file location gives the parameter name, and that
                                // parameter is used to read the change time stored on the IED.
                                appCfgPath = sharedMethods.GetLocation(nso, CPFileType.IED1);
                                modDatetimeParameter = appConfigFacade.GetModficationTimeParam(appCfgPath);
                                readModDatetime = ConvertDateTimeToString(appConfigFacade.ReadConfigurationChangedTime(modDatetimeParameter));
                                if (lastModDatetime != readModDatetime)
                                {
                                    retVal = true;
                                }
                                Log.Write(String.Format("Last Modified in PCM: {0}", lastModDatetime), SeverityLevel.INFO, iedCaption);
                                Log.Write(String.Format("Last Modified in IED: {0}", readModDatetime), SeverityLevel.INFO, iedCaption);

                                // Only reads were made on the borrowed authority connection, so
                                // its transaction is cancelled rather than committed. The
                                // authority session itself is left open.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    dataHelperObject.CPDAAuthorityConnection.Connection.CancelTransaction();//Reteriving from CDA session
                                }
                                if (isEndSessionNeeded)
                                {
                                    appConfigFacade.EndSession();
                                }
                            }
                            else
                            {
                                // A failed version check gets the same cleanup as the success
                                // path, and the method returns false.
                                if (dataHelperObject.CPDAAuthorityConnection != null)
                                {
                                    dataHelperObject.CPDAAuthorityConnection.Connection.CancelTransaction();
                                }
                                if (isEndSessionNeeded)
                                {
                                    appConfigFacade.EndSession();
                                }
                            }
                        }
                        else
                        {
                            Log.Write(String.Format("IED cannot be connected"), SeverityLevel.WARN, iedCaption);
                            new PCMToolMessage(langSupport.GetMessages("100051", cultureName), Category.WARN, String.Empty, iedCaption);
                        }
                    }
                    else
                    {
                        // The Exception thrown next is caught by the general catch below, which
                        // ends the sessions, logs and rethrows it.
                        Log.Write("Mismatch in interface version towards IED", SeverityLevel.ERROR);
                        throw new Exception(langSupport.GetMessages("800587", cultureName));
                    }
                }
                else
                {
                    Log.Write("Not a correct IP Address", SeverityLevel.WARN, iedCaption);
                    new PCMToolMessage(langSupport.GetMessages("100052", cultureName), Category.WARN, String.Empty, iedCaption);
                }
            }
            catch (TechKeyMismatchException techKeyMismatchExp)
            {
                // This catch only ends the facade session when this method owns it. Data-helper
                // sessions are left open, and the original exception is rethrown.
                if (isEndSessionNeeded)
                {
                    appConfigFacade.EndSession();
                }
                Log.Write(techKeyMismatchExp, SeverityLevel.ERROR, iedCaption);
                new PCMToolMessage(techKeyMismatchExp.Message, Category.CONDITIONERROR, String.Empty, iedCaption);
                new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.ERROR, String.Empty, iedCaption);
                throw;
            }
            catch (IEDVersionMismatchException iedMissmatchExp)
            {
                // The facade session is ended unconditionally. With command support, every
                // data-helper DB session is closed as well and the session management for nso is
                // cleared.
                appConfigFacade.EndSession();
                if (dataHelperObject.IsIEDCommandSupported)
                {
                    dataHelperObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                Log.Write(iedMissmatchExp, SeverityLevel.ERROR, iedCaption);
                new PCMToolMessage(iedMissmatchExp.Message, Category.CONDITIONERROR, String.Empty, iedCaption);
                // The caller receives a new Exception with a localized message instead of
                // IEDVersionMismatchException.
                throw new Exception(langSupport.GetMessages("800584", cultureName));
            }
            catch (Exception exp)
            {
                // Same cleanup as the version-mismatch case. `throw;` then rethrows the original
                // exception with its stack trace intact.
                appConfigFacade.EndSession();
                if (dataHelperObject.IsIEDCommandSupported)
                {
                    dataHelperObject.EndSessionForAllDB();
                    sharedMethods.ClearSessionManagement(nso);
                }
                Log.Write(exp, SeverityLevel.ERROR, iedCaption);
                new PCMToolMessage(exp.Message, Category.CONDITIONERROR, String.Empty, iedCaption);
                throw;
            }
            finally
            {
                // setCulture is not assigned in this method. Whatever culture it holds is put back
                // on the thread on every exit, rethrows included.
                if (setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = setCulture;
                }
            }
            // True only when both timestamps were read and differ. Every other path that does not
            // throw returns false.
            return retVal;
        }
    }
}
