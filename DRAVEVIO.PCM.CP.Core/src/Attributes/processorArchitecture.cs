/*
 * Assembly-level attribute that holds one string, set in the constructor and returned unchanged by
 * ToString.
 */
using System;

namespace DRAVEVIO.PCM.CP.Core.Attributes
{
    [AttributeUsage(System.AttributeTargets.Assembly)]
    public class processorArchitecture : Attribute
    {
        private string _procArch = string.Empty;
        public processorArchitecture(string procArch)
        {
            _procArch = procArch;
        }

        public override string ToString()
        {
            return _procArch;
        }
    }
}
