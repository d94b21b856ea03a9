namespace MasterOpc.Configurator
{
	/// <summary>
	/// Представляет описание элемента
	/// </summary>
	public interface IElementDescription : IPropertyDescriptionsStorage
	{
		string						Kind							{ get; }
		string						Category						{ get; }
		string						DisplayName						{ get; }
		IElementDescription			Parent							{ get; }

		/// <summary>
		/// Получить описания дочерних элементов.
		/// </summary>
		/// <param name="category"></param>
		/// <returns></returns>
		IElementDescription[]		GetChildDescriptions			(string category);
		IElementDescription[]		ChildDescriptions				{ get; }
		IElementDescription[]		InsertableOwnChildDescriptions	{ get; }

		/// <summary>
		/// Найти описание конкретного типа из доступных для создания в данном элементе
		/// </summary>
		/// <param name="category"></param>
		/// <param name="kind"></param>
		/// <returns></returns>
		IElementDescription			FindChildDescription			(string category, string kind);

		/// <summary>
		/// Gives access to the types, categories and images storages.
		/// </summary>
		IStorageable				DescriptionsStorage				{ get; }
		IElementMethodDescription[] MethodDescriptions				{ get; }
	}


	public interface	IElementMethodDescription
	{
		string						Name							{ get; }
		string						DisplayName						{ get; }

	}
}
