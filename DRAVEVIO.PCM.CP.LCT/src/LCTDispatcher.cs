/*
 * Implements the LCT dispatcher operations for one navigator structure object (nso). Every public
 * read, write or change query first runs InitiateReadWrite, which builds a new facade, resolves
 * the nso's DataHelper, validates the IED IP, opens a session, checks the IED version and closes
 * the session again. ReadLCTIEDInfo, ReadLCTSiteInfo and WriteLCTSiteInfo then open a second
 * session on the same facade to get or update data. The other methods report only the outcome of
 * that check and return their out values as set at entry. The facade, DataHelper and IP fields are
 * overwritten on each call, so calls on one instance must not overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.PCM.CP.CPDataAccess;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.Tools.LCT;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.LCT
{
    public class LCTDispatcher : ILCTDispatcher
    {

        /// <summary>
        /// DataHelper resolved for the current nso; it supplies the DSN version, Uid, Pwd and
        /// IsIEDCommandSupported passed to every BeginSession call.
        /// </summary>
        private DataHelper _dataObject = null;
        /// <summary>
        /// Hashtable from the object type's GetDataObjectList; while it is non-null,
        /// InitializeDataHelper skips the lookup.
        /// </summary>
        private Hashtable _dataObjectList = null;
        /// <summary>
        /// Replaced by a new instance in every InitiateReadWrite; the later sessions in the same
        /// public method use that instance.
        /// </summary>
        private CPDALCTFacade _objLCTFacade = null;
        /// <summary>
        /// IED address read from the nso's "IP" property and validated before any session opens.
        /// </summary>
        string _IPAddress = string.Empty;



        string _buildVersion = string.Empty;
        string _iedConfigurationVersion = string.Empty;
        /// <summary>
        /// Supplies CheckIEDVersion, called between BeginSession and EndSession in
        /// InitiateReadWrite.
        /// </summary>
        CommonHelper _sharedMethods = new CommonHelper();

        public event ProgressEventHandler ProgressEvent;

        /// <summary>
        /// Returns true when the connectivity and version check passes; file stays null as set at
        /// entry.
        /// </summary>
        public bool GetApplicationFile(IPCMNavigatorStructureObject nso, out byte[] file)
        {
            bool retVal = false;
            file = null;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Contacts no IED: it always returns false with an empty path.
        /// </summary>
        public bool GetChangeFlag61850NamespaceLNPath(out string path)
        {
            bool retVal = false;
            path = string.Empty;
            return retVal;
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; applicationHasChanged stays false.
        /// </summary>
        public bool IsLCTApplicationChanged(IPCMNavigatorStructureObject nso, out bool applicationHasChanged)
        {
            bool retVal = false;
            applicationHasChanged = false;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; hasChanged stays false.
        /// </summary>
        public bool IsLCTDataChanged(IPCMNavigatorStructureObject nso, out bool hasChanged)
        {
            bool retVal = false;
            hasChanged = false;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; firmwareHasChanged stays false.
        /// </summary>
        public bool IsLCTFirmWareChanged(IPCMNavigatorStructureObject nso, out bool firmwareHasChanged)
        {
            bool retVal = false;
            firmwareHasChanged = false;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; hardwareHasChanged stays false.
        /// </summary>
        public bool IsLCTHardWareChanged(IPCMNavigatorStructureObject nso, out bool hardwareHasChanged)
        {
            bool retVal = false;
            hardwareHasChanged = false;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; siteInfoHasChanged stays false.
        /// </summary>
        public bool IsLCTSiteInfoChanged(IPCMNavigatorStructureObject nso, out bool siteInfoHasChanged)
        {
            bool retVal = false;
            siteInfoHasChanged = false;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        public void OnProgressEvent(object sender, ProgressEventArgs e)
        {
            // The null check keeps raising the event from throwing when no handler is subscribed.
            if (ProgressEvent != null)
                ProgressEvent(sender, e);
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; applicationInfo stays null.
        /// </summary>
        public bool ReadLCTApplicationInfo(IPCMNavigatorStructureObject nso, out IApplicationInformation applicationInfo)
        {
            bool retVal = false;
            applicationInfo = null;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Every out parameter keeps its entry value (false or null); the return value reflects
        /// only InitiateReadWrite.
        /// </summary>
        public bool ReadLCTData(IPCMNavigatorStructureObject nso, out bool hasChanged, out IApplicationInformation applicationInfo, out List<IFirmWareInformation> firmwareInfo,
                                out List<IHardWareInformation> hardwareInfo, out IIEDInformation iedInfo, out ISiteInformation siteInfo, out byte[] file)
        {
            bool retVal = false;
            hasChanged = false;
            applicationInfo = null;
            firmwareInfo = null;
            hardwareInfo = null;
            iedInfo = null;
            siteInfo = null;
            file = null;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; firmwareInfo stays null.
        /// </summary>
        public bool ReadLCTFirmWareInfo(IPCMNavigatorStructureObject nso, out List<IFirmWareInformation> firmwareInfo)
        {
            bool retVal = false;
            firmwareInfo = null;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; hardwareInfo stays null.
        /// </summary>
        public bool ReadLCTHardWareInfo(IPCMNavigatorStructureObject nso, out List<IHardWareInformation> hardwareInfo)
        {
            bool retVal = false;
            hardwareInfo = null;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        public bool ReadLCTIEDInfo(IPCMNavigatorStructureObject nso, out IIEDInformation iedInfo)
        {
            bool retVal = false;
            iedInfo = null;
            if (InitiateReadWrite(nso))
            {
                // Read through the facade in a session of its own, as WriteLCTSiteInfo writes.
                _objLCTFacade.BeginSession(_dataObject.DSNMemdbVersion, _IPAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                string iedType, hwRevision, swVersion, swRevision, swBuildDate, serialNumber, productionDate, orderNumber;
                // iedInfo is built, and true returned, only when GetIEDInfo reports success;
                // otherwise iedInfo stays null and the method returns false even though the
                // connection check passed.
                if (_objLCTFacade.GetIEDInfo(out iedType, out hwRevision, out swVersion, out swRevision, out swBuildDate, out serialNumber, out productionDate, out orderNumber))
                {
                    iedInfo = new IEDInformation { IEDType = iedType, HWRevision = hwRevision, SWVersion = swVersion, SWRevision = swRevision,
                        SWBuildDate = swBuildDate, SerialNumber = serialNumber, ProductionDate = productionDate, OrderNumber = orderNumber };
                    retVal = true;
                }
                // Reached whether GetIEDInfo succeeded or not, so the second session is closed
                // before returning unless an exception escapes.
                _objLCTFacade.EndSession();
            }
            return retVal;
        }

        public bool ReadLCTSiteInfo(IPCMNavigatorStructureObject nso, out ISiteInformation siteInfo)
        {
            bool retVal = false;
            siteInfo = null;
            if (InitiateReadWrite(nso))
            {
                // Read through the facade in a session of its own, as WriteLCTSiteInfo writes.
                _objLCTFacade.BeginSession(_dataObject.DSNMemdbVersion, _IPAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                string customerName, street, houseNumber, zipCode, city, state, country;
                // siteInfo is filled only when GetSiteInfo succeeds; a failed read leaves it null
                // and returns false.
                if (_objLCTFacade.GetSiteInfo(out customerName, out street, out houseNumber, out zipCode, out city, out state, out country))
                {
                    siteInfo = new SiteInformation { CustomerName = customerName, Street = street, HouseNumber = houseNumber, ZipCode = zipCode, City = city, State = state, Country = country };
                    retVal = true;
                }
                _objLCTFacade.EndSession();
            }
            return retVal;
        }

        /// <summary>
        /// Returns the result of InitiateReadWrite only; no facade call follows the check.
        /// </summary>
        public bool ResetLCTChangeFlags(IPCMNavigatorStructureObject nso)
        {
            bool retVal = false;
            if (InitiateReadWrite(nso))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// siteInfo must be non-null: its properties are read when UpdateSiteInfo is called, after
        /// the IED check has already run.
        /// </summary>
        public bool WriteLCTSiteInfo(IPCMNavigatorStructureObject nso, ISiteInformation siteInfo)
        {
            bool retVal = false;
            if (InitiateReadWrite(nso))
            {
                // The update goes through the facade created during InitiateReadWrite, in a session
                // and transaction of its own (InitiateReadWrite ends its session after the version
                // check); true is returned only when both the connectivity check and the update succeed.
                _objLCTFacade.BeginSession(_dataObject.DSNMemdbVersion, _IPAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported);
                _objLCTFacade.BeginTransaction();
                if (_objLCTFacade.UpdateSiteInfo(siteInfo.CustomerName, siteInfo.Street, siteInfo.HouseNumber,
                              siteInfo.ZipCode, siteInfo.City, siteInfo.State, siteInfo.Country))
                {
                    // Commit happens only after a successful update; when UpdateSiteInfo returns
                    // false, no commit is issued before EndSession and the method returns false.
                    _objLCTFacade.CommitTransaction();
                    retVal = true;
                }
                _objLCTFacade.EndSession();
            }
            return retVal;
        }
        /// <summary>
        /// Initiates the read or write.
        /// </summary>
        /// <param name="nso">The nso.</param>
        bool InitiateReadWrite(IPCMNavigatorStructureObject nso)
        {
            // Returns true only when the version check passes; an invalid IP or a failed
            // connection throws instead of returning false.
            bool retVal = false;
            // A new facade per call means the session state of an earlier operation is never
            // reused.
            _objLCTFacade = new CPDALCTFacade();
            // Clearing both fields forces InitializeDataHelper to look the DataHelper up again for
            // this nso.
            _dataObjectList = null;
            _dataObject = null;
            InitializeDataHelper(nso);
            // If the property value is null, the ToString call throws NullReferenceException.
            _IPAddress = nso.Dso.GetPropertyValue("IP").ToString();
            // If InitializeDataHelper left _dataObject null, for example because the key is still
            // missing after type data initialization, this call throws NullReferenceException.
            if (_dataObject.IsvalidIp(_IPAddress))
            {
                PCMToolMessage iedConnectMsg = new PCMToolMessage("Connecting to IED.....", Category.Information);
                // A false result from BeginSession leads to the "Connection Failed" exception
                // below.
                if (_objLCTFacade.BeginSession(_dataObject.DSNMemdbVersion, _IPAddress, _dataObject.Uid, _dataObject.Pwd, _dataObject.IsIEDCommandSupported))
                {
                    PCMToolMessage iedVersionCheckMsg = new PCMToolMessage("Checking IED Version.....", Category.Information);
                    if (_sharedMethods.CheckIEDVersion(nso, _objLCTFacade.Connection, _dataObject, false))
                    {
                        // The session is closed in both branches; the data methods open their own
                        // session afterwards.
                        _objLCTFacade.EndSession();
                        retVal = true;
                    }
                    else
                    {
                        _objLCTFacade.EndSession();
                        new Exception("Type data Build "+ _buildVersion + "is not matching with IED base software "+ _iedConfigurationVersion);
                    }
                }
                else
                {
                    // Thrown after the IP check passed but BeginSession returned false.
                    throw new Exception("IED Couldnot be connect. Connection Failed");
                }
            }
            else
            {
                // Thrown before any session is opened when IsvalidIp rejects the address.
                throw new Exception("Invalid IED IPAddress");
            }
            return retVal;
        }

        /// <summary>
        /// Looks up the DataHelper instance of the nso and initializes its type data when it is missing or not loaded.
        /// </summary>
        /// <param name="nso">Instance of nso.</param>
        private void InitializeDataHelper(IPCMNavigatorStructureObject nso)
        {
            try
            {
                // The lookup runs only while _dataObjectList is null; InitiateReadWrite clears it
                // before each call so the DataHelper matches the nso passed.
                if (_dataObjectList == null)
                {
                    // The key joins the project root GUID and the nso's Dso GUID with "$", giving
                    // the form rootGuid$dsoGuid, so the same Dso under another project root gets
                    // its own entry.
                    String key = nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() + "$" + nso.Dso.GuidValue.ToString();
                    // The object type must implement ICPObjectType and return a Hashtable, or the
                    // casts throw InvalidCastException.
                    _dataObjectList = (Hashtable)((ICPObjectType)nso.PCMObjectType).GetDataObjectList();

                    // The Hashtable indexer returns null for an absent key instead of throwing,
                    // which the branch below relies on.
                    _dataObject = (DataHelper)_dataObjectList[key];
                    if (_dataObject == null)
                    {
                        //create new typedata
                        IPCMCDSTypeData TD_Act = ((IPCMCDSTypeDataBroker)nso.PCMObjectType).GetCDSTypeData(nso);
                        // InitializeTypeData is expected to register the DataHelper in the list,
                        // so the entry is read again afterwards.
                        TD_Act.InitializeTypeData(nso);                        
                        _dataObject = (DataHelper)_dataObjectList[key];
                    }
                    else if (!_dataObject.IsTypeDataLoaded)
                    {
                        //update existing typedata if typedata is not loaded
                        IPCMCDSTypeData TD_Act = ((IPCMCDSTypeDataBroker)nso.PCMObjectType).GetCDSTypeData(nso);
                        // Type data is reloaded for an existing entry whose IsTypeDataLoaded is
                        // false; the entry is then read again from the list.
                        TD_Act.InitializeTypeData(nso);
                        _dataObject = (DataHelper)_dataObjectList[key];
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors during lookup or initialization become a message and are rethrown to the
                // caller.
                new PCMToolMessage(ex.Message, Category.Error);
                // The bare rethrow keeps the original exception and stack trace for the caller.
                throw;
            }
        }


    }
}
