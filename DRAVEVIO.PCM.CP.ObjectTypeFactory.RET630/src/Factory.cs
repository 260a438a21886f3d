/*
 * Points the base object type factory at the directory that holds this assembly's code base.
 */
using System.IO;
using System.Reflection;

using DRAVEVIO.PCM.CP.ObjectTypeFactory;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.RET630
{
    public class Factory : CPObjectTypeFactory
    {
        protected override string GetTypeLocation()
        {
          // The directory is derived from the assembly's CodeBase property rather than its
          // Location.
          string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
          return location;
        }
   }
}
