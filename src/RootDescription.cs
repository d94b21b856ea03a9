/*
 * The root of a driver description loaded from a Config document. It holds system settings,
 * aggregates, categories, types and images, and it serves as the type, category and image storage
 * for the whole description tree. Type and image arrays are copied into hashtables keyed by name
 * when set, and rebuilt as arrays when read. Categories are indexed lazily on first lookup, and
 * that step also gives each category this root as its Context.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using TorteBex.Library;
using System.Xml.Serialization;
using MasterOpc.Engine;
using ALVAVIOSystem.Library;
using MasterOpc.InternalInterfaces;

namespace MasterOpc.Configurator
{
	[XmlRoot("Config")]
	public class RootDescription : ElementDescription, ITypesStorage, ICategoryStorage, IStorageable, IImagesStorage
	{
		public string RequireMasterOpcVersion = "4.3";

		SystemDescription _System;
		AggregateDescription[] _Aggregates;
		CategoryDescription[] _categoryDescriptionsForXml;
		Hashtable _categoryDescriptions;
		Hashtable types = new Hashtable();
		Hashtable imageDescriptions = new Hashtable();


		public RootDescription()
		{
		}



		#region IConfigElementDescription Members

		/// <summary>
		/// The root is never a child, so it offers no descriptions for any parent category.
		/// </summary>
		public override IElementDescription[] GetChildDescriptionsFromParent(string category)
		{
			return Array<IElementDescription>.Empty;
		}

		#endregion

		[XmlElement("System")]
		public SystemDescription System
		{
			get
			{ 
				// System is created on first read, so a document without a System element still
				// gives a non-null value.
				if (_System == null)
				{
					_System = new SystemDescription();
				}
				return _System;
			}
			set
			{ 
				_System = value;
			}
		}
		[XmlElement("Aggregate")]
		public AggregateDescription[] Aggregates
		{
			get
			{ 
				if (_Aggregates == null)
				{
					_Aggregates = Array<AggregateDescription>.Empty;
				}
				return _Aggregates;
			}
			set
			{ 
				_Aggregates = value;
			}
		}
		[XmlElement("Category")]
		public CategoryDescription[] CategoryDescriptionsForXml
		{
			get
			{ 
				if (_categoryDescriptionsForXml == null)
				{
					_categoryDescriptionsForXml = Array<CategoryDescription>.Empty;
				}
				return _categoryDescriptionsForXml;
			}
			set
			{ 
				_categoryDescriptionsForXml = value;
				// Clearing the index makes the next CategoryDescriptions read rebuild it from the
				// new array.
				_categoryDescriptions = null;
			}
		}
		[XmlIgnore]
		public Hashtable CategoryDescriptions
		{
			get
			{ 
				if (_categoryDescriptions == null)
				{
					_categoryDescriptions = new Hashtable();			
					// If two categories share a name, the last one wins. Each category's Context
					// is set here, so a category reached only through CategoryDescriptionsForXml
					// has no Context until this index has been built.
					foreach(CategoryDescription cat in CategoryDescriptionsForXml)
					{
						cat.Context = this;
						_categoryDescriptions[cat.Name] = cat;
					}
				}
				return _categoryDescriptions;
			}
		}
		public override string Category
		{
			get
			{
				// The root element's category is the empty string.
				return "";
			}
		}
		[XmlElement("Type")]
		public TypeDescription[] TypeDescriptions
		{
			get
			{
				// Hashtable order is not the order of the source document, so writing the
				// description back may reorder the Type elements.
				return (TypeDescription[])new ArrayList(types.Values).ToArray(typeof(TypeDescription));
			}
			set
			{
				types.Clear();
				if (value != null)
				{
					foreach(TypeDescription td in value)
					{
						// Types are keyed by Name. A later type with the same name replaces an
						// earlier one, so two Type elements with one name leave a single entry.
						types[td.Name] = td;
					}
				}
			}
		}
		[XmlElement("Image")]
		public ImageDescription[] ImageDescriptionsForXml
		{
			get
			{
				return (ImageDescription[])new ArrayList(imageDescriptions.Values).ToArray(typeof(ImageDescription));
			}
			set
			{
				imageDescriptions.Clear();
				if (value != null)
				{
					foreach(ImageDescription td in value)
					{
						imageDescriptions[td.Name] = td;
					}
				}
			}
		}

		


		public TypeDescription GetTypeDescription(string typeName)
		{
			// An unknown type name returns null rather than throwing.
			return (TypeDescription)types[typeName];
		}

		[XmlIgnore]
		public override ITypesStorage Context
		{ 
			get
			{ 
				return this;
			}
		}
		[XmlIgnore]
		public override ICategoryStorage CategoryContext
		{ 
			get
			{ 
				return this;
			}
		}
		[XmlIgnore]
		public override IImagesStorage ImagesContext
		{ 
			get
			{ 
				return this;
			}
		}

		
		private void AssertCategoryExist(string category)
		{						
			if (!(CategoryDescriptions.ContainsKey(category)))
			{
				throw new System.Exception(string.Format("Категория '{0}' не найдена", category));
			}
		}

		public CategoryDescription GetCategoryDescription(string name)
		{
			// Unlike types and images, an unknown category throws, and the message names the
			// missing category.
			AssertCategoryExist(name);
			return (CategoryDescription)CategoryDescriptions[name];
		}
		
		
		public ImageDescription FindImageDescription(string imageId)
		{
			if (imageDescriptions.ContainsKey(imageId))
			{
				return (ImageDescription)imageDescriptions[imageId];
			}
			else
			{
				return null;
			}
		}
	}

	[XmlRoot("Config", Namespace="http://masteropc.example/MasterOpc/Schemas/DriverDescription")]
	public class NamespacedRootDescription: RootDescription 
	{
		public NamespacedRootDescription()
		{
		}
	}
}
