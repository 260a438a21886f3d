/*
 * Supplies the object type factory base with the directory holding this assembly, so types are
 * looked up there.
 */
using System.Reflection;
using System.IO;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.REG630
{
    using DRAVEVIO.PCM.CP.ObjectTypeFactory;
   
    public class Factory : CPObjectTypeFactory
    {
        protected override string GetTypeLocation()
        {
            // The executing assembly is the one containing this class, and CodeBase gives its
            // location as a URI.
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
        }
    }
}
