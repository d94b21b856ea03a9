/*
 * Delegate signatures for callbacks that return scheme elements, as a collection or singly.
 */
using System.Collections;
using MasterOpc.Configurator;

namespace MasterOpc.Configurator.GUI
{
	public delegate	ICollection		GetSchemeElementsHandler();
	public delegate	ISchemeElement	GetSchemeElementHandler();
}
