/*
 * Exposes the IPersistElement that belongs to a scheme element.
 */
namespace MasterOpc.Configurator
{
	public interface	ISchemeElementServices
	{
		IPersistElement	PersistElement	{ get; }

	}
}
