/*
 * Exposes one zone of the settings held in a DistanceProtectionSettingData_650_B. Each list
 * property reads the element at selectedZone from the matching value list on the wrapped object
 * and passes it to that object's GenerateSG. Each selector property returns the wrapped object's
 * dictionary as it is. Nothing is stored except the wrapped reference and the index, so results
 * follow the live lists, and a caller switches zones by assigning selectedZone before the next
 * read.
 */
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GPST;
using DRAVEVIO.PCM.PCMInterfaces;
namespace DRAVEVIO.PCM.CP.GPST.Classes
{
    /// <summary>
    /// Per-zone view over the B variant, indexed by selectedZone the same way as
    /// DistanceProtectionSettingData_650_Zone.
    /// </summary>
    public class DistanceProtectionSettingData_650_B_Zone : IDistanceProtectionSettingData_650_B_Zone 
    {
        /// <summary>
        /// Must be below the Count of every list read; an empty list returns null, but an index
        /// past a non-empty list throws.
        /// </summary>
        public int selectedZone;
        /// <summary>
        /// Set only by the constructor, and every property dereferences it without a null check.
        /// </summary>
        private DistanceProtectionSettingData_650_B _dpsd = null;
        /// <summary>
        /// The argument is kept as a reference, not copied, so values added to its lists after
        /// construction are visible through this view.
        /// </summary>
        public DistanceProtectionSettingData_650_B_Zone(DistanceProtectionSettingData_650_B dpsd)
        {
            _dpsd = dpsd;            
        }       

        /// <summary>
        /// Each list is indexed independently, so lists of different lengths can make one zone
        /// valid for some properties and out of range for others.
        /// </summary>
        public List<string> ZQMPDIS_CharPEZn
        {
            get
            {
                if (_dpsd.ZQMPDIS_CharPEZnValue.Count > 0)
                {
                    // The element is fetched before GenerateSG runs. For example, with three
                    // entries, selectedZone 0, 1 and 2 each pass one entry to GenerateSG, while 3
                    // throws at the index and GenerateSG is never called.
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_CharPEZnValue[selectedZone]);
                } else
                    return null;
            }
        }

        /// <summary>
        /// The option list is shared by all zones and returned as the same dictionary instance, not
        /// a copy.
        /// </summary>
        public Dictionary<CharZnEnum, int> ZQMPDIS_CharPEZnSelector
        {
            get
            {
                return _dpsd.ZQMPDIS_CharPEZnSelectorValue;
            }
        }       

        /// <summary>
        /// Checks ZQMPDIS_CharPPZnValue on its own, so this can return null while ZQMPDIS_CharPEZn
        /// returns a value for the same zone.
        /// </summary>
        public List<string> ZQMPDIS_CharPPZn
        {
            get
            {
                if (_dpsd.ZQMPDIS_CharPPZnValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_CharPPZnValue[selectedZone] );
                } else
                    return null;
            }
        }

        public Dictionary<CharZnEnum, int> ZQMPDIS_CharPPZnSelector
        {
            get
            {
                return _dpsd.ZQMPDIS_CharPPZnSelectorValue;
            }
        }      

        public List<string> ZQMPDIS_DirModeZn
        {
            get
            {
                if (_dpsd.ZQMPDIS_DirModeZnValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_DirModeZnValue[selectedZone]);
                } else
                    return null;
            }
        }

        /// <summary>
        /// Keyed by DirectionalModeEnum3, while the other selectors here use CharZnEnum or
        /// MhoCharEnum, so callers cannot share one lookup across them.
        /// </summary>
        public Dictionary<DirectionalModeEnum3, int> ZQMPDIS_DirModeZnSelector
        {
            get
            {
                return _dpsd.ZQMPDIS_DirModeZnSelectorValue;
            }
        }       
        public List<string> ZQMPDIS_KNAng
        {
            get
            {
                if (_dpsd.ZQMPDIS_KNAngValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_KNAngValue[selectedZone]);
                } else
                    return null;
            }
        }

        /// <summary>
        /// ZQMPDIS_KNMag and ZQMPDIS_KNAng read separate lists, and nothing here ties their lengths
        /// together.
        /// </summary>
        public List<string> ZQMPDIS_KNMag
        {
            get
            {
                if (_dpsd.ZQMPDIS_KNMagValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_KNMagValue[selectedZone] );
                } else
                    return null;
            }
        }

        public List<string> ZQMPDIS_MhoCharZn
        {
            get
            {
                if (_dpsd.ZQMPDIS_MhoCharZnValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_MhoCharZnValue[selectedZone]);
                } else
                    return null;
            }
        }

        public Dictionary<MhoCharEnum, int> ZQMPDIS_MhoCharZnSelector
        {
            get
            {
                return _dpsd.ZQMPDIS_MhoCharZnSelectorValue;
            }
        }        
        

        /// <summary>
        /// ZQMPDIS_RFPE and ZQMPDIS_RFPP follow the same rule: an empty list gives null, and any
        /// other list must reach selectedZone.
        /// </summary>
        public List<string> ZQMPDIS_RFPE
        {
            get
            {
                if (_dpsd.ZQMPDIS_RFPEValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_RFPEValue[selectedZone] );
                } else
                    return null;
            }
        }

        public List<string> ZQMPDIS_RFPP
        {
            get
            {
                if (_dpsd.ZQMPDIS_RFPPValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_RFPPValue[selectedZone] );
                } else
                    return null;
            }
        }

        public List<string> ZQMPDIS_Zn
        {
            get
            {
                if (_dpsd.ZQMPDIS_ZnValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_ZnValue[selectedZone]);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// ZQMPDIS_ZnRev uses the same selectedZone as ZQMPDIS_Zn, so for one zone both return the
        /// entry at the same position of two independent lists.
        /// </summary>
        public List<string> ZQMPDIS_ZnRev
        { 
            get
            {
                if (_dpsd.ZQMPDIS_ZnRevValue.Count > 0)
                {
                    return _dpsd.GenerateSG(_dpsd.ZQMPDIS_ZnRevValue[selectedZone]);
                }
                else
                    return null;
            }
        }
    }
}
