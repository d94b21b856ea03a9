/*
 * Builds a browsable name tree from a scheme element tree and resolves full names against it.
 * Synchronize walks the scheme breadth-first and wraps each element in an item whose parent is its
 * scheme parent's item. It records each item's children in an index keyed by parent item and name.
 * Where the mirror getter returns persisted elements for a name, those replace that node's own
 * scheme children. The finished index and root are stored together under a lock. Lookups read both
 * under the same lock and then follow the name segments from the root through the index.
 */
using DarkGray.OpcServer;
using ALVAVIOSystem.Library;
using AlvaVio.OPC;
using TorteBex.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace MasterOpc.Configurator
{
    public class StorageBrowseTreeSpace : IBrowseTreeSpace
    {
        #region Private
        /// <summary>
        /// Queue entry pairing a scheme element with the item built for it and its parent's item,
        /// which is null for the root.
        /// </summary>
        private class SynchronizeItemInfo
        {
            public readonly ISchemeElement SchemeElement;
            public readonly StorageBrowseTreeSpaceItem StorageElement;
            public readonly StorageBrowseTreeSpaceItem StorageParent;

            public SynchronizeItemInfo(ISchemeElement schemeElement, StorageBrowseTreeSpaceItem storageElement, StorageBrowseTreeSpaceItem storageParent)
            {
                this.SchemeElement = schemeElement;
                this.StorageElement = storageElement;
                this.StorageParent = storageParent;
            }
        }

        /// <summary>
        /// Guards replacement of elementIndex and root_elements as a pair.
        /// </summary>
        private object Synchro = new object();
        #endregion

        #region Items
        private class SchemeElementChilds
        {
            public readonly StorageBrowseTreeSpaceItem Element;
            public readonly StorageBrowseTreeSpaceItem[] Childs;

            public SchemeElementChilds(StorageBrowseTreeSpaceItem element, StorageBrowseTreeSpaceItem[] childs)
            {
                Element = element;
                Childs = childs;
            }
        }

        /// <summary>
        /// Its Element is null and its single child is the root item.
        /// </summary>
        private SchemeElementChilds root_elements;

        /// <summary>
        /// The key is the parent item and the child name, with a null parent for the root; two
        /// children with the same name under one parent share a key, and the one dequeued later
        /// overwrites the entry.
        /// </summary>
        private Dictionary<KeyValuePair<StorageBrowseTreeSpaceItem, string>, SchemeElementChilds> elementIndex
            = new Dictionary<KeyValuePair<StorageBrowseTreeSpaceItem, string>, SchemeElementChilds>();

        public void Synchronize(ISchemeElement root, Getter<FixedPersistElement[], string> mirrorGetter)
        {
            lock (Synchro)
            {
                Dictionary<KeyValuePair<StorageBrowseTreeSpaceItem, string>, SchemeElementChilds> new_elementIndex =
                    new Dictionary<KeyValuePair<StorageBrowseTreeSpaceItem, string>, SchemeElementChilds>();

                // The root item has a null parent, so its full name is "".
                SchemeElementChilds new_root_elements = new SchemeElementChilds(null, new StorageBrowseTreeSpaceItem[] { new StorageBrowseTreeSpaceItem(null, root) });

                Queue<SynchronizeItemInfo> queue = new Queue<SynchronizeItemInfo>();
                queue.Enqueue(new SynchronizeItemInfo(root, new_root_elements.Childs[0], null));
                while (queue.Count > 0)
                {
                    SynchronizeItemInfo info = queue.Dequeue();
                    ISchemeElement schemeElement = info.SchemeElement;
                    ICollection schemeElementCollection = schemeElement.TreeElement.ChildElements;

                    // The getter receives the item's short name, not its full name.
                    FixedPersistElement[] mirrired = mirrorGetter.Invoke(info.StorageElement.Name);
                    if (mirrired != null)
                    {
                        ITypesStorage context = null;
                        // The types context is passed only when the element has a description;
                        // otherwise null is passed.
                        if (schemeElement.Data.Description != null)
                            context = schemeElement.Data.Description.DescriptionsStorage.Context;
                        schemeElementCollection = new FixedSchemeElementCollection(schemeElement, mirrired, context);
                    }

                    // The array is sized from Count before enumeration, so each child item gets
                    // one slot.
                    StorageBrowseTreeSpaceItem[] childs = new StorageBrowseTreeSpaceItem[schemeElementCollection.Count];
                    int i = 0;
                    foreach (ISchemeElement child in schemeElementCollection)
                    {
                        StorageBrowseTreeSpaceItem item = new StorageBrowseTreeSpaceItem(info.StorageElement, child);
                        childs[i++] = item;
                        queue.Enqueue(new SynchronizeItemInfo(child, item, info.StorageElement));
                    }
                    
                    // Registered under the parent item and this item's name, which is exactly the
                    // key FindElement builds for each segment.
                    new_elementIndex[new KeyValuePair<StorageBrowseTreeSpaceItem,string>(info.StorageParent, info.StorageElement.Name)]
                        = new SchemeElementChilds(info.StorageElement, childs);
                }

                // Both fields are replaced inside the lock, so a reader that takes them under the
                // lock gets the index and root of the same pass.
                elementIndex = new_elementIndex;
                root_elements = new_root_elements;
            }            
        }

        /// <summary>
        /// Recurses to the top first and stops at the item without a parent, so the root's own name
        /// is left out of the path and names are appended from the top down.
        /// </summary>
        private static void BuildFullNameRecursivno(StringBuilder strBuilder, StorageBrowseTreeSpaceItem element)
        {
            if (element.Parent == null)
                return;
            BuildFullNameRecursivno(strBuilder, element.Parent);
            StringSeparation.AddToEnd(strBuilder, element.Name);
        }

        /// <summary>
        /// For root R with child A and grandchild B, the result is A and B joined by
        /// StringSeparation.AddToEnd; for R itself it is "".
        /// </summary>
        public static string GetFullName(StorageBrowseTreeSpaceItem element)
        {
            if (element.Parent == null)
                return "";

            StringBuilder strBuf = new StringBuilder(40);
            BuildFullNameRecursivno(strBuf, element);
            return strBuf.ToString();
        }

        /// <summary>
        /// Returns the default value, null for class types, when the key is absent.
        /// </summary>
        private static TValue Find<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key)
        {
            TValue value;
            if (dict.TryGetValue(key, out value))
                return value;
            return default(TValue);
        }

        /// <summary>
        /// Needs a prior Synchronize, since root_elements is set only there.
        /// </summary>
        public string GetNameRootElement()
        {
            return root_elements.Childs[0].Name;
        }

        private SchemeElementChilds FindElement(string fullName)
        {
            // Both fields are read once under the lock, so a lookup walks one tree even while
            // Synchronize swaps them.
            Dictionary<KeyValuePair<StorageBrowseTreeSpaceItem, string>, SchemeElementChilds> elementIndex;
            SchemeElementChilds root_elements;
            lock (Synchro)
            {
                elementIndex = this.elementIndex;
                root_elements = this.root_elements;
            }
            // A null name resolves to the wrapper above the root, whose Element is null.
            if (fullName == null)
                return root_elements;
            string[] names = StringSeparation.Split(fullName);

            // Lookup starts at the root item's own entry. Empty segments are skipped, so an empty
            // name resolves to the root. "A" looks up the key (root item, "A").
            SchemeElementChilds element = Find(elementIndex, new KeyValuePair<StorageBrowseTreeSpaceItem, string>(null, root_elements.Childs[0].Name));
            foreach (string name in names)
            {
                if (name != "")
                    element = Find(elementIndex, new KeyValuePair<StorageBrowseTreeSpaceItem, string>(element.Element, name));
                // An unknown segment throws InvalidItemIdException rather than returning null.
                if (element == null)
                    throw new InvalidItemIdException(fullName);
            }
            return element;
        }
        #endregion


        #region IBrowseTreeSpace Members

        public IBrowseTreeSpaceItem BrowseItem(string fullName)
        {
            SchemeElementChilds element = FindElement(fullName);
            if (element == null)
                return null;
            // For a null name this is the root wrapper's Element, which is null.
            return element.Element;
        }

        public IBrowseTreeSpaceItem[] BrowseChilds(string fullName)
        {
            SchemeElementChilds element;
            if (fullName == null)
                element = root_elements;
            else
                element = FindElement(fullName);
            // A name with no entry, or an entry without children, gives an empty array.
            if (element == null || element.Childs == null)
                return new IBrowseTreeSpaceItem[0];
            return element.Childs;
        }

        #endregion
    }
}
