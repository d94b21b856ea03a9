/*
 * Adapts a scheme element to the OPC server's standard item property interfaces by looking up
 * named properties among the element's Data.Properties. Description, IsReadable, IsWriteable,
 * ValueType and EuInfo are read from such properties, each with its own fallback, while the
 * remaining members return constant values. Every getter repeats the lookup, so each read sees the
 * element's current properties. Every setter discards its value, which makes the adapter
 * read-only.
 */
using System;

using System.Collections;

namespace MasterOpc.Configurator {
	public class StandartItemProperties : DarkGray.OpcServer.IStandartItemProperties,
		DarkGray.OpcServer.IDiscreteStandartItemProperties,
		DarkGray.OpcServer.IAnalogStandartItemProperties,
		DarkGray.OpcServer.ICommonStandartItemProperties
	{
		 public StandartItemProperties(ISchemeElement element)
		{
			this.element = element;
		}

		/// <summary>
		/// The getters below treat a null result as a missing property and fall back to their
		/// defaults.
		/// </summary>
		private Property FindStandartProperty(string name)
		{
			return PropertiesHlp.FindStandartProperty(name, element.Data.Properties);
		}

		private ISchemeElement element;

		#region ICommonStandartItemProperties Members
		public string TrueName
		{
			get
			{
				return null;
			}
			set
			{}
		}

		public string FalseName
		{
			get
			{
				return null;
			}
			set
			{}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return null;
		}

		/// <summary>
		/// The explicit interface member forwards reads to the public Description; writes through
		/// the interface are dropped.
		/// </summary>
		string DarkGray.OpcServer.ICommonStandartItemProperties.Description
		{
			get
			{
				return this.Description;
			}
			set
			{}
		}

		public string Description
		{
			get
			{
				Property property = FindStandartProperty("Description");
				if (property != null)
				{
					// The value is turned into a string by ObjectHlp.ToString. A missing property
					// gives null instead.
					return ALVAVIOSystem.Library.ObjectHlp.ToString(property.Value);
				}
				return null;
			}
		}

		public bool IsReadable
		{
			get
			{
				Property property = FindStandartProperty("IsReadable");
				// Only a boxed Boolean is used. A missing property, a null value or a value of
				// another type, such as the string "false", gives true.
				if (property != null && property.Value != null && property.Value.GetType() == typeof(Boolean))
				{
					return (bool)property.Value;
				}
				return true;
			}
			set
			{}
		}

		public bool IsWriteable
		{
			get
			{
				Property property = FindStandartProperty("IsWriteable");
				// Same rule as IsReadable: anything but a stored Boolean reports the item as
				// writeable.
				if (property != null && property.Value != null && property.Value.GetType() == typeof(Boolean))
				{
					return (bool)property.Value;
				}
				return true;
			}
			set
			{}
		}

		public TimeSpan MinScanRate
		{
			get
			{
				// пока нет свойства, задаем по умолчанию
				return TimeSpan.FromMilliseconds(50);
			}
			set
			{}
		}
		#endregion

		#region IDiscreteStandartItemProperties Members

		public Type ValueType
		{
			get
			{
				Property property = FindStandartProperty("ValueType");
				// The type is stored by name as a string and resolved with TypeHlp.StringToType.
				// Any other case gives Double.
				if (property != null && property.Value != null && property.Value.GetType() == typeof(string))
				{
					return ALVAVIOSystem.Library.TypeHlp.StringToType((string)property.Value);
				}
				return typeof(Double);
			}
			set
			{}
		}

		#endregion

		#region IAnalogStandartItemProperties Members

		public double LowEu
		{
			get
			{
				// пока нет свойства, задаем по умолчанию
				return 0;
			}
			set
			{}
		}

		public double HighEu
		{
			get
			{
				// пока нет свойства, задаем по умолчанию
				return 0;
			}
			set
			{}
		}

		public double HighInstrumentBound
		{
			get
			{
				// пока нет свойства, задаем по умолчанию
				return 0;
			}
			set
			{}
		}

		public double LowInstrumentBound
		{
			get
			{
				// пока нет свойства, задаем по умолчанию
				return 0;
			}
			set
			{}
		}

		public string EuUnits
		{
			get
			{
				// пока нет свойства, задаем по умолчанию
				return null;
			}
			set
			{}
		}

		public string[] EuInfo
		{
			get
			{
				Property property = FindStandartProperty("EuInfo");
				if (property != null)
				{
					// The as cast gives null for a value that is not a string array rather than
					// throwing.
					return property.Value as string[];
				}
				return null;
			}
			set
			{}
		}

		#endregion
	}
}
