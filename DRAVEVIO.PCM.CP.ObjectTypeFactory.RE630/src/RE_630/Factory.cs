/*
 * Makes the object type factory base search for types in this assembly's own load directory.
 */
using System.Reflection;
using System.IO;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.RE_630
{
    using DRAVEVIO.PCM.CP.ObjectTypeFactory;
   
    public class Factory : CPObjectTypeFactory
    {
        protected override string GetTypeLocation()
        {
            // The location is computed on every call from the executing assembly's CodeBase URI,
            // stripped to its directory.
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
        }
    }
}
