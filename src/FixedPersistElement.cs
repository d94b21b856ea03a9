/*
 * Defines the XML form of a fixed scheme element under the root "Config": an id, display name,
 * category and kind as attributes, with nested Property and Element children. The getters replace
 * null arrays with empty ones and pass string attributes through StringHlp2.Intern.
 * PropertyDescriptionHlp adds a linear lookup of a property description by its standard kind.
 */
namespace MasterOpc.Configurator
{
    using System;
    using System.Xml.Serialization;

    using TorteBex.Library;
    using ALVAVIOSystem.Library;

	#region USING
	
	#endregion
	
	/// <summary>
	/// Сохраняемый на диск элемент схемы.
	/// </summary>
	[XmlRoot("Config")]
	public class FixedPersistElement
	{
		[XmlIgnore]
		public FixedPersistElement[] Elements
		{
			get
			{
				// A null field is replaced by the empty array, which is then kept, so callers can
				// enumerate Elements without a null check.
				if(Elements_ForXml == null)
				{
					Elements_ForXml = Array<FixedPersistElement>.Empty;
				}
				return Elements_ForXml;
			}
		}
	
		[XmlAttribute("id")]
		public string Id_ForXml; //Для сериализации Xml

		[XmlIgnore]
		public string Id
		{
			get
			{
				//если вдруг ни откуда ИД не прочитан, делаем случайным образом
				if (StringHlp.IsEmpty(Id_ForXml))
					Id_ForXml = System.Guid.NewGuid().ToString();
				// The generated GUID is stored back into Id_ForXml, so later reads return the same
				// value and serialization writes it out. An element without an id therefore gets a
				// different id each time it is loaded.
				return Id_ForXml;
			}
		}

		[XmlElement("Property")]
		public PersistPropertyDescription[] PersistProperties
		{
			get
			{
				if (_properties == null)
				{
					_properties = Array<PersistPropertyDescription>.Empty;
				}
				return _properties;
			}
			set
			{
				_properties = value;
			}
		}

		#region helpers

		private PersistPropertyDescription[] _properties;
		[XmlAttribute("displayName")]
		public string DisplayName
		{
			get
			{
				return _DisplayName;
			}
			set
			{
				_DisplayName = StringHlp2.Intern(value);
			}
		}

		[XmlAttribute("category")]
		public string Category
		{
			get
			{
				return _Category;
			}
			set
			{
				_Category = StringHlp2.Intern(value);
			}
		}

		[XmlAttribute("kind")]
		public string Kind
		{
			get
			{
				return _Kind;
			}
			set
			{
                _Kind = StringHlp2.Intern(value);
            }
		}

		string _DisplayName;
		string _Category;
		string _Kind;

		#endregion

		/// <summary>
		/// Only this public field carries the child elements through XML; Elements is a null-safe
		/// view of it.
		/// </summary>
		[XmlElement("Element")]
		public FixedPersistElement[] Elements_ForXml = TorteBex.Library.Array<FixedPersistElement>.Empty;
	}

    public class PropertyDescriptionHlp
    {
        public static PropertyDescription FindByStandartKind(System.Collections.ICollection propertyDescriptions, string standardKind)
        {
            // Each item is cast to PropertyDescription, and any other type throws
            // InvalidCastException. The first match in enumeration order is returned, or null when
            // nothing matches or the collection is empty.
            foreach (PropertyDescription pd in propertyDescriptions)
            {
                if (pd.StandartKind == standardKind)
                    return pd;
            }
            return null;
        }
    }
}
