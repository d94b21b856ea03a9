/*
 * Plain XML data holding the AboutDialog and DriverDisplayName strings.
 */
namespace MasterOpc.Configurator
{
	public class SystemDescription
	{
		public string AboutDialog;
		public string DriverDisplayName;
	}
}
