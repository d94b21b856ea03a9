/*
 * Runs the design editor over the sample tree: adding children, the elements menu, sorting,
 * moving, copy, cut, paste, duplicate and remove, changing an element's description, and which
 * actions count as executable for a given selection. A runtime editor shows its selection but
 * refuses every action.
 */
using System.Collections;
using ALVAVIOSystem.Library.GUI.AdditionalMenuItems;
using MasterOpc.Configurator.GUI;
using MasterOpc.Engine;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class EditorTests
	{
		/// <summary>
		/// The cut action is called by this id, since ActionKind has no member for it.
		/// </summary>
		const string Cut = "12F62404-7431-49e7-8154-FBCF73944138";

		[Fact]
		public void AddSortAndMoveChangeTheChildren()
		{
			Sample sample = new Sample().Select("COM-порт.Счётчик");
			SchemeElement meter = sample["COM-порт.Счётчик"];
			// Adding by the register's description gives Регистр2, and adding by the category Tag
			// gives Регистр3, as the assert below expects.
			sample.Editor.Add(sample["COM-порт.Счётчик.Регистр"].Description);
			sample.Editor.Add("Tag");
			foreach (IAdditionalMenuItem item in ((ISchemeEditor)sample.Editor).ElementsMenuItems)
			{
				// Only the Регистр and Флаг menu items are enabled for the meter, and running the
				// Флаг item adds Флаг1.
				Assert.Equal(item.Name == "Регистр" || item.Name == "Флаг", item.IsEnabled);
				if (item.Name == "Флаг")
					item.Execute();
			}
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг", "Регистр2", "Регистр3", "Флаг1" }, Sample.Names(meter));

			// Names sort as plain strings, so a bare name comes before the same name with a number
			// in ascending order and after it in descending order.
			sample.Editor.ExecuteAction(ActionKind.SortByReverseName);
			Assert.Equal(new string[] { "Флаг1", "Флаг", "Регистр3", "Регистр2", "Регистр1", "Регистр" }, Sample.Names(meter));
			sample.Editor.ExecuteAction(ActionKind.SortByName);
			Assert.Equal(new string[] { "Регистр", "Регистр1", "Регистр2", "Регистр3", "Флаг", "Флаг1" }, Sample.Names(meter));

			// The two adjacent selected registers move as one block. One step up puts them above
			// Регистр1, and two steps down carry them past Регистр1 and past Флаг.
			sample.Select("COM-порт.Счётчик.Регистр2", "COM-порт.Счётчик.Регистр3").Editor.ExecuteAction(ActionKind.MoveUp);
			Assert.Equal(new string[] { "Регистр", "Регистр2", "Регистр3", "Регистр1", "Флаг", "Флаг1" }, Sample.Names(meter));
			sample.Editor.ExecuteAction(ActionKind.MoveDown);
			sample.Editor.ExecuteAction(ActionKind.MoveDown);
			Assert.Equal(new string[] { "Регистр", "Регистр1", "Флаг", "Регистр2", "Регистр3", "Флаг1" }, Sample.Names(meter));
		}

		[Fact]
		public void CopyCutPasteDuplicateAndRemove()
		{
			Sample sample = new Sample();
			SchemeElement meter = sample["COM-порт.Счётчик"];
			// Each paste of the copied Регистр1 appends a copy named from the source name plus a
			// free number, giving Регистр11 and then Регистр12, each with its own Id.
			sample.Select("COM-порт.Счётчик.Регистр1").Editor.ExecuteAction(ActionKind.Copy);
			sample.Select("COM-порт.Счётчик").Editor.ExecuteAction(ActionKind.Paste);
			sample.Editor.ExecuteAction(ActionKind.Paste);
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг", "Регистр11", "Регистр12" }, Sample.Names(meter));
			Assert.NotEqual(sample["COM-порт.Счётчик.Регистр11"].Id, sample["COM-порт.Счётчик.Регистр12"].Id);

			// Cut removes both selected elements. Pasting puts them at the end in selection order
			// with their names unchanged, as those names are free again.
			sample.Select("COM-порт.Счётчик.Флаг", "COM-порт.Счётчик.Регистр11").Editor.ExecuteAction(Cut);
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Регистр12" }, Sample.Names(meter));
			sample.Select("COM-порт.Счётчик").Editor.ExecuteAction(ActionKind.Paste);
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Регистр12", "Флаг", "Регистр11" }, Sample.Names(meter));

			// Passing the count 2 skips the dialog and appends Флаг1 and Флаг2.
			sample.Select("COM-порт.Счётчик.Флаг").Editor.ExecuteAction(ActionKind.Duplicate, 2);
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Регистр12", "Флаг", "Регистр11", "Флаг1", "Флаг2" }, Sample.Names(meter));

			sample.Select("COM-порт.Счётчик.Регистр12", "COM-порт.Счётчик.Флаг1").Editor.ExecuteAction(ActionKind.Remove);
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг", "Регистр11", "Флаг2" }, Sample.Names(meter));
		}

		[Fact]
		public void ChangeElementDescriptionKeepsWhatTheNewTypeHolds()
		{
			Sample sample = new Sample().Select("COM-порт.Счётчик");
			sample["COM-порт.Счётчик"].NameInTree = "Узел";
			// The renamed meter keeps the name "Узел" but becomes a Gateway. Its children and
			// Address are dropped, and Ip holds 127.0.0.1.
			sample.Editor.ChangeElementDescription(sample["COM-порт.Шлюз"].Description);
			SchemeElement changed = sample["COM-порт.Узел"];
			Assert.Equal("Gateway", changed.Kind);
			Assert.Empty(changed.ChildElements);
			Assert.Null(changed.FindProperty("Address"));
			Assert.Equal("127.0.0.1", changed.FindProperty("Ip").Value);
		}

		[Fact]
		public void ActionsAreExecuteableOnlyWhereTheyFit()
		{
			Sample sample = new Sample();
			DesignSchemeEditor editor = sample.Editor;
			// With nothing selected, Remove and Paste are refused.
			Assert.False(editor.IsActionExecuteable(ActionKind.Remove));
			Assert.False(editor.IsActionExecuteable(ActionKind.Paste));

			sample.Select("COM-порт.Счётчик.Регистр1");
			// Регистр1 is the first child, so it can move down but not up. A single element allows
			// no increment, and an element with no children allows no sort.
			Assert.False(editor.IsActionExecuteable(ActionKind.MoveUp));
			Assert.True(editor.IsActionExecuteable(ActionKind.MoveDown));
			Assert.False(editor.IsActionExecuteable(ActionKind.SortByName));
			Assert.False(editor.IsActionExecuteable(ActionKind.IncrementProperties));
			foreach (string kind in new string[] { Cut, ActionKind.Copy, ActionKind.Remove, ActionKind.Duplicate, ActionKind.StoreLibrary, ActionKind.LoadLibrary, ActionKind.InsertCardItems })
				Assert.True(editor.IsActionExecuteable(kind));
			editor.Copy();

			sample.Select("COM-порт.Счётчик.Регистр", "COM-порт.Счётчик.Флаг");
			// The last of the two selected elements is Флаг, so the selection can move up but not
			// down. Incrementing needs more than one element, and card items are refused for more
			// than one.
			Assert.True(editor.IsActionExecuteable(ActionKind.MoveUp));
			Assert.False(editor.IsActionExecuteable(ActionKind.MoveDown));
			Assert.True(editor.IsActionExecuteable(ActionKind.IncrementProperties));
			Assert.False(editor.IsActionExecuteable(ActionKind.Paste));
			Assert.False(editor.IsActionExecuteable(ActionKind.InsertCardItems));

			sample.Select("COM-порт.Счётчик", "COM-порт.Счётчик.Флаг");
			// A selection that holds an element together with its own child cannot be removed.
			Assert.False(editor.IsActionExecuteable(ActionKind.Remove));

			sample.Select("COM-порт");
			Assert.True(editor.IsActionExecuteable(ActionKind.SortByName));
			// The copied register does not fit under a port, so Paste is refused there, and
			// calling it anyway leaves the children as they were. The meter accepts it.
			Assert.False(editor.IsActionExecuteable(ActionKind.Paste));
			editor.Paste();
			Assert.Equal(new string[] { "Счётчик", "Шлюз" }, Sample.Names(sample["COM-порт"]));
			sample.Select("COM-порт.Счётчик");
			Assert.True(editor.IsActionExecuteable(ActionKind.Paste));
		}

		[Fact]
		public void RuntimeEditorShowsTheSelectionAndRefusesEveryAction()
		{
			Sample sample = new Sample();
			// The delegate supplies the selection. Remove runs without changing the tree, every
			// action kind is refused, and all three menu lists are empty.
			RuntimeSchemeEditor editor = new RuntimeSchemeEditor(sample, delegate { return sample["COM-порт"]; });
			Assert.Same(sample["COM-порт"], editor.SelectedObject);
			editor.ExecuteAction(ActionKind.Remove);
			Assert.Equal(new string[] { "COM-порт" }, Sample.Names(sample.Root));
			foreach (string kind in new string[] { Cut, ActionKind.Copy, ActionKind.Paste, ActionKind.Remove, ActionKind.SortByName })
				Assert.False(editor.IsActionExecuteable(kind));
			Assert.Empty((ICollection)editor.ElementsMenuItems);
			Assert.Empty((ICollection)editor.DriverLibraryMenuItems);
			Assert.Empty((ICollection)editor.CustomLibraryMenuItems);
		}
	}
}
