/*
 * Exercises the design editor's library features over the Sample configuration: storing selected
 * elements as a library file, listing stored and driver-supplied libraries as menu items,
 * inserting them under a compatible parent, and loading library or single-element files. Each test
 * sets a selection with Select before the editor acts, because the editor reads the selection
 * through the Sample's delegate. Results are checked by the names of the parent's children.
 */
using System.IO;
using ALVAVIOSystem.Library.GUI.AdditionalMenuItems;
using MasterOpc.Configurator.GUI;
using MasterOpc.Engine;
using Xunit;

namespace MasterOpc.Configurator.Tests
{
	public class LibraryTests
	{
		/// <summary>
		/// Copies the items into an ArrayList so that Assert.Single fails unless there is exactly
		/// one item. The items must implement ICollection, or the cast throws.
		/// </summary>
		static IAdditionalMenuItem Single(System.Collections.IEnumerable items)
		{
			return (IAdditionalMenuItem)Assert.Single(new System.Collections.ArrayList((System.Collections.ICollection)items));
		}

		[Fact]
		public void StoredAndDriverLibrariesAreListedAndInserted()
		{
			Sample sample = new Sample().Select("COM-порт.Счётчик.Регистр", "COM-порт.Счётчик.Флаг");
			// Stores the selected Регистр and Флаг in the Sample's custom folder. The menu item
			// then takes the file name without its extension.
			sample.Editor.ExecuteAction(ActionKind.StoreLibrary, Path.Combine(Sample.Custom, "Мои теги.xml"));
			IAdditionalMenuItem custom = Single(sample.Editor.CustomLibraryMenuItems);
			IAdditionalMenuItem driver = Single(sample.Editor.DriverLibraryMenuItems);
			Assert.Equal("Мои теги", custom.Name);
			Assert.Equal("Теги счётчика", driver.Name);

			sample.Select("COM-порт.Счётчик");
			Assert.True(custom.IsEnabled);
			custom.Execute();
			driver.Execute();
			// Both stored tags clash with existing names, so they arrive as Регистр2 and Флаг1
			// after the three originals. The driver library then adds Напряжение and Авария.
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг", "Регистр2", "Флаг1", "Напряжение", "Авария" }, Sample.Names(sample["COM-порт.Счётчик"]));
			Assert.Equal(10, sample["COM-порт.Счётчик.Напряжение"].FindProperty("Index").Value);

			sample.Select("COM-порт");
			Assert.False(custom.IsEnabled);
			// A port is not a compatible parent, so the stored item turns disabled and the driver
			// item throws instead of inserting.
			Assert.Throws<UncompartibleLibraryException>(delegate { driver.Execute(); });
			Assert.False(new LibraryHeader(new PersistLibraryHeader()).IsSomeHeadersInsertable(null));
		}

		[Fact]
		public void LoadLibraryReadsALibraryFileOrElseASingleElementFile()
		{
			Sample sample = new Sample().Select("COM-порт.Счётчик.Флаг");
			// GetTempFileName creates empty files, and each save below overwrites one of them.
			string library = Path.GetTempFileName();
			string single = Path.GetTempFileName();
			sample.Editor.SaveLibrary(library);
			SaveLoadPersist.Save(sample["COM-порт.Счётчик.Регистр"].PersistElement, single);

			sample.Select("COM-порт.Счётчик").Editor.ExecuteAction(ActionKind.LoadLibrary, library);
			sample.Editor.ExecuteAction(ActionKind.LoadLibrary, single);
			// Loading the single Регистр file under the port leaves the port's children unchanged,
			// as the final assertion shows.
			sample.Select("COM-порт").Editor.ExecuteAction(ActionKind.LoadLibrary, single);
			Assert.Equal(new string[] { "Регистр1", "Регистр", "Флаг", "Флаг1", "Регистр2" }, Sample.Names(sample["COM-порт.Счётчик"]));
			Assert.Equal(new string[] { "Счётчик", "Шлюз" }, Sample.Names(sample["COM-порт"]));
		}
	}
}
