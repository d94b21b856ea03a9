/*
 * Enumerations for type kinds and for IElementCollection.Sort ordering modes.
 */
namespace MasterOpc.Configurator
{
	public enum TypeKind
	{
		Simple,
		Enum,
		FileName
	}

	public enum	SortMode
	{
		None,
		ByName,
		ByReverseName
	}
}
