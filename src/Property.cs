using System;

using AlvaVio.MasterOpc.Common;
using ALVAVIOSystem.Library;
using System.Reflection;
using TorteBex.Library;
using System.IO;
using PrilaNo.Diagnostics;
using System.ComponentModel;

namespace MasterOpc.Configurator {
	///<summary>
	/// Свойство элемента.
	///</summary>
	///<remarks>
	/// <para>
	/// В целом это описание аналогично <see cref="PropertyDescription"/>,
	/// однако их нельзя объединить, потому что
	/// они несут различную смысловую нагрузку.
	/// </para>
	/// 
	/// <para>
	/// Этот класс содержит состояние значения свойства, а описание свойства
	/// задаётся в <see cref="PropertyDescription"/>.
	/// </para>
	///</remarks>
	public class Property : IProperty, IRuntimeProperty
	{
		public Property(PropertyDescription desc) :
			this(desc,  null)
		{
		}

		private bool _IsPersist = true;

		/// <summary>
		/// PropertyDescription must be set before values are read, because both branches convert by
		/// its Type.
		/// </summary>
		public Property(PropertyDescription desc, PersistProperty pers)
		{
			this.PropertyDescription = desc;

			if (pers != null)
			{
				// A stored value takes priority over the description's default.
				SetValueFromString(pers.Value);
			}
			else
			{
				ResetValue();
			}
		}

		#region Данные
		private ISchemeElement _owner;

		private object _value;
		#endregion

		public ISchemeElement Owner
		{
			get
			{
				return _owner; 
			}
			set
			{
				_owner = value; 
			}
		}

		protected virtual void ResetValue()
		{
			// A default that cannot be converted is logged and leaves the value unset rather than
			// failing construction.
			try
			{
				SetValueFromString(PropertyDescription.DefaultValue);
			}
			catch (Exception ex)
			{
				TraceHlp.WriteException(ex);
			}
		}

		/// <summary>
		/// Задать значение строкой
		/// </summary>
		public void SetValueFromString(string value)
		{
			if (PropertyDescription is PropRefDescription)
			{
				// References keep the raw id string; Value resolves it to an element on each read.
				_value = value;
				return;
			}
			if (PropertyDescription.Type.ValueType.IsArray)
			{
				if (value != null)
				{
					// Array types are stored as XML and deserialized with a serializer for that
					// array type.
					using (StringReader reader = new StringReader(value))
					{
						this.Value = XmlSerialization2.GetSerializer(PropertyDescription.Type.ValueType).Deserialize(reader);
					}
				}
				else
				{
					Value = null;
					return;
				}
			}
			else
			{
				// A missing string value becomes string.Empty, not null.
				if (value == null && PropertyDescription.Type.ValueType == typeof(string))
				{
					_value = string.Empty;
				}
				else
				{
					// The text is parsed in invariant culture, so "1.5" reads the same on any
					// system locale.
					Value = Converting.FromInvariantString(value, PropertyDescription.Type.ValueType);
				}
			}
		}

		private PropertyDescription _propertyDescription;

		[System.Xml.Serialization.XmlIgnore]
		public PropertyDescription PropertyDescription
		{
			get
			{
				return _propertyDescription;
			}
			set
			{
				_propertyDescription = value;
			}
		}

		public virtual System.ComponentModel.PropertyDescriptor PropertyDescriptor
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Значение свойства.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Для свойства-ссылки возвращается элемент схемы, найденный по сохранённому идентификатору.
		/// </para>
		/// <para>
		/// Если значения нет или оно не подходит к типу свойства, возвращается значение по умолчанию для этого типа.
		/// </para>
		/// </remarks>
		[System.Xml.Serialization.XmlIgnore]
		public virtual object Value
		{
			get
			{
				if (PropertyDescription is PropRefDescription)
				{
					string id = _value as string;
					// Resolved from the tree root on each read, so Owner must be set and a missing
					// id gives whatever FindChildById returns.
					return this.Owner.TreeServices.Root.TreeServices.FindChildById(id);
				}
				Type valueType = PropertyDescription.Type.ValueType;
				if (_value == null)
				{
					// An empty value first tries the description default; when that is also empty
					// the type's default is returned.
					ResetValue();
				}
				if (_value == null)
				{
					return ObjectHlp.GetDefaultValue(valueType);
				}
				// A value of the property's own type is returned as it is; any other stored value
				// that the type's converter rejects is hidden behind the type default, but it
				// stays stored.
				if (valueType.IsInstanceOfType(_value) || TypeDescriptor.GetConverter(valueType).IsValid(_value))
				{
					return _value;
				}
				else
				{
					return ObjectHlp.GetDefaultValue(valueType);
				}
			}
			set
			{
				// A reference stores the element's Id, not the element; a non-element value would
				// fail on the cast's null.
				if (PropertyDescription is PropRefDescription && value != null)
				{
					ISchemeElement element = value as ISchemeElement;
					_value = element.Data.Id;
					return;
				}
				try
				{
					// A value that fails verification is not stored, and the error goes to
					// GenerateError instead of the caller.
					PropertyDescription.TypedTypeDescription.VerifyValue(value);
					_value = value;
				}
				catch (Exception ex)
				{
					PropertyDescription.TypedTypeDescription.GenerateError(ex);
				}
			}
		}

		public virtual string ValueToSave
		{
			get
			{
				if (PropertyDescription is PropRefDescription)
				{
					// References save the stored id string as it is (null when unset), other
					// values save their string form.
					return (string)_value;
				}
				return ObjectHlp.ToString(this.Value);
			}
		}

		public string Name
		{
			get { return PropertyDescription.Name; }
		}

		private ChangeTickKeeper _tickKeeper;

		/// <returns>владелец, если возможно преобразовать его к IChangeTickable, иначе null</returns>
		private IChangeTickable GetTickableParent()
		{
			return Owner as IChangeTickable;
		}

		private ChangeTickKeeper TickKeeper
		{
			get
			{
				if (_tickKeeper == null)
				{
					_tickKeeper = new ChangeTickKeeper(new ChangeTickKeeper.GetChangeTickParentHandler(this.GetTickableParent));
				}
				return _tickKeeper;
			}
		}

		#region Изменения
		/// <summary>
		/// создаёт запись об изменении текущего состояния
		/// </summary>
		/// <param name="marker">маркер изменения</param>
		protected void UpdateChangeTick(String marker)
		{
			TickKeeper.UpdateNow(marker);
		}

		#endregion //Изменения

		/// <summary>
		/// Признак постоянного свойства.
		/// </summary>
		/// <value>
		/// если true свойство сохраняется
		/// </value>
		public bool IsPersist
		{
			get
			{
				return _IsPersist; 
			}
			set
			{
				_IsPersist = value; 
			}
		}

	}
	

	/// <summary>
	/// Дополнительное свойство.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Дополнительное свойство - свойство, взятое у внешнего объекта.
	/// </para>
	/// </remarks>
	public class AdditionalProperty : Property
	{
		/// <summary>
		/// The descriptor is found by name ignoring case, and it must exist because its members are
		/// read in the base constructor.
		/// </summary>
		public AdditionalProperty(object obj, String propertyName, bool isPersist) :
			base(new AdditionalPropertyDescription(TypeDescriptor.GetProperties(obj).Find(propertyName, true)))
		{
			this.obj = obj;
			this.propertyName = propertyName;
			this.IsPersist = isPersist;
		}

		public AdditionalProperty(object obj, string propertyName) : this(obj, propertyName, true)
		{
		}

		#region Данные
		private object obj;

		private String propertyName;

		private AdditionalPropertyDescriptors _PropDescriptions;
		#endregion

		public override System.ComponentModel.PropertyDescriptor PropertyDescriptor
		{
			get
			{
				return new WrappedPropertyDescriptor(PropDescriptions,
					TypeDescriptor.GetProperties(obj).Find(propertyName, true));
			}
		}

		private AdditionalPropertyDescriptors PropDescriptions
		{
			get
			{ 
				if (_PropDescriptions == null)
				{
					_PropDescriptions = new AdditionalPropertyDescriptors(obj);
				}
				return _PropDescriptions; 
			}
			set
			{ 
				_PropDescriptions = value; 
			}
		}

		/// <summary>
		/// Предоставляет обёрнутые элементы, показывающие описания, но делегирующие значения внутреннему объекту
		/// </summary>
		public class AdditionalPropertyDescriptors : WrappedPropertyDescriptors
		{
			private Object obj;
			public AdditionalPropertyDescriptors(Object obj) : base(PropertyDescriptorHlp.NewEmptyPropDescrCollection)
			{
				this.obj = obj;
			}

			public override object Unwrap(object component, PropertyDescriptor sourceProperty)
			{
				return obj;
			}
		}

		#region Члены интерфейса IProperty


		/// <summary>
		/// Свойство внешнего объекта, принимаемого в конструкторе.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Если имя свойства не задано или свойство не найдено, возвращается null.
		/// </para>
		/// </remarks>
		private System.Reflection.PropertyInfo propInfo
		{
			get
			{
                if (propertyName == null) return null;
			    // Unlike the descriptor lookup, this reflection lookup is case-sensitive, so a
			    // name differing only in case gives null.
			    return obj.GetType().GetProperty(propertyName);
			}
		}
		public override object Value
		{
			get
			{
				if (propInfo == null)
				{
					return null;
				}
				return propInfo.GetValue(obj, null);
			}
			set
			{
				if (propInfo == null)
				{
					return;
				}
                #region fix
                // Description is never written through this property.
                if (propertyName == "MasterOpc.Description" ||
                    propertyName == "Description")
                    return;
                #endregion fix
				try
				{
					// Read-only properties are skipped silently, and setter errors are logged, yet
					// a change is still recorded in both cases.
					if (propInfo.CanWrite)
					{
						propInfo.SetValue(obj, value, null);
					}
				}
				catch (Exception ex)
				{
					TraceHlp.WriteException(ex);
				}
				UpdateChangeTick("AdditionalProperty.Value.set");
			}
		}

		
		#endregion
	}
}
