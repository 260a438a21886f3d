/*
 * Declares two lookups: the mapping file name for a description file, then that mapping file's
 * data as a DataSet.
 */
using System.Data;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPMappingTypeDataFacade
    {
        string GetMappingFile(string iedDescriptionFile);
        DataSet GetMappingData(string mappingFile);
    }
}
