/*
 * Holds clones of scheme elements as a clipboard. StoreClones replaces the contents with new
 * clones, and the ICollection members pass straight to the inner list so the buffer can be
 * enumerated when pasting.
 */
using System;
using System.Collections;

using MasterOpc.Configurator;
using MasterOpc.Configurator.GUI;

namespace MasterOpc.Configurator.GUI
{
	public class SchemeElementsBuffer : ICollection
	{
		private ArrayList buffer = new ArrayList();

		public SchemeElementsBuffer()
		{
		}

		public void StoreClones(ICollection schemeElements)
		{
			// Clearing first makes each store replace the earlier contents rather than add to
			// them.
			buffer.Clear();
			foreach (ISchemeElement element in schemeElements)
			{
				buffer.Add(element.Clone());
			}
		}

		public void Clear()
		{
			buffer.Clear();
		}

		public void StoreClone(ISchemeElement schemeElement)
		{
			// Wraps the element in a one-element array, so it also replaces the earlier contents.
			StoreClones(new ISchemeElement[]{schemeElement});
		}

		public bool IsEmpty
		{
			get
			{
				return buffer.Count < 1;
			}
		}


		#region ICollection Members

		public IEnumerator GetEnumerator()
		{
			return buffer.GetEnumerator();
		}

		public bool IsSynchronized
		{
			get
			{
				return buffer.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return buffer.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			buffer.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get
			{
				return buffer.SyncRoot;
			}
		}
		#endregion
	}
}
