/*
 * Exposes one zone's distance protection settings as a view over a shared
 * DistanceProtectionSettingData_650 parent that holds per-zone lists for every zone. Each
 * list-valued property reads the parent's list at index selectedZone and passes that entry through
 * the parent's GenerateSG, returning the resulting strings. When the parent's list is empty, the
 * property returns null instead. The selector dictionaries are not per zone, so every zone view
 * returns the same parent dictionaries. Callers set selectedZone before reading, and changing it
 * re-targets every later read without copying any data.
 */
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GPST;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.GPST.Classes
{
    public class DistanceProtectionSettingData_650_Zone : IDistanceProtectionSettingData_650_Zone 
    {
        /// <summary>
        /// Zone index into the parent's lists; it defaults to 0 and is read on every getter call,
        /// so setting it to 2 makes ZMOPDIS_Zn return GenerateSG(ZMOPDIS_ZnValue[2]).
        /// </summary>
        public int selectedZone;
        /// <summary>
        /// Shared parent that owns all zone data; several zone views can point at the same
        /// instance.
        /// </summary>
        private DistanceProtectionSettingData_650 _dpsd = null;
        /// <summary>
        /// The parent is stored without a null check, so a null parent surfaces as a
        /// NullReferenceException on the first property read.
        /// </summary>
        public DistanceProtectionSettingData_650_Zone(DistanceProtectionSettingData_650 dpsd)
        {
            _dpsd = dpsd;            
        }   
   
        public List<string> ZMOPDIS_DirMode
        {
            get
            {
                // The Count check covers only the empty case; a selectedZone at or beyond Count
                // still reaches the indexer, so callers must keep the index within the list.
                if (_dpsd.ZMOPDIS_DirModeValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZMOPDIS_DirModeValue[selectedZone]);
                } else
                    return null;
            
            }
        }

        /// <summary>
        /// Returned by reference from the parent, so the same dictionary serves every zone and
        /// changes to it are seen through all zone views.
        /// </summary>
        public Dictionary<DirectionalModeEnum2, int> ZMOPDIS_DirModeSelector
        {
            get
            {
                return _dpsd.ZMOPDIS_DirModeSelectorValue;
            }
        }

        public List<string> ZMOPDIS_KNAng
        {
            get
            {
                if (_dpsd.ZMOPDIS_KNAngValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZMOPDIS_KNAngValue[selectedZone]);
                } else
                    return null;
            }
        }

        public List<string> ZMOPDIS_KNMag
        {
            get
            {
                if (_dpsd.ZMOPDIS_KNMagValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZMOPDIS_KNMagValue[selectedZone]);
                } else
                    return null;
            }
        }

        /// <summary>
        /// Same pattern as the other list properties: an empty parent list yields null, otherwise
        /// the selected entry goes through GenerateSG.
        /// </summary>
        public List<string> ZMOPDIS_OpMode
        {
            get
            {
                if (_dpsd.ZMOPDIS_OpModeValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZMOPDIS_OpModeValue[selectedZone]);
                } else
                    return null;
            }
        }

        /// <summary>
        /// Zone-independent, like the other selector dictionaries; selectedZone has no effect here.
        /// </summary>
        public Dictionary<ZoneOpMode650, int> ZMOPDIS_OpModeSelector
        {
            get
            {
                return _dpsd.ZMOPDIS_OpModeSelectorValue;
            }
        }

        public List<string> ZMOPDIS_Zn
        {
            get
            {
                if (_dpsd.ZMOPDIS_ZnValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZMOPDIS_ZnValue[selectedZone]);
                } else
                    return null;
            }
        }

        /// <summary>
        /// Only the ZMOPDIS group exposes this reverse-reach value; the ZQDPDIS group below has no
        /// counterpart and instead adds RFPE and RFPP.
        /// </summary>
        public List<string> ZMOPDIS_ZnRev
        {
            get
            {
                if (_dpsd.ZMOPDIS_ZnRevValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZMOPDIS_ZnRevValue[selectedZone]);
                } else
                    return null;
            }
        }

        /// <summary>
        /// The ZQDPDIS properties mirror the ZMOPDIS group above, reading the parent's ZQDPDIS
        /// lists with the same selectedZone index.
        /// </summary>
        public List<string> ZQDPDIS_DirMode
        {
            get
            {
                if (_dpsd.ZQDPDIS_DirModeValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQDPDIS_DirModeValue[selectedZone] );
                } else
                    return null;
            }
        }

        /// <summary>
        /// Shared across zones and returned directly from the parent, as with
        /// ZMOPDIS_DirModeSelector.
        /// </summary>
        public Dictionary<DirectionalModeEnum2, int> ZQDPDIS_DirModeSelector
        {
            get
            {
                return _dpsd.ZQDPDIS_DirModeSelectorValue;
            }
        }
       

        public List<string> ZQDPDIS_KNAng
        {
            get
            {
                if (_dpsd.ZQDPDIS_KNAngValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQDPDIS_KNAngValue[selectedZone] );
                } else
                    return null;
            }
        }

        public List<string> ZQDPDIS_KNMag
        {
            get
            {
                if (_dpsd.ZQDPDIS_KNMagValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQDPDIS_KNMagValue[selectedZone] );
                } else
                    return null;
            }
        }

        public List<string> ZQDPDIS_OpMode
        {
            get
            {
                if (_dpsd.ZQDPDIS_OpModeValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQDPDIS_OpModeValue[selectedZone] );
                }else
                    return null;
            }
        }

        public Dictionary<ZoneOpMode650, int> ZQDPDIS_OpModeSelector
        {
                get
                {
                    return _dpsd.ZQDPDIS_OpModeSelectorValue;
                }
        }

        /// <summary>
        /// For example, with four RFPE entries and selectedZone 1, this returns
        /// GenerateSG(ZQDPDIS_RFPEValue[1]); with zero entries it returns null.
        /// </summary>
        public List<string> ZQDPDIS_RFPE
        {
            get
            {
                if (_dpsd.ZQDPDIS_RFPEValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQDPDIS_RFPEValue[selectedZone] );
                } else
                    return null;
            }
        }

        public List<string> ZQDPDIS_RFPP
        {
            get
            {
                if (_dpsd.ZQDPDIS_RFPPValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQDPDIS_RFPPValue[selectedZone]);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Each ZQDPDIS list is checked for emptiness on its own, so one property can return null
        /// while the others return data.
        /// </summary>
        public List<string> ZQDPDIS_Zn
        {
            get
            {
                if (_dpsd.ZQDPDIS_ZnValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQDPDIS_ZnValue[selectedZone] );
                } else
                    return null;
            }
        }
    }
}
