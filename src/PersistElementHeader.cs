/*
 * XML-serialization types for library header files: named properties, element headers that hold
 * property lists, libraries, and the Config root. A subclass of the root is bound to an XML
 * namespace, so documents that use that namespace map to the same model. Property names pass
 * through StringHlp2.Intern whenever they are set.
 */
using TorteBex.Library;
using System.Xml.Serialization;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
	public class PersistProperty
	{
		string _Name;
		[XmlAttribute("value")]
		public string Value;

		public PersistProperty()
		{
		}

		public PersistProperty(string Name, string Value)
		{
			this.Name = Name;
			this.Value = Value;
		}

		[XmlAttribute("name")]
		public string Name
		{
			get
			{ 
				return _Name;
			}
			set
			{ 
				// Every name that is set goes through StringHlp2.Intern, including names set by
				// the XML serializer during deserialization.
				_Name = StringHlp2.Intern(value);
			}
		}
	}

	public class PersistElementHeader 
	{
		PersistProperty[] _pproperties;

		public PersistElementHeader()
		{ }

		[XmlElement("Property")]
		public PersistProperty[] PersistProperties
		{
			get
			{ 
				// This never returns null: a header without Property elements gets an empty array.
				if (_pproperties == null)
				{
					_pproperties = Array<PersistProperty>.Empty;
				}
				return _pproperties;
			}
			set
			{ 
				_pproperties = value;
			}
		}
	}

	public class PersistLibraryHeader 
	{
		[XmlAttribute("name")]
		public string Name;
		[XmlAttribute("displayName")]
		public string DisplayName;
		[XmlElement("Element")]
		public PersistElementHeader[] FirstLevelElements;
	}

	[XmlRoot("Config")]
	public class PersistLibraryHeadersRoot 
	{ 
		[XmlElement("Library")]
		public PersistLibraryHeader[] PersistLibraryHeaders;
	}

	[XmlRoot("Config", Namespace="http://masteropc.example/MasterOpc/Schemas/DriverDescription")]
	public class NamespacedPersistLibraryHeadersRoot : PersistLibraryHeadersRoot
	{
		public NamespacedPersistLibraryHeadersRoot ()
		{}
	}
}
