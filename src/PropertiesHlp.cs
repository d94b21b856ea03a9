/*
 * Static helpers that move values between live Property objects and persisted name/value pairs,
 * and look up either kind. Every lookup scans in order and returns the first match, or null or -1
 * when there is none. Saving keeps only properties flagged IsPersist. Loading sets values by name
 * and skips "Description". ChangePersistIds walks a persisted tree and gives its id properties new
 * GUIDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlvaVio.MasterOpc.Common;

namespace MasterOpc.Configurator
{
    public class PropertiesHlp
    {
        public static void SetPersistValuesToProperties(IProperty[] properties, PersistProperty[] persistProperties, ISchemeElement element)
        {
            foreach (PersistProperty persist in persistProperties)
            {
                // Saved "Description" entries are never written back into live properties.
                if (persist.Name == "Description")
                    continue;
                // The IEnumerable overload is used here, so each entry of properties is cast to
                // Property; saved names with no matching property are ignored.
                Property property = FindProperty(properties, persist.Name);
                if (property != null)
                    property.SetValueFromString(persist.Value);
            }
        }

        public static PersistProperty MakePersistProperty(Property property)
        {
            return new PersistProperty(property.PropertyDescription.Name, property.ValueToSave);
        }

        /// <summary>
        /// Produces one Property per description, in description order; when no saved value has
        /// that name, null is passed to the Property constructor.
        /// </summary>
        public static Property[] CombineProperties(PropertyDescription[] descriptions, PersistProperty[] persistProperties)
        {
            ArrayList properties = new ArrayList();
            foreach (PropertyDescription description in descriptions)
            {
                PersistProperty persist = FindProperty(persistProperties, description.Name);
                
                properties.Add(new Property(description, persist));
            }
            return (Property[])properties.ToArray(typeof(Property));
        }

        public static string FindCategory(PersistProperty[] persistProperties)
        {
            PersistProperty persist = FindProperty(persistProperties, "MasterOpc.Category");
            if (persist != null)
                return persist.Value;
            return null;
        }

        public static string FindKind(PersistProperty[] persistProperties)
        {
            PersistProperty persist = FindProperty(persistProperties, "kind");
            if (persist != null)
                return persist.Value;
            return null;
        }

        /// <summary>
        /// Matches on the description's StandartKind, not on its Name.
        /// </summary>
        public static Property FindStandartProperty(string name, IProperty[] properties)
        {
            foreach (IProperty _p in properties)
            {
                Property p = (Property)_p;
                if (p.PropertyDescription.StandartKind == name)
                    return p;
            }
            return null;
        }

        public static string FindPropertyValue(PersistProperty[] persist, string name)
        {
            PersistProperty property = FindProperty(persist, name);
            if (property == null)
                return null;
            return property.Value;
        }

        /// <summary>
        /// Returns the position in enumeration order; a null collection gives -1.
        /// </summary>
        public static int FindPropertyIndex(IEnumerable properties, string name)
        {
            int i = 0;
            if (properties != null)
                foreach (Property p in properties)
                {
                    if (p.PropertyDescription.Name == name)
                        return i;
                    ++i;
                }
            return -1;
        }

        /// <summary>
        /// A null array gives null rather than throwing.
        /// </summary>
        public static PersistProperty FindProperty(PersistProperty[] persistProperties, string name)
        {
            if (persistProperties != null)
                foreach (PersistProperty p in persistProperties)
                    if (p.Name == name)
                        return p;
            return null;
        }

        public static Property FindProperty(System.Collections.IEnumerable properties, string name)
        {
            // Unlike the array overload, this has no null check on the collection.
            foreach (Property p in properties)
                if (p.PropertyDescription.Name == name)
                    return p;
            return null;
        }

        public static IRuntimeProperty[] SelectRuntimeProperties(Property[] properties)
        {
            ArrayList runtimeProperties = new ArrayList();
            foreach (Property p in properties)
            {
                if (p.PropertyDescription.IsRuntime)
                    runtimeProperties.Add(p);
            }
            // The result is typed IRuntimeProperty[], so every selected Property must be storable
            // as IRuntimeProperty, or ToArray throws.
            return (IRuntimeProperty[])runtimeProperties.ToArray(typeof(IRuntimeProperty));
        }

        public static PersistProperty[] MakePersistProperties(IProperty[] props)
        {
            ArrayList list = new ArrayList();
            if (props != null)
            {
                foreach (IProperty p2 in props)
                {
                    Property p = (Property)p2;
                    if (p.IsPersist)
                        list.Add(MakePersistProperty(p));
                }
            }
            return (PersistProperty[])list.ToArray(typeof(PersistProperty));
        }

        public static void ChangePersistIds(IPersistElement persistElement)
        {
            // Only the first property named "MasterOpc.Id" in each element gets a fresh GUID; the
            // recursion then does the same for every descendant.
            PersistProperty property = FindProperty(persistElement.PersistProperties, "MasterOpc.Id");
            if (property != null)
                property.Value = Guid.NewGuid().ToString();

            foreach (IPersistElement child in persistElement.ChildElements)
                ChangePersistIds(child);
        }
    }
}
