namespace MasterOpc.Configurator
{
	/// <summary>
	/// Property and attribute names shared by stored elements.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// This is the category of element of Configuration
		/// </summary>
		public const string Category = "category"; 
		public const string Kind = "kind";
		public const string Element = "Element";
	}
}
