using System;
using System.Reflection;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;

namespace DRAVEVIO.PCM.CP.Core.Loader
{
	public class SubSystemFacade
	{
		#region Public methods

        public ICPSubsystemFacadeFactory SelectSubSystemFacadeFactory(string className, string namespaceName, string Version, string PublicKeyToken, string Culture)
		{
			ICPSubsystemFacadeFactory facadeFactory = null;

			Type instanceType = typeof(ICPSubsystemFacadeFactory);
			Assembly facadeAssembly = Assembly.Load(className + ",Version="+Version+",Culture="+Culture+",PublicKeyToken=" + PublicKeyToken);

			// CreateInstance takes a full type name; despite its name, namespaceName must name the
			// class, and a wrong name gives null here.
			object factoryObject = facadeAssembly.CreateInstance(namespaceName);
			// A type that does not implement ICPSubsystemFacadeFactory throws
			// InvalidCastException; a null instance passes through as null.
			facadeFactory = (ICPSubsystemFacadeFactory)factoryObject;
			return facadeFactory;
		}

		#endregion Public methods

	}
}
