/*
 * Declares one query that returns supported SMT grids as a DataTable from two paths.
 */
using System.Data;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPSMTCapabilityFacade
    {
        DataTable GetSupportedSMTGrids(string connPackLocationPath, string iedDescFilePath);
    }
}
