/*
 * Tree position of an element: its name, child collection and settable parent.
 */
using MasterOpc.Configurator;

namespace MasterOpc.Configurator
{
	public interface	ISchemeTreeElement
	{
		string NameInTree { get; set; }
		IElementCollection ChildElements { get; }
		ISchemeElement Parent { get; set; }

	}
}
