/*
 * Declares an indexable, sortable collection of scheme elements with add, remove, move and index
 * lookup.
 */
using System.Collections;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Коллекция элементов
	/// </summary>
	public interface IElementCollection : ICollection
	{
		ISchemeElement	this[int index]					{ get; }
		int				Add(ISchemeElement element);
		void			Remove(ISchemeElement element);
		void			Clear();
		void			Sort(SortMode sortMode);
		
		IElementCollectionServices Services				{ get; }

		int	IndexOf(ISchemeElement element);
		void Move(int startIndex, int count, int offset);

	}

	/// <summary>
	/// Extra helpers reached through a collection's Services property: lookup by tree name and
	/// array copy.
	/// </summary>
	public interface	IElementCollectionServices
	{
		ISchemeElement	FindByName(string nameInTree);
		ISchemeElement[] ToArray();
	
	}
}
