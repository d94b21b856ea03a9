/*
 * An undoable paste. The element is cloned for the parent once, in the constructor. Execute then
 * adds that same clone to the parent's children, and Undo removes it.
 */
using TorteBex.Library;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
	public class PasteCommand: SchemeCommand
	{
		ISchemeElement parent;
		ISchemeElement newElement;

		public PasteCommand(ISchemeElement parent, ISchemeElement element)
		{
			this.parent = parent;
			// Cloning here rather than in DoExecute means every execute and undo works on one
			// instance.
			this.newElement = element.Clone(parent);
		}

		protected override void DoExecute()
		{
			parent.TreeElement.ChildElements.Add(newElement);
		}
	
		protected override void DoUndo()
		{
			parent.TreeElement.ChildElements.Remove(newElement);
		}
	}
}
