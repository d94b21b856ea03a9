/*
 * Tree-wide services: the root element, lookup by category and lookup by id.
 */
namespace MasterOpc.Configurator
{
	/// <summary>
	/// Дерево конфигурации
	/// </summary>
	public interface ISchemeTreeServices
	{
		ISchemeElement Root { get; }
		ISchemeElement[] GetAllElementsByCategory(string category);
		ISchemeElement FindChildById(string id);
	}


}
