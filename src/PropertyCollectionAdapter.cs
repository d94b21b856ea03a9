/*
 * Presents an IProperty array as a read-only collection. The constructor stores the array and
 * copies its elements into the inner list; both indexers and Find work on that list, so entries
 * replaced in the array later are not seen.
 */
using System;
using System.Collections;

using AlvaVio.MasterOpc.Common;

namespace MasterOpc.Configurator
{
	public class PropertyCollectionAdapter : ReadOnlyCollectionBase, IPropertyCollection
	{
		public PropertyCollectionAdapter( IProperty[] props )
		{
			this.props  = props;
			Synchronize(InnerList);
		}

		

		#region Реализация IPropertyCollection
		public	IProperty	this[string name]
		{
			get
			{
				IProperty pd = Find(name);
				if ( pd == null )
					throw new ArgumentException( string.Format("Свойство с именем {0} не найдено", name) );

				return pd;
			}
		}
		IProperty IPropertyCollection.this[int index]
		{
			get
			{
				return (IProperty)InnerList[index];
			}
		}

		/// <summary>
		/// Linear, case-sensitive scan returning the first match or null; the string indexer turns
		/// null into ArgumentException.
		/// </summary>
		public IProperty Find( string name )
		{
			foreach ( IProperty pd in InnerList )
			{
				if ( pd.Name == name )
					return pd;

			}
			return null;
		}

		#endregion

		private void Synchronize(ArrayList items)
		{
			items.Clear();
			items.AddRange(props);
		}

		
		// Ссылки на все свойства
		private	IProperty[]	props;

	}
}
