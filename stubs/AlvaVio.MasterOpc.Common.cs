// Stand-in for the server's common interfaces library AlvaVio.MasterOpc.Common (not available
// here): only the interfaces that the configurator implements and calls.
namespace AlvaVio.MasterOpc.Common
{
	public interface IProperty
	{
		string Name { get; }
	}

	public interface IPropertyCollection
	{
		IProperty this[int index] { get; }
		IProperty this[string name] { get; }
		IProperty Find(string name);
	}
}
