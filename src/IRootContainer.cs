namespace MasterOpc.Configurator
{
	// Объекты, имеющие доступ к корню дерева конфигурации
	public interface	IRootContainer
	{
		ISchemeElement Root	{ get; }
		
	}
}
