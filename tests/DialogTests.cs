/*
 * Runs the editor commands that open modal dialogs. Sample.OnDialog receives each dialog, fills
 * its controls and closes it with OK, so the command goes on as if a user had answered.
 */
using System.Windows.Forms;
using MasterOpc.Configurator.GUI;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class DialogTests
	{
		[Fact]
		public void DuplicateAsksForTheCountOfCopies()
		{
			Sample sample = new Sample().Select("COM-порт.Счётчик.Регистр", "COM-порт.Счётчик.Флаг");
			Sample.OnDialog(delegate(Form dialog)
			{
				Sample.Find<TextBox>(dialog).Text = "2";
				dialog.DialogResult = DialogResult.OK;
			});
			// Asking for 2 copies appends them in rounds, one copy of each selected element per
			// round. Each copy takes the first free number after its source name, so Регистр2
			// comes next because Регистр1 exists.
			SchemeEditorHlp.Duplicate(sample.Editor);
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг", "Регистр2", "Флаг1", "Регистр3", "Флаг2" },
				Sample.Names(sample["COM-порт.Счётчик"]));
		}

		[Fact]
		public void InsertCardItemsInsertsTheCheckedKindsNested()
		{
			Sample sample = new Sample().Select("COM-порт");
			string[] shown = null;
			Sample.OnDialog(delegate(Form dialog)
			{
				TreeView tree = Sample.Find<TreeView>(dialog);
				// The tree lists the kinds found under the selected port: Счётчик with its Регистр
				// and Флаг, then Шлюз. Checking only the nested Флаг node inserts a new Счётчик1
				// that holds only a Флаг.
				shown = new string[] { tree.Nodes[0].Text, tree.Nodes[0].Nodes[0].Text, tree.Nodes[0].Nodes[1].Text, tree.Nodes[1].Text };
				tree.Nodes[0].Nodes[1].Checked = true;
				dialog.DialogResult = DialogResult.OK;
			});
			SchemeEditorHlp.AddConfiguration(sample.Editor);
			Assert.Equal(new string[] { "Счётчик", "Регистр", "Флаг", "Шлюз" }, shown);
			Assert.Equal(new string[] { "Счётчик", "Шлюз", "Счётчик1" }, Sample.Names(sample["COM-порт"]));
			Assert.Equal(new string[] { "Флаг" }, Sample.Names(sample["COM-порт.Счётчик1"]));
		}

		[Fact]
		public void IncrementPropertiesNumbersThePropertyAndReportsEachElement()
		{
			Sample sample = new Sample().Select("COM-порт.Счётчик.Регистр1", "COM-порт.Счётчик.Флаг", "COM-порт.Счётчик.Регистр");
			SchemeEditorHlp.EditGroupPropertiesArgs args = new SchemeEditorHlp.EditGroupPropertiesArgs();
			args.Editor = sample.Editor;
			args.Elements = sample.Selection;
			SchemeEditorHlp.EditGroupPropertiesManager manager = new SchemeEditorHlp.EditGroupPropertiesManager(args);
			// Only the display names of the selected elements' properties are offered.
			Assert.Equal(new object[] { "Номер", "Множитель", "Инверсия" }, new System.Collections.ArrayList(manager.EditInfo.PropertyNames).ToArray());
			manager.EditInfo.PropertyName = "Номер";
			manager.EditInfo.StartValue = 10;
			manager.EditInfo.Addition = 5;
			string table = "";
			// With a start of 10 and a step of 5, Регистр1 gets 10. Флаг has no Номер, so its row
			// stays blank and the count does not move, and Регистр then gets 15.
			foreach (SchemeEditorHlp.PropertiesTableLine line in manager.Table)
				table += line.ElementName + ":" + line.OldValue + ">" + line.NewValue + ";";
			Assert.Equal("Регистр1:1>10;Флаг:>;Регистр:2>15;", table);

			// Apply writes the new values and reports one message per element, a "not found"
			// message included.
			manager.Apply();
			Assert.Equal(10, sample["COM-порт.Счётчик.Регистр1"].FindProperty("Index").Value);
			Assert.Equal(15, sample["COM-порт.Счётчик.Регистр"].FindProperty("Index").Value);
			Assert.Equal(new object[] {
				"Елемент 'Регистр1' свойство 'Номер' установлено значение '10'",
				"Елемент 'Флаг' свойство 'Номер' не найдено",
				"Елемент 'Регистр' свойство 'Номер' установлено значение '15'" },
				new System.Collections.ArrayList(sample.Messages.Items).ToArray());
		}
	}
}
