/*
 * Pairs a fixed name with an object value that can be read and replaced.
 */
namespace MasterOpc.Configurator
{
	public interface	IRuntimeProperty
	{
		string	Name			{ get; }
		object	Value			{ get; set;}
	}
}
