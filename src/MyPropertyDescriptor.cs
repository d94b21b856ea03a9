/*
 * Exposes a Property to the ComponentModel property grid by driving a PropertyDescriptor from the
 * property's PropertyDescription. Values are read from and written to the wrapped Property
 * whatever component is passed in. Name, category, display name, editor, converter and value type
 * come from the description, and the base class is used where the description supplies none.
 */
using System;
using System.ComponentModel;

using TorteBex.Library;

using ALVAVIOSystem.Library;
using ALVAVIOSystem.Library.GUI;

namespace MasterOpc.Configurator
{
	public class MyPropertyDescriptor : PropertyDescriptor
	{
		private Property property;

		public MyPropertyDescriptor(Property prop)
			: base(MakeName(prop.PropertyDescription), MakeAttributes(prop.PropertyDescription))
		{
			property = prop;
		}

		private PropertyDescription prop
		{
			get
			{
				return property.PropertyDescription;
			}
		}

		private static string MakeName(PropertyDescription prop)
		{
			return prop.Name;
		}

		private static Attribute[] MakeAttributes(PropertyDescription prop)
		{
			// No attributes go to the base class; category, display name and description come from
			// the overrides below.
			return Array<Attribute>.Empty;
		}

		public override string Category
		{
			get
			{
				// Categories are nested under one fixed root; e.g. DisplayCategory "Network" gives
				// "Личные.Network", and an empty one gives "Личные".
				if (StringHlp.IsEmpty(prop.DisplayCategory))
				{
					return "Личные";
				}
				return "Личные." + prop.DisplayCategory;
			}
		}
		public override bool CanResetValue(object component)
		{
			return prop.DefaultValue != null;
		}
		public override Type ComponentType
		{
			get
			{
				return null;
			}
		}
		public override object GetValue(object component)
		{
			return property.Value;
		}
		public override bool IsReadOnly
		{
			get
			{
				return prop.IsReadOnly;
			}
		}
		public override Type PropertyType
		{
			get
			{
				return prop.Type.ValueType;
			}
		}
		public override void ResetValue(object component)
		{
			// The default value is converted to the property's value type first, in invariant
			// culture as it is stored, so a default stored as text still gets the correct type.
			if(this.CanResetValue(null))
			{
				property.Value = Converting.FromInvariantString(prop.DefaultValue, prop.Type.ValueType);
			}
		}
		public override void SetValue(object component, object value)
		{
			property.Value = value;
		}
		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
		public override object GetEditor(Type editorBaseType)
		{
			object result = prop.GetEditor();
			if(result != null)
			{
				return result;
			}
			return base.GetEditor(editorBaseType);
		}

		public override string DisplayName
		{
			get
			{
				string result = prop.DisplayName;
				// An empty display name falls back to the base DisplayName, which is the name
				// passed to the constructor.
				if(result != String.Empty)
				{
					return result;
				}
				return base.DisplayName;
			}
		}

		public override TypeConverter Converter
		{
			get
			{
				TypeConverter result = prop.GetConverter();
				if(result != null)
				{
					return result;
				}
				return base.Converter;
			}
		}

		public override string Description
		{
			get
			{
				return prop.Description + "\n" + prop.Type.Description;
			}
		}
	}
}
