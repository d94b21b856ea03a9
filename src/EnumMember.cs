using System;
using System.Xml.Serialization;
using TorteBex.Library;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Член описания перечисления
	/// </summary>
	public class EnumMember
	{
		private string _ValueForXml = string.Empty;
        private string _DisplayNameForXml;

		/// <summary>
		/// Отображаемое имя
		/// </summary>
        [XmlAttribute("displayName")]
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
		
		/// <summary>
		/// Отображаемое имя
		/// </summary>
        [XmlIgnore]
		public string DisplayName
		{
			get
			{
                // Without a display name the raw value string is shown.
                if (this.DisplayNameForXml == null)
                    return ValueForXml;
				return DisplayNameForXml;
			}
		}
		/// <summary>
		/// Строковое значение перечисимого типа
		/// </summary>
        [XmlAttribute("value")]
		public string ValueForXml
		{
            get { return _ValueForXml; }
            set { _ValueForXml = StringHlp2.Intern(value); }
		}
		/// <summary>
		/// Значение типа
		/// </summary>
        [XmlIgnore]
        public virtual object Value
        {
            // The string from XML is converted in invariant culture on each read to the type's
            // value type, and this fails while typeDescription is not set.
            get { return ALVAVIOSystem.Library.Converting.FromInvariantString(this.ValueForXml, this.typeDescription.ValueType); }
        }
        [XmlIgnore]
        public TypeDescription typeDescription;

        public override string ToString()
        {
            if (DisplayName != null)
                return DisplayName;
            return Value.ToString();
        }
    }
}
