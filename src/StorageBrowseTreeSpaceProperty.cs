/*
 * Holds a snapshot of one scheme property for browsing. Synchronize copies the name, display name,
 * value, OPC id and value type under a lock, and each accessor takes the same lock, so a read
 * never sees a half-updated snapshot. The item id joins the parent item's full name with the
 * property name.
 */
using System;
using ALVAVIOSystem.Library;
using DarkGray.OpcServer;
using AlvaVio.OPC;
using AlvaVio.MasterOpc.Common;
using TorteBex.Library;

namespace MasterOpc.Configurator
{
    public class StorageBrowseTreeSpaceProperty : IBrowseItemProperty
    {
        /// <summary>
        /// The owning browse item, whose full name prefixes ItemID.
        /// </summary>
        public readonly StorageBrowseTreeSpaceItem Parent;

        private string name;
        #region для безопасной нитевой работы

        #region Объявление свойств

        private string _Description;
        private object _Value;
        private int _PropertyID;
        private Type _ValueType;

        #endregion
        
        public StorageBrowseTreeSpaceProperty(StorageBrowseTreeSpaceItem parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Синхронизация данных с актуальным состоянием свойства
        /// </summary>
        /// <param name="property"></param>
        public void Synchronize(Property property)
        {
            lock (Synchro)
            {
                name = property.Name;
                _Description = property.PropertyDescription.DisplayName;
                _Value = property.Value;
                
                // When the description has no OPC id, a fixed fallback id is stored.
                _PropertyID = property.PropertyDescription.OpcId ?? 16666;

                _ValueType = property.PropertyDescription.Type.ValueType;

                
            }
        }



        /// <summary>
        /// The lock object is the instance itself, so Synchronize and every accessor lock on this
        /// object.
        /// </summary>
        private object Synchro { get { return this; } }

        #endregion

        #region IBrowseItemProperty Members
        public string ItemID
        {
            get 
            {
                lock (Synchro)
                {
                    return StringSeparation.AddToEnd(Parent.FullName, name);
                }
            }
        }

        public string Description
        {
            get 
            {
                lock (Synchro)
                {
                    return _Description;
                }
            }
        }

        public object Value
        {
            get 
            {
                lock (Synchro)
                {
                    return _Value;
                }
            }
        }

        public int PropertyID
        {
            get 
            {
                lock (Synchro)
                {
                    return _PropertyID;
                }
            }
        }

        public Type ValueType
        {
            get 
            {
                lock (Synchro)
                {
                    return _ValueType;
                }
            }
        }
        #endregion
    }
}
