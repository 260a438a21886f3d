/*
 * Sends restart and reboot commands to a device through a change-semantic facade that the
 * constructor obtains from a subsystem facade factory. DoChangeSemantic switches the thread to the
 * invariant culture when a named culture is set and reads the culture name for the navigator
 * object. It then dispatches on the enum and puts the saved culture back in its finally block.
 * Each command method sends a parameter description through the facade's RestartIED. It looks up
 * success or failure message text for the captured culture name. Any exception inside
 * DoChangeSemantic ends the call with false.
 */
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using System;
using System.Globalization;
using System.Threading;

namespace DRAVEVIO.PCM.CP.ChangeSemanticService.Classes
{
    /// <summary>
    /// Runs device change commands chosen by ChangeSemanticEnum; DoChangeSemantic returns true only
    /// when the device acknowledges a reboot or restart.
    /// </summary>
    public class CPChangeSemanticService: ICPChangeSemanticService
    {
        /// <summary>
        /// Set once by the constructor and used by both command methods.
        /// </summary>
        ICPChangeSemanticFacade changeSemanticFacade = null;

        /// <summary>
        /// Holds the culture saved by ResetCulture so the finally block can restore it. It is a
        /// field, so it stays set on the instance after a call.
        /// </summary>
        CultureInfo _setCulture;
        NativeLangSupport _langSupport = new NativeLangSupport();
        /// <summary>
        /// Filled on each call before dispatch and read by the message lookups in both command
        /// methods.
        /// </summary>
        string _cultureName = string.Empty;

        #region Constructor
        public CPChangeSemanticService()
        {
            // Five entries are read from this array. An error while building the facade propagates
            // out of the constructor.
            string[] assemblyDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");

            ICPSubsystemFacadeFactory subSystemFacadeFactory = new SubSystemFacade().SelectSubSystemFacadeFactory(
                                                                 assemblyDetails[0], assemblyDetails[1],
                                                                  assemblyDetails[2], assemblyDetails[3], assemblyDetails[4]);
            changeSemanticFacade = subSystemFacadeFactory.GetChangeSemanticFacade();            
        }
        #endregion

        public bool DoChangeSemantic(object nso, ChangeSemanticEnum changeEnum, string[] paramArray)
        {
            bool status = false;
            try
            {
                // The invariant culture has an empty Name, so nothing is saved then and the
                // finally block leaves the culture alone.
                if (Thread.CurrentThread.CurrentCulture.Name != String.Empty)
                {
                    ResetCulture();
                }

                // A wrong object type throws here and the catch turns that into false.
                IPCMNavigatorStructureObject currentNso = (IPCMNavigatorStructureObject)nso;
                _cultureName = _langSupport.GetCurrentCulture(currentNso);

                switch (changeEnum)
                {
                    // These two cases, and any value not listed, leave status false.
                    case ChangeSemanticEnum.ApplicationSettings:
                        break;
                    case ChangeSemanticEnum.DowloadDnp3Threshold:
                        break;
                    case ChangeSemanticEnum.RestartAllApplication:
                        status = RestartAllApplication(nso);
                        break;
                   case ChangeSemanticEnum.RebootIED:
                        status = RebootIED(nso);
                        break;
                   
                }
            }
            catch
            {
            }
            finally
            {
                // Runs after the catch too, so the culture is restored even when a command fails.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return status;
        }

        private void ResetCulture()
        {
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            // An empty name gives the invariant culture for the duration of the command.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }

        private bool RebootIED(object nso)
        {
            // Code "10V43" with value 1 and status None is sent; only the returned Status decides
            // success.
            PCMParameterDescription pcmParameterDescription = new PCMParameterDescription("10V43",1, ParameterJobStatus.None);
            try
            {
                // The result is cast, so a non-matching type throws and is rethrown below.
                PCMParameterDescription pcmParameterDescriptionObject = (PCMParameterDescription)changeSemanticFacade.RestartIED(nso, pcmParameterDescription);
                if(pcmParameterDescriptionObject != null)
                {
                    // Only a write the relay acknowledged counts as success.
                    if(pcmParameterDescriptionObject.Status == ParameterJobStatus.Success)
                    {                        
                        PCMToolMessage message = new PCMToolMessage(_langSupport.GetMessages("100270", _cultureName), Category.FileInformation);
                        return true;
                    }
                }
            }
            catch(Exception ex)
            {
                // Rethrown exceptions reach DoChangeSemantic's catch and give false without the
                // failure message.
                throw ex;
            }
            // A null result or any status other than Success falls through to the failure message and
            // false.
            PCMToolMessage toolMessage = new PCMToolMessage(_langSupport.GetMessages("100271", _cultureName), Category.Error);
            return false;
        }

        private bool RestartAllApplication(object nso)
        {
            // Same flow as RebootIED, differing only in the parameter code "10V42".
            PCMParameterDescription pcmParameterDescription = new PCMParameterDescription("10V42", 1, ParameterJobStatus.None);
            try
            {
                PCMParameterDescription pcmParameterDescriptionObject = (PCMParameterDescription)changeSemanticFacade.RestartIED(nso, pcmParameterDescription);
                if (pcmParameterDescriptionObject != null)
                {
                    if (pcmParameterDescriptionObject.Status == ParameterJobStatus.Success)
                    {
                        PCMToolMessage message = new PCMToolMessage(_langSupport.GetMessages("100270", _cultureName), Category.FileInformation);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                 throw ex;
            }
            // Reached on a null result or any status other than Success.
            PCMToolMessage toolMessage = new PCMToolMessage(_langSupport.GetMessages("100271", _cultureName), Category.Error);
            return false;
        }
    }
}
