/*
 * Checks the scheme tree model. New elements get unique names, distinct Ids, and described,
 * standard and MasterOpc properties. Methods follow the element's description, and runtime
 * property lists follow the rebuilt properties. Elements are found by full name, Id, category and
 * reference.
 */
using AlvaVio.MasterOpc.Common;
using AlvaVio.OPC;
using Configurator.Example;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class TreeTests
	{
		[Fact]
		public void NewElementsGetDescribedStandardAndAdditionalPropertiesUniqueNamesAndIds()
		{
			Sample sample = new Sample();
			SchemeElement meter = sample["COM-порт.Счётчик"];
			SchemeElement first = new SchemeElement(sample["COM-порт.Счётчик.Регистр"].Description);
			SchemeElement second = new SchemeElement(sample["COM-порт.Счётчик.Регистр"].Description);
			meter.ChildElements.Add(first);
			meter.ChildElements.Add(second);
			// Регистр and Регистр1 are taken, so the two new tags get the next free suffixes, 2
			// and 3.
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг", "Регистр2", "Регистр3" }, Sample.Names(meter));
			Assert.NotEqual(first.Id, second.Id);

			string names = "";
			foreach (IProperty property in first.AllProperties)
				names += property.Name + ";";
			// The described properties come first, then the Standard ones, then the MasterOpc
			// ones.
			Assert.Equal("Source;Index;Scale;Standard.Description;Standard.ValueType;MasterOpc.NameInTree;MasterOpc.Id;MasterOpc.Category;MasterOpc.Kind;MasterOpc.Description;", names);
			PropertyDescription description = first.FindProperty("Standard.Description").PropertyDescription;
			Assert.Equal("Описание", description.DisplayName);
			Assert.Equal(101, description.OpcId);
			Assert.Equal("Tag", first.FindProperty("MasterOpc.Category").Value);
			// The root carries only two properties.
			Assert.Equal(2, sample.Root.AllProperties.Length);
		}

		[Fact]
		public void MethodsAndRuntimePropertiesFollowTheDescriptionAndTheRebuiltProperties()
		{
			Sample sample = new Sample();
			SchemeElement meter = sample["COM-порт.Счётчик"];
			Assert.Equal("Reset", Assert.Single(meter.Methods).Name);
			// Switching the description to Gateway replaces the methods, so Reset disappears.
			meter.Description = (ElementDescription)Sample.Description.FindChildDescription("Port", "ComPort").FindChildDescription("Device", "Gateway");
			Assert.Empty(meter.Methods);

			// The description is loaded afresh, so setting IsRuntime does not alter the static
			// Sample.Description that the other tests share.
			ElementDescription register = (ElementDescription)ConfigExample.LoadRootDescription("Driver.xml").FindChildDescription("Port", "ComPort").FindChildDescription("Device", "Meter").FindChildDescription("Tag", "Register");
			SchemeElement element = new SchemeElement(register);
			element.FindProperty("Scale").PropertyDescription.IsRuntime = true;
			Assert.Single(element.RuntimeProperties);
			element.SetDirty();
			element.FindProperty("Scale").Value = 3.0;
			// After SetDirty, the runtime list is rebuilt and shows the newly assigned value.
			Assert.Equal(3.0, ((Property)Assert.Single(element.RuntimeProperties)).Value);
		}

		[Fact]
		public void ElementsAreFoundByFullNameIdCategoryAndReference()
		{
			Sample sample = new Sample();
			SchemeElement register = sample["COM-порт.Счётчик.Регистр"];
			Assert.Equal("COM-порт.Счётчик.Регистр", SchemeElementHlp.GetFullName(register));
			Assert.Equal("", SchemeElementHlp.GetFullName(sample.Root));
			Assert.Same(sample.Root, SchemeElementHlp.GetChildByFullName(sample.Root, ""));
			// Levels count from the root at 0: port 1, meter 2, tag 3.
			Assert.Equal(3, SchemeElementHlp.GetLevel(register));

			// A property name after a tag's full name resolves to a runtime-property child of that
			// tag, one level deeper.
			ISchemeElement index = SchemeElementHlp.GetChildByFullName(sample.Root, "COM-порт.Счётчик.Регистр.Index");
			Assert.IsType<RuntimePropertySchemeElement>(index);
			Assert.Same(register, index.TreeElement.Parent);
			Assert.Equal(4, SchemeElementHlp.GetLevel(index));
			Assert.Throws<InvalidItemIdException>(delegate { SchemeElementHlp.GetChildByFullName(sample.Root, "COM-порт.Счётчик.Нет"); });

			Assert.Same(register, register.TreeServices.Root.TreeServices.FindChildById(register.Id));
			Assert.Null(sample.Root.TreeServices.FindChildById("нет"));
			Assert.Equal(3, sample.Root.TreeServices.GetAllElementsByCategory("Tag").Length);
			// The meter lists Регистр1, which is the element Регистр's Source points to. Регистр
			// itself is a references container but returns null.
			Assert.Equal(new ISchemeElement[] { sample["COM-порт.Счётчик.Регистр1"] }, sample["COM-порт.Счётчик"].References);
			Assert.True(register.IsReferencesContainer);
			Assert.Null(register.References);
		}
	}
}
