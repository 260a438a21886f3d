namespace DRAVEVIO.PCM.CP.TypeData.Brokers.CMT
{
    using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;

    /// <summary>
    /// An implementation of rule objects with extended rule structs
    /// </summary>
    public class CMTRule : ICMTRule
    {
        private RuleStructEx[] _ruleStructEx;

        private RuleStyleEnum _ruleStyle;

        private CMTRule()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cmtRuleStructEx">rule structs extended</param>
        /// <param name="cmtRuleStyle">rule style</param>
        public CMTRule(RuleStructEx[] cmtRuleStructEx, RuleStyleEnum cmtRuleStyle)
        {
            // The array reference is kept as given, so a null passed here comes back from
            // RuleStructs.
            this._ruleStructEx = cmtRuleStructEx;
            this._ruleStyle = cmtRuleStyle;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CMTRule()
        {
        }

        /// <summary>
        /// Dispose Object
        /// </summary>
        public virtual void Dispose()
        {
        }
        /// <summary>
        /// Rule Structures.
        /// </summary>
        public RuleStruct[] RuleStructs
        {
            get
            {
                // The same array is returned through array covariance, not a copy, so callers
                // share the stored entries. Storing an element that is not a RuleStructEx into it
                // throws ArrayTypeMismatchException.
                return _ruleStructEx;
            }
        }
        /// <summary>
        /// Rule Style.
        /// </summary>
        public RuleStyleEnum RuleType
        {
            get
            {
                return this._ruleStyle;
            }
        }
    }
}
