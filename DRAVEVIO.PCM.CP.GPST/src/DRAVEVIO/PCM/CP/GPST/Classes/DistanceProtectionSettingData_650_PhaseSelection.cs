/*
 * Presents the FDPSPDIS and FMPSPDIS values of either a DistanceProtectionSettingData_650 or a
 * DistanceProtectionSettingData_650_B behind IDistanceProtectionSettingData_650_PhaseSelection.
 * The constructor decides the variant once by a runtime type test and stores the object in the
 * matching field, together with the isdpsd flag. Each property then branches on that flag, reads
 * element 0 of the same-named value list on the chosen object, and passes it to that object's own
 * GenerateSG. Nothing is cached, so every read sees the lists as they are at that moment, and
 * there is no index to set before reading.
 */
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GPST;
using DRAVEVIO.PCM.CP.CommonResources;

namespace DRAVEVIO.PCM.CP.GPST.Classes
{
    /// <summary>
    /// Adapter over one of two setting-data variants, chosen once in the constructor; every
    /// property below dispatches on the same flag, so both variants must expose each value list and
    /// GenerateSG.
    /// </summary>
    public class DistanceProtectionSettingData_650_PhaseSelection :IDistanceProtectionSettingData_650_PhaseSelection
    {
        /// <summary>
        /// After construction with a non-null argument, exactly one of _dpsd and _dpsd_B is set,
        /// and neither is reassigned later.
        /// </summary>
        private DistanceProtectionSettingData_650 _dpsd = null;
        private DistanceProtectionSettingData_650_B _dpsd_B = null;
         /// <summary>
         /// Overwritten in both constructor branches, so the false initializer never decides a read
         /// on its own.
         /// </summary>
         private bool isdpsd = false;
        /// <summary>
        /// Any object that is not DistanceProtectionSettingData_650 is cast to
        /// DistanceProtectionSettingData_650_B, so passing a third type throws InvalidCastException
        /// here rather than later. A null argument fails the "is" test and takes the B branch,
        /// leaving both fields null, so the first property read throws NullReferenceException.
        /// </summary>
        public DistanceProtectionSettingData_650_PhaseSelection(object dpsd)
        {
            // The is test also accepts subclasses of DistanceProtectionSettingData_650, which
            // therefore take the 650 branch.
            if (dpsd is DistanceProtectionSettingData_650)
            {
                _dpsd = (DistanceProtectionSettingData_650)dpsd;
                // isdpsd is the only record of which field is populated; the other field stays
                // null and must never be read.
                isdpsd = true;
            }
            else
            {
                _dpsd_B = (DistanceProtectionSettingData_650_B)dpsd;
                isdpsd = false;
            }
        }
        /// <summary>
        /// Each property returns setting-group entries for the first element only of its value
        /// list; further elements are ignored by this class.
        /// </summary>
        public List<string> FDPSPDIS_ArgLd
        {
            get
            {
                // The flag is tested on every read, but only the constructor writes it, so one
                // instance takes the same branch every time.
                if (isdpsd)
                {
                    // An empty list yields null, not an empty list, so callers must null-check
                    // before iterating; a null list itself would throw here.
                    if (_dpsd.FDPSPDIS_ArgLdValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_ArgLdValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    // This branch repeats the 650 branch with _dpsd_B in place of _dpsd, so a
                    // change to one branch has to be copied to the other to keep both variants
                    // behaving alike.
                    if (_dpsd_B.FDPSPDIS_ArgLdValue.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_ArgLdValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Same pattern as FDPSPDIS_ArgLd: first element of the variant's list through that
        /// variant's GenerateSG, or null when empty.
        /// </summary>
        public List<string> FDPSPDIS_RFFwPE
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FDPSPDIS_RFFwPEValue.Count > 0)
                    {
                        // For example, if the 650 object's FDPSPDIS_RFFwPEValue holds two entries,
                        // only entry 0 reaches GenerateSG, and entry 1 is never read through this
                        // class.
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_RFFwPEValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FDPSPDIS_RFFwPEValue.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_RFFwPEValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// Same dispatch and element-0 read as above, applied to FDPSPDIS_RFFwPPValue on whichever
        /// object the flag selects.
        /// </summary>
        public List<string> FDPSPDIS_RFFwPP
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FDPSPDIS_RFFwPPValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_RFFwPPValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FDPSPDIS_RFFwPPValue.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_RFFwPPValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// FDPSPDIS_RFRvPE reads a list separate from FDPSPDIS_RFFwPE. For example, an object with
        /// an empty FDPSPDIS_RFRvPEValue but a filled FDPSPDIS_RFFwPEValue yields null here and a
        /// value there.
        /// </summary>
        public List<string> FDPSPDIS_RFRvPE
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FDPSPDIS_RFRvPEValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_RFRvPEValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FDPSPDIS_RFRvPEValue.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_RFRvPEValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// FDPSPDIS_RFRvPP pairs with FDPSPDIS_RFRvPE as FDPSPDIS_RFFwPP pairs with
        /// FDPSPDIS_RFFwPE, and each checks its own Count before indexing element 0.
        /// </summary>
        public List<string> FDPSPDIS_RFRvPP
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FDPSPDIS_RFRvPPValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_RFRvPPValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FDPSPDIS_RFRvPPValue.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_RFRvPPValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// FDPSPDIS_RLdFw and FDPSPDIS_RLdRv each read only their own list, and neither property
        /// looks at the other's length or content.
        /// </summary>
        public List<string> FDPSPDIS_RLdFw
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FDPSPDIS_RLdFwValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_RLdFwValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FDPSPDIS_RLdFwValue.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_RLdFwValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        public List<string> FDPSPDIS_RLdRv
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FDPSPDIS_RLdRvValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_RLdRvValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FDPSPDIS_RLdRvValue.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_RLdRvValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// FDPSPDIS_X0 passes element 0 of its list to GenerateSG unchanged, and this class does no
        /// conversion or range check on the value itself.
        /// </summary>
        public List<string> FDPSPDIS_X0
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FDPSPDIS_X0Value.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_X0Value[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FDPSPDIS_X0Value.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_X0Value[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// FDPSPDIS_X1 and FDPSPDIS_X0 are independent reads. A caller wanting both must null-check
        /// each, since either list can be empty on its own.
        /// </summary>
        public List<string> FDPSPDIS_X1
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FDPSPDIS_X1Value.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FDPSPDIS_X1Value[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FDPSPDIS_X1Value.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FDPSPDIS_X1Value[0]);
                    }
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// The FMPSPDIS values follow the same single-element rule as the FDPSPDIS values above.
        /// </summary>
        public List<string> FMPSPDIS_ArgLd
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FMPSPDIS_ArgLdValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FMPSPDIS_ArgLdValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    if (_dpsd_B.FMPSPDIS_ArgLdValue.Count > 0)
                    {
                        // On the B path, FMPSPDIS_ArgLd uses _dpsd_B.GenerateSG rather than the
                        // 650 object's, so the variant's own method decides how the entry becomes
                        // the returned list.
                        return _dpsd_B.GenerateSG(_dpsd_B.FMPSPDIS_ArgLdValue[0]);
                    }
                    else
                        return null;
                }
            }
        }


        /// <summary>
        /// FMPSPDIS_RLd, like every property in this class, has only a getter, so values are
        /// changed on the wrapped setting data object and not through this view.
        /// </summary>
        public List<string> FMPSPDIS_RLd
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.FMPSPDIS_RLdValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.FMPSPDIS_RLdValue[0]);
                    }
                    else
                        return null;
                }
                else
                {
                    // When isdpsd is false, only _dpsd_B is dereferenced, so the null _dpsd field
                    // is never reached on this path.
                    if (_dpsd_B.FMPSPDIS_RLdValue.Count > 0)
                    {
                        return _dpsd_B.GenerateSG(_dpsd_B.FMPSPDIS_RLdValue[0]);
                    }
                    else
                        return null;
                }
            }
        }

    }
}
