/*
 * Works out which SMT grids a navigator object supports. It asks a subsystem facade for a table of
 * grid names with on/off values, then turns each enabled, recognised name into grid settings
 * through CPSMTGridSettingsFactory. The facade is resolved once in the constructor from configured
 * class and assembly details and is reused for every later call. While GetSMTGridSettings runs, a
 * named thread culture is swapped for the invariant culture and restored in finally.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;

using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Core.Loader;

using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability;

using DRAVEVIO.PCM.CP.SMTCapability.Enums;
using DRAVEVIO.PCM.CP.SMTCapability.Classes;
using DRAVEVIO.PCM.CP.Utilities.Helper;

#endregion

namespace DRAVEVIO.PCM.CP.SMTCapability.Dispatchers
{
    /// <summary>
    /// CP implementation of SMTCapability Interface.
    /// </summary>
    public class CPSMTCapability : IPCMSMTCapability
    {
        # region “Attributes”
        private ICPSMTCapabilityFacade _smtCapabilityFacade = null;
        private CultureInfo _setCulture = null;
        private CommonHelper _sharedMethods = new CommonHelper();
        # endregion

        # region “Constructor”
        /// <summary>
        /// This is the Constructor.
        /// Create an instance of the SMTCapability Facade.
        /// </summary> 
        public CPSMTCapability()
        {
            // The lookup must return at least five entries; the first five are passed on to choose
            // the subsystem facade factory.
            string[] array = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
            ICPSubsystemFacadeFactory loader = new SubSystemFacade().SelectSubSystemFacadeFactory(array[0], array[1], array[2], array[3], array[4]);

            _smtCapabilityFacade = loader.GetCPSMTCapabilityFacade();
        }
        # endregion

        # region “Inherited Methods”
        /// <summary>
        /// Returns the list of SMTGrids thats supported by CP Applications.
        /// </summary>
        /// <param name="nso">nso</param>
        /// <returns>List<IPCMSMTGridSettings></returns>
        public List<IPCMSMTGridSettings> GetSMTGridSettings(IPCMNavigatorStructureObject nso)
        {
            DataTable dtSupportedSMTGrids = null;
            NativeLangSupport langSupport = new NativeLangSupport();
            List<IPCMSMTGridSettings> smtGridSettings = new List<IPCMSMTGridSettings>();
            CPSMTGridSettingsFactory cpSMTGridSettingsFactory = new CPSMTGridSettingsFactory();
            
            try
            {
                // When the thread culture has a name, it is saved and replaced by the invariant
                // culture before the facade is queried.
                if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
                {
                    ResetCulture();
                }
                cpSMTGridSettingsFactory.LanguageSupportObject = langSupport;
                // Grid names are localized in the culture taken from the navigator object, which
                // does not depend on the thread culture switched above.
                cpSMTGridSettingsFactory.CultureName = langSupport.GetCurrentCulture(nso);

                // The two file locations for the navigator object go to the facade, which returns
                // rows read here by their Name and Value columns.
                dtSupportedSMTGrids = _smtCapabilityFacade.GetSupportedSMTGrids(_sharedMethods.GetLocation(nso, CPFileType.Microscl), _sharedMethods.GetLocation(nso, CPFileType.Instanz));
                foreach (DataRow row in dtSupportedSMTGrids.Rows)
                {
                    // The Value text must convert to a Boolean, such as "True" or "false"; any
                    // other text throws FormatException and ends the whole call.
                    if (Convert.ToBoolean(row["Value"].ToString()))
                    {
                        // Names match enum members regardless of case, so a row named "goose"
                        // yields the Goose grid. Names with no match are dropped, duplicate
                        // enabled rows add duplicate settings, and the results follow row order
                        // rather than GridOrder.
                        foreach (CPSMTGridType type in Enum.GetValues(typeof(CPSMTGridType)))
                        {
                            if (type.ToString().ToUpper() == row["Name"].ToString().ToUpper())
                            {
                                smtGridSettings.Add(cpSMTGridSettingsFactory.CreateGridSettingsForGridType(type));
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Puts the saved culture back even when the facade, the conversion or the factory
                // throws.
                if (_setCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = _setCulture;
                }
            }
            return smtGridSettings;
        }
        # endregion

        # region "Private Methods"
        /// <summary>
        /// Resetting Culture Specific Formatting to Invariant Culture
        /// </summary>
        private void ResetCulture()
        {
            // The current culture is kept by name so the finally block can restore it.
            _setCulture = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(string.Empty);
        }
        #endregion
    }
}
