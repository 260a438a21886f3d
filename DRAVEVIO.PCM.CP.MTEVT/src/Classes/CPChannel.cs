using System;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;

namespace DRAVEVIO.PCM.CP.MTEVT.Classes
{
    /// <summary>
    /// Channel that also carries an object Guid, held alongside the base channel data.
    /// </summary>
    internal class CPChannel : Channel
    {
        private Guid _objectID;

        public CPChannel(Module parent, int channelNr, ChannelType type, bool isReferenceChannel, string channelName,Guid objectID)
            : base(parent, channelNr, type, isReferenceChannel, channelName)
        {
            // The Guid is stored as given and can be replaced later through ObjectID.
            _objectID = objectID;
        }

        public Guid ObjectID
        {
            get
            {
                return _objectID;
            }
            set
            {
                _objectID = value;
            }
        }
    }
}
