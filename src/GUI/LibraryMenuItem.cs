/*
 * Represents a menu entry for one scheme library. Executing it looks up the library by the
 * header's name in the design core and adds each of the library's persisted elements to the
 * editor. It is enabled only when the header allows insertion under the editor's current
 * selection.
 */
using ALVAVIOSystem.Library.GUI.AdditionalMenuItems;

namespace MasterOpc.Configurator.GUI
{
	public class LibraryMenuItem : IAdditionalMenuItem
	{
		private LibraryHeader libraryHeader;
		private DesignSchemeEditor editor;
		private Engine.IDesignCore core;

		public LibraryMenuItem(LibraryHeader libraryHeader, 
			DesignSchemeEditor editor, Engine.IDesignCore core)
		{
			this.libraryHeader = libraryHeader;
			this.editor = editor;
			this.core = core;
        }

		#region IAdditionalMenuItem Members

		public void Execute()
		{
			Engine.ISchemeLibrary library = core.SchemeLibraryManager.FindSchemeLibrary(libraryHeader.Name);
			// An unknown library name makes Execute do nothing.
			if (library != null)
			{
				foreach (PersistElement persistElement in library.PersistElements)
				{
					editor.AddPersistElement(persistElement);
				}
			}
		}

		public bool IsEnabled
		{
			get 
			{
				// The as-cast passes null when nothing is selected or the selection is not a
				// scheme element.
				return libraryHeader.IsSomeHeadersInsertable(editor.SelectedObject as ISchemeElement);
			}
		}

		public string Name
		{
			get 
			{
				return libraryHeader.DisplayName;
			}
		}

		#endregion
	}
}
