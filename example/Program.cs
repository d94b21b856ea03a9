// The host's part, in one short window: a stand-in for the server's design core and its window,
// which are not here. It loads the sample description and configuration, keeps a tree view, a
// property grid and a message list, and gives the editor's actions to menus.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ALVAVIOSystem.Library;
using ALVAVIOSystem.Library.GUI.AdditionalMenuItems;
using Configurator.Example;
using MasterOpc.Configurator;
using MasterOpc.Configurator.GUI;
using MasterOpc.Engine;

namespace Example
{
	/// <summary>
	/// The design core: messages go to a list, libraries are read from the files of two folders.
	/// </summary>
	public class DesignCore : IDesignCore, ISchemeLibraryManager
	{
		/// <summary>
		/// Folder searched first by FindSchemeLibrary and read by DriverSchemeLibraryHeaders. The
		/// constructor does not create it, so it must already exist: Directory.GetFiles throws on a
		/// missing folder.
		/// </summary>
		private string driverFolder;
		private string customFolder;
		/// <summary>
		/// List that AddMessage appends to. MainForm passes its own message list, so exceptions
		/// caught in MainForm.Run show at the bottom of the window.
		/// </summary>
		private ListBox messages;

		public DesignCore(string driverFolder, string customFolder, ListBox messages)
		{
			this.driverFolder = driverFolder;
			this.customFolder = customFolder;
			this.messages = messages;
			// Creates the custom folder when it is absent and does nothing when it exists. This
			// lets the folder scans below and the library file dialogs find it even on a first
			// run.
			Directory.CreateDirectory(customFolder);
		}

		public ISchemeLibraryManager SchemeLibraryManager
		{
			// The core serves as its own library manager, so the editor's library lookups come
			// back to the folder scans in this class.
			get { return this; }
		}

		public void AddMessage(string text)
		{
			messages.Items.Add(text);
		}

		public ICollection DriverSchemeLibraryHeaders
		{
			get { return Headers(driverFolder); }
		}

		public ICollection CustomSchemeLibraryHeaders
		{
			get { return Headers(customFolder); }
		}

		/// <summary>
		/// Reads every *.xml file of the folder as a headers document and gathers their headers
		/// into one list, file by file. An empty folder gives an empty list. Files are read again
		/// on each call, so the result follows changes on disk. A file that XmlSerializer cannot
		/// read as PersistLibraryHeadersRoot makes the whole call throw.
		/// </summary>
		private static ICollection Headers(string folder)
		{
			ArrayList result = new ArrayList();
			foreach (string file in Directory.GetFiles(folder, "*.xml"))
			{
				PersistLibraryHeadersRoot root = (PersistLibraryHeadersRoot)XmlSerialization.Load(typeof(PersistLibraryHeadersRoot), file);
				foreach (PersistLibraryHeader header in root.PersistLibraryHeaders)
					result.Add(new LibraryHeader(header));
			}
			return result;
		}

		/// <summary>
		/// Searches the driver folder before the custom folder and returns the first library whose
		/// Name equals the given name exactly, or null when none matches. A driver library
		/// therefore hides a custom library of the same name. Each file is deserialized anew on
		/// every call.
		/// </summary>
		public ISchemeLibrary FindSchemeLibrary(string name)
		{
			foreach (string folder in new string[] { driverFolder, customFolder })
			{
				foreach (string file in Directory.GetFiles(folder, "*.xml"))
				{
					PersistLibrariesRoot root = (PersistLibrariesRoot)XmlSerialization.Load(typeof(PersistLibrariesRoot), file);
					foreach (PersistLibrary library in root.Libraries)
					{
						if (library.Name == name)
							return new SchemeLibrary(library);
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Window that owns the scheme root and wires the tree, grid and menus to whichever editor is
	/// current. The editors reach the root through Root and the selection through the
	/// SelectedElements and SelectedElement callbacks passed to them in the constructor.
	/// </summary>
	public class MainForm : Form, IRootContainer
	{
		/// <summary>
		/// Action kind of the cut item. Execute sends this fixed string to the editor through its
		/// default branch, like the ActionKind values.
		/// </summary>
		private const string Cut = "12F62404-7431-49e7-8154-FBCF73944138";
		/// <summary>
		/// Action kinds and menu captions, flattened in pairs: even indexes hold kinds and odd
		/// indexes hold captions. The length must stay even for MakeMenu's step-by-two loop.
		/// </summary>
		private static readonly string[] Actions = {
			ActionKind.Copy, "Копировать", Cut, "Вырезать", ActionKind.Paste, "Вставить",
			ActionKind.Remove, "Удалить", ActionKind.Duplicate, "Дублировать...",
			ActionKind.MoveUp, "Вверх", ActionKind.MoveDown, "Вниз",
			ActionKind.SortByName, "Сортировать по имени", ActionKind.SortByReverseName, "Сортировать по имени обратно",
			ActionKind.InsertCardItems, "Вставить элементы...", ActionKind.IncrementProperties, "Нумеровать свойство...",
			ActionKind.StoreLibrary, "Сохранить библиотеку...", ActionKind.LoadLibrary, "Загрузить библиотеку..." };

		/// <summary>
		/// Loaded at field initialization, before the constructor body runs, so the window title
		/// and each SchemeElement built later can use it.
		/// </summary>
		private RootDescription description = ConfigExample.LoadRootDescription("Driver.xml");
		/// <summary>
		/// Current root element. OpenConfiguration replaces it, and the editors and synchronizer
		/// see the new one through Root.
		/// </summary>
		private ISchemeElement root;
		private TreeView tree = new TreeView();
		private PropertyGrid grid = new PropertyGrid();
		private ListBox messages = new ListBox();
		private SchemeTreeSynchronizer synchronizer;
		private DesignCore core;
		private DesignSchemeEditor designEditor;
		private RuntimeSchemeEditor runtimeEditor;
		/// <summary>
		/// Editor used by the grid, the enabled checks and the actions. It points to designEditor
		/// or runtimeEditor as the runtime menu item is toggled.
		/// </summary>
		private ISchemeEditor editor;
		/// <summary>
		/// Folder beside the executable, shared by the core's library scans and the initial
		/// directory of the library file dialogs.
		/// </summary>
		private string customFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Custom");

		public MainForm()
		{
			Text = "Конфигуратор: " + description.System.DriverDisplayName;
			Size = new Size(900, 600);
			root = new SchemeElement(description, ConfigExample.LoadRootPersist("Config.xml"));
			core = new DesignCore(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Driver"), customFolder, messages);
			// The design editor gets the checked or selected elements through SelectedElements,
			// plus the core for libraries and messages. The runtime editor gets only the single
			// element selected in the synchronizer.
			designEditor = new DesignSchemeEditor(this, new GetSchemeElementsHandler(SelectedElements), core);
			runtimeEditor = new RuntimeSchemeEditor(this, new GetSchemeElementHandler(SelectedElement));
			editor = designEditor;

			// Nine square icons, one per colour, each filled 12 by 12 pixels inside a 16 by 16
			// bitmap with a 2-pixel margin. Their order fixes their image indexes in the list
			// handed to TreeImagesManager.
			tree.ImageList = new ImageList();
			foreach (Color color in new Color[] { Color.Gray, Color.Green, Color.Silver, Color.Gold, Color.Blue,
				Color.Lime, Color.Orange, Color.Purple, Color.SkyBlue })
			{
				Bitmap icon = new Bitmap(16, 16);
				using (Graphics graphics = Graphics.FromImage(icon))
					graphics.FillRectangle(new SolidBrush(color), 2, 2, 12, 12);
				tree.ImageList.Images.Add(icon);
			}
			synchronizer = new SchemeTreeSynchronizer(tree, this, new TreeImagesManager(tree.ImageList));
			// Check boxes let several elements be marked for SelectedElements. With HideSelection
			// false, the selected node stays visible while the menus or grid have focus.
			tree.CheckBoxes = true;
			tree.HideSelection = false;
			tree.Dock = DockStyle.Fill;
			// A selection change reloads the grid. A property edit rebuilds the whole tree, so the
			// tree shows the edited values.
			tree.AfterSelect += delegate { ShowSelected(); };
			grid.Dock = DockStyle.Fill;
			grid.PropertyValueChanged += delegate { UpdateView(); };
			messages.Dock = DockStyle.Bottom;
			messages.Height = 100;

			// Tree on the left and grid on the right, with messages below them. WinForms docks the
			// control added last first, so the menu takes the top edge, messages the bottom, and
			// the split fills the rest.
			SplitContainer split = new SplitContainer();
			split.Dock = DockStyle.Fill;
			split.Panel1.Controls.Add(tree);
			split.Panel2.Controls.Add(grid);
			Controls.Add(split);
			Controls.Add(messages);
			Controls.Add(MakeMenu());
			// First build of the tree. UpdateView expands tree.Nodes[0], so it relies on
			// UpdateTree having created a top-level node.
			UpdateView();
		}

		public ISchemeElement Root
		{
			get { return root; }
		}

		/// <summary>
		/// Returns the elements of all checked nodes in depth-first order. With none checked, it
		/// returns the selected node's element alone; with neither, an empty list. For example,
		/// checking two children gives those two even if another node is selected.
		/// </summary>
		private ICollection SelectedElements()
		{
			ArrayList result = new ArrayList();
			AddChecked(tree.Nodes, result);
			if (result.Count == 0 && tree.SelectedNode != null)
				result.Add(tree.SelectedNode.Tag);
			return result;
		}

		/// <summary>
		/// A checked parent and its checked children are all added. Checking a parent does not add
		/// its unchecked children.
		/// </summary>
		private static void AddChecked(TreeNodeCollection nodes, ArrayList result)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Checked)
					result.Add(node.Tag);
				AddChecked(node.Nodes, result);
			}
		}

		private ISchemeElement SelectedElement()
		{
			return synchronizer.SelectedElement;
		}

		private void ShowSelected()
		{
			// Set anew, so that the properties of a changed element type are read again.
			grid.SelectedObject = null;
			grid.SelectedObject = editor.SelectedObject;
		}

		/// <summary>
		/// Rebuilds the tree from the root, keeps the first top-level node expanded, and reloads
		/// the grid from the current editor.
		/// </summary>
		private void UpdateView()
		{
			synchronizer.UpdateTree();
			tree.Nodes[0].Expand();
			ShowSelected();
		}

		private MenuStrip MakeMenu()
		{
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("Файл");
			file.DropDownItems.Add("Открыть...", null, delegate { OpenConfiguration(); });
			file.DropDownItems.Add("Сохранить...", null, delegate { SaveConfiguration(false); });
			file.DropDownItems.Add("Экспорт...", null, delegate { SaveConfiguration(true); });
			ToolStripMenuItem runtime = new ToolStripMenuItem("Режим исполнения");
			// Toggling swaps the current editor and reloads the grid from it. The tree and the
			// checks are left as they are.
			runtime.CheckOnClick = true;
			runtime.CheckedChanged += delegate
			{
				editor = runtime.Checked ? (ISchemeEditor)runtimeEditor : designEditor;
				ShowSelected();
			};
			file.DropDownItems.Add(runtime);
			menu.Items.Add(file);

			ToolStripMenuItem actions = new ToolStripMenuItem("Правка");
			// Each click closure captures the kind variable declared inside the loop body, so
			// every item runs its own action rather than the last pair's.
			for (int i = 0; i < Actions.Length; i += 2)
			{
				string kind = Actions[i];
				ToolStripMenuItem item = new ToolStripMenuItem(Actions[i + 1]);
				item.Tag = kind;
				item.Click += delegate { Execute(kind); };
				actions.DropDownItems.Add(item);
			}
			// Enabled states are asked of the current editor each time the menu opens, so they
			// follow the selection and the editor mode. Each item's Tag holds its action kind.
			actions.DropDownOpening += delegate
			{
				foreach (ToolStripItem item in actions.DropDownItems)
					item.Enabled = editor.IsActionExecuteable((string)item.Tag);
			};
			menu.Items.Add(actions);
			menu.Items.Add(MakeItemsMenu("Добавить", delegate { return editor.ElementsMenuItems; }));
			menu.Items.Add(MakeItemsMenu("Библиотеки драйвера", delegate { return editor.DriverLibraryMenuItems; }));
			menu.Items.Add(MakeItemsMenu("Свои библиотеки", delegate { return editor.CustomLibraryMenuItems; }));
			return menu;
		}

		private delegate IEnumerable GetMenuItems();

		private ToolStripMenuItem MakeItemsMenu(string text, GetMenuItems getItems)
		{
			ToolStripMenuItem menu = new ToolStripMenuItem(text);
			// Placeholder item: a menu item with no drop-down items does not open, so
			// DropDownOpening would never fire and the real items would never be built.
			menu.DropDownItems.Add("-");
			menu.DropDownOpening += delegate
			{
				// The items are rebuilt on every opening from the current editor, so they follow
				// mode and selection changes.
				menu.DropDownItems.Clear();
				foreach (IAdditionalMenuItem additional in getItems())
				{
					// Copied into a local declared per iteration, so each click closure keeps its
					// own menu entry.
					IAdditionalMenuItem item = additional;
					ToolStripItem menuItem = menu.DropDownItems.Add(item.Name, null, delegate { Run(item.Execute); });
					menuItem.Enabled = item.IsEnabled;
				}
			};
			return menu;
		}

		/// <summary>
		/// Runs an action and turns any exception into a line in the message list instead of
		/// letting it escape. Whether the action succeeded or failed, it then clears all checks and
		/// rebuilds the view.
		/// </summary>
		private void Run(MethodInvoker action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				core.AddMessage(ex.Message);
			}
			// Nodes are kept by position, so checks are cleared once the tree has changed.
			foreach (TreeNode node in tree.Nodes)
				Uncheck(node);
			UpdateView();
		}

		private static void Uncheck(TreeNode node)
		{
			node.Checked = false;
			foreach (TreeNode child in node.Nodes)
				Uncheck(child);
		}

		/// <summary>
		/// Duplicate, insert-items and property-numbering actions go through helper dialogs.
		/// Library store and load first ask for a file in the custom folder and do nothing when
		/// that dialog is cancelled. Every other kind goes straight to the editor.
		/// </summary>
		private void Execute(string kind)
		{
			if (kind == ActionKind.Duplicate)
				Run(delegate { SchemeEditorHlp.Duplicate(editor); });
			else if (kind == ActionKind.InsertCardItems)
				Run(delegate { SchemeEditorHlp.AddConfiguration(editor); });
			else if (kind == ActionKind.IncrementProperties)
				Run(IncrementProperties);
			else if (kind == ActionKind.StoreLibrary || kind == ActionKind.LoadLibrary)
			{
				using (FileDialog dialog = kind == ActionKind.StoreLibrary ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
				{
					dialog.InitialDirectory = customFolder;
					dialog.Filter = "XML|*.xml";
					if (dialog.ShowDialog(this) == DialogResult.OK)
						Run(delegate { editor.ExecuteAction(kind, dialog.FileName); });
				}
			}
			else
				Run(delegate { editor.ExecuteAction(kind); });
		}

		/// <summary>
		/// Builds numbering settings for the selected elements, shows them in a grid inside a modal
		/// dialog, and applies them only on OK. Closing the window any other way leaves the
		/// elements unchanged.
		/// </summary>
		private void IncrementProperties()
		{
			SchemeEditorHlp.EditGroupPropertiesArgs args = new SchemeEditorHlp.EditGroupPropertiesArgs();
			args.Editor = editor;
			args.Elements = SelectedElements();
			SchemeEditorHlp.EditGroupPropertiesManager manager = new SchemeEditorHlp.EditGroupPropertiesManager(args);
			using (Form dialog = new Form())
			{
				dialog.Text = "Нумерация свойства";
				PropertyGrid info = new PropertyGrid();
				info.Dock = DockStyle.Fill;
				info.SelectedObject = manager.EditInfo;
				Button ok = new Button();
				ok.Text = "OK";
				ok.Dock = DockStyle.Bottom;
				ok.DialogResult = DialogResult.OK;
				dialog.Controls.Add(info);
				dialog.Controls.Add(ok);
				if (dialog.ShowDialog(this) == DialogResult.OK)
					manager.Apply();
			}
		}

		private void OpenConfiguration()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "XML|*.xml";
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				// A cancelled dialog returns above with the old root kept. Otherwise the selection
				// and all nodes are cleared before UpdateView, so the tree is built afresh for the
				// new root.
				root = new SchemeElement(description, SaveLoadPersist.Load(dialog.FileName));
				tree.SelectedNode = null;
				tree.Nodes.Clear();
				UpdateView();
			}
		}

		/// <summary>
		/// When export is false, the root's persisted element is saved straight to the chosen file.
		/// When export is true, it is saved to a temporary file first; AddCommentary then takes
		/// that file and the chosen name, and the temporary file is deleted afterwards.
		/// </summary>
		private void SaveConfiguration(bool export)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "XML|*.xml";
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				if (!export)
				{
					SaveLoadPersist.Save(root.Services.PersistElement, dialog.FileName);
					return;
				}
				string temporary = Path.GetTempFileName();
				SaveLoadPersist.Save(root.Services.PersistElement, temporary);
				SaveLoadPersist.AddCommentary(temporary, dialog.FileName);
				File.Delete(temporary);
			}
		}

		/// <summary>
		/// WinForms needs a single-threaded apartment on the UI thread for its dialogs and
		/// drag-and-drop.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
