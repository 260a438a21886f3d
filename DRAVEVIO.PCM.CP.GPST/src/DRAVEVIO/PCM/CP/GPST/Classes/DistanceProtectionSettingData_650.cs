/*
 * Holds the raw distance protection setting name lists and turns a stored base name into one name
 * per setting group. Callers fill the ...Value lists, the selector dictionaries and
 * NumberOfSettingsGroups through the setters. The computed getters read element 0 of a list and
 * pass it to GenerateSG, which adds a _SG_n suffix for each group. NumberOfSettingsGroups must be
 * set before any computed list is read. PhaseSel, DirImpedance, PowerSwingDetection and Zone each
 * hand this same object to a new wrapper on every access.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GPST;


namespace DRAVEVIO.PCM.CP.GPST.Classes
{
    public class DistanceProtectionSettingData_650 : IDistanceProtectionSettingData_650, IDistanceProtectionSettingData
    {
        #region IDistanceProtectionSettingData_650 Members

        /// <summary>
        /// GenerateSG overwrites this from NumberOfSettingsGroups at the start of every call, so it
        /// only reflects the count used by the most recent call, and it is 0 until the first call.
        /// </summary>
        private int _numberOfSettingGroups = 0;
        /// <summary>
        /// Where a list has a computed getter, such as ZMOPDIS_LineAng, only element 0 is read and
        /// any later entries are ignored.
        /// </summary>
        public List<string> ZMOPDIS_LineAngValue { get; set; }

        public List<string> ZQDPDIS_LineAngValue { get; set; }

        /// <summary>
        /// Builds one name per setting group by adding _SG_ and a 1-based index to the base name.
        /// Example: with NumberOfSettingsGroups = 3 and parameter "P", the result is P_SG_1,
        /// P_SG_2, P_SG_3. A count of 0 or less gives an empty list, and a null parameter throws
        /// NullReferenceException at the Equals call.
        /// </summary>
        public List<string> GenerateSG(string parameter)
        {
            List<string> strGenerateSGNames = new List<string>();

            _numberOfSettingGroups = NumberOfSettingsGroups;

            for (int i = 1; i <= _numberOfSettingGroups; i++)
            {
                // An empty base name still adds one empty entry per group, so the list length
                // matches the group count and index k still stands for group k+1.
                if (parameter.Equals(string.Empty))
                {
                    strGenerateSGNames.Add(string.Empty);
                    continue;
                }
                strGenerateSGNames.Add(parameter + "_SG_" + i.ToString());
            }
            return strGenerateSGNames; ;
        }

        public int NumberOfSettingsGroups { get; set; }

        /// <summary>
        /// Returns null rather than an empty list when no base name is stored, and builds a new
        /// list on every read. If ZMOPDIS_LineAngValue was never assigned, the Count check throws
        /// NullReferenceException.
        /// </summary>
        public List<string> ZMOPDIS_LineAng
        {
            get 
            {
                if (ZMOPDIS_LineAngValue.Count > 0)
                {
                    return GenerateSG(ZMOPDIS_LineAngValue[0]);
                }
                else
                { return null; }
            }
        }

        public List<string> ZMOPDIS_DirModeValue { get; set; }  

        public Dictionary<DirectionalModeEnum2, int> ZMOPDIS_DirModeSelectorValue { get; set; }

        public List<string> ZMOPDIS_KNAngValue { get; set; }

        public List<string> ZMOPDIS_KNMagValue { get; set; }

        public List<string> ZMOPDIS_OpModeValue { get; set; }

        public Dictionary<ZoneOpMode650, int> ZMOPDIS_OpModeSelectorValue { get; set; }

        public List<string> ZMOPDIS_ZnValue { get; set; }

        public List<string> ZMOPDIS_ZnRevValue { get; set; }
            

        /// <summary>
        /// Works the same way as ZMOPDIS_LineAng, but reads ZQDPDIS_LineAngValue.
        /// </summary>
        public List<string> ZQDPDIS_LineAng
        {
            get 
            {
                if (ZQDPDIS_LineAngValue.Count > 0)
                {
                    return GenerateSG(ZQDPDIS_LineAngValue[0]);
                }
                else
                { return null; }
            }
        }

        public List<string> ZQDPDIS_DirModeValue { get; set; }

        public Dictionary<DirectionalModeEnum2, int> ZQDPDIS_DirModeSelectorValue { get; set; }

        public List<string> ZQDPDIS_KNAngValue { get; set; }

        public List<string> ZQDPDIS_KNMagValue { get; set; }

        public List<string> ZQDPDIS_OpModeValue { get; set; }

        public Dictionary<ZoneOpMode650, int> ZQDPDIS_OpModeSelectorValue { get; set; }

        public List<string> ZQDPDIS_RFPEValue { get; set; }

        public List<string> ZQDPDIS_RFPPValue { get; set; }

        public List<string> ZQDPDIS_ZnValue { get; set; }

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

        #endregion

        #region IDistanceProtectionSettingData_650 Members


        public Dictionary<OnOffEnum, int> ZQDPDIS_OperationSelectorValue { get; set; }

        public List<string> ZQDPDIS_OperationValue { get; set; }

        public Dictionary<OnOffEnum, int> ZMOPDIS_OperationSelectorValue { get; set; }

        public List<string> ZMOPDIS_OperationValue { get; set; }

        #endregion

        #region IDistanceProtectionSettingData Members

        /// <summary>
        /// Uses the same element-0 expansion, and returns null when ZMOPDIS_OperationValue is
        /// empty.
        /// </summary>
        public List<string> ZMOPDIS_Operation
        {
            get 
            {
                if (ZMOPDIS_OperationValue.Count > 0)
                {
                    return GenerateSG(ZMOPDIS_OperationValue[0]);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the stored dictionary itself, so changes made through this reference also show
        /// in ZMOPDIS_OperationSelectorValue.
        /// </summary>
        public Dictionary<OnOffEnum, int> ZMOPDIS_OperationSelector
        {
            get { return ZMOPDIS_OperationSelectorValue; }
        }

        public List<string> ZQDPDIS_Operation
        {
            get
            {
                if (ZQDPDIS_OperationValue.Count > 0)
                {
                    return GenerateSG(ZQDPDIS_OperationValue[0]);
                }
                else
                {
                    return null;
                }
            }
        }

        public Dictionary<OnOffEnum, int> ZQDPDIS_OperationSelector
        {
            get { return ZQDPDIS_OperationSelectorValue; }
        }

        /// <summary>
        /// Constructs a new wrapper on every read, so two reads give two different instances built
        /// on this object.
        /// </summary>
        public IDistanceProtectionSettingData_650_PhaseSelection PhaseSel
        {
            get
            {
                return new DistanceProtectionSettingData_650_PhaseSelection(this);
            }
        }

        public IDistanceProtectionSettingData_650_DirectionalImpedance DirImpedance
        {
            get
            {
                return new DistanceProtectionSettingData_650_DirectionalImpedance(this);
            }
        }

        public IDistanceProtectionSettingData_650_PowerSwingDetection PowerSwingDetection
        {
            get
            {
                return new DistanceProtectionSettingData_650_PowerSwingDetection(this);
            }
        }

        /// <summary>
        /// Builds one zone wrapper for each index from 0 up to (int)GPSTSettings.ZoneSetting minus
        /// one. Every wrapper shares this object and differs only in selectedZone. Example: if the
        /// cast gives 3, the list holds wrappers with selectedZone 0, 1 and 2. The list is rebuilt
        /// on every read.
        /// </summary>
        public List<IDistanceProtectionSettingData_650_Zone> Zone
        {
            get
            {
                List<IDistanceProtectionSettingData_650_Zone> ZoneList = new List<IDistanceProtectionSettingData_650_Zone>();
                for (int i = 0; i < (int)GPSTSettings.ZoneSetting; i++)
                {
                    DistanceProtectionSettingData_650_Zone obj = new DistanceProtectionSettingData_650_Zone(this);
                    // selectedZone is zero-based, unlike the 1-based setting group suffixes that
                    // GenerateSG produces.
                    obj.selectedZone = i;
                    ZoneList.Add(obj);
                }
                return ZoneList;
            }
        }
        #endregion
    }
}
