/*
 * Lets a caller reach the IChangeTickKeeper tied to the implementing object.
 */
namespace MasterOpc.Configurator
{
	public interface	IChangeTickable
	{
		IChangeTickKeeper TickKeeper { get; }
	}
}
