namespace MasterOpc.Configurator
{
	/// <summary>
	/// Интерфейс для объектов, свойства которых можно сохранять в PersistStorage
	/// </summary>
	public interface	IPersistPropertiesContainer
	{
		PersistProperty[] PersistProperties	{ get; }
	}
}
