/*
 * Runs editing commands on the configuration tree for the elements currently selected in the
 * designer. Selection comes from the handler each time it is needed. Most commands use either the
 * single selected element as the parent for new children, or the common parent of a selection
 * whose elements all share it. ExecuteAction dispatches string action kinds to these commands, and
 * IsActionExecuteable tells, for the same kinds, whether the current selection allows them. Copy
 * and Cut keep clones in a buffer that Paste inserts, and that buffer is emptied when the
 * container's root changes.
 */
using System;
using System.Collections;
using AlvaVio.MasterOpc;
using AlvaVio.MasterOpc.Common;
using MasterOpc.Configurator;
using MasterOpc.Configurator.GUI;
using TorteBex.Library;

using AlvaVio.OPC;
using ALVAVIOSystem.Library.GUI;
using ALVAVIOSystem.Library;
using System.IO;
using PrilaNo.Diagnostics;
using MasterOpc.Engine;

namespace MasterOpc.Configurator.GUI
{
	public class DesignSchemeEditor : ISchemeEditor
	{
		private IRootContainer rootContainer;
		private IDesignCore designCore;

		private GetSchemeElementsHandler selectedElementsHandler;
		private ISchemeElement currentRoot;

		private AddElementMenuItemsCollection menuItemsCollection;
		private LibraryMenuItemsCollection _driverLibraryMenuItems;
		private LibraryMenuItemsCollection _customLibraryMenuItems;

		/// <summary>
		/// Clipboard for Copy, Cut and Paste, filled by StoreClones and cleared by the Root getter
		/// when the root changes.
		/// </summary>
		private SchemeElementsBuffer multiBuffer = new SchemeElementsBuffer();


		public DesignSchemeEditor(IRootContainer rootContainer, GetSchemeElementsHandler selectedElementsHandler, IDesignCore designCore)
		{
			this.rootContainer = rootContainer;
            this.selectedElementsHandler = selectedElementsHandler;
            this.designCore = designCore;
        }


		/// <summary>
		/// Returns the only selected element, or null when nothing or more than one element is
		/// selected; the collection has no indexer, so the first loop pass yields the element.
		/// </summary>
		public ISchemeElement SingleSelectedElement
		{
			get
			{
				if (SelectedElements != null && SelectedElements.Count == 1)
				{
					foreach (ISchemeElement element in SelectedElements)
					{
						return element;
					}
				}
				return null;
			}
		}

		public object SelectedObject
		{
			get
			{
				return SingleSelectedElement;
			}
		}


		/// <summary>
		/// Calls the handler on every read instead of caching, and substitutes an empty array for
		/// null so callers can use Count and foreach without checks.
		/// </summary>
		private ICollection SelectedElements
		{
			get
			{
				ICollection result = selectedElementsHandler();
				if (result == null)
				{
					result = Array<ISchemeElement>.Empty;
				}
				return result;
			}
		}

		/// <summary>
		/// Reading the root also detects a change: when the container holds a different root, the
		/// clipboard is emptied so clones from the old tree are not pasted into the new one.
		/// </summary>
		public ISchemeElement Root
		{
			get
			{
				ISchemeElement newRoot = rootContainer.Root;
				if (currentRoot != newRoot)
				{
					multiBuffer.Clear();
					currentRoot = newRoot;
				}
				return currentRoot;
			}
		}

		/// <summary>
		/// Возвращает родителя выделенных элементов. Если элементы выбраны из разных поддеревьев, возвращает null
		/// </summary>
		public ISchemeElement ParentOfSelected
		{
			get
			{
                // The first element sets the candidate parent, and any later element with a
                // different parent gives null; e.g. two children of P give P, while children of P
                // and Q give null. An empty selection or parentless elements also give null.
                ISchemeElement result = null;
                bool first = false;

                if (SelectedElements != null && SelectedElements.Count > 0)
                {
                    foreach (ISchemeElement element in SelectedElements)
                    {
                        if (first && result != element.TreeElement.Parent)
                        {
                            result = null;
                            break;
                        }
                        result = element.TreeElement.Parent;
                        first = true;
                    }
                }
                return result;
			}
		}

		
		/// <summary>
		/// Reorders the children of the single selected element, not the selection itself; without
		/// a single selection it does nothing.
		/// </summary>
		private void SortByName()
		{
			if (SingleSelectedElement != null)
			{
				this.SingleSelectedElement.TreeElement.ChildElements.Sort(SortMode.ByName);
			}
		}

		private void SortByReverseName()
		{
			if (SingleSelectedElement != null)
			{
				this.SingleSelectedElement.TreeElement.ChildElements.Sort(SortMode.ByReverseName);
			}
		}


		public AddElementMenuItemsCollection MenuItemsForElements
		{
			get
			{
				if (menuItemsCollection == null)
				{
					menuItemsCollection = new AddElementMenuItemsCollection(this);
				}
				return menuItemsCollection;
			}
		}

		public void AddElementsByDescriptions(ISelectedTreeNode[] nodes)
		{
			if (SingleSelectedElement == null)
			{
				return;
			}
			foreach (ISelectedTreeNode treeNode in nodes)
			{
				AddElementsByDescriptionsRec(SingleSelectedElement, treeNode);
			}
		}

		private void AddElementsByDescriptionsRec(ISchemeElement element, ISelectedTreeNode node)
		{
			// The node's Tag must hold a DescriptionTreeElement, or the cast throws. The new
			// element is attached before recursing, so selected child nodes are built beneath it,
			// mirroring the selected part of the description tree.
			DescriptionTreeElement descriptionTreeElement = (DescriptionTreeElement)node.Tag;
			IElementDescription childDescription = descriptionTreeElement.ElementDescription;
			ISchemeElement childElement = new SchemeElement(childDescription);
			element.TreeElement.ChildElements.Add(childElement);

			foreach (ISelectedTreeNode childNode in node.SelectedChilds)
			{
				AddElementsByDescriptionsRec(childElement, childNode);
			}
		}


		/// <summary>
		/// Each pass appends a clone of every selected element to their common parent; e.g. count 3
		/// with two selected appends six elements. It does nothing without a common parent.
		/// </summary>
		public void Duplicate(int count)
		{
			if (ParentOfSelected == null)
			{
				return;
			}
			for (int i = 0; i < count; i++)
			{
				Duplicate();
			}
		}

		private void Duplicate()
		{
			foreach (ISchemeElement element in SelectedElements)
			{
				ParentOfSelected.TreeElement.ChildElements.Add((ISchemeElement)element.Clone());
			}
		}

		/// <summary>
		/// Detaches the selected elements from their common parent, then resets the change tick to
		/// 0 on each remaining sibling that implements IChangeTickable and has a child collection.
		/// </summary>
		public void Remove()
		{
			if (ParentOfSelected == null)
			{
				return;
			}
			foreach (ISchemeElement element in SelectedElements)
			{
				ParentOfSelected.TreeElement.ChildElements.Remove(element);
			}

			foreach (ISchemeElement element in ParentOfSelected.TreeElement.ChildElements)
			{
				if (element != null && element.TreeElement.ChildElements != null)
				{
					IChangeTickable changed = element as IChangeTickable;

					if (changed != null)
					{
						changed.TickKeeper.ChangeTick = 0;
					}
				}
			}
		}

		public void Copy()
		{
			multiBuffer.StoreClones(SelectedElements);
		}

		public void Cut()
		{
			// Clones are taken before removal, while the elements are still in the tree.
			Copy();
			Remove();
		}

		/// <summary>
		/// Writes the selection as one library inside a libraries root, the format LoadLibrary
		/// tries first; the name comes from the file name without extension, e.g. Pumps.xml gives
		/// Pumps.
		/// </summary>
		public void SaveLibrary(string fileName)
		{
			if (SelectedElements.Count > 0)
			{
				ArrayList elementsForStoring = new ArrayList();
				foreach (ISchemeElement se in SelectedElements)
				{
					elementsForStoring.Add(se.Services.PersistElement);
				}
				PersistLibrary libraryForPersist = new PersistLibrary();
				libraryForPersist.DisplayName = Path.GetFileNameWithoutExtension(fileName);
				libraryForPersist.Name = libraryForPersist.DisplayName;
				libraryForPersist.Elements = (PersistElement[])elementsForStoring.ToArray(typeof(PersistElement));

				// временный костыль для LibraryViewer
				PersistLibrariesRoot persistRoot = new PersistLibrariesRoot();
				persistRoot.Libraries = new PersistLibrary[] {libraryForPersist};
 
				XmlSerialization.Save(persistRoot, fileName);
			}
		}

		/// <summary>
		/// Tries the libraries-root format first, using only its first library, then falls back to
		/// a single persisted element. Failures are traced only when both attempts fail, so a
		/// failed first attempt followed by a working fallback leaves no trace.
		/// </summary>
		public void LoadLibrary(string fileName)
		{
            if (SingleSelectedElement == null) 
                return;
			ArrayList exceptions = new ArrayList();

			// Пробуем загрузить уже переименованный базис
			try
			{
				PersistLibrariesRoot persistRoot = (PersistLibrariesRoot)XmlSerialization.Load(typeof(PersistLibrariesRoot), fileName);
				PersistLibrary libraryForPersist = persistRoot.Libraries[0];
				foreach (PersistElement pe in libraryForPersist.Elements)
				{
					AddPersistElement(pe);
				}
				return;
			}
			catch (Exception e)
			{
				exceptions.Add(e);	
			}
			
			// если предыдущий шаг не получился, пробуем грузить совсем старый вариант
			try
			{
				PersistElement persElement = SaveLoadPersist.Load(fileName);
				this.AddPersistElement(persElement);
			}
			catch (Exception e)
			{
				exceptions.Add(e);
			}

			if (exceptions.Count > 1)
			{
				foreach (Exception e in exceptions)
				{
					TraceHlp.WriteException(e);
				}
			}
		}

		/// <summary>
		/// Requires a single selected element. The description is found by the persisted category
		/// and kind; when it is missing or not insertable, UncompartibleLibraryException is thrown
		/// before anything is added.
		/// </summary>
		public void AddPersistElement(PersistElement persistElement)
		{
            IElementDescription description = SingleSelectedElement.Data.Description.FindChildDescription(PersistHlp.GetCategoryOfElement(persistElement), PersistHlp.GetKindOfElement(persistElement));
			if (description == null || !SchemeElementHlp.IsInsertable(SingleSelectedElement, description))
			{
				throw new UncompartibleLibraryException(persistElement);
			}

			Add(new SchemeElement(description, persistElement));
		}

		/// <summary>
		/// Each buffered element is checked on its own and skipped when not insertable, so a mixed
		/// buffer is pasted only in part. The buffer keeps its clones, so pasting can repeat.
		/// </summary>
		public void Paste()
		{
			if (SingleSelectedElement == null || multiBuffer.IsEmpty)
			{
				return;
			}

			foreach (ISchemeElement element in multiBuffer)
			{
				if (SchemeElementHlp.IsInsertable(SingleSelectedElement, element.Data.Description))
				{
					SingleSelectedElement.TreeElement.ChildElements.Add(element.Clone(SingleSelectedElement));
				}
			}
		}

		public void Add(IElementDescription elementDescription)
		{
			if (SingleSelectedElement != null)
			{
				SingleSelectedElement.TreeElement.ChildElements.Add(new SchemeElement(elementDescription));
			}
		}

		/// <summary>
		/// Uses the first child description of the category, and throws when the selected element's
		/// description has none.
		/// </summary>
		public void Add(string category)
		{
			if (SingleSelectedElement == null)
			{
				return;
			}
			IElementDescription[] childDescs = SingleSelectedElement.Data.Description.GetChildDescriptions(category);
			if (childDescs.Length < 1)
			{
				throw new Exception(String.Format("Описание категории {0} в элементе {1} не найдено", category, SingleSelectedElement.TreeElement.NameInTree));
			}
			SingleSelectedElement.TreeElement.ChildElements.Add(new SchemeElement(childDescs[0]));
		}

		public void Add(SchemeElement element)
		{
			if (SingleSelectedElement != null)
			{
				SingleSelectedElement.TreeElement.ChildElements.Add(element);
			}
		}

		/// <summary>
		/// изменение описания выделенного элемента
		/// </summary>
		/// <param name="description"></param>
		public void ChangeElementDescription(IElementDescription description)
		{
			ISchemeElement selectedElement = SingleSelectedElement;
			if(selectedElement == null)
				return;
			
			selectedElement.Data.Description = description;
		}

		/// <summary>
		/// Treats the selection as one contiguous block that starts at the index of its first
		/// element and shifts it one place; e.g. first index 2 with three selected, MoveDown calls
		/// Move(2, 3, 1).
		/// </summary>
		public void Move(string kind)
		{
			if (ParentOfSelected == null || SelectedElements == null || SelectedElements.Count < 1)
			{
				return;
			}

			ISchemeElement firstSelectedElement = (ISchemeElement)ArrayHlp.FirstElement(SelectedElements);
			int firstIndexOfSelected = ParentOfSelected.TreeElement.ChildElements.IndexOf(firstSelectedElement);
			int selectedElementsCount = SelectedElements.Count;
			int offset = 0;
			if (kind == ActionKind.MoveUp)
			{
				offset = -1;
			}
			else if (kind == ActionKind.MoveDown)
			{
				offset = 1;
			}
			else
			{
				throw new FException("Неизвестный ActionKind '{0}'", kind);
			}
			ParentOfSelected.TreeElement.ChildElements.Move(firstIndexOfSelected, selectedElementsCount, offset);
		}

		public void MoveUp()
		{
			Move(ActionKind.MoveUp);
		}

		public void MoveDown()
		{
			Move(ActionKind.MoveDown);
		}

		#region ISchemeEditor Members

		public void ExecuteAction(string actionKind, params object[] args)
		{
			switch (actionKind)
			{
                case ActionKind.MoveUp:
                    MoveUp();
                    break;
                case ActionKind.MoveDown:
                    MoveDown();
                    break;
                case ActionKind.StoreLibrary:
                    SaveLibrary((string)args[0]);
                    break;
                case ActionKind.LoadLibrary:
                    this.LoadLibrary((string)args[0]);
                    break;
				case ActionKind.SortByName:
					this.SortByName();
					break;
				case ActionKind.SortByReverseName:
					this.SortByReverseName();
					break;
				case "12F62404-7431-49e7-8154-FBCF73944138":
					this.Cut();
					break;
				case ActionKind.Copy:
					this.Copy();
					break;
				case ActionKind.Paste:
					this.Paste();
					break;
				case ActionKind.Remove:
					this.Remove();
					break;
				case ActionKind.Duplicate:
					if (args == null || args.Length < 1)
					{
						return;
					}
					Duplicate((int)args[0]);
					break;
				case ActionKind.InsertCardItems:         
					if (args == null || args.Length < 1)
					{
						SchemeEditorHlp.AddConfiguration(this);
					}
					else
					{
						// The params array itself is cast, so the caller must pass an
						// ISelectedTreeNode[] as the whole argument list.
						ISelectedTreeNode[] nodes = args as ISelectedTreeNode[];
						AddElementsByDescriptions(nodes);
					}
					break;

				case ActionKind.IncrementProperties:
					if (args == null || args.Length < 1)
					{
						return;
					}
					SchemeEditorHlp.IncrementPropertiesArgs incrArgs = (SchemeEditorHlp.IncrementPropertiesArgs)args[0];
					SchemeEditorHlp.IncrementProperties(SelectedElements, incrArgs, designCore);
					break;
			}
		}

		/// <summary>
		/// Answers from the current selection and clipboard; unknown kinds give false.
		/// </summary>
		public bool IsActionExecuteable(string actionKind)
		{
			if (actionKind == ActionKind.SortByName || actionKind == ActionKind.SortByReverseName)
			{
				return this.SingleSelectedElement != null && this.SingleSelectedElement.TreeElement.ChildElements.Count > 1;
			}
			// The literal kind here is the one ExecuteAction maps to Cut; these commands need a
			// common parent.
			if (actionKind == "12F62404-7431-49e7-8154-FBCF73944138" || actionKind == ActionKind.Copy || actionKind == ActionKind.Remove || actionKind == ActionKind.Duplicate)
			{
				return this.ParentOfSelected != null;
			}
			if (actionKind == ActionKind.StoreLibrary)
			{
				return this.ParentOfSelected != null && this.SelectedElements.Count > 0;
			}
			if (actionKind == ActionKind.Paste)
			{
				// Stricter than Paste itself: every buffered element must be insertable.
				bool result = false;
				if (this.SingleSelectedElement != null && !multiBuffer.IsEmpty)
				{
					result = true;
					foreach (ISchemeElement element in multiBuffer)
					{
						if (!SchemeElementHlp.IsInsertable(this.SingleSelectedElement, element.Data.Description))
						{
							result = false;
							break;
						}
					}
				}
				return result;
			}
			if (actionKind == ActionKind.InsertCardItems || actionKind == ActionKind.LoadLibrary)
			{
				return this.SingleSelectedElement != null;
			}
			if (actionKind == ActionKind.IncrementProperties)
			{
				return this.SelectedElements.Count > 1;
			}
			if (actionKind == ActionKind.MoveUp)
			{
				if (ParentOfSelected != null && SelectedElements.Count > 0)
				{
					ISchemeElement firstSelectedElement = (ISchemeElement)ArrayHlp.FirstElement(SelectedElements);
					int firstIndexOfSelected = ParentOfSelected.TreeElement.ChildElements.IndexOf(firstSelectedElement);
					return firstIndexOfSelected > 0;
				}
				return false;
			}
			if (actionKind == ActionKind.MoveDown)
			{
				if (ParentOfSelected != null && SelectedElements.Count > 0)
				{
					ISchemeElement firstSelectedElement = (ISchemeElement)ArrayHlp.FirstElement(SelectedElements);
					int firstIndexOfSelected = ParentOfSelected.TreeElement.ChildElements.IndexOf(firstSelectedElement);
					// Needs a sibling after the block; with first index 2 and three selected, six
					// children give 5 < 6 (true), while five children give false.
					return firstIndexOfSelected + SelectedElements.Count < ParentOfSelected.TreeElement.ChildElements.Count;
				}
				return false;
			}
			return false;
		}

		IEnumerable ISchemeEditor.ElementsMenuItems
		{
			get
			{
				return this.MenuItemsForElements;
			}
		}

		public IEnumerable DriverLibraryMenuItems
		{
			get
			{
				if (_driverLibraryMenuItems == null)
				{
					_driverLibraryMenuItems = new DriverLibraryMenuItemsCollection(this.designCore,this);
				}
				return _driverLibraryMenuItems;
			}
		}

		public IEnumerable CustomLibraryMenuItems
		{
			get
			{
				if (_customLibraryMenuItems == null)
				{
					_customLibraryMenuItems = new CustomLibraryMenuItemsCollection(designCore, this);
				}
				return _customLibraryMenuItems;
			}
		}
		

		#endregion
	}
}
