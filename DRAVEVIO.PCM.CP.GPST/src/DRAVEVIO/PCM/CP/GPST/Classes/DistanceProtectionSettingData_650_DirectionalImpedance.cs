/*
 * Exposes the two directional impedance setting lists for whichever of two setting data types it
 * wraps, expanding the first stored name into per-setting-group names. The constructor checks the
 * source type once and records the result in isdpsd. Each getter branches on that flag and calls
 * GenerateSG on the chosen object, so the group count comes from that object.
 */
using System.Collections.Generic;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GPST;


namespace DRAVEVIO.PCM.CP.GPST.Classes
{
    public class DistanceProtectionSettingData_650_DirectionalImpedance : IDistanceProtectionSettingData_650_DirectionalImpedance
    {
        private bool isdpsd = false;
        private DistanceProtectionSettingData_650 _dpsd = null;
        private DistanceProtectionSettingData_650_B _dpsd_v2 = null;

        /// <summary>
        /// Any argument that is not DistanceProtectionSettingData_650 is cast to
        /// DistanceProtectionSettingData_650_B, so an unrelated type throws InvalidCastException
        /// here. A null argument passes the cast and leaves both references null, so the getters
        /// fail later.
        /// </summary>
        public DistanceProtectionSettingData_650_DirectionalImpedance(object dpsd)
        {
            if (dpsd is DistanceProtectionSettingData_650)
            {
                _dpsd = (DistanceProtectionSettingData_650)dpsd;
                isdpsd = true;
            }
            else
            {
                _dpsd_v2 = (DistanceProtectionSettingData_650_B)dpsd;
                isdpsd = false;
            }
        }


        #region IDistanceProtectionSettingData_650_DirectionalImpedance Members

        /// <summary>
        /// Returns null when the chosen source's list is empty, and expands only element 0.
        /// </summary>
        public List<string> ZDNRDIR_ArgDir
        {
            get
            {
                if (isdpsd)
                {
                    if (_dpsd.ZDNRDIR_ArgDirValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZDNRDIR_ArgDirValue[0]);
                    }
                    else
                    { return null; }
                }
                else
                {
                    if (_dpsd_v2.ZDNRDIR_ArgDirValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZDNRDIR_ArgDirValue[0]);
                    }
                    else
                    { return null; }
                }
            }
        }

        /// <summary>
        /// Follows the same branch and element-0 rule as ZDNRDIR_ArgDir, using the
        /// ZDNRDIR_ArgNegResValue list.
        /// </summary>
        public List<string> ZDNRDIR_ArgNegRes
        {
            get 
            {
                if (isdpsd)
                {
                    if (_dpsd.ZDNRDIR_ArgNegResValue.Count > 0)
                    {
                        return _dpsd.GenerateSG(_dpsd.ZDNRDIR_ArgNegResValue[0]);
                    }
                    else
                    { return null; }
                }
                else
                {
                    if (_dpsd_v2.ZDNRDIR_ArgNegResValue.Count > 0)
                    {
                        return _dpsd_v2.GenerateSG(_dpsd_v2.ZDNRDIR_ArgNegResValue[0]);
                    }
                    else
                    { return null; }
                }
            }
        }

        #endregion
    }
}
