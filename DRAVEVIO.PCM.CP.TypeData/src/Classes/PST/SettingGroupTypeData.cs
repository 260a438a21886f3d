/*
 * Gives access to the setting-group type data of one IED. The constructor resolves the IED
 * description file from the navigator object and gets the parameter type data facade.
 * HasFunctionSpecificSettingGroup reads one flag from that file, and
 * GetSettingGroupControlTypeDescriptor creates and caches a SettingGroupControlTypeDescriptor that
 * supplies the reshaped parameter names. Both members cache their result and never throw to the
 * caller; failures are logged and shown as error messages.
 */
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.CommonResources;
using System;
using System.IO;
using CPCore = DRAVEVIO.PCM.CP.Core;

namespace DRAVEVIO.PCM.CP.TypeData.Classes.PST
{
    /// <summary>
    /// Represents the Type Descriptor model class for manipulated data.
    /// </summary>
    public class SettingGroupTypeData : IPCMSettingGroupTypeData
    {
        private string _iedDescriptionFile = string.Empty;

        private CPCore.SubSystemFacades.Interfaces.ICPParameterTypeDataFacade _pstTypeDataFacade = null;
        NativeLangSupport _langSupport = new NativeLangSupport();
        string _cultureName = string.Empty;
        string _iedCaption = string.Empty;
        CommonHelper _sharedMethods = null;
        bool _hasFunctionSpecificSettingGroup = false;
        /// <summary>
        /// Stays true until the flag has been read successfully, so a missing file or a failed read
        /// makes the next access try again and report again.
        /// </summary>
        bool _isFirstTime = true;

        IPCMSettingGroupControlTypeDescriptor _settingGroupControlTypeDescriptorObj = null;

        public SettingGroupTypeData(IPCMNavigatorStructureObject nso)
        {
            _iedCaption = nso.Caption;
            _sharedMethods = new CommonHelper();
            _iedDescriptionFile = _sharedMethods.GetLocation(nso, CPFileType.IED);
            _cultureName = _langSupport.GetCurrentCulture(nso);
            //Get CPAssembly Info (SubSystemFacade)
            string[] cpAssemblyInfo = CPCore.Helper.CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            CPCore.Interfaces.ICPSubsystemFacadeFactory subSystem = new CPCore.Loader.SubSystemFacade().SelectSubSystemFacadeFactory(cpAssemblyInfo[0],
                                                      cpAssemblyInfo[1], cpAssemblyInfo[2], cpAssemblyInfo[3], cpAssemblyInfo[4]);
            _pstTypeDataFacade = subSystem.GetParameterTypeDataFacade();
        }
        
        public bool HasFunctionSpecificSettingGroup
        {
            get
            {
                if (_isFirstTime)
                {
                    try
                    {
                        if (File.Exists(_iedDescriptionFile))
                        {
                            // Convert.ToBoolean accepts "True" or "False" in any case and gives
                            // false for null; any other text throws FormatException, which the
                            // catch below handles, leaving the flag false.
                            _hasFunctionSpecificSettingGroup = Convert.ToBoolean(_pstTypeDataFacade.GetConnPackParamName(_iedDescriptionFile, "PST.HasFunctionSpecificSettingGroup"));
                            _isFirstTime = false;
                        }
                        else
                        {
                            new PCMToolMessage(_langSupport.GetMessages("900629", _cultureName), Category.Error, string.Empty, _iedCaption);
                            new PCMToolMessage(_iedDescriptionFile + _langSupport.GetMessages("900631", _cultureName), Category.Error, string.Empty, _iedCaption);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.Write(ex, SeverityLevel.Info, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("900629", _cultureName), Category.Error, string.Empty, _iedCaption);
                    }
                }
                // Returns false whenever the flag could not be read.
                return _hasFunctionSpecificSettingGroup;
            }
        }

        public IPCMSettingGroupControlTypeDescriptor GetSettingGroupControlTypeDescriptor(IPCMNavigatorStructureObject nso)
        {
            string iedDescriptionFile = string.Empty;
            try
            {
                // Messages use the caption of the latest caller, even when the cached descriptor
                // is returned.
                _iedCaption = nso.Caption;
                // Only the first successful call builds the descriptor; later calls return it even
                // for a different nso, because the file location is not looked up again.
                if (_settingGroupControlTypeDescriptorObj == null)
                {
                    // The location is resolved from the nso passed here, not from the file found
                    // by the constructor.
                    iedDescriptionFile = _sharedMethods.GetLocation(nso, CPFileType.IED);
                    if (File.Exists(iedDescriptionFile))
                    {
                        SettingGroupControlTypeDescriptor settingGroupControlTypeDescriptor = new SettingGroupControlTypeDescriptor(nso,iedDescriptionFile);
                        _settingGroupControlTypeDescriptorObj = settingGroupControlTypeDescriptor;
                    }
                    else
                    {
                        // The field stays null, so this call returns null and the next call tries
                        // again.
                        new PCMToolMessage(iedDescriptionFile + _langSupport.GetMessages("900631", _cultureName), Category.Error, string.Empty, _iedCaption);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Write("Failed in getting Setting Group Type Data from IED Desc file :" + iedDescriptionFile, SeverityLevel.Info, _iedCaption);
                Log.Write(ex, SeverityLevel.Info, _iedCaption);
                // Clearing the field makes this call return null and lets the next call rebuild
                // the descriptor.
                _settingGroupControlTypeDescriptorObj = null;
                new PCMToolMessage(_langSupport.GetMessages("900630", _cultureName), Category.Error, string.Empty, _iedCaption);
            }
            return _settingGroupControlTypeDescriptorObj;
        }
    }
}
