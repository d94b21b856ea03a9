/*
 * Holds the children of a FixedSchemeElement, filled from an array of persisted elements through
 * the Synchronize override. On its first call it matches existing items against the source by Id,
 * drops items that have no match and adds a new FixedSchemeElement for each persisted element that
 * has no match. Later calls change nothing. The collection acts as its own change keeper, with a
 * stamp taken from a high-performance timer when it is created.
 */
namespace MasterOpc.Configurator
{
    using System.Collections;

    using TorteBex.Library;
    using ALVAVIOSystem.Library;
    using ALVAVIOSystem.Library.Functors;
    using IInternalProperty = AlvaVio.MasterOpc.Common.IProperty; //имя Property слишком общее, чтобы его использовать
    
    #region Using
	

	#endregion

	/// <summary>
	/// Summary description for SchemeElementCollection.
	/// </summary>
	public class FixedSchemeElementCollection : SynchronizedCollection, IElementCollection, IChangeTickable, IChangeTickKeeper
	{
		private ISchemeElement parent;
        private FixedPersistElement[] source;
		private ITypesStorage context;


		private IElementCollectionServices _Services;
		private bool isSynchronized = false;

		public FixedSchemeElementCollection(ISchemeElement parent, FixedPersistElement[] elements, 
			ITypesStorage context)
		{
            this.parent = parent;
            source = elements;
			this.context = context;
		}

		#region implement
		public ISchemeElement this[int index]
		{
			get
			{
                return null;
			}
		}

		public int Add(ISchemeElement element)
		{
            return 0;
		}

		public void Move(int startIndex, int count, int offset)
		{
		}

		public void Remove(ISchemeElement element)
		{
        }

		public int IndexOf(ISchemeElement element)
		{
			return 0;
		}

		public void Clear()
		{
        }

		#endregion

		#region IElementCollection

		#region implemet

		public void Sort(SortMode sortMode)
		{
		}

        public IElementCollectionServices Services
        {
            get
            {
                if (_Services == null)
                {
                    _Services = new SchemeElementCollectionServices(this);
                }
                return _Services;
            }
        }
		#endregion

		#endregion

        #region synchronize

		public static bool IsEqualElements(object element, object source)
		{
            // Both sides resolve to the same FixedPersistElement.Id getter. A source without an id
            // therefore gets a GUID on first read, and both sides see that same value. Items of
            // any other type throw InvalidCastException.
            return ((FixedSchemeElement)element).Id == ((FixedPersistElement)source).Id;
		}

        protected override void Synchronize(ArrayList items)
        {
            if (!isSynchronized)
            {
                Synchronizer.SynchroResults syncRes = Synchronizer.Synchronize(items, 
                    source, new IsEqualFunctor(IsEqualElements));

                // As used here, Lefts are items with no matching source element and are removed.
                foreach (FixedSchemeElement rem in syncRes.Lefts)
                {
                    items.Remove(rem);
                }

                // Rights are source elements with no matching item; each gets a new child that
                // shares this collection's parent and context.
                foreach (FixedPersistElement add in syncRes.Rights)
                {
                    items.Add(new FixedSchemeElement(parent, add, context));
                }
            }
            // The flag is set outside the if, so after the first pass every later Synchronize call
            // skips matching entirely.
            isSynchronized = true;
        }
        #endregion

        #region IChangeTicabled Members

        /// <summary>
        /// The stamp is taken once at construction and changes only through the ChangeTick setter.
        /// </summary>
        private long _ChangeTick = Win32.HighPerformanceTimer.Now;

		public IChangeTickKeeper TickKeeper
		{
			get
			{
                return this;
			}

		}

        public long ChangeTick
		{
			get
			{
				return _ChangeTick;
			}
			set
			{
				_ChangeTick = value;
			}
		}

        public void UpdateNow(string marker)
		{
		}

		public void Check()
		{
        }

        public long ChangeTick_Raw
        {
            get
            {
                // Returns the same value as ChangeTick.
                return ChangeTick;
            }
        }

        public ICollection Sources
        {
            get
            {
                return null;
            }
        }

        public string LastUpdateMarker
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
}
