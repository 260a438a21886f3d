/*
 * Directs the shared object type factory to look for types beside this assembly in its directory.
 */
using System.Reflection;
using System.IO;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.REx630
{
    using DRAVEVIO.PCM.CP.ObjectTypeFactory;
   
    public class Factory : CPObjectTypeFactory
    {
        protected override string GetTypeLocation()
        {
            // GetDirectoryName drops the assembly file name from the CodeBase URI, keeping only
            // its containing folder.
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
        }
    }
}
