/*
 * Exercises typed property values of scheme elements and how they appear in a Windows Forms
 * PropertyGrid. The tests read, write and persist ints, doubles, booleans and string arrays, and
 * check range and IP-format rejection and enumerations shown by display name. They also cover the
 * TypeConverter the element gives TypeDescriptor: display names, categories, read-only flags,
 * reference editing, reset to default and switching the element's type.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ALVAVIOSystem.Library.GUI;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class PropertyTests
	{
		[Fact]
		public void ValuesOfEachTypeReadBackAndAreSavedAsSuch()
		{
			Sample sample = new Sample();
			SchemeElement register = sample["COM-порт.Счётчик.Регистр"];
			SchemeElement flag = sample["COM-порт.Счётчик.Флаг"];
			Assert.Equal(2, register.FindProperty("Index").Value);
			Assert.True(sample["COM-порт"].IsStartable);
			Assert.Equal(new string[] { "Выкл", "Вкл" }, flag.FindProperty("Standard.EuInfo").Value);

			register.FindProperty("Index").Value = 7;
			// The string is parsed into a double, while ValueToSave keeps the text "2.25".
			register.FindProperty("Scale").SetValueFromString("2.25");
			flag.FindProperty("Inverted").Value = true;
			flag.FindProperty("Standard.EuInfo").Value = new string[] { "A", "B" };
			Assert.Equal(7, register.FindProperty("Index").Value);
			Assert.Equal(2.25, register.FindProperty("Scale").Value);
			Assert.Equal("2.25", register.FindProperty("Scale").ValueToSave);
			Assert.Equal(true, flag.FindProperty("Inverted").Value);

			// The copy is built straight from the live PersistElement without a file, so every
			// edit above must already be written into it.
			SchemeElement copy = new SchemeElement(Sample.Description, sample.Root.PersistElement);
			Assert.Equal(7, ((SchemeElement)SchemeElementHlp.GetChildByFullName(copy, "COM-порт.Счётчик.Регистр")).FindProperty("Index").Value);
			SchemeElement flagCopy = (SchemeElement)SchemeElementHlp.GetChildByFullName(copy, "COM-порт.Счётчик.Флаг");
			Assert.Equal(true, flagCopy.FindProperty("Inverted").Value);
			Assert.Equal(new string[] { "A", "B" }, flagCopy.FindProperty("Standard.EuInfo").Value);

			// A non-numeric string on an int property yields 0 rather than throwing.
			register.FindProperty("Index").Value = "не число";
			Assert.Equal(0, register.FindProperty("Index").Value);
		}

		[Fact]
		public void IntervalAndIpFormatRejectValuesThatAreNotStored()
		{
			Sample sample = new Sample();
			Property address = sample["COM-порт.Счётчик"].FindProperty("Address");
			// 300 is rejected and the configured 5 stays. 247 is later accepted and 0 rejected, so
			// the allowed range includes 247 but neither 0 nor 300.
			address.Value = 300;
			Assert.Equal(5, address.Value);
			address.SetValueFromString("247");
			Assert.Equal(247, address.Value);
			address.Value = 0;
			Assert.Equal(247, address.Value);

			Property ip = sample["COM-порт.Шлюз"].FindProperty("Ip");
			ip.Value = "10.0.0";
			Assert.Equal("127.0.0.1", ip.Value);
			ip.Value = "10.0.0.2";
			Assert.Equal("10.0.0.2", ip.Value);
		}

		[Fact]
		public void EnumerationShowsDisplayNamesAndStoresMemberValues()
		{
			Sample sample = new Sample();
			Property parity = sample["COM-порт"].FindProperty("Parity");
			TypeConverter converter = parity.PropertyDescription.GetConverter();
			Assert.IsType<EnumMemberTypeConverter>(converter);
			Assert.Equal("Нет", converter.ConvertTo(parity.Value, typeof(string)));
			// The converter maps the display name "Нечёт" to member value 2, which is also what
			// gets saved as text.
			parity.Value = converter.ConvertFrom("Нечёт");
			Assert.Equal(2, parity.Value);
			Assert.Equal("2", parity.ValueToSave);
			Assert.Equal(new object[] { 0, 1, 2 }, converter.GetStandardValues());
			// The standard values are the member integers, and the list is exclusive, so no free
			// text is accepted.
			Assert.True(converter.GetStandardValuesExclusive());
		}

		[Fact]
		public void PropertyGridShowsAndEditsTheElementThroughItsConverter()
		{
			Sample sample = new Sample();
			SchemeElement register = sample["COM-порт.Счётчик.Регистр"];
			// Asks the element's own converter for browsable properties, as the grid does. Id is
			// hidden from the result.
			PropertyDescriptorCollection properties = TypeDescriptor.GetConverter(register).GetProperties(null, register, new System.Attribute[] { BrowsableAttribute.Yes });
			Assert.Null(properties.Find("Id", false));
			Assert.Equal("Имя", properties["NameInTree"].DisplayName);
			Assert.Equal("Номер", properties["Index"].DisplayName);
			Assert.Equal("Личные.Стандартные", properties["Standard.ValueType"].Category);
			Assert.True(properties["Standard.ValueType"].IsReadOnly);

			// Source shows the referenced element by name, and assigning an element stores that
			// element's Id as the saved value.
			PropertyDescriptor source = properties["Source"];
			Assert.IsType<RefPropertyDescriptor>(source);
			Assert.IsType<SelectFromArrayEditor>(source.GetEditor(typeof(System.Drawing.Design.UITypeEditor)));
			Assert.Equal("Регистр1", source.Converter.ConvertToString(source.GetValue(register)));
			source.SetValue(register, sample["COM-порт.Счётчик.Флаг"]);
			Assert.Equal(sample["COM-порт.Счётчик.Флаг"].Id, register.FindProperty("Source").ValueToSave);

			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// Under ru-RU the decimal separator is a comma, and the reset must still give the
			// default 1.5. The finally block restores the culture so that later tests do not
			// inherit it.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
			try
			{
				register.FindProperty("Scale").Value = 3.0;
				properties["Scale"].ResetValue(register);
				Assert.Equal(1.5, register.FindProperty("Scale").Value);
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			PropertyDescriptor name = properties["NameInTree"];
			name.SetValue(register, "Ток");
			Assert.Equal("Ток", register.NameInTree);

			PropertyDescriptor type = properties["Description"];
			Assert.Equal("Тип", type.DisplayName);
			Assert.Equal(new string[] { "Register", "Flag" }, Kinds(register.AvailableDescriptions));
			// Changing the type property to the Flag description switches Kind and adds Flag's
			// Inverted property, while the name is kept.
			type.SetValue(register, Sample.Description.FindChildDescription("Port", "ComPort").FindChildDescription("Device", "Meter").FindChildDescription("Tag", "Flag"));
			Assert.Equal("Flag", register.Kind);
			Assert.NotNull(register.FindProperty("Inverted"));
			Assert.Equal("Ток", register.NameInTree);

			using (PropertyGrid grid = new PropertyGrid())
			{
				grid.SelectedObject = register;
				GridItem top = grid.SelectedGridItem;
				// Climbs from the selected item to the top so that Labels can cover every grid
				// row.
				while (top.Parent != null)
					top = top.Parent;
				Assert.Contains("Инверсия", Labels(top));
				// The grid shows Flag's Инверсия and no longer Register's Номер, so it follows the
				// switched property set.
				Assert.DoesNotContain("Номер", Labels(top));
			}
		}

		static string[] Kinds(System.Collections.ICollection descriptions)
		{
			System.Collections.ArrayList kinds = new System.Collections.ArrayList();
			foreach (IElementDescription description in descriptions)
				kinds.Add(description.Kind);
			return (string[])kinds.ToArray(typeof(string));
		}

		/// <summary>
		/// Concatenates "label;" depth-first for the item and all descendants, for substring
		/// checks.
		/// </summary>
		static string Labels(GridItem item)
		{
			string result = item.Label + ";";
			foreach (GridItem child in item.GridItems)
				result += Labels(child);
			return result;
		}
	}
}
