using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces.TypeData;

namespace DRAVEVIO.PCM.CP.ConfigurationWizard.Classes
{
    /// <summary>
    /// A fixed function block instance: its type, the creation rule and the PID instance it comes
    /// from. Two details are equal when all three are the same.
    /// </summary>
    public class BlockDetail
    {
        private IFunctionBlockType _fbType;
        private IFBCreationRule _creationRule;
        private PIDFnInstance _pidInstance;

        public BlockDetail(IFunctionBlockType fbType, IFBCreationRule creationRule, PIDFnInstance pidInstance)
        {
            _fbType = fbType;
            _creationRule = creationRule;
            _pidInstance = pidInstance;
        }

        public override bool Equals(object obj)
        {
            BlockDetail other = obj as BlockDetail;
            return other != null && Equals(_fbType, other._fbType) && Equals(_creationRule, other._creationRule) && Equals(_pidInstance, other._pidInstance);
        }

        public override int GetHashCode()
        {
            return (_fbType == null ? 0 : _fbType.GetHashCode()) ^ (_creationRule == null ? 0 : _creationRule.GetHashCode()) ^ _pidInstance.GetHashCode();
        }
    }
}
