/*
 * Provides a scheme editor for runtime use that allows no editing. IsActionExecuteable always
 * returns false, ExecuteAction ignores its input, and each menu item property returns a new empty
 * list. SelectedObject asks the handler given to the constructor for the current element on every
 * read.
 */
using System.Collections;
using AlvaVio.MasterOpc;
using AlvaVio.MasterOpc.Common;
using MasterOpc.Engine;
using ALVAVIOSystem.Library.GUI;

namespace MasterOpc.Configurator.GUI
{
	public class RuntimeSchemeEditor : ISchemeEditor
	{
		private IRootContainer rootContainer;
		private GetSchemeElementHandler selectedElementHandler;

		public RuntimeSchemeEditor(IRootContainer rootContainer, GetSchemeElementHandler selectedElementHandler)
		{
			this.rootContainer = rootContainer;
			this.selectedElementHandler = selectedElementHandler;
		}

		#region ISchemeEditor Members

		public bool IsActionExecuteable(string actionKind)
		{
			return false;
		}

		public void ExecuteAction(string actionKind, params object[] args)
		{
		}

		public object SelectedObject 
		{
			get
			{
				return this.selectedElementHandler();
			}
		}

		public IEnumerable ElementsMenuItems
		{
			get
			{
                return new ArrayList();
			}
		}

		public IEnumerable DriverLibraryMenuItems
		{
			get
			{
				return new ArrayList();
			}
		}

		public IEnumerable CustomLibraryMenuItems
		{
			get
			{
				return new ArrayList();
			}
		}

		#endregion
	}
}
