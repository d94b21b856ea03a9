namespace MasterOpc.Configurator
{
	/// <summary>
	/// Represent interface for storage of category descriptions.
	/// </summary>
	public interface ICategoryStorage
	{
		/// <summary>
		/// Returns the description of a category by its name.
		/// </summary>
		CategoryDescription GetCategoryDescription(string name);
	}
}
