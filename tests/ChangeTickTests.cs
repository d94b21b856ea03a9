/*
 * Checks that renaming an element raises the change tick of the element and of each ancestor but
 * leaves a sibling branch alone, and that clearing a child list reaches the root. A second tick
 * keeper takes a source change into account only when ChangeTickManager.Check runs, and then
 * raises its targets. HashedWeakReference is also checked as a hashtable key.
 */
using System.Collections;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class ChangeTickTests
	{
		/// <summary>
		/// Makes the test's own lists the keeper's sources and targets, so the test decides what
		/// the keeper watches and updates.
		/// </summary>
		class Keeper : ChangeTickKeeper2
		{
			public ArrayList SourceList = new ArrayList();
			public ArrayList TargetList = new ArrayList();

			public override ICollection Sources
			{
				get { return SourceList; }
			}

			public override ICollection Targets
			{
				get { return TargetList; }
			}
		}

		[Fact]
		public void ChangeReachesEveryAncestorOnly()
		{
			Sample sample = new Sample();
			ISchemeElement[] elements = { sample.Root, sample["COM-порт"], sample["COM-порт.Счётчик"], sample["COM-порт.Шлюз"] };
			long[] ticks = new long[elements.Length];
			for (int i = 0; i < elements.Length; i++)
				ticks[i] = ((IChangeTickable)elements[i]).TickKeeper.ChangeTick;
			sample["COM-порт.Счётчик.Регистр"].NameInTree = "Ток";
			// Elements 0 to 2 are the root, the port and the meter, which are ancestors of the
			// renamed register. Element 3, the gateway, is in another branch and keeps its tick.
			for (int i = 0; i < 3; i++)
				Assert.True(((IChangeTickable)elements[i]).TickKeeper.ChangeTick > ticks[i]);
			Assert.Equal(ticks[3], ((IChangeTickable)elements[3]).TickKeeper.ChangeTick);

			long rootTick = ((IChangeTickable)sample.Root).TickKeeper.ChangeTick;
			sample["COM-порт.Счётчик"].ChildElements.Clear();
			Assert.True(((IChangeTickable)sample.Root).TickKeeper.ChangeTick > rootTick);
		}

		[Fact]
		public void SecondKeeperCountsASourceChangeAndUpdatesItsTargets()
		{
			Sample sample = new Sample();
			Keeper keeper = new Keeper();
			keeper.SourceList.Add(sample["COM-порт.Шлюз"]);
			ChangeTickKeeper target = new ChangeTickKeeper(delegate { return null; });
			keeper.TargetList.Add(target);
			long tick = keeper.ChangeTick;
			// Reading the tick twice with no change between the reads gives the same value.
			Assert.Equal(tick, keeper.ChangeTick);

			long targetTick = target.ChangeTick;
			sample["COM-порт.Шлюз"].NameInTree = "Мост";
			ChangeTickManager.Register(keeper);
			ChangeTickManager.Check();
			// One source change followed by one check raises the raw tick by exactly one, and
			// afterwards ChangeTick equals the raw value.
			Assert.Equal(tick + 1, keeper.ChangeTick_Raw);
			Assert.True(target.ChangeTick > targetTick);
			Assert.Equal(tick + 1, keeper.ChangeTick);
		}

		[Fact]
		public void HashedWeakReferenceIsAKeyForItsTarget()
		{
			object target = new object();
			Hashtable table = new Hashtable();
			// Two references to the same object find the same entry. A reference to another object
			// misses, so the table gives null.
			table[new HashedWeakReference(target)] = "найден";
			Assert.Equal("найден", table[new HashedWeakReference(target)]);
			Assert.Null(table[new HashedWeakReference(new object())]);
		}
	}
}
