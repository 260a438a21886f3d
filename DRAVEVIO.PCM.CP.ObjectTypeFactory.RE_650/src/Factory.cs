/*
 * Supplies the base object type factory with the folder containing this assembly as its type
 * location.
 */
using System.IO;
using System.Reflection;
using DRAVEVIO.PCM.CP.ObjectTypeFactory;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.RE_650
{
    public class Factory : CPObjectTypeFactory
    {
        #region CPObjectTypeFactory

        /// <summary>
        /// Retrieves the TypeLocation URI.
        /// </summary>
        protected override string GetTypeLocation()
        {
            // CodeBase gives the executing assembly's location as a URI string, and
            // GetDirectoryName drops the file name from it.
            string codebase = Assembly.GetExecutingAssembly().CodeBase;
            return Path.GetDirectoryName(codebase);
        }

        #endregion
    }
}
