namespace DRAVEVIO.PCM.CP.CPDataAccess
{
    using Utilities.Helper;

    /// <summary>
    /// The facades' helper for opening relay sessions: the IED's DataHelper, whose
    /// BuildDSNConnectString builds the ODBC connect string of a relay database.
    /// </summary>
    public class CPDataAccessHelper : DataHelper
    {
    }
}
