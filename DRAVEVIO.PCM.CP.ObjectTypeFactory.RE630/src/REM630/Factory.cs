/*
 * Overrides the factory base's type location with the directory this assembly was loaded from.
 */
using System.Reflection;
using System.IO;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.REM630
{
    using DRAVEVIO.PCM.CP.ObjectTypeFactory;
   
    public class Factory : CPObjectTypeFactory
    {
        protected override string GetTypeLocation()
        {
            // Only the directory part of the assembly's URI-form CodeBase is returned, without the
            // file name.
            return System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
        }
    }
}
