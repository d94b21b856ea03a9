/*
 * Holds an element's persisted properties and child elements in a shape the XmlSerializer can
 * write, under the root name "Root" with "Property" and "Element" entries. Children are held as
 * interfaces. For XML they are exposed through ChildElementsForXml, which wraps each child in a
 * concrete PersistElement. The copy constructor takes over the source's arrays instead of copying
 * them.
 */
using System.Collections;
using System.Xml.Serialization;
using TorteBex.Library;
using AlvaVio.MasterOpc.Common;

namespace MasterOpc.Configurator
{
    [XmlRoot("Root") /*it is important for serialization*/]
    public class PersistElement : IPersistElement, IPersistPropertiesContainer
    {
        private PersistProperty[] _pproperties;
        private IPersistElement[] childElements;
        public static PersistElement Empty = new PersistElement();

        public PersistElement() {}
        public PersistElement(IPersistElement persist)
        {
            PersistProperties = persist.PersistProperties;
            ChildElements = persist.ChildElements;
        }

        [XmlElement("Property")]
        public PersistProperty[] PersistProperties
        {
            get
            {
                // A null array is replaced with an empty one, so readers of PersistProperties
                // never get null.
                if (_pproperties == null)
                    _pproperties = Array<PersistProperty>.Empty;
                return _pproperties;
            }
            set
            {
                _pproperties = value;
            }
        }

        [XmlElement("Element")]
        public PersistElement[] ChildElementsForXml
        {
            get
            {
                // Builds new wrappers on every read; a null child array gives an empty array.
                return ArrayFromInterfaces(childElements);
            }
            set
            {
                childElements = value;            
            }
        }

        [XmlIgnore]
        public IPersistElement[] ChildElements
        {
            get
            {
                // Unlike PersistProperties, this can return null when no children were set.
                return childElements;
            }
            set
            {
                childElements = value;
            }
        }

        /// <summary>
        /// Each wrapper refers to the same property and child arrays as the element it wraps;
        /// deeper children are wrapped only when the serializer reads their own
        /// ChildElementsForXml.
        /// </summary>
        private PersistElement[] ArrayFromInterfaces(IPersistElement[] persists)
        {
            ArrayList temp = new ArrayList();
            if (persists != null)
                foreach (IPersistElement persist in persists)
                    temp.Add(new PersistElement(persist));
            return (PersistElement[])temp.ToArray(typeof(PersistElement));
        }
    }

    public class RootPersist : PersistElement
    {
    }
}
