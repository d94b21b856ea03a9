/*
 * Describes a property value type read from XML. It covers name, description, kind, value type,
 * format and exactness, plus optional intervals, a constant and enum members. A description whose
 * only non-default field is its value type counts as simple. TryIntern swaps such a description
 * for one shared instance per value type, taken from a static cache, so equal simple descriptions
 * become one object. Derived views link back to this object: Intervals puts a constant ahead of
 * the XML intervals as a one-point interval, and reading EnumMembers sets each member's owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TorteBex.Library;
using System.Xml.Serialization;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
    public class TypeDescription
    {
        /// <summary>
        /// A static cache keyed by the value-type string and filled only by
        /// GetSimpleTypeDescription.
        /// </summary>
        private static readonly Dictionary<string, TypeDescription> simpleTypeDescriptions = new Dictionary<string,TypeDescription>();
        /// <summary>
        /// Default is an ordinary instance with all default values; it is not put into the simple
        /// cache.
        /// </summary>
        public static readonly TypeDescription Default = new TypeDescription();

        // Добавлен специально что б яляться кэшем для simple-типов
        private bool interned = false;
        
        #region Описание типа единичное
        /// <summary>
        /// These defaults are exactly what IsSimple compares against, so changing one changes which
        /// descriptions get interned.
        /// </summary>
        private string _Name = "undefined";
        private string _Description = string.Empty;
        [XmlAttribute("isExact")]
        public bool IsExact_ForXml = true;
        private string _Kind = "Simple";
        
        private string _ValueTypeForXml = "string";
        private string _Format = "{0}";
        #endregion
        #region Описание типа коллекционное
        [XmlElement("Interval")]
        public Interval[] Intervals_ForXml;
        private Interval[] _intervals;
        [XmlElement("Constant")]
        public ConstantDescription Constant_ForXml;

        private EnumMember[] _enumMembers;
        #endregion

        #region Описание типа единичное get/set
        public string Name
        {
            get
            {
                return _Name;
            }
        }

        [XmlAttribute("name")]
        public string Name_ForXml
        {
            get
            {
                return _Name;
            }
            set
            {
                // Like the other attribute setters, this interns the incoming string through
                // StringHlp2, including strings set by the serializer.
                _Name = StringHlp2.Intern(value);
            }
        }
        public string Description
        {
            get
            {
                return _Description;
            }
        }
        [XmlAttribute("description")]
        public string Description_ForXml
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = StringHlp2.Intern(value);
            }
        }
        public bool IsExact
        {
            get
            {
                return IsExact_ForXml;
            }
        }
        public string Kind
        {
            get
            {
                return _Kind;
            }
        }
        [XmlAttribute("kind")]
        public string Kind_ForXml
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
        [XmlAttribute("valueType")]
        public string ValueTypeForXml
        {
            get
            {
                return _ValueTypeForXml;
            }
            set
            {
                _ValueTypeForXml = StringHlp2.Intern(value);
            }
        }
        public string Format
        {
            get
            {
                return _Format;
            }
        }
        [XmlAttribute("format")]
        public string Format_ForXml
        {
            get
            {
                return _Format;
            }
            set
            {
                _Format = StringHlp2.Intern(value);
            }
        }
        #endregion
        #region Описание типа коллекционное get/set
        [XmlIgnore]
        public Interval[] Intervals
        {
            get
            {
                if (_intervals == null)
                {
                    ArrayList list = new ArrayList();
                    // A constant, when present, becomes an interval whose min and max are both its
                    // value. For example, Constant "5" with an XML interval from 0 to 10 gives the
                    // list [5..5], then [0..10].
                    if (Constant != null)
                    {
                        Interval interval = new Interval();
                        interval.MinForXml = Constant.Value;
                        interval.MaxForXml = Constant.Value;
                        list.Add(interval);
                    }
                    if (Intervals_ForXml != null)
                    {
                        list.AddRange(Intervals_ForXml);
                    }
                    foreach(Interval interval in list)
                    {
                        // Each interval gets a back-reference to this description before the array
                        // is cached. The array is built once, so later changes to Intervals_ForXml
                        // or Constant_ForXml are not reflected.
                        interval.desc = this;
                    }
                    _intervals = (Interval[])list.ToArray(typeof(Interval));
                }
                return _intervals;
            }
        }

        public ConstantDescription Constant
        {
            get
            {
                return Constant_ForXml;
            }
        }

        public EnumMember[] EnumMembers
        {
            get
            {
                return EnumMembers_ForXml;
            }
        }
        [XmlElement("EnumMember")]
        public EnumMember[] EnumMembers_ForXml
        {
            get
            {
                // The owner is reassigned on every read, so members set by the serializer are
                // linked the first time the property is read. The result is null when there are no
                // EnumMember elements.
                if (_enumMembers != null)
                {
                    foreach(EnumMember member in _enumMembers)
                    {
                        member.typeDescription = this;
                    }
                }
                return _enumMembers;
            }
            set
            {
                _enumMembers = value;
            }
        }
        #endregion

        public TypeDescription()
		{
		}

        [XmlIgnore]
        public Type ValueType
        {
            get
            {
                // The string is converted through TypeHlp.StringToType on every read; the result
                // is not cached.
                return TypeHlp.StringToType(ValueTypeForXml);
            }
        }
        public class ConstantDescription
        {
            public string Value;

            public ConstantDescription()
            {
            }
        }

        public static TypeDescription GetSimpleTypeDescription(string valueType)
        {

            TypeDescription typeDesc;
            // The first request for a value type creates a description, marks it interned and
            // stores it. Later requests with the same string return that object, so two calls with
            // "int" give one instance.
            if (!simpleTypeDescriptions.TryGetValue(valueType, out typeDesc))
            {
                typeDesc = new TypeDescription();
                // The interned flag stops TryIntern from looking this object up again in the
                // cache.
                typeDesc.interned = true;
                typeDesc.ValueTypeForXml = valueType;
                simpleTypeDescriptions.Add(valueType, typeDesc);
            }
            return typeDesc;
        }
        public static TypeDescription TryIntern(TypeDescription typeDesc)
        {
            // Null, already interned and non-simple descriptions are returned unchanged. A simple
            // description is replaced by the cached instance for its value type, and the passed
            // object is not kept.
            if (typeDesc != null && !typeDesc.interned && typeDesc.IsSimple())
            {
                return GetSimpleTypeDescription(typeDesc.ValueTypeForXml);
            }
            return typeDesc;
        }

        bool IsSimple()
        {
            // Simple means every field except the value type still holds its default. _enumMembers
            // is read directly so the owner-setting side effect of the EnumMembers getter is not
            // triggered.
            return Name == "undefined" 
                && IsExact_ForXml
                && Description == string.Empty 
                && Kind == "Simple" 
                && Format == "{0}" 
                && Intervals_ForXml == null 
                && Constant == null 
                && _enumMembers == null;
        }
    }
}
