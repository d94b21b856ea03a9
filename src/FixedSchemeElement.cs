/*
 * Presents a read-only scheme element built over a FixedPersistElement. Id, name, kind and
 * category are read straight from the persisted source, while children, properties, runtime
 * properties, tree services and the schemer item are built on first access and cached. The setters
 * on the ISchemeElement members do nothing, so edits never reach the source. Flags such as
 * IsDaItem or IsStartable come from the property whose standard kind has that name, with a default
 * used when the property is missing or its value is not a bool.
 */
namespace MasterOpc.Configurator
{
	using System;
	using System.Collections;
	using System.ComponentModel;

	using ALVAVIOSystem.Library;
	using ALVAVIOSystem.Library.Functors;
	using AlvaVio.MasterOpc.Common;
	using TorteBex.Library;
	using IInternalProperty = AlvaVio.MasterOpc.Common.IProperty; //имя Property слишком общее, чтобы его использовать
	using MasterOpc.Engine;

	#region USING
	
	#endregion
	
	
    /// <summary>
    /// инстанцированная настраиваемая автоматом схема для создаваемого настраиваемого объекта 
    /// описывает элементы, которые будут созданы по фиксированной схеме
    /// </summary>
    [TypeConverter(typeof(SchemeElementConverter))]
    public class FixedSchemeElement : ISchemeElement, ISchemeTreeElement, ISchemeElementData, 
		ICloneable, ISchemeElementServices
	{
		/// <summary>
		/// Held by reference, so the getters that read it directly reflect later changes to the
		/// source object; the cached members do not.
		/// </summary>
		private FixedPersistElement source;
		/// <summary>
		/// Passed on to child collections and property descriptions when they are built.
		/// </summary>
		private ITypesStorage Context;

		private FixedSchemeElementCollection _ChildElements;
        private ISchemeElement _Parent;

		private IRuntimeProperty[] _RuntimeProperties;
		private ISchemeTreeServices _TreeServices;

		private Property[] _AllProperties;
		private Engine.ISchemerItem _SchemerItem;
		
		/// <summary>
		/// The start flags are plain fields set from outside and are not stored in the source.
		/// </summary>
		private bool _IsStarted;
		private bool _IsPermanentStarted;

		public FixedSchemeElement(ISchemeElement parent, FixedPersistElement source, ITypesStorage context)
		{
			this.source = source;
            _Parent = parent;
			Context = context;
		}

		#region ISchemeElement

		#region Members

		public IElementCollection ChildElements
		{
			get
			{
				if(_ChildElements == null)
				{
					// The collection receives source.Elements as it stands at first access, and it
					// is then kept for the life of this element.
					_ChildElements = new FixedSchemeElementCollection(this, this.source.Elements, Context);
				}
				return _ChildElements;
			}
		}

		public IPersistElement PersistElement
		{
			get
			{
				return null;
			}
		}

		public IElementDescription Description
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public string NameInTree
		{
			get
			{
				return source.DisplayName;
			}
            // Assignments are ignored; the name always comes from source.DisplayName.
            set 
            {
			}
		}

		public string Id
		{
			get
			{
				return source.Id;
			}
			set
			{
			}
		}

		public string Kind
		{
			get
			{
				return source.Kind;
			}
		}

		public string Category
		{
			get
			{
				return source.Category;
			}
		}

		public ISchemeElement Parent
		{
			get
			{
				return _Parent;
			}
			set
			{
			}
		}

		#endregion

        #region ISchemeElementData

		/// <summary>
		/// DisplayProperties, Properties and this member all return the same cached array, so every
		/// view lists every persisted property.
		/// </summary>
		IInternalProperty[] ISchemeElementData.AllProperties
		{
			get
			{
				return AllProperties;
			}
		}

		public IInternalProperty[] DisplayProperties
		{
			get
			{
				return Properties;
			}
		}

		public IRuntimeProperty[] RuntimeProperties
		{
			get
			{
				if(_RuntimeProperties == null)
				{
					// The runtime subset is selected once from AllProperties and cached, so it
					// stays the same as long as AllProperties is cached.
					_RuntimeProperties = PropertiesHlp.SelectRuntimeProperties(AllProperties);
				}
				return _RuntimeProperties;
			}
		}

		public bool IsReferencesContainer
		{
			get
			{
				return false;
			}
		}

		public ISchemeElement[] References
		{
			get
			{
				return Array<ISchemeElement>.Empty;
			}
		}

		public ISchemeElementData Data
		{
			get
			{
				return this;
			}
		}

		public ISchemeTreeElement TreeElement
		{
			get
			{
				return this;
			}
		}

		public ISchemeTreeServices TreeServices
		{
			get
			{
				if(_TreeServices == null)
				{
					_TreeServices = new SchemeTreeServices(this);
				}
				return _TreeServices;
			}
		}

        public ISchemeElementServices Services
        {
            get
            {
                return this;
            }
        }

        private Property[] AllProperties
		{
			get
			{
				if(_AllProperties == null)
				{
					ArrayList a = new ArrayList();
					// Builds one Property per persisted description, in source order. An empty
					// description list gives a zero-length array, which is still cached.
					foreach(PersistPropertyDescription pd in this.source.PersistProperties)
					{
						a.Add(new Property(new PropertyDescriptionFromPersist(pd, Context)));
					}

					// ToArray with a type argument produces a real Property[] rather than
					// object[], and that is what makes the cast valid.
					_AllProperties = (Property[])a.ToArray(typeof(Property));
				}
				return _AllProperties;
			}
		}

        public IInternalProperty[] Properties
		{
			get
			{
				return AllProperties;
			}
		}
		#endregion

		public Engine.ISchemerItem SchemerItem
		{
			get
			{
				if(_SchemerItem == null)
				{
					_SchemerItem = new SchemerItem(this);
				}
				return _SchemerItem;
			}
		}


		public ISchemeElementMethod[] Methods
		{
			get
			{
				return EmptyMethods;
			}
		}

		#endregion

		#region ICloneable

		public object Clone()
		{
            return null;
        }

        public ISchemeElement Clone(ISchemeElement parent)
        {
            return null;
        }
		#endregion


		#region IElement

        private static readonly ISchemeElementMethod[] EmptyMethods = Array<ISchemeElementMethod>.Empty;

        #endregion

        #region implementation

        public bool IsDaItem_Raw
        {
            get
            {
                // A raw flag is true only when a property with this standard kind exists and its
                // value's exact runtime type is bool with the value true. A missing property, a
                // null value or any other type gives false.
                Property standartProperty = PropertiesHlp.FindStandartProperty("IsDaItem", Data.Properties);
                if (standartProperty == null || standartProperty.Value == null ||
                    standartProperty.Value.GetType() != typeof(bool))
                {
                    return false;
                }
                return (bool)standartProperty.Value;
            }
        }

        public bool IsHdaItem_Raw
        {
            get
            {
                Property standartProperty = PropertiesHlp.FindStandartProperty("IsHdaItem", Data.Properties);
                if (standartProperty == null || standartProperty.Value == null ||
                    standartProperty.Value.GetType() != typeof(bool))
                {
                    return false;
                }
                return (bool)standartProperty.Value;
            }
        }
        
        public bool IsDaGroup_Raw
        {
            get
            {
                Property standartProperty = PropertiesHlp.FindStandartProperty("IsDaGroup", Data.Properties);
                if (standartProperty == null || standartProperty.Value == null ||
                    standartProperty.Value.GetType() != typeof(bool))
                {
                    return false;
                }
                return (bool)standartProperty.Value;
            }
        }

        public bool IsHdaGroup_Raw
        {
            get
            {
                Property standartProperty = PropertiesHlp.FindStandartProperty("IsHdaGroup", Data.Properties);
                if (standartProperty == null || standartProperty.Value == null ||
                    standartProperty.Value.GetType() != typeof(bool))
                {
                    return false;
                }
                return (bool)standartProperty.Value;
            }
        }

        public bool IsDaItem
        {
            get
            {
                // Fallback when none of the four raw flags is true: a childless element counts as
                // both a DA item and an HDA item, and an element with children counts as both
                // kinds of group. For example, with no flags and 0 children, IsDaItem and
                // IsHdaItem are true and both group flags are false. Once any raw flag is true,
                // each property returns only its own raw value, so IsHdaItem_Raw alone makes
                // IsDaItem false. Reading Count builds the child collection if it does not exist
                // yet.
                if (!IsDaItem_Raw && !IsHdaItem_Raw && !IsDaGroup_Raw && !IsHdaGroup_Raw)
                    return TreeElement.ChildElements.Count == 0;
                return IsDaItem_Raw;
            }
        }

        public bool IsHdaItem
        {
            get
            {
                if (!IsDaItem_Raw && !IsHdaItem_Raw && !IsDaGroup_Raw && !IsHdaGroup_Raw)
                    return TreeElement.ChildElements.Count == 0;
                return IsHdaItem_Raw;
            }
        }
        
        public bool IsDaGroup
        {
            get
            {
                if (!IsDaItem_Raw && !IsHdaItem_Raw && !IsDaGroup_Raw && !IsHdaGroup_Raw)
                    return TreeElement.ChildElements.Count > 0;
                return IsDaGroup_Raw;
            }
        }

        public bool IsHdaGroup
        {
            get
            {
                if (!IsDaItem_Raw && !IsHdaItem_Raw && !IsDaGroup_Raw && !IsHdaGroup_Raw)
                    return TreeElement.ChildElements.Count > 0;
                return IsHdaGroup_Raw;
            }
        }
        
        public bool IsStartable
		{
			get
			{
				Property standartProperty = PropertiesHlp.FindStandartProperty("IsStartable", Data.Properties);
				if(standartProperty == null || standartProperty.Value == null || 
					standartProperty.Value.GetType() != typeof(bool))
				{
					return false;
				}
				return (bool)standartProperty.Value;
			}
		}

		public bool IsMonoliteRuntime
		{
			get
			{
				Property standartProperty = PropertiesHlp.FindStandartProperty("IsMonoliteRuntime", Data.Properties);
				if (standartProperty == null || standartProperty.Value == null ||
					standartProperty.Value.GetType() != typeof(bool))
				{
					// Unlike the other flags, this one defaults to true when the property is
					// missing, null or not a bool.
					return true;
				}
				return (bool)standartProperty.Value;
			}
		}

        /// <summary>
        /// Plain in-memory state; nothing in this class sets it.
        /// </summary>
        public bool IsStarted
        {
            get { return _IsStarted; }
            set { _IsStarted = value; }
        }

        public bool IsPermanentStarted
        {
            get { return _IsPermanentStarted; }
            set { _IsPermanentStarted = value; }
        }

        #endregion

    }
}
