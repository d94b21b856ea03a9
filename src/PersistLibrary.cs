/*
 * XML shapes for complete element libraries, with plain and namespace-bound Config roots.
 * SchemeLibrary wraps one deserialized library as an ISchemeLibrary. It passes the library's name
 * and display name straight through and exposes its elements as a collection.
 */
using System.Collections;
using TorteBex.Library;
using System.Xml.Serialization;
using MasterOpc.Engine;
using ALVAVIOSystem.Library;
using System;

namespace MasterOpc.Configurator
{
	public class PersistLibrary 
	{
		[XmlAttribute("name")]
		public string Name;
		[XmlAttribute("displayName")]
		public string DisplayName;
		[XmlElement("Element")]
		public PersistElement[] Elements;
	}

	[XmlRoot("Config")]
	public class PersistLibrariesRoot
	{
		[XmlElement("Library")]
		public PersistLibrary[] Libraries;
	}

	[XmlRoot("Config", Namespace="http://masteropc.example/MasterOpc/Schemas/DriverDescription")]
	public class NamespacedPersistLibrariesRoot : PersistLibrariesRoot
	{
		public NamespacedPersistLibrariesRoot ()
		{}
	}

	public class SchemeLibrary : ISchemeLibrary
	{
		private PersistLibrary persistLibrary;
		public SchemeLibrary(PersistLibrary persistLibrary)
		{
			this.persistLibrary = persistLibrary;
		}

		#region ISchemeLibrary Members

		public string DisplayName
		{
			get
			{
				return persistLibrary.DisplayName;
			}
		}

		public string Name
		{
			get
			{
				return persistLibrary.Name;
			}
		}

		public ICollection PersistElements
		{ 
			get
			{
				// A library without Element entries yields an empty collection instead of null, so
				// callers can enumerate the result without a null check.
				if (persistLibrary.Elements != null)
				{
					return persistLibrary.Elements;
				}
				else
				{
					return Array<PersistElement>.Empty;
				}
			}
		}

		#endregion
	}
}
