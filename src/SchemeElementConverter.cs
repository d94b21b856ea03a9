/*
 * Shows scheme elements in a property grid. SchemeElementConverter turns each display property of
 * an element into a property descriptor. It picks a display-name wrapper when the property already
 * carries a descriptor, a reference descriptor with candidate elements when the property describes
 * a reference, and a generic descriptor otherwise. RuntimePropertySchemeElement presents a single
 * Property as a leaf scheme element. It takes its name from the property, ignores its setters,
 * reports IsDaItem and IsMonoliteRuntime as true, and creates its tree services and schemer item
 * lazily.
 */
using System;
using System.ComponentModel;
using TorteBex.Library;
using ALVAVIOSystem.Library;
using MasterOpc.Engine;

namespace MasterOpc.Configurator
{
	public class SchemeElementConverter  : TypeConverter
	{
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection resultCol = new PropertyDescriptorCollection(Array<PropertyDescriptor>.Empty);

			// The value is cast to ISchemeElement, and each display property is cast to Property.
			// Any other type throws InvalidCastException.
			ISchemeElement element = (ISchemeElement)value;

			foreach(AlvaVio.MasterOpc.Common.IProperty prop in element.Data.DisplayProperties)
			{
				Property configProp = (Property) prop;

				PropertyDescriptor propDesc = CreatePropertyDescriptor(configProp, element, attributes);
				// A null descriptor means the property failed the attribute filter, so it is left
				// out of the grid.
				if (propDesc != null)
				{
					resultCol.Add(propDesc);
				}
			}
			return resultCol;
		}

		protected PropertyDescriptor CreatePropertyDescriptor(Property prop, ISchemeElement element, Attribute[] attributes)
		{
			if (prop.PropertyDescriptor != null)
			{
				foreach(Attribute attr in attributes)
				{
					// Every requested attribute must equal the descriptor's attribute of the same
					// type. A single mismatch drops the property, for example a Browsable(true)
					// filter against a property marked Browsable(false).
					if (prop.PropertyDescriptor.Attributes[attr.GetType()].Equals(attr) == false)
					{
						return null;
					}
				}
				return new DisplayNamePropertyDescriptor(prop.PropertyDescriptor);
			}
			// The attribute filter applies only to properties that already have a descriptor.
			// Reference and generic descriptors are built whatever attributes were requested.
			if (prop.PropertyDescription is PropRefDescription)
			{
				PropRefDescription propRef = (PropRefDescription)prop.PropertyDescription;
				// The candidates are all elements of the referenced category anywhere in the tree.
				// They are found by climbing to the root and searching down from there.
				ISchemeElement[] allReferences = element.TreeServices.Root.TreeServices.GetAllElementsByCategory(propRef.RefCategory);
				return new RefPropertyDescriptor(prop, allReferences);
			}
			return new MyPropertyDescriptor(prop);

		}

		/// <summary>
		/// Returning true tells the grid to call GetProperties, which makes elements expandable.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}




	}

	[TypeConverter(typeof(SchemeElementConverter))]
	public class RuntimePropertySchemeElement : ISchemeElement, ISchemeTreeElement, ISchemeElementData, System.ICloneable, ISchemeElementServices 
	{
		public RuntimePropertySchemeElement(ISchemeElement parent, Property property)
		{
			this.property = property;
			this.parent = parent;
		}

		Property property;

		#region ISchemeElement Members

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

		ISchemeTreeServices _TreeServices;
		public ISchemeTreeServices TreeServices
		{ 
			get
			{
				if (_TreeServices == null)
				{
					// Created on first access and then reused. The services navigate the tree
					// starting from this element.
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

		MasterOpc.Engine.ISchemerItem _SchemerItem;
		public MasterOpc.Engine.ISchemerItem SchemerItem
		{ 
			get
			{ 
				if (_SchemerItem == null)
				{
					_SchemerItem = new SchemerItem(this);
				}
				return _SchemerItem;
			}
		}

		public object Clone()
		{
			throw new System.NotSupportedException();
		}

		public ISchemeElement Clone(ISchemeElement parent)
		{
			return null;
		}

		#endregion

		#region ISchemeTreeElement Members

		public string NameInTree
		{
			get
			{
				// The property name is used as the tree name, the Id and the Kind, so these three
				// always agree.
				return property.Name;
			}
			// This setter, like the Parent, Description, Id, IsStarted and IsPermanentStarted
			// setters, is empty, so assignments are silently ignored.
			set
			{
			}
		}

		ISchemeElement parent;
		private IElementCollection _ChildElements = new EmptyElementCollection();
		public IElementCollection ChildElements
		{
			get
			{
				return _ChildElements;
			}
		}

		public ISchemeElement Parent
		{
			get
			{
				return parent;
			}
			set
			{

			}
		}

		public IPersistElement PersistElement
		{
			get
			{
				return null;
			}
		}


		#endregion

		#region ISchemeElementData Members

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

		public string Id
		{
			get
			{
				return property.Name;
			}
			set
			{
			}
		}

		public string Category
		{
			get
			{
				// A fixed category string means a category search such as GetAllElementsByCategory
				// treats every runtime-property element alike.
				return "MasterOpc.RuntimeProperty";
			}
		}

		public string Kind
		{
			get
			{
				return property.Name;
			}
		}

		public AlvaVio.MasterOpc.Common.IProperty[] Properties
		{
			get
			{
				return Array<AlvaVio.MasterOpc.Common.IProperty>.Empty;
			}
		}

		public AlvaVio.MasterOpc.Common.IProperty[] AllProperties
		{
			get
			{
				return Array<AlvaVio.MasterOpc.Common.IProperty>.Empty;
			}
		}

		public AlvaVio.MasterOpc.Common.IProperty[] DisplayProperties
		{
			get
			{
				return Array<AlvaVio.MasterOpc.Common.IProperty>.Empty;
			}
		}

		#endregion
        #region ISchemeElementData Members

        public IRuntimeProperty[] RuntimeProperties
        {
            get 
            {
                return Array<IRuntimeProperty>.Empty;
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

		/// <summary>
		/// One static empty array is shared by all instances.
		/// </summary>
		static readonly ISchemeElementMethod[] EmptyMethods = Array<ISchemeElementMethod>.Empty;
		public ISchemeElementMethod[] Methods
		{
			get { return EmptyMethods; }
		}
		#endregion

		#region ISchemeElementServices Members

		public bool IsDaItem
		{
			get
			{
				return true;
			}
		}

		public bool IsHdaItem
		{
			get
			{
				return false;
			}
		}

		public bool IsDaGroup
		{
			get
			{
				return false;
			}
		}

		public bool IsHdaGroup
		{
			get
			{
				return false;
			}
		}

		public bool IsStartable
		{
			get
			{
				return false;
			}
		}

		public bool IsMonoliteRuntime
		{
			get
			{
				return true;
			}
		}

		public bool IsStarted
		{
			get
			{
				return false;
			}
			set
			{

			}
		}

		public bool IsPermanentStarted
		{
			get
			{
				return false;
			}
			set
			{

			}
		}

		#endregion
	}
}
