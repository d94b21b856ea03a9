/*
 * Loads RootDescription and PersistElement objects from XML files embedded as manifest resources
 * in this assembly. It opens the named resource stream and deserializes it into the requested
 * type.
 */
namespace Configurator.Example
{
    using System;
    using System.IO;
    using System.Reflection;
    #region USING

using MasterOpc.Configurator;
using ALVAVIOSystem.Library;   
	#endregion
	
	public class ConfigExample
	{				

		public static RootDescription LoadRootDescription(string resFileName)
		{
			return (RootDescription)LoadObject(typeof(RootDescription), resFileName);
		}

		public static PersistElement LoadRootPersist(string resFileName)
		{
			return (PersistElement)LoadObject(typeof(PersistElement), resFileName);
		}

		private static Stream GetStream(string resFileName)
		{
			Type type = typeof(ConfigExample);
			Assembly extentionAssembly = Assembly.GetAssembly(type);
			// The name is resolved relative to ConfigExample's namespace.
			// GetManifestResourceStream returns null when no resource matches.
			return extentionAssembly.GetManifestResourceStream(type, resFileName);
		}

		private static object LoadObject(Type type, string resFileName)
		{
			// The using block disposes the stream after Load returns, and also when Load throws.
			using (Stream io = GetStream(resFileName))
			{
                return XmlSerialization.Load(type, io);
            }

			
		}

	}
}
