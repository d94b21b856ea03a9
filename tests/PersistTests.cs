/*
 * Checks that a configuration survives a round trip through SaveLoadPersist. The root's persist
 * element is saved to a file, optionally copied with a commentary header, loaded back and rebuilt
 * against the same root description. Assertions cover an edited property value, child order,
 * element and root Ids, and reference properties that are set or left unset after copy and paste.
 */
using System.IO;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class PersistTests
	{
		[Fact]
		public void SavedAndExportedConfigurationReopensWithValuesChildrenAndIds()
		{
			Sample sample = new Sample();
			sample["COM-порт.Счётчик"].FindProperty("Address").Value = 9;
			string saved = Path.GetTempFileName();
			string exported = Path.GetTempFileName();
			SaveLoadPersist.Save(sample.Root.PersistElement, saved);
			// Line endings are normalised before matching, so the header check holds with either
			// CRLF or LF output.
			SaveLoadPersist.AddCommentary(saved, exported);
			Assert.Contains("<!--\nКонфигурация MasterOPC", File.ReadAllText(exported).Replace("\r\n", "\n"));

			foreach (string file in new string[] { saved, exported })
			{
				// Both the plain and the commented file must rebuild into the same tree.
				SchemeElement root = new SchemeElement(Sample.Description, SaveLoadPersist.Load(file));
				SchemeElement meter = (SchemeElement)SchemeElementHlp.GetChildByFullName(root, "COM-порт.Счётчик");
				Assert.Equal(9, meter.FindProperty("Address").Value);
				Assert.Equal(Sample.Names(sample["COM-порт.Счётчик"]), Sample.Names(meter));
				// Child 2 is Флаг in the order Регистр1, Регистр, Флаг, so this shows that Ids are
				// kept rather than regenerated on load.
				Assert.Equal(sample["COM-порт.Счётчик.Флаг"].Id, ((SchemeElement)meter.ChildElements[2]).Id);
				Assert.Equal(sample.Root.Id, root.Id);
			}
		}

		[Fact]
		public void ReferenceSavesCopiesAndReopensSetOrUnset()
		{
			Sample sample = new Sample();
			SchemeElement meter = sample["COM-порт.Счётчик"];
			SchemeElement unset = new SchemeElement(sample["COM-порт.Счётчик.Регистр"].Description);
			meter.ChildElements.Add(unset);
			unset.NameInTree = "Без ссылки";

			sample.Select("COM-порт.Счётчик.Без ссылки").Editor.Copy();
			sample.Select("COM-порт.Счётчик").Editor.Paste();
			// The three original tags, the unset element and its pasted copy give five children.
			Assert.Equal(5, meter.ChildElements.Count);

			string file = Path.GetTempFileName();
			SaveLoadPersist.Save(sample.Root.PersistElement, file);
			SchemeElement root = new SchemeElement(Sample.Description, SaveLoadPersist.Load(file));
			SchemeElement reopened = (SchemeElement)SchemeElementHlp.GetChildByFullName(root, "COM-порт.Счётчик.Без ссылки");
			Assert.Null(reopened.FindProperty("Source").Value);
			Assert.Null(reopened.FindProperty("Source").ValueToSave);
			SchemeElement pointing = (SchemeElement)SchemeElementHlp.GetChildByFullName(root, "COM-порт.Счётчик.Регистр");
			// The reloaded Source resolves to the very Регистр1 object of the new tree, not to an
			// equal copy.
			Assert.Same(SchemeElementHlp.GetChildByFullName(root, "COM-порт.Счётчик.Регистр1"), pointing.FindProperty("Source").Value);
		}
	}
}
