using System;

using System.Collections;
using ALVAVIOSystem.Library;
using TorteBex.Library;

namespace MasterOpc.Configurator {
	/// <summary>
	/// Коллекция ISchemeElement.
	/// </summary>
	/// <remarks>
	/// <p>
	/// Коллекция дочерних элементов схемы: при обращении к ней каждому элементу
	/// назначается родитель коллекции, изменения отмечаются через <see cref="TickKeeper"/>.
	/// </p>
	/// </remarks>
	public class SchemeElementCollection :
		IElementCollection, ICollection, IEnumerable, IChangeTickable
	{
		#region Данные
		/// <summary>
		/// Хранимая коллекция
		/// </summary>
		private System.Collections.ArrayList _collection = new System.Collections.ArrayList();

		/// <summary>
		/// Элемент, которому принадлежит коллекция
		/// </summary>
		private ISchemeElement parent;

		/// <summary>
		/// Фабрика обнаружения сделанных в ней изменений
		/// </summary>
		private ChangeTickKeeper _tickKeeper = null;
		#endregion //Данные

		#region Конструкторы и статические методы
		/// <summary>
		/// Starts with an empty list and the given owner.
		/// </summary>
		public SchemeElementCollection(ISchemeElement parent)
			: this(parent, Array<IElementCollection>.Empty)
		{
		}

		public SchemeElementCollection(ISchemeElement parent, IElementCollection[] c)
		{
			this.parent = parent;
			// The list is copied from the array, so later changes to the array do not reach the
			// collection.
			_collection = new ArrayList(c);
		}
		#endregion //Конструкторы и статические методы

		#region Реализация IElementCollection

		/// <summary>
		/// Every access sets each child's TreeElement.Parent to the owner first, so children added
		/// or moved elsewhere get attached back on the next read.
		/// </summary>
		private ArrayList collection
		{
			get
			{
				foreach (ISchemeElement elem in _collection)
				{
					if (elem.TreeElement.Parent != parent)
					{
						elem.TreeElement.Parent = parent;
					}
				}
				return _collection;
			}
		}
		/// <summary>
		/// Получение элемента по индексу
		/// </summary>
		/// <param name="index">индекс</param>
		/// <value>элемент по индексу</value>
		public ISchemeElement this[int index]
		{
			get
			{
				return (ISchemeElement)collection[index];
			}
		}


		/// <summary>
		/// добавить элемент в коллекцию
		/// </summary>
		/// <remarks>
		/// <para>
		/// Если элемент нельзя вставить в родителя коллекции, ничего не добавляется
		/// и возвращается -1
		/// </para>
		/// </remarks>
		/// <param name="element">добавляемый элемент</param>
		public int Add(ISchemeElement element)
		{
			// Returns -1 and records no change when the owner's rules do not allow this
			// description; otherwise returns the new index.
			if (!SchemeElementHlp.IsInsertable(parent, element.Data.Description)) return -1;
			int retVal = collection.Add(element);
			UpdateChangeTick("Add child");
			return retVal ;
		}

		/// <summary>
		/// индекс элемента
		/// </summary>
		/// <param name="element"></param>
		public int IndexOf(ISchemeElement element)
		{
			return collection.IndexOf(element);
		}

		/// <summary>
		/// Удалить элемент из коллекции 
		/// </summary>
		/// <param name="element">удаляемый элемент</param>
		public void Remove(ISchemeElement element)
		{
			// The change is recorded even when the element was not in the list.
			collection.Remove(element);
			UpdateChangeTick("Remove child");
		}

		/// <summary>
		/// Переместить часть дочерних элементов с указанным смещением порядка следования
		/// </summary>
		/// <param name="startIndex">индекс первого перемещаемого элемента</param>
		/// <param name="count">количество перемещаемых элементов</param>
		/// <param name="offset">дистанция перемещения: 
		/// &lt; 0 элементы смещаются ближе к головной части списка, 
		/// &gt; 0 элементы смещаются ближе к хвостовой части списка</param>
		public void Move(int startIndex, int count, int offset)
		{
			ArrayHlp.MoveSelectedElements(collection, startIndex, count, offset);
			UpdateChangeTick("Move");
		}

		/// <summary>
		/// Доступ к службам коллекции
		/// </summary>
		public IElementCollectionServices Services
		{
			get
			{
				if (_Services == null)
				{
					_Services = new SchemeElementCollectionServices(this);
				}
				return _Services;
			}
		}

		private IElementCollectionServices _Services;

		/// <summary>
		/// Отсортировать коллекцию определённым способом
		/// </summary>
		/// <param name="sortMode">способ сортировки</param>
		public void Sort(SortMode sortMode)
		{
			// Any other mode leaves the order as it is but still records a change.
			if (sortMode == SortMode.ByName)
			{
				collection.Sort(SchemeElementHlp.CreateSchemeElementComparerByName());
			}
			else if (sortMode == SortMode.ByReverseName)
			{
				collection.Sort(SchemeElementHlp.CreateSchemeElementComparerByReverseName());
			}
			UpdateChangeTick("Sort");
		}

		/// <summary>
		/// Like Add, Remove, Move and Sort, clearing records a change tick.
		/// </summary>
		public void Clear()
		{
			collection.Clear();
			UpdateChangeTick("Clear");
		}
		#endregion	//Реализация IElementCollection

		#region Реализация ICollection
		/// <summary>
		/// Синхронизирован ли доступ к коллекции
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return collection.IsSynchronized;
			}
		}

		/// <summary>
		/// Количество элементов в коллекции
		/// </summary>
		public int Count
		{
			get
			{
				return collection.Count;
			}
		}

		/// <summary>
		/// Копирование коллекции в массив
		/// </summary>	
		/// <param name="array">массив назначения</param>
		/// <param name="index"></param>
		public void CopyTo(Array array, int index)
		{
			collection.CopyTo(array, index);
		}

		/// <summary>
		/// <c>object</c> для синхронизации, если IsSynchronized верно
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return collection.SyncRoot;
			}
		}
		#endregion //Реализация ICollection 

		#region Реализация IEnumerable
		/// <summary>
		/// Получение перебирающего элемента
		/// </summary>
		/// <returns>перебирающий элемент</returns>
		public IEnumerator GetEnumerator()
		{
			return collection.GetEnumerator();
		}
		#endregion //Реализация IEnumerable

		#region Изменения
		/// <summary>
		/// создаёт запись об изменении текущего состояния
		/// </summary>
		/// <param name="marker">маркер изменения</param>
		private void UpdateChangeTick(String marker)
		{
			this.TickKeeper.UpdateNow(marker);
		}

		/// <returns>родитель, если возможно преобразовать его к IChangeTickable, иначе null</returns>
		private IChangeTickable GetTickableParent()
		{
			return parent as IChangeTickable;
		}

		public IChangeTickKeeper TickKeeper
		{
			get
			{
				if (_tickKeeper == null)
				{
					// Created lazily with a callback, so change records reach the owner only when
					// the owner implements IChangeTickable.
					_tickKeeper = new ChangeTickKeeper(new ChangeTickKeeper.GetChangeTickParentHandler(this.GetTickableParent));
				}
				return _tickKeeper;
			}
		}

		#endregion //Изменения
	}

	/// <summary>
	/// Для обеспечения доступа служебных методов коллекции к элементам коллекции
	/// </summary>
	public class SchemeElementCollectionServices :IElementCollectionServices
	{
		/// <summary>
		/// Коллекция, которой доступны сервисы
		/// </summary>
		private IElementCollection collection;

		public SchemeElementCollectionServices(IElementCollection collection)
		{
			this.collection = collection;
		}

		#region IElementCollectionServices Members

		
		public ISchemeElement FindByName(string name)
		{
			foreach (ISchemeElement elem in this.collection)
			{
				// Returns the first element whose NameInTree matches; names are compared with ==
				// and are case-sensitive.
				if (elem.TreeElement.NameInTree == name)
				{
					return elem;
				}
			}
			return null;
		}

		public ISchemeElement[] ToArray()
		{
			// Copies into a new array; changing it does not touch the collection.
			return (ISchemeElement[])new ArrayList(this.collection).ToArray(typeof(ISchemeElement));
		}
		#endregion
	}
}
