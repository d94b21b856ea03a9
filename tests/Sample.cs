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
		public string Custom = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString());
		public Example.DesignCore Core;
		public DesignSchemeEditor Editor;

		public Sample()
		{
			Core = new Example.DesignCore(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Driver"), Custom, Messages);
			Editor = new DesignSchemeEditor(this, delegate { return Selection; }, Core);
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

		public static string[] Names(ISchemeElement element)
		{
			ArrayList names = new ArrayList();
			foreach (ISchemeElement child in element.TreeElement.ChildElements)
				names.Add(child.TreeElement.NameInTree);
			return (string[])names.ToArray(typeof(string));
		}
	}
}
