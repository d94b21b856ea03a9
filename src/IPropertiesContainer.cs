/*
 * Exposes an object's Property array through one read-only member.
 */
namespace MasterOpc.Configurator
{
	public interface	IPropertiesContainer
	{
		Property[] Properties	{ get; }
	}
}
