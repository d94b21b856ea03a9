// Stand-in for the server's MasterOpc.InternalInterfaces library (not available here): the
// driver description's <Aggregate> entries, read and kept as they are.
using System.Xml.Serialization;

namespace MasterOpc.InternalInterfaces
{
	public class AggregateDescription
	{
		[XmlAttribute("name")]
		public string Name;
	}
}
