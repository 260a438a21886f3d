/*
 * Builds, on first read, the two setting-group parameter strings for one IED description file. For
 * each one it asks the parameter type data facade for a raw name by key, reshapes that name, and
 * appends a function block name looked up in the same file. The constructor must run first,
 * because it captures the file path, caption and culture and resolves the facade that both
 * properties call. Each property caches its result in a field, and an empty string there means
 * "not built yet or failed", so a failed build is tried again, and reported again, on the next
 * read.
 */
using DRAVEVIO.PCM.Utility;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.CommonResources;
using CPCore = DRAVEVIO.PCM.CP.Core;

namespace DRAVEVIO.PCM.CP.TypeData.Classes.PST
{
    /// <summary>
    /// Represents the Type Descriptor model class for manipulated data.
    /// </summary>
    public class SettingGroupControlTypeDescriptor : IPCMSettingGroupControlTypeDescriptor
    {
        private string _iedDescriptionFile = string.Empty;

        private CPCore.SubSystemFacades.Interfaces.ICPParameterTypeDataFacade _pstTypeDataFacade = null;
        NativeLangSupport _langSupport = new NativeLangSupport();
        string _cultureName = string.Empty;
        string _iedCaption = string.Empty;

        /// <summary>
        /// Empty means not built yet or the last build failed; both getters test this value to
        /// decide whether to call the facade again.
        /// </summary>
        string _activeSettingGroupParameter = string.Empty;
        string _numberOfSettingGroupParameter = string.Empty;

        public SettingGroupControlTypeDescriptor(IPCMNavigatorStructureObject nso,string iedDescriptionFile)
        {
            _iedCaption = nso.Caption;
            _iedDescriptionFile = iedDescriptionFile;
            _cultureName = _langSupport.GetCurrentCulture(nso);
            //Get CPAssembly Info (SubSystemFacade)
            string[] cpAssemblyInfo = CPCore.Helper.CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            // The facade comes from the first five entries returned for "SubSystemFacade", so a
            // short or unusable entry makes the constructor throw rather than the getters.
            CPCore.Interfaces.ICPSubsystemFacadeFactory subSystem = new CPCore.Loader.SubSystemFacade().SelectSubSystemFacadeFactory(cpAssemblyInfo[0],
                                                      cpAssemblyInfo[1], cpAssemblyInfo[2], cpAssemblyInfo[3], cpAssemblyInfo[4]);
            _pstTypeDataFacade = subSystem.GetParameterTypeDataFacade();
        }

        /// <summary>
        /// Represents the IPCMSettingGroupControlTypeDescriptor interface property,
        /// Which return the active setting group parameter.
        /// </summary>
        /// <return>
        /// Name(of setting group active parameter) of IPCMSettingGroupControlTypeDescriptor type
        /// </return>
        /// <example>   
        /// Demonstate how to call this Property in DAL Method.Example.
        /// IPCMSettingGroupControlTypeDescriptor descriptor = data.SettingGroupControlTypeDescriptor;
        /// Console.WriteLine("Active setting Group Parameter:{0}. Desc: {1}", descriptor.ActiveSettingGroupParameter, descriptor.NumberOfSettingGroupParameter);
        /// </example>
        public string ActiveSettingGroupParameter
        {
            get
            {
                // A successful result ends in '*' and is never empty, so it is built at most once
                // per instance.
                if (_activeSettingGroupParameter == string.Empty)
                {
                    try
                    {
                        _activeSettingGroupParameter = _pstTypeDataFacade.GetConnPackParamName(_iedDescriptionFile, "PST.ActiveSettingGroup");
                        // Keeps only the text before the first '*' and adds the '*' back; for
                        // example "a.b.c.Param*x" becomes "a.b.c.Param*".
                        _activeSettingGroupParameter = _activeSettingGroupParameter.Split(new char[] { '*' })[0] + "*";
                        // The fourth dot-separated segment decides whether "Parameter" is added:
                        // in "a.b.c.Param*" it is "Param", which upper-cases to "PARAM", so the
                        // value becomes "a.b.c.Param*Parameter". Fewer than four segments throws
                        // IndexOutOfRangeException, which the catch below handles.
                        if (_activeSettingGroupParameter.Split(new char[] { '*' })[0].Split(new char[] { '.' })[3].ToString().ToUpper() == "PARAM") _activeSettingGroupParameter += "Parameter";
                        _activeSettingGroupParameter += "*";
                        // The second dot segment ("b" in the example) names the function block
                        // whose "Name" attribute is appended, giving "a.b.c.Param*Parameter*N*"
                        // when that name is N.
                        _activeSettingGroupParameter = _activeSettingGroupParameter + _pstTypeDataFacade.GetFunctionBlockAttribute(_iedDescriptionFile, "Name", _activeSettingGroupParameter.Split(new char[] { '.' })[1].ToString()) + "*";
                    }
                    catch (System.Exception ex)
                    {
                        // Logs the partly built value as it stood when the exception was raised,
                        // which shows how far the build got.
                        Log.Write("Created ActiveSettingGroupParameter: " + _activeSettingGroupParameter, SeverityLevel.Info, _iedCaption);
                        Log.Write(ex, SeverityLevel.Info, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("900627", _cultureName), Category.Error, string.Empty, _iedCaption);
                        // Resetting to empty discards the partial value, so the next read starts
                        // over instead of returning a malformed name.
                        _activeSettingGroupParameter = string.Empty;
                    }
                }
                return _activeSettingGroupParameter;
            }
        }

        /// <summary>
        /// Represents the IPCMSettingGroupControlTypeDescriptor interface property,
        /// Which return the Number of Setting Group Parameter.
        /// </summary>
        /// <return>
        /// Name(of Number of Setting Group Parameter) of IPCMSettingGroupControlTypeDescriptor type
        /// </return>
        /// <example> 
        /// Demonstate how to call this Property in DAL Method.Example.
        /// IPCMSettingGroupControlTypeDescriptor descriptor = data.SettingGroupControlTypeDescriptor;
        /// Console.WriteLine("Active setting Group Parameter:{0}. Desc: {1}", descriptor.ActiveSettingGroupParameter, descriptor.NumberOfSettingGroupParameter);</example>
        public string NumberOfSettingGroupParameter
        {
            get
            {
                if (_numberOfSettingGroupParameter == string.Empty)
                {
                    try
                    {
                        // Same steps as ActiveSettingGroupParameter, but starting from the
                        // "PST.NoOfSettingGroup" key and reporting message 900628 on failure.
                        _numberOfSettingGroupParameter = _pstTypeDataFacade.GetConnPackParamName(_iedDescriptionFile, "PST.NoOfSettingGroup");
                        _numberOfSettingGroupParameter = _numberOfSettingGroupParameter.Split(new char[] { '*' })[0] + "*";
                        if (_numberOfSettingGroupParameter.Split(new char[] { '*' })[0].Split(new char[] { '.' })[3].ToString().ToUpper() == "PARAM") _numberOfSettingGroupParameter += "Parameter";
                        _numberOfSettingGroupParameter += "*";
                        _numberOfSettingGroupParameter = _numberOfSettingGroupParameter + _pstTypeDataFacade.GetFunctionBlockAttribute(_iedDescriptionFile, "Name", _numberOfSettingGroupParameter.Split(new char[] { '.' })[1].ToString()) + "*";
                    }
                    catch (System.Exception ex)
                    {
                        Log.Write("Created NumberOfSettingGroupParameter: " + _numberOfSettingGroupParameter, SeverityLevel.Info, _iedCaption);
                        Log.Write(ex, SeverityLevel.Info, _iedCaption);
                        new PCMToolMessage(_langSupport.GetMessages("900628", _cultureName), Category.Error, string.Empty, _iedCaption);
                        _numberOfSettingGroupParameter = string.Empty;
                    }
                }
                return _numberOfSettingGroupParameter;
            }
        }
    }
}
