using System;

using System.Collections;
using ALVAVIOSystem.Library;
using TorteBex.Library;

namespace MasterOpc.Configurator
{
	///<summary>
	/// Описывает тип элемента.
	///</summary>
	///<remarks>
	/// <para>
	/// Описание элемента - данные, общие для элементов одного типа.
	/// </para>
	/// 
	/// <para>
	/// Вложенность определяется родителем и детьми.
	/// </para>
	/// 
	/// <para>
	/// В классе имеется публичный конструктор по причине описания его атрибутов для xml-сериализации
	/// </para>
	///</remarks>
	public class ElementDescription : IElementDescription, IPropertyDescriptionsStorage, IStorageable
	{
		/// <summary>
		/// Counts live instances: the constructor increments it and the finalizer decrements it, so
		/// the value only drops after garbage collection runs finalizers, not when an instance goes
		/// out of use.
		/// </summary>
		public static int NumInstances = 0;
		public ElementDescription()
		{
			System.Threading.Interlocked.Increment(ref NumInstances);
		}

		~ElementDescription()
		{
			System.Threading.Interlocked.Decrement(ref NumInstances);
		}

		/// <summary>
		/// Родительское описание.
		/// </summary>
		/// <value>Может отсутствовать.</value>
		[System.Xml.Serialization.XmlIgnore]
		public ElementDescription Parent
		{
			get
			{
				return _Parent; 
			}
			set
			{
				_Parent = value; 
			}
		}

		private ElementDescription _Parent;

		IElementDescription IElementDescription.Parent
		{
			get { return this.Parent; }
		}

		/// <summary>
		/// Варианты потомков.
		/// </summary>
		/// <remarks>
		/// <para>
		/// При инициализации потомков проверяет, было ли это сделано, и присоединяет к ним себя.
		/// </para>
		/// </remarks>
		[System.Xml.Serialization.XmlElement("Element")]
		public ElementDescription[] ChildElementsForXml;

		/// <summary>
		/// Reading this property sets Parent on every child the first time, so code that walks
		/// ChildElementsForXml directly may see children whose Parent is still null.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ElementDescription[] ChildElements
		{
			get
			{
				//мы считаем, что эта проверка достаточна для надёжности кода
				CheckInitializeChilds();
				return ChildElementsForXml;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public IElementDescription[] ChildDescriptions
		{
			get
			{
				return ChildElements;
			}
		}

		bool isChildsInitialized = false;

		/// <summary>
		/// проверяет, была ли инициализация потомков
		/// </summary>
		/// <remarks>
		/// <para>
		/// Остаётся пустой, если не было потомков.
		/// </para>
		/// </remarks>
		private void CheckInitializeChilds()
		{
			// Runs once per instance; an array assigned to ChildElementsForXml after the first
			// read gets no Parent links.
			if (isChildsInitialized) return;
			if (ChildElementsForXml == null)
			{
				// A missing XML element list becomes an empty array, so callers never see null
				// here.
				ChildElementsForXml = Array<ElementDescription>.Empty;
			}
			foreach (ElementDescription desc in ChildElementsForXml)
			{
				desc.Parent = this;
			}
			isChildsInitialized = true;
		}

		/// <summary>
		/// Описания свойств-ссылок.
		/// </summary>
		[System.Xml.Serialization.XmlElement("PropertyRefElement")]
		public PropRefDescription[] PropertyRefDescriptionsForXml;

		[System.Xml.Serialization.XmlElement("Property")]
		public PersistPropertyDescription[] PropertyDescriptionsForXml
		{
			get
			{
				if (_persistPropertyDescriptions == null)
				{
					_persistPropertyDescriptions = Array<PersistPropertyDescription>.Empty;
				}
				return _persistPropertyDescriptions;
			}
			set
			{
				_persistPropertyDescriptions = value;
				// Assigning a new array drops the cached PropertyDescriptions, so the next read
				// rebuilds them from the new data.
				isPropertyDescriptionsInitialized = false;
			}
		}

		private PersistPropertyDescription[] _persistPropertyDescriptions;

		bool isPropertyDescriptionsInitialized = false;

		public PropertyDescription[] PropertyDescriptions
		{
			get
			{
				if (!this.isPropertyDescriptionsInitialized)
				{
					// The cache is cleared only once per reset of the flag; otherwise the
					// previously built array is reused.
					_PropertyDescriptions = null;
					this.isPropertyDescriptionsInitialized = true;
				}
				if (_PropertyDescriptions == null)
				{
					ArrayList persistPropArray = new ArrayList();
					foreach (PersistPropertyDescription persProp in this.PropertyDescriptionsForXml)
					{
						// Each persisted description is wrapped with Context, which walks up
						// Parent, so the root of the tree must be reachable when this first runs.
						persistPropArray.Add(new PropertyDescriptionFromPersist(persProp, Context));
					}

					// Reference descriptions come first, then the persisted ones, so indexes in
					// the result follow that order.
					_PropertyDescriptions = (PropertyDescription[])ArrayHlp.Merge(
						new ICollection[] {this.PropertyRefDescriptionsForXml, persistPropArray}).ToArray(typeof(PropertyDescription));
				}
				return _PropertyDescriptions;
			}
		}

		private PropertyDescription[] _PropertyDescriptions;

		/// <summary>
		/// Тип элемента, для сериализации в Xml.
		/// </summary>
		/// <value>Может отсутствовать.</value>
		[System.Xml.Serialization.XmlAttribute("kind")]
		public string KindForXml
		{
			get
			{
				return _KindForXml; 
			}
			set
			{
				_KindForXml = StringHlp2.Intern(value); 
			}
		}

		private string _KindForXml;

		/// <summary>
		/// Тип элемента.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string Kind
		{
			get
			{
				return KindForXml;
			}
		}

		/// <summary>
		/// Категория, к которой относится элемент, для сериализации в Xml.
		/// </summary>
		/// <value>может отсутствовать.</value>
		[System.Xml.Serialization.XmlAttribute("category")]
		public string CategoryForXml
		{
			get
			{
				return _CategoryForXml; 
			}
			set
			{
				_CategoryForXml = StringHlp2.Intern(value); 
			}
		}

		private string _CategoryForXml;

		/// <summary>
		/// Категория, к которой относится элемент.
		/// </summary>
		/// <value>Может отсутствовать</value>
		public virtual string Category
		{
			get
			{
				return CategoryForXml;
			}
		}

		/// <summary>
		/// Отображаемое имя типа, для сериализации в Xml.
		/// </summary>
		/// <value>может отсутствовать.</value>
		[System.Xml.Serialization.XmlAttribute("displayName")]
		public string DisplayNameForXml
		{
			get
			{
				return _DisplayNameForXml; 
			}
			set
			{
				_DisplayNameForXml = StringHlp2.Intern(value); 
			}
		}

		private string _DisplayNameForXml;

		/// <summary>
		/// Отображаемое имя типа.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Отображаемое имя, если не задано берётся Kind.
		/// </para>
		/// </remarks>
		[System.Xml.Serialization.XmlIgnore]
		public virtual string DisplayName
		{
			get
			{
				if (DisplayNameForXml == null)
				{
					return Kind;
				}
				return DisplayNameForXml;
			}
		}

		/// <summary>
		/// Only direct children of this description are matched; Category is compared with ==, so a
		/// null category matches children with no category.
		/// </summary>
		public IElementDescription[] GetChildDescriptionsFromCurrent(string category)
		{
			ArrayList childList = new ArrayList();
			foreach (IElementDescription desc in this.ChildElements)
			{
				if (desc.Category == category)
				{
					childList.Add(desc);
				}
			}
			return (IElementDescription[])childList.ToArray(typeof(IElementDescription));
		}

		/// <summary>
		/// Описание методов типа.
		/// </summary>
		/// <value>Может отсутствовать.</value>
		[System.Xml.Serialization.XmlElement("Method")]
		public ElementMethodDescription[] Methods
		{
			get
			{
				if (_Methods == null)
				{
					_Methods = EmptyMethods;
				}
				return _Methods;
			}
			set
			{
				_Methods = value;
			}
		}

		IElementMethodDescription[] IElementDescription.MethodDescriptions
		{
			get
			{
				return Methods;
			}
		}

		private readonly static ElementMethodDescription[] EmptyMethods = Array<ElementMethodDescription>.Empty;

		private ElementMethodDescription[] _Methods;

		[System.Xml.Serialization.XmlIgnore]
		public virtual IElementDescription[] InsertableOwnChildDescriptions
		{
			get
			{
				ICategoryStorage categoryContext = 
					CategoryContext;
				CategoryDescription categoryDescr = 
					categoryContext.GetCategoryDescription(
					Category);
				// Sorted once so each child's category can be found by BinarySearch; the list must
				// stay sorted for the search to work.
				ArrayList categories = new ArrayList(categoryDescr.ChildCategories);
				categories.Sort();
				ArrayList ownChildDescriptions = 
					new ArrayList();
				foreach (IElementDescription elementDescription in this.ChildElements)
				{
					int indexOfEqual = categories.BinarySearch(
						elementDescription.Category);
					// A child is kept only when its category is one of the child categories of
					// this description's own category.
					if (indexOfEqual >= 0)
					{
						ownChildDescriptions.Add(
							elementDescription);
					}
				}
				return (IElementDescription[])ownChildDescriptions.ToArray(
					typeof(IElementDescription));
			}
		}

		/// <summary>
		/// Throws when there is no Parent, and GetChildDescriptions calls this on every level, so
		/// the recursion stops only at a level that overrides this method.
		/// </summary>
		public virtual IElementDescription[] GetChildDescriptionsFromParent(string category)
		{
			if (this.Parent == null)
			{
				throw new EmptyFieldException("Parent");
			}
			return this.Parent.GetChildDescriptions(category);
		}

		public IElementDescription[] GetChildDescriptions(string category)
		{
			// Results from the parent come before the current level's own, so FindChildDescription
			// prefers a match found higher up.
			ArrayList descrList =
				ArrayHlp.Merge(new ICollection[] {
													 GetChildDescriptionsFromParent(category),
													 GetChildDescriptionsFromCurrent(category)
												 });
			return (IElementDescription[])descrList.ToArray(typeof(IElementDescription));
		}

		public IElementDescription FindChildDescription(string category, String kind)
		{
			foreach (IElementDescription childDescr in this.GetChildDescriptions(category))
			{
				if (childDescr.Kind == kind)
				{
					return childDescr;
				}
			}
			return null;
		}

		[System.Xml.Serialization.XmlIgnore]
		public IStorageable DescriptionsStorage
		{
			get
			{
				return this;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public virtual ITypesStorage Context
		{
			// Walks up Parent on every call; a level that does not override this throws
			// NullReferenceException at the top of the tree.
			get
			{
				return this.Parent.Context;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public virtual ICategoryStorage CategoryContext
		{
			get
			{
				return this.Parent.CategoryContext;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public virtual IImagesStorage ImagesContext
		{
			get
			{
				return this.Parent.ImagesContext;
			}
		}

		public override string ToString()
		{
			return DisplayName;
		}
	}
}
