namespace MasterOpc.Configurator
{
	/// <summary>
	/// Интерфейс для хранилища TypeDescription
	/// </summary>
	public interface ITypesStorage
	{
		/// <summary>
		/// Resolves the type reference names used in property descriptions.
		/// </summary>
		TypeDescription GetTypeDescription(string typeName);
	}
}
