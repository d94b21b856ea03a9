using System;
using System.Xml.Serialization;
using ALVAVIOSystem.Library;
using TorteBex.Library;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Интервал, в котором находися значение
	/// </summary>
    public class Interval
    {
        /// <summary>
        /// The bounds are kept as strings from XML and converted on each read using this
        /// description.
        /// </summary>
        public TypeDescription desc;
        [XmlAttribute("min")]
        public string MinForXml;
        [XmlAttribute("max")]
        public string MaxForXml;
		/// <summary>
		/// Имеет ли интервал задающую точность нулевую точку
		/// </summary>
        [XmlAttribute("isExact")]
        public bool IsExact = true;
        public Interval()
        {
        }
		/// <summary>
		/// Значение левой границы интервала
		/// </summary>
        [XmlIgnore]
        public object Min
        {
            get
            {
                return ChangeTypeToValueType(MinForXml);
            }
        }
		/// <summary>
		/// Значение правой границы интервала
		/// </summary>
        [XmlIgnore]
        public object Max
        {
            get
            {
                return ChangeTypeToValueType(MaxForXml);
            }

        }
		/// <summary>
		/// Определена ли правая граница
		/// </summary>
        [XmlIgnore]
        public bool IsMax
        {
            get { return !StringHlp.IsEmpty(MaxForXml); }
        }
		/// <summary>
		/// Определена ли левая граница
		/// </summary>
        [XmlIgnore]
        public bool IsMin
        {
            get { return !StringHlp.IsEmpty(MinForXml); }
        }

        private object ChangeTypeToValueType(object value)
        {
            // Min and Max throw when no type description has been attached.
            if (desc == null)
                throw new TypeDescriptionNullException();
            // Strings are parsed with the invariant culture, so a bound such as 0.5 reads the same
            // under any regional setting.
            if (value.GetType() == typeof(string))
                return Converting.FromInvariantString((string)value, desc.ValueType);
            return Converting.OldValue2Value(value, desc.ValueType);
        }
    }
}
