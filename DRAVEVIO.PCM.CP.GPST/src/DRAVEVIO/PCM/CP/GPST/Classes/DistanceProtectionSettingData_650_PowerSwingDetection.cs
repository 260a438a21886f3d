/*
 * Exposes the ZMRPSB values of either a DistanceProtectionSettingData_650 or a
 * DistanceProtectionSettingData_650_B behind
 * IDistanceProtectionSettingData_650_PowerSwingDetection. The constructor runs one type test,
 * fills the matching field and sets isdpsd, and every property afterwards branches on that flag
 * alone. The list properties read element 0 of the chosen object's same-named value list and pass
 * it to that object's GenerateSG, returning null for an empty list. ZMRPSB_OperationSelector
 * instead hands back the chosen object's dictionary directly. All reads are live against the
 * wrapped object, and the class offers no setters, so values are changed only on the wrapped
 * object itself.
 */
using System.Collections.Generic;
using DRAVEVIO.PCM.CP.Core;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GPST;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.GPST.Classes
{
    /// <summary>
    /// Same two-variant adapter as the phase-selection class; the B variant is held in _dpsd_v2
    /// here, but the dispatch rule is identical.
    /// </summary>
    public class DistanceProtectionSettingData_650_PowerSwingDetection : IDistanceProtectionSettingData_650_PowerSwingDetection   
    {
        /// <summary>
        /// Set only when the argument is a DistanceProtectionSettingData_650. Otherwise it stays
        /// null, and isdpsd routes every read to _dpsd_v2.
        /// </summary>
        private DistanceProtectionSettingData_650 _dpsd = null;
        private DistanceProtectionSettingData_650_B _dpsd_v2 = null;
         /// <summary>
         /// Written in both constructor branches and never again, so it is the single switch
         /// between the two fields for the life of the instance.
         /// </summary>
         private bool isdpsd = false;
        /// <summary>
        /// A non-650 argument is cast to the B type and throws if it is anything else; a null
        /// argument takes the B branch and fails only on the first property read.
        /// </summary>
        public DistanceProtectionSettingData_650_PowerSwingDetection(object dpsd)
        {
            // Subclasses of DistanceProtectionSettingData_650 also pass this test and take the 650
            // branch.
            if (dpsd is DistanceProtectionSettingData_650)
            {
                _dpsd = (DistanceProtectionSettingData_650)dpsd;
                isdpsd = true;
            }
            else
            {
                // Casting null to a reference type yields null without throwing, which is why a
                // null argument gets past this line and leaves _dpsd_v2 null with isdpsd false.
                _dpsd_v2 = (DistanceProtectionSettingData_650_B)dpsd;
                isdpsd = false;
            }
        }
        /// <summary>
        /// Returns setting-group entries for element 0 only, or null when the list is empty.
        /// </summary>
        public List<string> ZMRPSB_ArgLd
        {
            get
            {
                // For example, when built from a DistanceProtectionSettingData_650 whose
                // ZMRPSB_ArgLdValue holds one entry, this branch sees Count 1 and returns
                // GenerateSG of that entry. With Count 0 it returns null, and GenerateSG is not
                // called.
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_ArgLdValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_ArgLdValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_ArgLdValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_ArgLdValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        public List<string> ZMRPSB_Operation
        {
            get
            {
                if (isdpsd)
                {
                    // ZMRPSB_Operation and ZMRPSB_OperationSelector are separate reads: the list
                    // value goes through GenerateSG here, while the selector dictionary is
                    // returned untouched.
                    if (_dpsd.ZMRPSB_OperationValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_OperationValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    // For a B-backed instance, this reads element 0 of _dpsd_v2's own list, so the
                    // result depends only on the B object's data.
                    if (_dpsd_v2.ZMRPSB_OperationValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_OperationValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Option list for the operation setting, returned as the variant's own dictionary with no
        /// copy or null check, so changes made by a caller are seen by the setting data and a null
        /// dictionary is passed through as null.
        /// </summary>
        public Dictionary<OnOffEnum, int> ZMRPSB_OperationSelector
        {
            get
            {
                // Unlike the list properties, there is no Count check, so an empty dictionary
                // comes back empty rather than as null.
                if (isdpsd)
                {
                    return _dpsd.ZMRPSB_OperationSelectorValue;
                }
                else
                {
                    return _dpsd_v2.ZMRPSB_OperationSelectorValue;
                }
            }
        }

        /// <summary>
        /// Reach values are read through the same variant flag; a B-backed instance never touches
        /// _dpsd.
        /// </summary>
        public List<string> ZMRPSB_R1FInFw
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_R1FInFwValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_R1FInFwValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_R1FInFwValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_R1FInFwValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// ZMRPSB_R1FInRv reads a list separate from ZMRPSB_R1FInFw, so one of the pair can return
        /// null while the other returns a value for the same object.
        /// </summary>
        public List<string> ZMRPSB_R1FInRv
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_R1FInRvValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_R1FInRvValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_R1FInRvValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_R1FInRvValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// ZMRPSB_R1LIn has no Fw and Rv pair and reads one list, with the same empty-gives-null
        /// rule.
        /// </summary>
        public List<string> ZMRPSB_R1LIn
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_R1LInValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_R1LInValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_R1LInValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_R1LInValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// ZMRPSB_RLdOutFw and ZMRPSB_RLdOutRv each check their own Count. Neither looks at the
        /// other's list or at the R1 or X1 lists.
        /// </summary>
        public List<string> ZMRPSB_RLdOutFw
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_RLdOutFwValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_RLdOutFwValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_RLdOutFwValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_RLdOutFwValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        public List<string> ZMRPSB_RLdOutRv
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_RLdOutRvValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_RLdOutRvValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_RLdOutRvValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_RLdOutRvValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// ZMRPSB_X1InFw and ZMRPSB_X1InRv repeat the element-0 read, so any further entries in
        /// their lists are not used here, as with the R1 values.
        /// </summary>
        public List<string> ZMRPSB_X1InFw
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_X1InFwValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_X1InFwValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_X1InFwValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_X1InFwValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// On either branch, the value passed to GenerateSG is the list entry unchanged, and this
        /// class adds no conversion or range check.
        /// </summary>
        public List<string> ZMRPSB_X1InRv
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_X1InRvValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_X1InRvValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_X1InRvValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_X1InRvValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Same first-element rule as the other power swing values; null when the list is empty.
        /// </summary>
        public List<string> ZMRPSB_kLdRFw
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_kLdRFwValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_kLdRFwValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_v2.ZMRPSB_kLdRFwValue.Count > 0)
                    {
                        // ZMRPSB_kLdRFw and ZMRPSB_kLdRRv read position 0 of two separate lists,
                        // so filling one list does not make the other property non-null.
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_kLdRFwValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// ZMRPSB_kLdRRv, the last value here, checks only its own list, so it may be null even
        /// when ZMRPSB_kLdRFw is not.
        /// </summary>
        public List<string> ZMRPSB_kLdRRv
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZMRPSB_kLdRRvValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZMRPSB_kLdRRvValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    // When isdpsd is false, only _dpsd_v2 and its GenerateSG are used, so the B
                    // object's own GenerateSG decides what list comes back.
                    if (_dpsd_v2.ZMRPSB_kLdRRvValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZMRPSB_kLdRRvValue[0]);
                    }
                    else
                        return null;
                }
            }
        }


    }
}
