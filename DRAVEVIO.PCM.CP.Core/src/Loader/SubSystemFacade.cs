/*
 * Loads an assembly by its full identity, creates a named type from it and returns the result as
 * the subsystem facade factory interface.
 */
using System;
using System.Reflection;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.Loader
{
	public class SubSystemFacade
	{
		#region Public methods

        public ICPSubsystemFacadeFactory SelectSubSystemFacadeFactory(string assemblyName, string typeName, string Version, string PublicKeyToken, string Culture)
		{
			Type instanceType = typeof(ICPSubsystemFacadeFactory);
			// Joins the parts into a display name, so Assembly.Load resolves exactly that version,
			// culture and public key token.
			Assembly facadeAssembly = Assembly.Load(assemblyName + ",Version="+Version+",Culture="+Culture+",PublicKeyToken=" + PublicKeyToken);

			// CreateInstance takes a full type name; a wrong name gives null here.
			object factoryObject = facadeAssembly.CreateInstance(typeName);
			// Throws InvalidCastException if the object does not implement the interface.
			return (ICPSubsystemFacadeFactory)factoryObject;
		}

		#endregion Public methods

	}
}
