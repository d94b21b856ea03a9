/*
 * Browse item that takes a snapshot of one scheme element: its name, DA and HDA flags, and the
 * properties that carry an OPC id. The snapshot is taken once in the constructor by Synchronize.
 * Synchronize and the name, flag and property getters lock on the instance itself. If the name
 * cannot be read, it falls back to "Name". A failure after that is traced, and the fields not yet
 * assigned keep their previous values.
 */
using System;
using System.Collections.Generic;
using DarkGray.OpcServer;
using MasterOpc.Configurator;
using TorteBex.Library;
using PrilaNo.Diagnostics;
using System.Collections;
using AlvaVio.OPC;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
    public class StorageBrowseTreeSpaceItem : IBrowseTreeSpaceItem
    {
        /// <summary>
        /// Синхронный обьект для доступа
        /// </summary>
        private object Synchro
        {
            get
            {
                // The lock object is the item itself.
                return this;
            }
        }

        /// <summary>
        /// Set once in the constructor; null for the root. FullName walks it upward.
        /// </summary>
        public readonly StorageBrowseTreeSpaceItem Parent;

        private string _Name;

        private bool _IsDaItem;
        private bool _IsHdaItem;

        private bool _IsDaGroup;
        private bool _IsHdaGroup;


        public string FullName
        {
            get
            {
                lock (Synchro)
                {
                    // The full name is rebuilt from the parent chain on every read.
                    return StorageBrowseTreeSpace.GetFullName(this);
                }
            }
        }

        public string Name
        {
            get
            {
                lock (Synchro)
                {
                    return _Name;
                }
            }
        }

        /// <summary>
        /// Starts empty, so the first Synchronize sees every scheme property as unmatched.
        /// </summary>
        private IBrowseItemProperty[] _Properties = Array<IBrowseItemProperty>.Empty;
        public IBrowseItemProperty[] Properties
        {
            get
            {
                lock (Synchro)
                {
                    return _Properties;
                }
            }
        }

        
        public bool IsDaItem
        {
            get
            {
                lock (Synchro)
                {
                    return _IsDaItem;
                }
            }
        }

        public bool IsHdaItem
        {
            get
            {
                lock (Synchro)
                {
                    return _IsHdaItem;
                }
            }
        }

        public bool IsDaGroup
        {
            get
            {
                lock (Synchro)
                {
                    return _IsDaGroup;
                }
            }
        }

        public bool IsHdaGroup
        {
            get
            {
                lock (Synchro)
                {
                    return _IsHdaGroup;
                }
            }
        }

        /// <summary>
        /// Assigned at the end of Synchronize; it stays null if an earlier step in that try block
        /// throws.
        /// </summary>
        private IStandartItemProperties _StandardProperties;
        public IStandartItemProperties StandardProperties
        {
            get { return _StandardProperties; }
        }

        public StorageBrowseTreeSpaceItem(StorageBrowseTreeSpaceItem parent, ISchemeElement element)
        {
            // Parent is assigned before Synchronize runs, so it is already set while the snapshot
            // is taken.
            this.Parent = parent;
            this.Synchronize(element);
        }

        private class BrowsePropertyComparer : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Orders existing browse properties by PropertyID.
            /// </summary>
            public int Compare(object x, object y)
            {
                IBrowseItemProperty browse = (IBrowseItemProperty)x;
                IBrowseItemProperty scheme = (IBrowseItemProperty)y;
                return browse.PropertyID.CompareTo(scheme.PropertyID);
            }

            #endregion
        }

        private class SchemePropertyComparer : IComparer
        {
            #region IComparer Members

            public int Compare(object x, object y)
            {
                Property browse = (Property)x;
                Property scheme = (Property)y;
                // Nullable.Compare orders a missing OpcId before any value.
                return Nullable.Compare(browse.PropertyDescription.OpcId, scheme.PropertyDescription.OpcId);
            }

            #endregion
        }

        private class BrowseAndSchemePropertyComparer : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Compares a browse property with a scheme property by matching PropertyID against
            /// OpcId.
            /// </summary>
            public int Compare(object x, object y)
            {
                IBrowseItemProperty browse = (IBrowseItemProperty)x;
                Property scheme = (Property)y;
                return browse.PropertyID.CompareTo(scheme.PropertyDescription.OpcId);
            }

            #endregion
        }

        private void Synchronize(ISchemeElement element)
        {
            lock (Synchro)
            {
                try
                {
                    this._Name = element.TreeElement.NameInTree;
                }
                catch (Exception ex)
                {
                    TraceHlp.WriteMethod();
                    TraceHlp.WriteException(ex);
                    // A fallback name keeps the item usable when the element's name cannot be
                    // read.
                    this._Name = "Name";
                }

                try
                {
                    this._IsHdaGroup = element.Data.IsHdaGroup;
                    this._IsHdaItem = element.Data.IsHdaItem;
                    this._IsDaGroup = element.Data.IsDaGroup;
                    this._IsDaItem = element.Data.IsDaItem;

                    // Entries returned in Boths are kept as they are; only entries in Rights get
                    // new property wrappers.
                    Synchronizer.SynchroResults synchro = Synchronizer.SynchronizeFast(_Properties, element.Data.Properties,
                        new BrowsePropertyComparer(),
                        new SchemePropertyComparer(),
                        new BrowseAndSchemePropertyComparer());
                    ArrayList props = new ArrayList((Array)synchro.Boths);
                    foreach (Property property in (Array)synchro.Rights)
                    {
                        // Properties without an OPC id are never exposed to browsing.
                        if (!property.PropertyDescription.OpcId.HasValue)
                            continue;

                        StorageBrowseTreeSpaceProperty item = new StorageBrowseTreeSpaceProperty(this);
                        item.Synchronize(property);
                        props.Add(item);
                    }

                    // Kept entries come first, followed by the new wrappers in the order of
                    // Rights.
                    _Properties = (IBrowseItemProperty[])props.ToArray(typeof(IBrowseItemProperty));
                    this._StandardProperties = new BrowseStandardItemProperties(element.SchemerItem.OpcProperties);
                }
                catch (Exception ex)
                {
                    // The exception is traced and swallowed, so the constructor still succeeds.
                    TraceHlp.WriteMethod();
                    TraceHlp.WriteException(ex);
                }
            }
        }
    }
}
