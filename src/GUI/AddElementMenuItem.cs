/*
 * Menu items for adding elements through a scheme tree editor. Each item pairs one child element
 * description with the editor. An item is enabled only when the editor's single selected element
 * can accept its description, and running it asks the editor to add that description. The
 * collection rebuilds its items from the root description's child descriptions whenever the
 * editor's root object changes.
 */
using System.Collections;
using ALVAVIOSystem.Library;
using ALVAVIOSystem.Library.GUI.AdditionalMenuItems;

namespace MasterOpc.Configurator.GUI
{
	public class AddElementMenuItem : IAdditionalMenuItem
	{
		IElementDescription elementDesc;
		DesignSchemeEditor treeEditor;

        public AddElementMenuItem(IElementDescription elementDesc, DesignSchemeEditor treeEditor)
		{
			this.elementDesc = elementDesc;
			this.treeEditor = treeEditor;
		}



		ISchemeElement SelectedElement
		{
			get
			{
				return treeEditor.SingleSelectedElement;
			}
		}

		#region IAdditionalMenuItem Members

		public bool IsEnabled
		{
			get
			{
				return SchemeElementHlp.IsInsertable(SelectedElement, elementDesc);
			}
		}

		public void Execute()
		{
			treeEditor.Add(elementDesc);
		}

		public string Name
		{
			get
			{
				return elementDesc.DisplayName;
			}
		}

		#endregion
	}

	public class AddElementMenuItemsCollection: SynchronizedCollection
	{
		DesignSchemeEditor treeEditor;
		
		public AddElementMenuItemsCollection(DesignSchemeEditor treeEditor)
		{
			this.treeEditor = treeEditor;
		}

		protected override void Synchronize(ArrayList items)
		{
			ISchemeElement root = treeEditor.Root;
			// Roots are compared by reference, so the list is rebuilt only when a different root
			// object appears. Because oldRoot starts as null, the first call fills the list.
			if (oldRoot != root)
			{
				items.Clear();

				foreach(IElementDescription childDesc in SchemeElementHlp.GetAllChildDescriptions(root.Data.Description))										
				{ 
					items.Add(new AddElementMenuItem(childDesc, treeEditor));
				}
				oldRoot = root;
			}
		}

		object oldRoot = null;
	}
}
