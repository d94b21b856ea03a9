/*
 * Defines the XML form of one property's description. The name, display texts, default value,
 * flags, standard kind, type reference, runtime flag and OPC id are attributes, and the type is an
 * optional nested element. Every string setter passes its value through StringHlp2.Intern.
 * Flag-like members such as isReadOnly, isVisible and isRuntime stay raw strings here and are not
 * parsed. The Type getter passes the stored description through TypeDescription.TryIntern and
 * keeps the result.
 */
using System;

using TorteBex.Library;

namespace MasterOpc.Configurator
{
	/// <summary>
	/// Описание формы хранения значения параметра.
	/// </summary>
    public class PersistPropertyDescription
    {
        /// <summary>
        /// A single shared instance: any setter called on it changes the value seen by every user
        /// of Empty.
        /// </summary>
        public static readonly PersistPropertyDescription Empty = new PersistPropertyDescription();

        public PersistPropertyDescription()
        {
        }

        private string _Name;
        /// <summary>
        /// DisplayName, DisplayCategory, Description and TypeRef start as empty strings, while the
        /// other string fields start null. An attribute missing from the XML is never set by the
        /// serializer, so it reads as "" for the first group and null for the second.
        /// </summary>
        private string _DisplayName = String.Empty;
        private string _DisplayCategory = String.Empty;
        private string _Description = String.Empty;
        private string _DefaultValue;
        /// <summary>
        /// Because the flags are kept as strings, an absent attribute (null), an empty one and any
        /// spelling of true or false all stay distinct here.
        /// </summary>
        private string _IsReadOnly;
        private string _IsVisible;
        private string _StandartKind;
        private string _TypeRef = String.Empty;
        private string _IsRuntime;
        private TypeDescription _Type;

        private string _OpcId;

        [System.Xml.Serialization.XmlAttribute("name")]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = StringHlp2.Intern(value);
            }
        }

        [System.Xml.Serialization.XmlAttribute("displayName")]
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

        [System.Xml.Serialization.XmlAttribute("displayCategory")]
        public string DisplayCategory
        {
            get
            {
                return _DisplayCategory;
            }
            set
            {
                _DisplayCategory = StringHlp2.Intern(value);
            }
        }

        [System.Xml.Serialization.XmlAttribute("description")]
        public string Description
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

        [System.Xml.Serialization.XmlAttribute("defaultValue")]
        public string DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                _DefaultValue = StringHlp2.Intern(value);
            }
        }

        [System.Xml.Serialization.XmlAttribute("isReadOnly")]
        public string IsReadOnly
        {
            get
            {
                return _IsReadOnly;
            }
            set
            {
                _IsReadOnly = StringHlp2.Intern(value);
            }
        }

        [System.Xml.Serialization.XmlAttribute("isVisible")]
        public string IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                _IsVisible = StringHlp2.Intern(value);
            }
        }

        [System.Xml.Serialization.XmlAttribute("standartKind")]
        public string StandartKind
        {
            get
            {
                return _StandartKind;
            }
            set
            {
                _StandartKind = StringHlp2.Intern(value);
            }
        }

        
        /// <summary>
        /// The attribute name is all lowercase, unlike the camel-case names of the other
        /// attributes. XML names are case-sensitive, so files must use exactly this spelling for
        /// TypeRef to be read.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("typeref")]
        public string TypeRef
        {
            get
            {
                return _TypeRef;
            }
            set
            {
                _TypeRef = StringHlp2.Intern(value);
            }
        }

        [System.Xml.Serialization.XmlAttribute("isRuntime")]
        public string IsRuntime
        {
            get
            {
                return _IsRuntime;
            }
            set
            {
                _IsRuntime = StringHlp2.Intern(value);
            }
        }

        /// <summary>
        /// Serialized as a child element named Type rather than as an attribute, because
        /// TypeDescription is an object and not a string.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Type")]
        public TypeDescription Type
        {
            get
            {
                // The assignment inside the return stores TryIntern's result in _Type on every
                // read, so the field holds whatever instance TryIntern last returned.
                return _Type = TypeDescription.TryIntern(_Type);
            }
            set
            {
                _Type = value;
            }
        }
        
        /// <summary>
        /// Like the other attributes, OpcId is null when it is absent from the XML.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("opcId")]
        public string OpcId
        {
            get
            {
                return _OpcId;
            }
            set
            {
                _OpcId = StringHlp2.Intern(value);
            }
        }
	}
}
