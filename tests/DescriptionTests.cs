/*
 * Checks how driver descriptions are read: the same XML with and without the schema namespace, the
 * sample description and configuration, the merge of a saved property description with a standard
 * one, and which elements may be inserted under which.
 */
using Configurator.Example;
using MasterOpc.Configurator;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class DescriptionTests
	{
		/// <summary>
		/// The {0} slot takes the optional namespace attribute, and single quotes become double
		/// quotes before the text is parsed. The empty category lists Port as a child category, and
		/// ComPort belongs to Port, so the root can hold a ComPort.
		/// </summary>
		const string Driver =
			"<Config{0}><Category name=''><ChildCategory name='Port'/></Category>" +
			"<Category name='Port'/>" +
			"<Type name='Speed' valueType='int'/>" +
			"<Element kind='ComPort' category='Port'><Property name='Baud' typeref='Speed'/>" +
			"<Method name='Reset'/></Element></Config>";

		[Theory]
		[InlineData("")]
		[InlineData(" xmlns='http://masteropc.example/MasterOpc/Schemas/DriverDescription'")]
		public void LoadConfigFromStringReadsWithAndWithoutNamespace(string ns)
		{
			RootDescription root = SaveLoadPersist.LoadConfigFromString(string.Format(Driver, ns).Replace('\'', '"'));
			// A child description is found by category and kind. The found description points back
			// to the root, its Baud property gets int through typeref Speed, and its Reset method
			// is kept.
			IElementDescription port = root.FindChildDescription("Port", "ComPort");
			Assert.Same(root, port.Parent);
			Assert.Equal(typeof(int), port.PropertyDescriptions[0].Type.ValueType);
			Assert.Equal("Reset", port.MethodDescriptions[0].Name);
			Assert.Equal(new string[] { "Port" }, root.GetCategoryDescription("").ChildCategories);
		}

		[Fact]
		public void SampleDescriptionResolvesAndSampleConfigurationRebuilds()
		{
			RootDescription description = ConfigExample.LoadRootDescription("Driver.xml");
			IElementDescription meter = description.FindChildDescription("Port", "ComPort").FindChildDescription("Device", "Meter");
			Assert.Equal("Register", meter.InsertableOwnChildDescriptions[0].Kind);
			Assert.Equal("Flag", meter.InsertableOwnChildDescriptions[1].Kind);
			Assert.Equal("Reset", meter.MethodDescriptions[0].Name);
			PropertyDescription address = meter.PropertyDescriptions[0];
			// The Address type's first interval ends at 247. The default value of the Tag
			// category's first property is the name of an image description.
			Assert.Equal(247, address.Type.Intervals[0].Max);
			Assert.Equal("Тег", description.GetCategoryDescription("Tag").DisplayName);
			Assert.NotNull(description.FindImageDescription(description.GetCategoryDescription("Tag").PropertyDescriptions[0].DefaultValue));
			Assert.Equal("Average", description.Aggregates[0].Name);

			// Rebuilds the tree from Config.xml. The Source property resolves to the very element
			// Регистр1, not to a copy of it, and the Id stored in the file is kept.
			SchemeElement root = new SchemeElement(description, ConfigExample.LoadRootPersist("Config.xml"));
			ISchemeElement register = SchemeElementHlp.GetChildByFullName(root, "COM-порт.Счётчик.Регистр");
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг" }, Sample.Names(register.TreeElement.Parent));
			Assert.Equal(5, ((SchemeElement)register.TreeElement.Parent).FindProperty("Address").Value);
			Assert.Equal(2, ((SchemeElement)register).FindProperty("Index").Value);
			Assert.Same(SchemeElementHlp.GetChildByFullName(root, "COM-порт.Счётчик.Регистр1"), ((SchemeElement)register).FindProperty("Source").Value);
			Assert.Equal("9c1118f6-d79e-4023-aad1-0405c768463a", register.Data.Id);
		}

		[Fact]
		public void SavedDescriptionWinsOverTheStandardOneWhichWinsOverDefaults()
		{
			// For a standard kind, the name is "Standard." followed by the kind. The display name
			// and visibility come from the saved description, while read-only, runtime and the
			// bool type come from the standard one.
			PersistPropertyDescription saved = new PersistPropertyDescription();
			saved.StandartKind = "IsStartable";
			saved.DisplayName = "Запуск";
			saved.IsVisible = "true";
			PropertyDescriptionFromPersist merged = new PropertyDescriptionFromPersist(saved, null);
			Assert.Equal("Standard.IsStartable", merged.Name);
			Assert.Equal("Запуск", merged.DisplayName);
			Assert.True(merged.IsVisible);
			Assert.True(merged.IsReadOnly);
			Assert.False(merged.IsRuntime);
			Assert.Equal(typeof(bool), merged.Type.ValueType);

			// An unknown kind becomes both the name and the display name, the OPC id "7" is parsed
			// to 7, and the type falls back to TypeDescription.Default.
			PersistPropertyDescription own = new PersistPropertyDescription();
			own.StandartKind = "Своё";
			own.OpcId = "7";
			merged = new PropertyDescriptionFromPersist(own, null);
			Assert.Equal("Своё", merged.Name);
			Assert.Equal("Своё", merged.DisplayName);
			Assert.Equal(7, merged.OpcId);
			Assert.Same(TypeDescription.Default, merged.Type);

			// Flag texts must parse as booleans, so "да" makes the constructor throw
			// FormatException.
			own.IsReadOnly = "да";
			Assert.Throws<System.FormatException>(delegate { new PropertyDescriptionFromPersist(own, null); });
		}

		[Fact]
		public void ElementsAreInsertableWhereTheirCategoryIsAChildCategory()
		{
			Sample sample = new Sample();
			SchemeElement meter = sample["COM-порт.Счётчик"];
			// The meter takes Tag but not Device, the port does not take Tag, and the root takes
			// Port. The gateway refuses the flag's description, and a null element refuses
			// everything.
			Assert.True(SchemeElementHlp.IsInsertable(meter, "Tag"));
			Assert.False(SchemeElementHlp.IsInsertable(meter, "Device"));
			Assert.False(SchemeElementHlp.IsInsertable(sample["COM-порт"], "Tag"));
			Assert.True(SchemeElementHlp.IsInsertable(sample.Root, "Port"));
			Assert.False(SchemeElementHlp.IsInsertable(sample["COM-порт.Шлюз"], sample["COM-порт.Счётчик.Флаг"].Description));
			Assert.False(SchemeElementHlp.IsInsertable((ISchemeElement)null, "Tag"));
			// Adding an element that the port does not accept gives -1 instead of throwing.
			Assert.Equal(-1, sample["COM-порт"].ChildElements.Add(new SchemeElement(sample["COM-порт.Счётчик.Флаг"].Description)));
		}
	}
}
