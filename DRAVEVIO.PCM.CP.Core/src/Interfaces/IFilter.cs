/*
 * Declares a filter with settable Input, read-only Result and a boolean Apply taking the criteria.
 */
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface IFilter
    {
        bool Apply(object Filter);
        object Result
        {
            get;
        }
        object Input
        {
            get;
            set;
        }
    }
}
