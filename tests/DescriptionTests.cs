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
	}
}
