/*
 * Collects the protocol names a CMT supports together with a list of CMTMaster entries; AddMaster
 * appends to whichever list MasterDetails currently holds, so replacing that list through its
 * setter drops earlier additions.
 */
using System.Collections.Generic;

namespace DRAVEVIO.PCM.CP.TypeData.Classes
{
    public class CMTSupportedProtocols
    {
        #region Variables

        private string[] _supportedProtocols = null;
        private List<CMTMaster> _masterList = new List<CMTMaster>();

        #endregion

        #region Properties

        public string[] ProtoCols
        {
            get { return _supportedProtocols; }
            set { _supportedProtocols = value; }
        }

        public List<CMTMaster> MasterDetails
        {
            get { return _masterList; }
            set { _masterList = value; }
        }

        #endregion

        #region Public

        public void AddMaster(CMTMaster cmtMaster)
        {
            _masterList.Add(cmtMaster);
        }

        #endregion
    }
}
