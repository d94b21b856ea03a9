using Configurator.Example;
using MasterOpc.Configurator;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class DescriptionTests
	{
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
			Assert.Equal(247, address.Type.Intervals[0].Max);
			Assert.Equal("Тег", description.GetCategoryDescription("Tag").DisplayName);
			Assert.NotNull(description.FindImageDescription(description.GetCategoryDescription("Tag").PropertyDescriptions[0].DefaultValue));
			Assert.Equal("Average", description.Aggregates[0].Name);

			SchemeElement root = new SchemeElement(description, ConfigExample.LoadRootPersist("Config.xml"));
			ISchemeElement register = SchemeElementHlp.GetChildByFullName(root, "COM-порт.Счётчик.Регистр");
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг" }, Sample.Names(register.TreeElement.Parent));
			Assert.Equal(5, ((SchemeElement)register.TreeElement.Parent).FindProperty("Address").Value);
			Assert.Equal(2, ((SchemeElement)register).FindProperty("Index").Value);
			Assert.Same(SchemeElementHlp.GetChildByFullName(root, "COM-порт.Счётчик.Регистр1"), ((SchemeElement)register).FindProperty("Source").Value);
			Assert.Equal("9c1118f6-d79e-4023-aad1-0405c768463a", register.Data.Id);
		}
	}
}
