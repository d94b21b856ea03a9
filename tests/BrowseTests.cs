/*
 * Builds a StorageBrowseTreeSpace from the sample tree and checks what the OPC browse interface
 * sees in it. Items are looked up by their dotted full name, and the checks cover groups, items,
 * their properties with ids and values, and the fixed subtrees that the synchronize delegate
 * supplies for an element name. The second test checks how the standard DA/HDA flags of an element
 * come from its children unless a description sets one of them.
 */
using AlvaVio.OPC;
using DarkGray.OpcServer;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class BrowseTests
	{
		/// <summary>
		/// Builds a fixed element with one int property "Level", whose default text "3" and OPC id
		/// 6000 show up as the browsed value 3 below.
		/// </summary>
		static FixedPersistElement Mirror(string name, params FixedPersistElement[] elements)
		{
			FixedPersistElement mirror = new FixedPersistElement();
			mirror.DisplayName = name;
			mirror.Elements_ForXml = elements;
			PersistPropertyDescription level = new PersistPropertyDescription();
			level.Name = "Level";
			level.DefaultValue = "3";
			level.OpcId = "6000";
			level.Type = TypeDescription.GetSimpleTypeDescription("int");
			mirror.PersistProperties = new PersistPropertyDescription[] { level };
			return mirror;
		}

		[Fact]
		public void BrowseSpaceMirrorsTheTreeWithItemsPropertiesAndFixedSubtrees()
		{
			Sample sample = new Sample();
			StorageBrowseTreeSpace space = new StorageBrowseTreeSpace();
			FixedPersistElement[] channels = new FixedPersistElement[] { Mirror("Канал", Mirror("Уровень")) };
			// The delegate gives the fixed subtree only for an element named "Шлюз" and null for
			// every other name, so only the gateway gets extra children.
			space.Synchronize(sample.Root, delegate(string name) { return name == "Шлюз" ? channels : null; });

			// A null name gives the root element "Пример" itself. The empty full name gives the
			// root's children, here only the port.
			Assert.Equal("Пример", Assert.Single(space.BrowseChilds(null)).Name);
			Assert.Equal("COM-порт", Assert.Single(space.BrowseChilds("")).Name);
			IBrowseTreeSpaceItem meter = space.BrowseItem("COM-порт.Счётчик");
			Assert.True(meter.IsDaGroup && !meter.IsDaItem);
			// The meter is a group, because it has children, and it has one property, whose value
			// 5 is the Address read from the sample configuration.
			Assert.Equal(5, Assert.Single(meter.Properties).Value);

			IBrowseTreeSpaceItem register = space.BrowseItem("COM-порт.Счётчик.Регистр");
			Assert.True(register.IsDaItem && register.IsHdaItem && !register.IsDaGroup);
			Assert.Equal(3, register.Properties.Length);
			IBrowseItemProperty index = register.Properties[2];
			// A property's item id is the element's full name with the property name joined by the
			// separator, here ".Index". It carries OPC id 5001 and the value 2, and its
			// description is the display name "Номер".
			Assert.Equal("COM-порт.Счётчик.Регистр.Index", index.ItemID);
			Assert.Equal(5001, index.PropertyID);
			Assert.Equal(2, index.Value);
			Assert.Equal(typeof(int), index.ValueType);
			Assert.Equal("Номер", index.Description);
			Assert.Equal(typeof(int), register.StandardProperties.ValueType);
			Assert.Equal(new string[] { "Выкл", "Вкл" }, space.BrowseItem("COM-порт.Счётчик.Флаг").StandardProperties.EuInfo);
			// The flag's second property, with OPC id 8, gives the same two state names that its
			// standard EuInfo holds.
			IBrowseItemProperty euInfo = space.BrowseItem("COM-порт.Счётчик.Флаг").Properties[1];
			Assert.Equal(8, euInfo.PropertyID);
			Assert.Equal(new string[] { "Выкл", "Вкл" }, euInfo.Value);

			// The mirrored channel is placed under the gateway's path. Its only property is the
			// Level default, parsed by its int type to 3, and its own mirrored child is an item.
			IBrowseTreeSpaceItem channel = Assert.Single(space.BrowseChilds("COM-порт.Шлюз"));
			Assert.Equal("COM-порт.Шлюз.Канал", channel.FullName);
			Assert.True(channel.IsDaGroup);
			Assert.Equal(3, Assert.Single(channel.Properties).Value);
			Assert.True(Assert.Single(space.BrowseChilds("COM-порт.Шлюз.Канал")).IsDaItem);
			// An unknown full name throws instead of giving an empty list.
			Assert.Throws<InvalidItemIdException>(delegate { space.BrowseChilds("COM-порт.Нет"); });
		}

		[Fact]
		public void StandardFlagsFollowTheChildrenUnlessOneIsSet()
		{
			Sample sample = new Sample();
			SchemeElement register = sample["COM-порт.Счётчик.Регистр"];
			Assert.True(register.IsOldStyleGroupOrItem);
			Assert.True(register.IsMonoliteRuntime);
			Assert.True(register.IsPermanentStarted);
			Assert.False(register.IsStartable);
			Assert.False(sample.Root.IsDaItem);
			Assert.True(sample.Root.IsDaGroup);

			// The register's standard copy is readable with a 50 ms minimum scan rate, while the
			// meter group reports double as its value type.
			StandartItemProperties item = new StandartItemProperties(register);
			Assert.True(item.IsReadable);
			Assert.Equal(System.TimeSpan.FromMilliseconds(50), item.MinScanRate);
			Assert.Equal(typeof(double), new StandartItemProperties(sample["COM-порт.Счётчик"]).ValueType);

			// A description that sets only IsHdaItem makes that one flag true and the three others
			// false. The children play no part in this case.
			PersistPropertyDescription flag = new PersistPropertyDescription();
			flag.StandartKind = "IsHdaItem";
			flag.DefaultValue = "true";
			FixedPersistElement mirror = new FixedPersistElement();
			mirror.PersistProperties = new PersistPropertyDescription[] { flag };
			FixedSchemeElement element = new FixedSchemeElement(null, mirror, null);
			Assert.True(element.IsHdaItem);
			Assert.False(element.IsDaItem || element.IsDaGroup || element.IsHdaGroup);
			Assert.True(element.IsMonoliteRuntime);
			// Cloning a fixed element gives null.
			Assert.Null(element.Clone(null));
		}
	}
}
