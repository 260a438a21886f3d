/*
 * Declares a factory returning an IDataAccess implementation chosen by a DataAccessEnum value.
 */
using DRAVEVIO.PCM.CP.Core.Enums;

namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface IDataAccessFactory
    {
        IDataAccess GetDataAccessObject(DataAccessEnum DAEnum);
    }
}
