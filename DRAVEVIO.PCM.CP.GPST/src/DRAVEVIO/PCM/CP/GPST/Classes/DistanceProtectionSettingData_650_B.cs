/*
 * Holds raw setting names for one distance protection function. The read-only getters take the
 * first name stored in a list and expand it through GenerateSG into one name per setting group,
 * using NumberOfSettingsGroups as it stands at the moment of the read. Set that count and assign
 * the lists before reading the expanded getters, because a list that was never assigned throws
 * when read. Selector maps are passed through unchanged. PhaseSel, DirImpedance,
 * PowerSwingDetection and Zone build new view objects over this instance on each read.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GPST;

namespace DRAVEVIO.PCM.CP.GPST.Classes
{
    /// <summary>
    /// Same expansion rules as DistanceProtectionSettingData_650, with the same rule for empty
    /// lists and names, but it also holds ZQMPDIS characteristic, mho and directional-mode
    /// settings, each paired with a selector map.
    /// </summary>
    public class DistanceProtectionSettingData_650_B : IDistanceProtectionSettingData_650_B, IDistanceProtectionSettingData
    {
        #region IDistanceProtectionSettingData_650_B Members
        /// <summary>
        /// Only GenerateSG writes and reads this field, copying the count in at the start of each
        /// call. Between calls it just keeps the last count used.
        /// </summary>
        private int _numberOfSettingGroups = 0;

        public List<string> ZQMPDIS_LineAngValue { get; set; }

        public List<string> ZQMPDIS_OperationValue { get; set; }

        public Dictionary<OnOffEnum, int> ZQMPDIS_OperationSelectorValue { get; set; }

        /// <summary>
        /// Works the same as the 650 version: "X" with 3 groups gives "X_SG_1", "X_SG_2" and
        /// "X_SG_3". An empty name gives empty entries, and a group count of zero or less gives an
        /// empty list.
        /// </summary>
        public List<string> GenerateSG(string parameter)
        {
            List<string> strGenerateSGNames = new List<string>();

            // The count is taken at call time. If NumberOfSettingsGroups is set to 2 and then to
            // 4, the next call returns four entries.
            _numberOfSettingGroups = NumberOfSettingsGroups;

            for (int i = 1; i <= _numberOfSettingGroups; i++)
            {
                // The null check happens inside the loop, so a null parameter throws only when
                // there is at least one group. With a count of zero or less, the loop body never
                // runs and a null parameter gives an empty list.
                if (parameter.Equals(string.Empty))
                {
                    strGenerateSGNames.Add(string.Empty);
                    continue;
                }
                // The index starts at 1, so "Ab" in the second group becomes "Ab_SG_2".
                strGenerateSGNames.Add(parameter + "_SG_" + i.ToString());
            }
            return strGenerateSGNames; ;
        }

        /// <summary>
        /// The default is 0. Until it is set, a getter whose list has entries returns an empty
        /// list, not null.
        /// </summary>
        public int NumberOfSettingsGroups { get; set; }

        public List<string> ZDNRDIR_ArgDirValue { get; set; }

        public List<string> ZDNRDIR_ArgNegResValue { get; set; }

        public List<string> FDPSPDIS_ArgLdValue { get; set; }

        public List<string> FDPSPDIS_RFFwPEValue { get; set; }

        public List<string> FDPSPDIS_RFFwPPValue { get; set; }

        public List<string> FDPSPDIS_RFRvPEValue { get; set; }

        public List<string> FDPSPDIS_RFRvPPValue { get; set; }

        public List<string> FDPSPDIS_RLdFwValue { get; set; }

        public List<string> FDPSPDIS_RLdRvValue { get; set; }

        public List<string> FDPSPDIS_X0Value { get; set; }

        public List<string> FDPSPDIS_X1Value { get; set; }

        public List<string> FMPSPDIS_ArgLdValue { get; set; }

        public List<string> FMPSPDIS_RLdValue { get; set; }

        public List<string> ZMRPSB_ArgLdValue { get; set; }

        public List<string> ZMRPSB_OperationValue { get; set; }

        public Dictionary<OnOffEnum, int> ZMRPSB_OperationSelectorValue { get; set; }

        public List<string> ZMRPSB_R1FInFwValue { get; set; }

        public List<string> ZMRPSB_R1FInRvValue { get; set; }

        public List<string> ZMRPSB_R1LInValue { get; set; }

        public List<string> ZMRPSB_RLdOutFwValue { get; set; }

        public List<string> ZMRPSB_RLdOutRvValue { get; set; }

        public List<string> ZMRPSB_X1InFwValue { get; set; }

        public List<string> ZMRPSB_X1InRvValue { get; set; }

        public List<string> ZMRPSB_kLdRFwValue { get; set; }

        public List<string> ZMRPSB_kLdRRvValue { get; set; }

        /// <summary>
        /// The characteristic and mode lists have no expanding getter in this class. Their paired
        /// selector maps are stored next to them and read as they are.
        /// </summary>
        public List<string> ZQMPDIS_CharPEZnValue { get; set; }

        public Dictionary<CharZnEnum, int> ZQMPDIS_CharPEZnSelectorValue { get; set; }

        public List<string> ZQMPDIS_CharPPZnValue { get; set; }

        public Dictionary<CharZnEnum, int> ZQMPDIS_CharPPZnSelectorValue { get; set; }

        public List<string> ZQMPDIS_DirModeZnValue { get; set; }

        public Dictionary<DirectionalModeEnum3, int> ZQMPDIS_DirModeZnSelectorValue { get; set; }

        public List<string> ZQMPDIS_KNAngValue { get; set; }

        public List<string> ZQMPDIS_KNMagValue { get; set; }

        public List<string> ZQMPDIS_MhoCharZnValue { get; set; }

        public Dictionary<MhoCharEnum, int> ZQMPDIS_MhoCharZnSelectorValue { get; set; }

        public List<string> ZQMPDIS_RFPEValue { get; set; }

        public List<string> ZQMPDIS_RFPPValue { get; set; }

        public List<string> ZQMPDIS_ZnValue { get; set; }

        public List<string> ZQMPDIS_ZnRevValue { get; set; }

        /// <summary>
        /// Only the first stored name is expanded. A list with no entries gives null, and a null
        /// list throws.
        /// </summary>
        public List<string> ZQMPDIS_KNAng
        {
            get 
            {
                if (ZQMPDIS_KNAngValue.Count > 0)
                {
                    return GenerateSG(ZQMPDIS_KNAngValue[0]);
                }
                else
                { return null; }
            }
        }

        /// <summary>
        /// Follows the same pattern as ZQMPDIS_KNAng. Callers have to tell apart two results: null
        /// means the list had no entries, while an empty list means the group count was zero or
        /// less.
        /// </summary>
        public List<string> ZQMPDIS_KNMag
        {
            get 
            {
                if (ZQMPDIS_KNMagValue.Count > 0)
                {
                    return GenerateSG(ZQMPDIS_KNMagValue[0]);
                }
                else
                { return null; }
            }
        }

        public List<string> ZQMPDIS_LineAng
        {
            get 
            {
                if (ZQMPDIS_LineAngValue.Count > 0)
                {
                    return GenerateSG(ZQMPDIS_LineAngValue[0]);
                }
                else
                { return null; }
            }
        }

        /// <summary>
        /// The operation getter expands names the same way. The matching on/off values come
        /// separately from ZQMPDIS_OperationSelector.
        /// </summary>
        public List<string> ZQMPDIS_Operation
        {
            get 
            {
                if (ZQMPDIS_OperationValue.Count > 0)
                {
                    return GenerateSG(ZQMPDIS_OperationValue[0]);
                }
                else
                { return null; }
            }
        }

        public Dictionary<OnOffEnum, int> ZQMPDIS_OperationSelector
        {
            // Returns the stored map itself, which is null if it was never assigned. Changes made
            // through the returned map change this object's map.
            get { return ZQMPDIS_OperationSelectorValue; }
        }

        #endregion


    #region IDistanceProtectionSettingData_650 Members

        /// <summary>
        /// These views receive this object as their source, so their constructors have to accept
        /// this type as well as DistanceProtectionSettingData_650.
        /// </summary>
        public IDistanceProtectionSettingData_650_PhaseSelection PhaseSel
        {
            // Each read builds a fresh view, so keeping one view and reading it later shows
            // whatever list contents this object holds at that time.
            get { return new DistanceProtectionSettingData_650_PhaseSelection(this); }
        }

        public IDistanceProtectionSettingData_650_DirectionalImpedance DirImpedance
        {
            get { return new DistanceProtectionSettingData_650_DirectionalImpedance(this); }
        }

        public IDistanceProtectionSettingData_650_PowerSwingDetection PowerSwingDetection
        {
            get { return new DistanceProtectionSettingData_650_PowerSwingDetection(this); }
        }

        /// <summary>
        /// Builds five new zone views, with selectedZone 0 to 4, on every read.
        /// </summary>
        public List<IDistanceProtectionSettingData_650_B_Zone> Zone
        {
            get
            {
                List<IDistanceProtectionSettingData_650_B_Zone> ZoneList = new List<IDistanceProtectionSettingData_650_B_Zone>();
                // The number of zone views is GPSTSettings.ZoneSetting cast to int, and zone
                // indexes start at 0.
                for (int i = 0; i < (int)GPSTSettings.ZoneSetting; i++)
                {
                    // selectedZone is set only after construction, so the zone view's constructor
                    // cannot use the zone index.
                    DistanceProtectionSettingData_650_B_Zone obj = new DistanceProtectionSettingData_650_B_Zone(this);
                    // All the views share this object, and each one differs only by the index i.
                    obj.selectedZone = i;
                    ZoneList.Add(obj);
                }
                return ZoneList;
            }
        }
    #endregion
    }
}
