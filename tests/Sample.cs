using System.Collections;
using System.Windows.Forms;
using Configurator.Example;
using MasterOpc.Configurator.GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MasterOpc.Configurator.Tests
{
	/// <summary>
	/// The sample configuration and a design editor over it, joined as the example host joins them.
	/// </summary>
	class Sample : IRootContainer
	{
		public static readonly RootDescription Description = ConfigExample.LoadRootDescription("Driver.xml");

		public SchemeElement Root = new SchemeElement(Description, ConfigExample.LoadRootPersist("Config.xml"));
		public ArrayList Selection = new ArrayList();
		public ListBox Messages = new ListBox();
		public static readonly string Custom = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString());
		public Example.DesignCore Core;
		public DesignSchemeEditor Editor;

		public Sample()
		{
			Core = new Example.DesignCore(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Driver"), Custom, Messages);
			Editor = new DesignSchemeEditor(this, delegate { return Selection; }, Core);
			ReadNames(Root);
		}

		/// <summary>
		/// Reads every name once, as the host's tree view does when it first shows the tree.
		/// </summary>
		static void ReadNames(ISchemeElement element)
		{
			Names(element);
			foreach (ISchemeElement child in element.TreeElement.ChildElements)
				ReadNames(child);
		}

		ISchemeElement IRootContainer.Root
		{
			get { return Root; }
		}

		public SchemeElement this[string fullName]
		{
			get { return (SchemeElement)SchemeElementHlp.GetChildByFullName(Root, fullName); }
		}

		public Sample Select(params string[] fullNames)
		{
			Selection.Clear();
			foreach (string fullName in fullNames)
				Selection.Add(this[fullName]);
			return this;
		}

		/// <summary>
		/// Runs the action on the next dialog that the code under test shows, from its message loop.
		/// </summary>
		public static void OnDialog(System.Action<Form> action)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						timer.Stop();
						action(form);
						return;
					}
				}
			};
			timer.Start();
		}

		public static T Find<T>(Control parent) where T : Control
		{
			foreach (Control control in parent.Controls)
			{
				if (control is T)
					return (T)control;
			}
			return null;
		}

		public static string[] Names(ISchemeElement element)
		{
			ArrayList names = new ArrayList();
			foreach (ISchemeElement child in element.TreeElement.ChildElements)
				names.Add(child.TreeElement.NameInTree);
			return (string[])names.ToArray(typeof(string));
		}
	}
}
