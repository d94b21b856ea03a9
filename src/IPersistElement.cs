using MasterOpc.Configurator;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Интерфейс, посредством которого можно получить объект PersistEntry
	/// </summary>
	public interface	IPersistElement : IPersistPropertiesContainer
	{
		IPersistElement[]	ChildElements	{ get; set; }
		
	}
}
