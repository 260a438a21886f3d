/*
 * Declares three lookups keyed by a file name: FB parameters as a DataSet, a connection-pack
 * parameter name, and a function block attribute.
 */
using System;
using System.Data;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPParameterTypeDataFacade
    {
        DataSet GetFBParameters(String fileName);
        String GetConnPackParamName(string fileName, string paramValue);
        string GetFunctionBlockAttribute(string fileName, string attributeName, string funcOIDValue);
    }
}
