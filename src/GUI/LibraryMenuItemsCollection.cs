/*
 * Builds menu items for scheme libraries from header lists supplied by subclasses. The base
 * collection rebuilds its item list, creating one LibraryMenuItem per header, each sharing the
 * same core and editor. The driver and custom variants differ only in which header list of the
 * library manager they return.
 */
using System.Collections;
using System.Collections.Generic;

using ALVAVIOSystem.Library;
using ALVAVIOSystem.Library.GUI.AdditionalMenuItems;

namespace MasterOpc.Configurator.GUI
{
	public abstract class LibraryMenuItemsCollection : SynchronizedCollection
	{
		protected Engine.IDesignCore core;
		protected DesignSchemeEditor editor;

		public LibraryMenuItemsCollection(Engine.IDesignCore core, 
			DesignSchemeEditor editor)
		{
			this.core = core;
			this.editor = editor;
        }

		protected abstract ICollection GetSchemeLibraryHeaders();
		
		protected override void Synchronize(ArrayList items)
		{
			// Форсируем загрузку корня, так как если другие 
			//частей конфига не загружены, то не загружены и плагины, а 
			// схемы в них описанные.
			ISchemeElement root = editor.Root;

			// The list is rebuilt from scratch on every synchronization, so each call creates new
			// menu items in the order the headers are enumerated.
			items.Clear();

			foreach (LibraryHeader libraryHeader in GetSchemeLibraryHeaders())
			{
				// Each header is cast to LibraryHeader, and any other type throws
				// InvalidCastException.
				items.Add(new LibraryMenuItem(libraryHeader, editor, core));
			}
			
		}
	}

	public class DriverLibraryMenuItemsCollection: LibraryMenuItemsCollection
	{
		public DriverLibraryMenuItemsCollection(Engine.IDesignCore core, 
			DesignSchemeEditor editor): base(core, editor)
		{
		}

		protected override ICollection GetSchemeLibraryHeaders()
		{
			return core.SchemeLibraryManager.DriverSchemeLibraryHeaders;
		}
	}
	
	public class CustomLibraryMenuItemsCollection: LibraryMenuItemsCollection
	{
		public CustomLibraryMenuItemsCollection(Engine.IDesignCore core,
			DesignSchemeEditor editor): base(core, editor)

        {
		}

		protected override ICollection GetSchemeLibraryHeaders()
		{
			return core.SchemeLibraryManager.CustomSchemeLibraryHeaders;
		}
	}
}
