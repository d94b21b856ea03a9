/*
 * Keeps a change stamp drawn from a process-wide counter and passes each update up to parent
 * objects found through handler delegates. A keeper takes a fresh stamp when it is created and
 * registers itself with ChangeTickManager in its constructor. UpdateNow takes a new stamp, records
 * the marker, and calls UpdateNow on the keeper of each non-null parent, so a change at a leaf
 * also raises the stamps of its ancestors. Stamps are counts, not times: a larger value means a
 * later NextTick call in this process.
 */
namespace MasterOpc.Configurator
{
    #region USING

    #endregion

    /// <summary>
    /// Хранилище метки времени с возможностью проверки на устаревание.
    /// </summary>
    public class ChangeTickKeeper: IChangeTickKeeper
	{
		#region Support

		/// <summary>
		/// The parent is looked up each time the handler is called, so the current parent is found
		/// at every update rather than fixed when the keeper is built.
		/// </summary>
		public delegate IChangeTickable GetChangeTickParentHandler();

		GetChangeTickParentHandler[] getParents;

		//Используется для установки метки.
		private static long _tempTickCounter = 0;

		/// <summary>
		/// Следующая метка
		/// </summary>
		private static long NextTick()
		{
			// Pre-increment on a counter starting at zero, so the first stamp is 1, the next is 2,
			// and so on.
			return ++_tempTickCounter;
		}

		string marker = null;
		#endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public ChangeTickKeeper(GetChangeTickParentHandler getParent): 
			this(new GetChangeTickParentHandler[] { getParent })
        {
        }

        #region ChangeTick params
        /// <summary>
        /// The field initializer runs before the constructor body, so a new keeper already carries
        /// a stamp higher than that of every keeper created before it.
        /// </summary>
        long _tick = NextTick();
		public ChangeTickKeeper(params GetChangeTickParentHandler[] getParents)
        {
            this.getParents = getParents;
            // The single-handler constructor chains here, so every keeper is registered whichever
            // constructor builds it.
            ChangeTickManager.Register(this);
        }

        /// <summary>
        /// Gives the result of the first handler only, or null when the handler array is empty.
        /// </summary>
        IChangeTickable Parent
        {
            get
            {
                foreach (GetChangeTickParentHandler getHandler in getParents)
                {
                    return getHandler();
                }
                return null;
            }
        }

        public void UpdateNow(string marker)
		{
			_tick = NextTick();
			this.marker = marker;
			// Worked example: a leaf updated with stamp 10 gives its parent 11 and its grandparent
			// 12, so each ancestor ends above its child. Ancestors record the fixed propagation
			// marker rather than the caller's marker.
			foreach (GetChangeTickParentHandler getHandler in getParents)
			{
				IChangeTickable parent = getHandler();
				if (parent != null)
					parent.TickKeeper.UpdateNow("ChangeTickKeeper.UpdateParent");
			}
		}
		#endregion

		#region IChangeTicabled

		public long ChangeTick
		{
			get
			{
				return _tick;
			}
            // Writes the stamp directly, without drawing from the counter or notifying parents.
            set
            {
                _tick = value;
            }
        }

		/// <summary>
		/// Поддерживать работоспособность хранилища.
		/// </summary>
		public void Check()
		{
		}

        public long ChangeTick_Raw
        {
            get
            {
                return _tick;
            }
        }

        public System.Collections.ICollection Sources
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
                return marker;
            }
        }
        #endregion
    }
}
