/*
 * Points the inherited object type factory at the directory where this assembly resides, for type
 * lookup.
 */
using System.Reflection;
using System.IO;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.RET630
{
    using DRAVEVIO.PCM.CP.ObjectTypeFactory;
   
    public class Factory : CPObjectTypeFactory
    {
        protected override string GetTypeLocation()
        {
            // The directory is taken from CodeBase, which is a URI string, not a plain file-system
            // path.
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
        }
    }
}
