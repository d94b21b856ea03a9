/*
 * Describes one category read from XML: its name, an optional display name, the names of its
 * allowed child categories and its property definitions. The raw arrays filled by XmlSerializer
 * are turned into cached derived views. ChildCategories is a plain string array, and
 * PropertyDescriptions is a set of wrapped descriptions built with the Context storage. Context
 * should therefore be set before PropertyDescriptions is first read.
 */
using System.Collections;
using TorteBex.Library;
using System.Xml.Serialization;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
	public class ChildCategoryDescription 
	{
		[XmlAttribute("name")]
		public string Name;
	}

	public class CategoryDescription
	{
		[XmlAttribute("name")]
		public string Name;
		[XmlAttribute("displayName")]
		public string DisplayNameForXml;

		[XmlElement("ChildCategory")]
		public ChildCategoryDescription[] ChildCategoriesForXml;

		string[] _childCategories;

		[XmlIgnore]
		public string DisplayName
		{
			get
			{
				// A missing or empty displayName attribute falls back to Name, so a category
				// without one shows its internal name.
				if (DisplayNameForXml == null || DisplayNameForXml == string.Empty)
				{
					return Name;
				}
				else
				{
					return DisplayNameForXml;
				}
			}
		}
		[XmlIgnore]
		public string[] ChildCategories
		{
			get
			{
				// The array is built on first read and then cached. A category with no
				// ChildCategory elements gets an empty array, never null.
				if (_childCategories == null)
				{
					ArrayList list = new ArrayList();
					if (ChildCategoriesForXml != null)
					{
						foreach(ChildCategoryDescription child in ChildCategoriesForXml)
						{
							list.Add(child.Name);
						}
					}
					_childCategories = (string[])list.ToArray(typeof(string));
				}
				return _childCategories;
			}
		}

		PersistPropertyDescription[] _persistPropertyDescriptions;
		PropertyDescription[] _PropertyDescriptions;

		[XmlElement("Property")]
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
				// Dropping the cached wrappers makes PropertyDescriptions rebuild from the new
				// array on its next read.
				_PropertyDescriptions = null;
			}
		}
		public PropertyDescription[] PropertyDescriptions
		{
			get
			{ 
				if (_PropertyDescriptions == null)
				{
					ArrayList list = new ArrayList();
					foreach(PersistPropertyDescription ppd in PropertyDescriptionsForXml)
					{
						// Each wrapper captures the Context current at build time, so setting
						// Context later does not reach wrappers that are already cached.
						list.Add(new PropertyDescriptionFromPersist(ppd, Context));
					}
					_PropertyDescriptions = (PropertyDescription[])list.ToArray(typeof(PropertyDescription));
				}
				return _PropertyDescriptions;
			}
		}

		ITypesStorage _context;

		public CategoryDescription()
		{
		}
		[XmlIgnore]
		public ITypesStorage Context
		{
			get { return _context; }
			set { _context = value; }
		}
		public override string ToString()
		{
			return DisplayName;
		}
	}
}
