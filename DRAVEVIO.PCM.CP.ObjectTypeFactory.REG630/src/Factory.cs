/*
 * Overrides the base factory's type location with the directory part of the executing assembly's
 * location.
 */
using System.IO;
using System.Reflection;

using DRAVEVIO.PCM.CP.ObjectTypeFactory;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.REG630
{
    public class Factory : CPObjectTypeFactory
    {
        protected override string GetTypeLocation()
        {    
            // CodeBase gives the location in URI form, not a plain file path.
            string codeBase = Assembly.GetExecutingAssembly().CodeBase;
            string dirLocation = Path.GetDirectoryName(codeBase);
            return dirLocation;
        }
    }
}
