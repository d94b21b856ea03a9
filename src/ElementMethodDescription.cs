/*
 * Holds a name and a display name that XmlSerializer reads and writes as the attributes "name" and
 * "displayName"; both properties only get and set their fields.
 */
using System.Xml.Serialization;

namespace MasterOpc.Configurator
{
	public class ElementMethodDescription : IElementMethodDescription
	{
		private string _Name;
		private string _DisplayName;

		[XmlAttribute("name")]
		public string Name
		{
			get 
			{ 
				return _Name;
			}
			set 
			{
				_Name = value;
			}
		}

		[XmlAttribute("displayName")]
		public string DisplayName
		{
			get 
			{ 
				return _DisplayName;
			}
			set 
			{
				_DisplayName = value;
			}
		}
	}
}
