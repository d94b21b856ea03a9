/*
 * Wraps an object's property descriptors so they can all be forced read-only by a functor that is
 * asked each time read-only state is needed. When the functor yields false, each property keeps
 * its own state. Scheme elements get their descriptors from SchemeElementConverter, other objects
 * get their properties and fields, and null gets an empty set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ALVAVIOSystem.Library;
using ALVAVIOSystem.Library.Functors;


namespace MasterOpc.Configurator
{
	public class ReadOnlyPropertiesWrapper : WrappedPropertyDescriptors
	{
		private object obj;
		private GetFunctor getIsReadOnly;

		public ReadOnlyPropertiesWrapper(object obj, GetFunctor getIsReadOnly)
			:base(CreateProperties(obj))
		{
			this.obj = obj;
			this.getIsReadOnly = getIsReadOnly;
		}

		public override bool GetIsReadOnly(bool sourceValue, PropertyDescriptor sourceProperty)
		{
			// The functor must return a boxed bool, or the cast throws.
			if (!(bool)getIsReadOnly())
			{
				return sourceValue;
			}
			else
			{
				return true;
			}
		}

		public override object Unwrap(object component, PropertyDescriptor sourceProperty)
		{
			// Every wrapped descriptor resolves to the constructor's object, whatever component is
			// passed in.
			return obj;
		}


		protected static ICollection CreateProperties(object obj)
		{
            if (obj == null)
            {
                return PropertyDescriptorHlp.NewEmptyPropDescrCollection;
            }
			if (obj is ISchemeElement)
			{
				return GetSchemeElementProperties(obj as ISchemeElement);
			}
            return ALVAVIOSystem.Library.PropertyDescriptorHlp.GetPropertiesAndFields(obj);
		}

		protected static ICollection GetSchemeElementProperties(ISchemeElement schemeElement)
		{
			return new SchemeElementConverter().GetProperties(null, schemeElement, new Attribute[0]);
		}

		public object WrappedObject
		{
			get
			{
				return obj;
			}
		}
	}
}
