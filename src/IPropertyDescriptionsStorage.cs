/*
 * Exposes property descriptions; IElementDescription inherits this, and tree icon lookup searches
 * it.
 */
namespace MasterOpc.Configurator
{
	public interface	IPropertyDescriptionsStorage
	{
		PropertyDescription[] PropertyDescriptions				{ get; }
	}
}
