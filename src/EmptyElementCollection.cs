/*
 * Acts as an element collection that is always empty. The indexer returns null, IndexOf returns
 * -1, and Add returns 0 without storing anything. Move, Remove, Clear and Sort do nothing.
 */
using System.Collections;

namespace MasterOpc.Configurator
{
	public class EmptyElementCollection : ReadOnlyCollectionBase, IElementCollection
	{
		#region IElementCollection Members

		public ISchemeElement this[int index]
		{
			get
			{
				return null;
			}
		}

		public int Add(ISchemeElement element)
		{
			return 0;
		}

		public void Move(int startIndex, int count, int offset)
		{
			
		}

		public int IndexOf(ISchemeElement element)
		{
			return -1;
		}

		public void Remove(ISchemeElement element)
		{
			
		}

		public void Clear()
		{
			
		}

		public void Sort(SortMode sortMode)
		{
			
		}

		private IElementCollectionServices _Services;
		public IElementCollectionServices Services
		{
			get
			{
				// Services are created on first access and then cached, bound to this empty
				// collection.
				if(_Services == null)
				{
					_Services = new SchemeElementCollectionServices(this);
				}
				return _Services;
			}
		}
		#endregion
	}
}
