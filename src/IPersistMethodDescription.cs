/*
 * Exposes a method's internal name and its display name, both read-only.
 */
namespace MasterOpc.Configurator
{
	public interface	IPersistMethodDescription
	{
		string	Name	{ get; }
		string	DisplayName { get; }

	}
}
