/*
 * Keeps a change counter that advances whenever the set of source objects, or the tick of any
 * source, differs from a snapshot taken at the last change. Reading ChangeTick runs the check
 * first, so the counter is brought up to date when someone reads it, while UpdateNow forces an
 * advance. On every advance the snapshot is rebuilt from Sources, and each target that exposes a
 * keeper is told to update. Targets then run their own cascade. Subclasses supply the two
 * collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TorteBex.Library;

namespace MasterOpc.Configurator
{
    /// <summary>
    /// Sample of change tracker who track changes in source collections targets, and updates their tick counter
    /// </summary>
    public abstract class ChangeTickKeeper2 : IChangeTickKeeper, IChangeTickKeeperViewer
    {
        /// <summary>
        /// Holds the marker passed to the last UpdateNow call; advances found by Check leave it
        /// unchanged.
        /// </summary>
        private string _Marker;

        /// <summary>
        /// Collection of updates target
        /// </summary>
        public abstract ICollection Targets { get;}
        /// <summary>
        /// Collection of update sources
        /// </summary>
        public abstract ICollection Sources { get;}

        /// <summary>
        /// Starts at 1, so a reader that holds a default of 0 sees a difference on its first read.
        /// </summary>
        private int _ChangeTick = 1;
        public long ChangeTick
        {
            set
            {
                // Assigning stores the value directly, without running Check, rebuilding the
                // snapshot or notifying targets.
                _ChangeTick = (int)value;
            }
            get
            {
                // Runs the unforced check first, so the returned tick reflects source changes up
                // to this read; ChangeTick_Raw skips this step.
                Check(false);
                return _ChangeTick;
            }
        }

        /// <summary>
        /// Snapshot entry recording which object stood at a position in Sources and what tick it
        /// reported at the last change.
        /// </summary>
        private struct SourceInfo
        {
            /// <summary>
            /// A weak reference does not keep the source alive; once the source is collected,
            /// Target becomes null and the identity test in Check reports a change.
            /// </summary>
            public WeakReference Reference;
            public long ChangeTick;

            public SourceInfo(object source, long changeTick)
            {
                Reference = new WeakReference(source);
                ChangeTick = changeTick;
            }            
        }

        /// <summary>
        /// Starts empty, so the first check against a non-empty Sources sees a length mismatch;
        /// with an empty Sources nothing changes.
        /// </summary>
        private SourceInfo[] sources = Array<SourceInfo>.Empty;

        private void UpdateNow_Raw()
        {
            _ChangeTick++;
        }

        /// <summary>
        /// Forces one advance, a snapshot rebuild and target notification, whatever the state of
        /// the sources.
        /// </summary>
        public void UpdateNow(string marker)
        {
            _Marker = marker;
            Check(true);
        }

        /// <summary>
        /// Chack source changes over persistTick.
        /// If so, it updates current change tick itself, and updade targets
        /// This is a bad implementation, it brockes tracking changes if element in one of the
        /// collections was changed more than 1 effective change
        /// </summary>
        public void Check()
        {
            Check(false);
        }

        private void Check(bool isManualUpdate)
        {
            bool wasChanged = isManualUpdate;

            ICollection cSources = Sources;
            if (!wasChanged)
            {
                // A count mismatch catches additions and removals without walking the collection.
                if (sources.Length != cSources.Count)
                {
                    wasChanged = true;
                }
                else
                {
                    // Compares position by position in enumeration order, so a reorder also counts
                    // as a change. For a snapshot [A tick 3, B tick 5] and current [A, B] where B
                    // now reports 6, the test fails at i = 1 and the loop stops.
                    int i = 0;
                    foreach (object source in cSources)
                    {
                        if (!Object.ReferenceEquals(sources[i].Reference.Target, source)
                            || sources[i].ChangeTick != GetChangeTick(source))
                        {
                            wasChanged = true;
                            break;
                        }

                        i++;
                    }
                }
            }


            if (wasChanged)
            {
                // The tick advances by exactly one per detected change, however many sources
                // differ.
                UpdateNow_Raw();

                // The snapshot is taken after the advance, so the next check compares against the
                // sources as they are now.
                SourceInfo[] newInfo = new SourceInfo[cSources.Count];
                int j = 0;
                foreach (object obj in cSources)
                {
                    newInfo[j] = new SourceInfo(obj, GetChangeTick(obj));
                    j++;
                }
                sources = newInfo;

                // Each target with a keeper gets a forced update, which advances its own tick and
                // notifies its own targets in turn.
                foreach (object target in Targets)
                {
                    IChangeTickKeeper ctk = GetChangeTickKeeper(target);
                    if (ctk != null)
                        ctk.UpdateNow("ChangeTickKeeper2.UpdateTarget");
                }
            }
        }

        /// <summary>
        /// An IChangeTickable's TickKeeper takes precedence over the object itself being a keeper;
        /// the method returns null if it is neither.
        /// </summary>
        private static IChangeTickKeeper GetChangeTickKeeper(object _source)
        {
            IChangeTickKeeper changeTickKeeper = _source as IChangeTickKeeper;
            if (_source is IChangeTickable)
            {
                changeTickKeeper = ((IChangeTickable)_source).TickKeeper;
            }
            return changeTickKeeper;
        }

        /// <summary>
        /// Objects without a keeper report 0, so for them only a change of identity or position is
        /// detected.
        /// </summary>
        private static long GetChangeTick(object _source)
        {
            IChangeTickKeeper tkKeeper = GetChangeTickKeeper(_source);
            if (tkKeeper != null)
                return tkKeeper.ChangeTick;
            return 0;
        }

        public long ChangeTick_Raw
        {
            get { 
                return _ChangeTick; 
            }
        }

        public string LastUpdateMarker
        {
            get { return _Marker; }
        }
    }
}
