/*
 * Holds the rule for creating function block instances: whether they are time driven, their cycle
 * time, the maximum instance count, the application id, a FixedInstance string and an array of
 * PIDFnInstance entries set through AddElement.
 */
using System;

using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    public class CreationRule : IFBCreationRule, IEquatable<CreationRule>
    {
        #region Variables

        private double _cycleTime = 0;
        private int _maxNoInstances = 0;
        private bool _timeDriven = false;
        private PIDFnInstance[] _pidFnInstances = null;
        private string _appID = string.Empty;
        private string _fixedInstance = string.Empty;
        #endregion

        #region Constructor

        public CreationRule(bool timeDriven, double cycleTime, int maxNoInstances, string appID)
        {
            _timeDriven = timeDriven;
            _cycleTime = cycleTime;
            _maxNoInstances = maxNoInstances;
            _appID = appID;
        }

        /// <summary>
        /// Leaves every field at its default: not time driven, cycle time and instance limit 0, and
        /// empty strings for APPID and FixedInstance.
        /// </summary>
        public CreationRule()
        {

        }
        #endregion

        #region Properties
        public string FixedInstance
        {
            get { return _fixedInstance; }
            set
            {
                _fixedInstance = value;
            }
        }
        public double CycleTimeMs
        {
            get { return _cycleTime; }
        }

        public bool IsTimeDriven
        {
            get { return _timeDriven; }
        }

        public int MaxNumberOfInstances
        {
            get { return _maxNoInstances; }
        }

        public string APPID
        {
            get { return _appID; }
            set { _appID = value; }
        }

        #endregion

        #region Public methods

        public PIDFnInstance[] GetPIDInstanceList()
        {
            return _pidFnInstances;
        }

        /// <summary>
        /// Replaces any earlier array instead of appending to it; GetPIDInstanceList returns null
        /// until this is called, and afterwards returns this same array reference.
        /// </summary>
        public void AddElement(PIDFnInstance[] elements)
        {
            _pidFnInstances = elements;
        }
        #endregion

        /// <summary>
        /// Only APPID and IsTimeDriven are compared. For example, two time-driven rules with APPID
        /// "X" and cycle times of 10 and 100 are equal.
        /// </summary>
        public bool Equals(CreationRule obj)
        {
            bool result = false;
            if (APPID == obj.APPID && IsTimeDriven == obj.IsTimeDriven)
            {
                result = true;
            }
            return result;
        }
    }
}
