/*
 * Declares file reads: two ReadXMLFile overloads, with and without a node name, and GetFileName.
 */
using System;
using System.Data;

namespace DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces
{
    public interface ICPUserMgtTypeDataFacade
    {
        DataSet ReadXMLFile(string Filename, string Nodename);
        DataSet ReadXMLFile(string Filename);
        String GetFileName(String filePath, string fileNameParameter);
    }
}
