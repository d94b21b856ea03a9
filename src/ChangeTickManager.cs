/*
 * Holds registered change-tick keepers only through weak references, so they can still be
 * collected. Check first prunes references whose targets are gone. It then hands the list and a
 * per-item callback to the shared RingAlgorithm with a 50 ms time span.
 */
using System.Collections.Generic;
using TorteBex.Library;

namespace MasterOpc.Configurator
{
    public class ChangeTickManager
	{
		static List<System.WeakReference> ticks = new List<System.WeakReference>();
		static object Synchro = new object();
        readonly static RingAlgorithm ringAlgorithm = new RingAlgorithm();
		
		static public void Register(IChangeTickKeeper tick)
		{
			ticks.Add( new System.WeakReference(tick) );
		}
		static public void Check()
		{
            ticks.RemoveAll(delegate(System.WeakReference refer) { return !(refer.Target is IChangeTickKeeper); });
			ringAlgorithm.Execute(ticks, delegate (System.WeakReference refer)
			{
				// Target is read once into a local because the object may be collected between the
				// prune and this call.
				IChangeTickKeeper tick = refer.Target as IChangeTickKeeper;
				if(tick!=null)
				{
					tick.Check();
				}
			}, System.TimeSpan.FromMilliseconds(50));
		}
	}
}
