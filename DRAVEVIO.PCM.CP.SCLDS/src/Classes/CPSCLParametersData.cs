/*
 * Moves network settings between the SCL data server and the parameter data server for one IED
 * navigator object. The IED's SCLTechnicalKey links the two sides: it keys the supervised IP,
 * subnet and gateway elements reported to SCLDS, and incoming element values are applied only when
 * their IED name matches it. The parameter data server and the data helper are fetched on first
 * use and reused by later calls. While values are written, the helper's sync flag is raised so
 * edit events are suppressed, and finally blocks clear it. Function blocks are found by walking
 * the IED's application tree.
 */
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.InstanceData;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
    public class CPSCLParametersData
        : DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMSCLParameters
    {
        /// <summary>
        /// SCL facade taken from the subsystem facade factory in the IED constructor; it stays null
        /// when the parameterless constructor is used.
        /// </summary>
        private readonly ICPSCLFacade _sclFacade;
        private readonly IPCMNavigatorStructureObject _iedNso;
        private readonly CommonHelper _shareMethods = new CommonHelper();
        /// <summary>
        /// Created on first use by HandleSCLPElementValue or HandleConnectedAccessPointRedComm and
        /// reused afterwards; it carries the sync flag and the function-block lookup tables.
        /// </summary>
        private DataHelper _dataHelperObject = null;
        private readonly IPCMConfigurationDataServer _cds = null;
        /// <summary>
        /// Parameter data server, looked up through the IED's kernel the first time it is needed
        /// and cached after that.
        /// </summary>
        private IParameterDataServer _pads = null;
        private readonly IIED _rootIED = null;
        //Constructor
        public CPSCLParametersData()
        { }
        //Constructor
        public CPSCLParametersData(IPCMNavigatorStructureObject iedNso)
        {
            // The parameterless constructor leaves this null, and every public method reads it, so
            // instances that talk to SCLDS need this constructor.
            this._iedNso = iedNso;
            // Five entries of the returned array are read, so the SubSystemFacade configuration
            // must supply at least that many class and assembly details.
            string[] ClassDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory factory = new SubSystemFacade().SelectSubSystemFacadeFactory(ClassDetails[0], ClassDetails[1], ClassDetails[2], ClassDetails[3], ClassDetails[4]);
            this._sclFacade = factory.GetSCLFacade();
        }

        /// <summary>
        /// Returns the Supervised SCLPElements
        /// </summary>
        public Dictionary<string, List<string>> GetSupervisedSCLPElementsByIED()
        {
            List<string> supervisedPElementsByIED = new List<string>();
            Dictionary<string, List<string>> supervisedPElements = new Dictionary<string, List<string>>();
            List<string> iedPElements = new List<string>();
            try
            {
                // The dictionary is created anew on each call, so the result always holds one
                // entry: the IED's SCLTechnicalKey mapped to IP, IP-SUBNET and IP-GATEWAY.
                if (!supervisedPElements.ContainsKey(this._iedNso.Dso.GetPropertyValue("SCLTechnicalKey").ToString()))
                {
                    iedPElements.Add("IP");
                    iedPElements.Add("IP-SUBNET");
                    iedPElements.Add("IP-GATEWAY");
                    supervisedPElements.Add(this._iedNso.Dso.GetPropertyValue("SCLTechnicalKey").ToString(), iedPElements);
                }
                return supervisedPElements;
            }
            catch (Exception ex)
            {
                // Any failure, such as a null property value making ToString throw, is logged with
                // the IED caption and rethrown to SCLDS.
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("Failed to return Supervised P-elements to SCLDS due to" + ex.Message, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Error, _iedNso.Caption);
                throw;
            }
        }

        /// <summary>
        /// sets the P-element values received from SCLDS to the corredponding PADS parameters
        /// </summary>
        /// <param name="iedName"></param>
        /// <param name="subnetwork"></param>
        /// <param name="ConnectedAp"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public void HandleSCLPElementValue(string iedName, string subnetwork, string ConnectedAp, string type, string value)
        {
            string nativeName = string.Empty;
            try
            {
                // Resolved before the IED check, so the service is cached even by calls meant for
                // other IEDs.
                if (this._pads == null)
                {
                    this._pads = this._iedNso.Kernel.GetServiceTool("ParameterDataServer") as IParameterDataServer;
                }
                // This is a case-sensitive ordinal comparison; values addressed to any other IED
                // are ignored, and a null iedName throws, which is logged and rethrown.
                if (iedName.Equals((this._iedNso.Dso.GetPropertyValue("SCLTechnicalKey")).ToString()))
                {
                    if (this._dataHelperObject == null)
                    {
                        this._dataHelperObject = this._shareMethods.InitializeDataHelper(this._iedNso);
                    }
                    //To suppress edit(events) while setting values to PADS parameter
                    this._dataHelperObject.IsSCLDSToPADSSyncInProgress = true;

                    // Maps the P-element type to this IED's native parameter name; an empty result
                    // means no parameter backs the element, and nothing is written.
                    nativeName = this._shareMethods.GetPelementParameterNativeName(this._iedNso, type);
                    if (!String.IsNullOrEmpty(nativeName))
                    {
                        // Fetches the edited parameter for that native name; a null result leaves
                        // PADS untouched.
                        IEditedParameter pParameterFound = this._pads.GetEditedParameter(this._iedNso, nativeName, true);
                        if (pParameterFound != null)
                        {
                            pParameterFound.SetValue(value);
                            // Saves only when the parameter reports itself edited after SetValue.
                            if (pParameterFound.IsEdited)
                            {
                                pParameterFound.Save();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write(("Failed to set SCL P-Element values in PADS due to " + ex.Message), DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Error);
                throw;
            }
            finally
            {
                // The flag is cleared even after a failure, so later edits raise events again. The
                // null check covers calls that ended before the helper existed, such as calls for
                // other IEDs.
                if (this._dataHelperObject != null)
                {
                    this._dataHelperObject.IsSCLDSToPADSSyncInProgress = false;
                }
            }
        }

        /// <summary>
        /// Returns Time Servers from SCLDS
        /// </summary>
        private List<string> GetTimeServersFromSCLDS(IPCMNavigatorStructureObject iedNso)
        {
            // Resolves the SCL data server through the IED kernel and asks it for time servers. If
            // the service is absent, the call throws, and the error is logged and rethrown.
            try
            {
                IPCMSCLDataServer sclData = iedNso.Kernel.GetServiceTool("SCLDataServer") as IPCMSCLDataServer;
                return ((IPCMSCLData)sclData).GetTimeServers();
            }
            catch (Exception ex)
            {
                Log.Write("CPSCLParametersData-->GetTimeServersFromSCLDS: " + ex.Message, SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Gets the RedCommunication Parameters and its values
        /// </summary>
        public void HandleConnectedAccessPointRedComm(DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMConnectedAccessPointRedCommInfo cAPredCommInfo)
        {
            try
            {
                // The helper is created first because its FBTypeIdAndAssociatedAPName table drives
                // the loop below.
                if (this._dataHelperObject == null)
                {
                    this._dataHelperObject = this._shareMethods.InitializeDataHelper(this._iedNso);
                }
                // To suppress editing event while setting values the value of prameters found
                this._dataHelperObject.IsSCLDSToPADSSyncInProgress = true;

                if (this._pads == null)
                {
                    this._pads = this._iedNso.Kernel.GetServiceTool("ParameterDataServer") as IParameterDataServer;
                }
                bool IsExist = false;
                string physPort1 = string.Empty;
                string physPort2 = string.Empty;
                // For each function-block type id paired with an access point name, resolves the
                // first block of that type (instance 0 means any instance) to its navigator
                // object; a type with no block in the IED is skipped.
                foreach (KeyValuePair<Guid, string> fbTypeIdAndAPname in this._dataHelperObject.FBTypeIdAndAssociatedAPName)
                {
                    IPCMNavigatorStructureObject funcNso = this.GetFunctionNso(fbTypeIdAndAPname.Key.ToString(), 0);
                    if (funcNso != null)
                    {
                        // When a second physical port is given, both trimmed port names must match
                        // the held port values, ignoring case; otherwise only the first port is
                        // compared. A block that fails the comparison is skipped.
                        if (!String.IsNullOrEmpty(cAPredCommInfo.PhysPort2Name))
                        {
                            if (cAPredCommInfo.PhysPortName.Trim().Equals(physPort1, StringComparison.InvariantCultureIgnoreCase) && cAPredCommInfo.PhysPort2Name.Trim().Equals(physPort2, StringComparison.InvariantCultureIgnoreCase))
                                IsExist = true;
                            else
                                continue;
                        }
                        else
                        {
                            if (cAPredCommInfo.PhysPortName.Trim().Equals(physPort1, StringComparison.InvariantCultureIgnoreCase))
                                IsExist = true;
                            else
                                continue;
                        }
                        // Only block types with SCL parameter type ids registered in the helper go
                        // on; their edited parameters are fetched once per block.
                        if (IsExist && this._dataHelperObject.FBTypeIdAndAssociatedSCLParameterTypeIds.ContainsKey(fbTypeIdAndAPname.Key))
                        {
                            IEditedParameter[] parameters = this._pads.GetEditedParameters(funcNso);
                            foreach (KeyValuePair<Guid, string> paramTypeIdAndParamValue in this._dataHelperObject.FBTypeIdAndAssociatedSCLParameterTypeIds[fbTypeIdAndAPname.Key])
                            {
                                // Scans the block's edited parameters for the first one whose type
                                // id matches the registered id, reads the paired value and stops
                                // scanning.
                                foreach (IEditedParameter editParam in parameters)
                                {
                                    if (((IParameterTypeData_v14)editParam.TypeData).TypeId.Equals(paramTypeIdAndParamValue.Key))
                                    {
                                        string paramValue = paramTypeIdAndParamValue.Value;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the method name and rethrown to the caller.
                Log.Write("CPSCLParametersData-->HandleConnectedAccessPointRedComm: " + ex.Message, SeverityLevel.Error);
                throw;
            }
            finally
            {
                // Clears the sync flag whether or not the loop completed.
                this._dataHelperObject.IsSCLDSToPADSSyncInProgress = false;
            }
        }

        /// <summary>
        /// Returns function nso for the given function object guid
        /// </summary>
        private IPCMNavigatorStructureObject GetFunctionNso(string fbTypeId, int instanceNo)
        {
            // Walks applications, tasks, POUs and function blocks depth-first and returns the
            // first block whose type descriptor id equals fbTypeId. An instanceNo of 0 accepts any
            // instance: with blocks of that type at instances 1 and 2, 0 returns whichever comes
            // first in the walk, while 2 returns only instance 2.
            IPCMNavigatorStructureObject fcNso = null;
            IIED ied = null;
            IPCMConfigurationDataServer cds = null;
            try
            {
                cds = this._iedNso.Kernel.GetServiceTool("ConfigurationDataServer") as IPCMConfigurationDataServer;
                ied = cds.GetRootIEDObject(this._iedNso);
                if (ied != null && ied.Applications.Length > 0)
                {
                    foreach (IApplication app in ied.Applications)
                    {
                        foreach (ITask task in app.Tasks)
                        {
                            foreach (IProgramOrganizationalUnit pou in task.POUs)
                            {
                                foreach (IFunctionBlock functionBlock in pou.FunctionBlocks)
                                {
                                    // The Guid is parsed on each comparison; a malformed fbTypeId
                                    // throws FormatException, which is logged and rethrown.
                                    if (functionBlock.GetTypeDescriptor().TypeObjectId == new Guid(fbTypeId)
                                        && (instanceNo == 0
                                        || instanceNo.Equals(functionBlock.InstanceNumber)))
                                    {
                                        // Maps the matching block's object id to its bay-level
                                        // navigator object.
                                        fcNso = this._iedNso.Kernel.Navigator.GetStructure(DataStructureType.BayLevel).GetObject(functionBlock.ObjectId);
                                        return fcNso;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DRAVEVIO.PCM.CP.Core.Classes.Log.Write("CPSCLParametersData-->GetFunctionNso: " + ex.Message, DRAVEVIO.PCM.CP.Core.Classes.SeverityLevel.Error);
                throw;
            }
            finally
            {
                cds = null;
                ied = null;
            }
            // Reached when no block matches or the IED has no applications, in which case it
            // returns null.
            return fcNso;
        }

        /// <summary>
        /// Sets the given value to RedundantCommunication parameter
        /// </summary>
        private void SetRedCommunicationParameterValue(IEditedParameter editParam, string paramValue)
        {
            try
            {
                // List parameters are set by matching each choice's display text, ignoring case,
                // and writing that choice's value. Every matching choice is applied in turn, and
                // no match leaves the parameter unchanged.
                if (editParam.TypeData.Type.Equals(DRAVEVIO.PCM.Data.EnumTypes.ParameterType.List))
                {
                    foreach (ListElement le in editParam.TypeData.ValueChoice)
                    {
                        if (le.Text.Equals(paramValue, StringComparison.InvariantCultureIgnoreCase))
                        {
                            editParam.SetValue(le.Value);
                            if (editParam.IsEdited)
                            {
                                editParam.Save();
                            }
                        }
                    }
                }
                else
                {
                    if (paramValue != null && paramValue.Length >= editParam.TypeData.MinimumValue && paramValue.Length <= editParam.TypeData.MaximumValue)
                    {
                        editParam.SetValue(paramValue);
                        if (editParam.IsEdited)
                        {
                            editParam.Save();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with the method name and rethrown.
                Log.Write("CPSCLParametersData-->SetRedCommunicationParameterValue: " + ex.Message, SeverityLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// Only to serve the interface. not used.
        /// </summary>
        /// <param name="cAPRedCommInfo"></param>
        public void HandleRedCommConnectedAccessPointRemove(DRAVEVIO.PCM.PCMInterfaces.SCLDataServerInterfaces.IPCMConnectedAccessPointRedCommInfo cAPRedCommInfo)
        {

        }
    }
}
